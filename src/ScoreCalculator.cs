using UnityEngine;

/// <summary>
/// Session statistics of the target exercise, on "ScoreManager": once started, the share of the
/// running (scaled) time in which a target detector of the scene holds the target in the reticle.
/// </summary>
public class ScoreCalculator : MonoBehaviour
{
    public bool DebutDuCalculDesStats;
    public float SauvegardeDuDebutDuTempsDuCalculDesStats;
    public float PoucentageDeReussite = 100;

    float TempsDeCalcul, TempsCibleAcquise;

    public void CommencerCalculStats()
    {
        DebutDuCalculDesStats = true;
        SauvegardeDuDebutDuTempsDuCalculDesStats = Time.time;
        TempsDeCalcul = 0;
        TempsCibleAcquise = 0;
        PoucentageDeReussite = 100;
    }

    void Update()
    {
        // A paused session (timeScale 0) adds no time.
        if (!DebutDuCalculDesStats || Time.deltaTime <= 0)
        {
            return;
        }
        TempsDeCalcul += Time.deltaTime;
        if (CibleAcquise())
        {
            TempsCibleAcquise += Time.deltaTime;
        }
        PoucentageDeReussite = TempsCibleAcquise / TempsDeCalcul * 100f;
    }

    // The lock that the scene's detectors compute, on the FSM reticle or on the image reticle.
    bool CibleAcquise()
    {
        foreach (RayCastDetector detecteur in FindObjectsOfType<RayCastDetector>())
        {
            if (detecteur.CibleAcquise) return true;
        }
        foreach (RaycastForTargetDetection detecteur in FindObjectsOfType<RaycastForTargetDetection>())
        {
            if (detecteur.CibleAcquise) return true;
        }
        return false;
    }
}
