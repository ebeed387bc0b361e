/*
 * Builds and runs one moving VR target from the SessionParameters component on the object named
 * "CibleVrManager". Start gathers all 150 path fields into ListPath and hides them.
 * SelectPathAboutParameters then picks one path by FormeType, Orientation or OrientationDiagonale,
 * Sens, Taille and Periode, and Start shows it and binds it to a mover: the path's
 * CameraPathAnimator for FormeType 1, 2, 3 and 5, or the Cible's MetaDataController spline for 4
 * and 6. ScoreCalculator.DebutDuCalculDesStats decides whether motion starts at once or waits at
 * speed zero until Commencer restores it. Each frame Update reapplies loop or ping-pong mode,
 * reads the start and pause key after an eight-second delay, maps Ispause onto Time.timeScale and
 * keeps a moving target at the parsed session speed. Terminer unpauses and ends the session.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Examples;

public class CallCibleVrManager : MonoBehaviour
{
    /// <summary>
    /// Start replaces any Inspector value with the result of GameObject.Find("CibleVrManager").
    /// Every later read of SessionParameters, and the FinDeSession call, goes through this object.
    /// </summary>
    public GameObject GameManager;
    /// <summary>
    /// Start rebuilds this list from all 150 path fields in the order of its Add calls. Within this
    /// class it is used only to hide every path before one is chosen, so its order has no effect
    /// here.
    /// </summary>
    public List<Transform> ListPath;

    //InterFace
    public GameObject PathSelectionner;
    /// <summary>
    /// Within this class it changes only through Pause. Update turns it into Time.timeScale 0 or 1,
    /// but only after the eight-second start delay has run out, so a toggle made earlier takes
    /// effect on the first frame after the delay.
    /// </summary>
    public bool Ispause=false;
    public bool AllowChangeDirection;
    /// <summary>
    /// The moving target. Its MetaDataController follows the chosen spline for FormeType 4 and 6,
    /// and Start disables that component for every other FormeType.
    /// </summary>
    public GameObject Cible;

    /// <summary>
    /// Each Ligne field is one path object that SelectPathAboutParameters can pick for FormeType 1.
    /// The choice uses Orientation and Sens, and the number before "M" in the name must equal
    /// Taille.
    /// </summary>
    [Header("Lignes")]
    public GameObject Path_Ligne_H_8M_DG;
    public GameObject Path_Ligne_H_8M_GD;
    public GameObject Path_Ligne_H_4M_DG;
    public GameObject Path_Ligne_H_4M_GD;
    public GameObject Path_Ligne_H_2M_DG;
    public GameObject Path_Ligne_H_2M_GD;
    public GameObject Path_Ligne_V_8M_HB;
    public GameObject Path_Ligne_V_8M_BH;
    public GameObject Path_Ligne_V_4M_HB;
    public GameObject Path_Ligne_V_4M_BH;
    public GameObject Path_Ligne_V_2M_HB;
    public GameObject Path_Ligne_V_2M_BH;
    public GameObject Path_Ligne_V_12M_BH;
    public GameObject Path_Ligne_V_12M_HB;
    public GameObject Path_Ligne_V_16M_BH;
    public GameObject Path_Ligne_V_16M_HB;
    public GameObject Path_Ligne_H_12M_GD;
    public GameObject Path_Ligne_H_12M_DG;
    public GameObject Path_Ligne_H_16M_GD;
    public GameObject Path_Ligne_H_16M_DG;

    /// <summary>
    /// The fields under this second header are the Diagonale paths. FormeType 6 chooses among them
    /// by OrientationDiagonale and Taille, not by Orientation and Sens.
    /// </summary>
    [Header("Lignes")]

    public GameObject Path_Diagonale_H_8M_DG;
    public GameObject Path_Diagonale_H_8M_GD;
    public GameObject Path_Diagonale_H_4M_DG;
    public GameObject Path_Diagonale_H_4M_GD;
    public GameObject Path_Diagonale_H_2M_DG;
    public GameObject Path_Diagonale_H_2M_GD;
    public GameObject Path_Diagonale_V_8M_GD;
    public GameObject Path_Diagonale_V_8M_DG;
    public GameObject Path_Diagonale_V_4M_GD;
    public GameObject Path_Diagonale_V_4M_DG;
    public GameObject Path_Diagonale_V_2M_GD;
    public GameObject Path_Diagonale_V_2M_DG;
    public GameObject Path_Diagonale_V_12M_DG;
    public GameObject Path_Diagonale_V_12M_GD;
    public GameObject Path_Diagonale_V_16M_DG;
    public GameObject Path_Diagonale_V_16M_GD;
    public GameObject Path_Diagonale_H_12M_GD;
    public GameObject Path_Diagonale_H_12M_DG;
    public GameObject Path_Diagonale_H_16M_GD;
    public GameObject Path_Diagonale_H_16M_DG;

    /// <summary>
    /// Cercle paths serve FormeType 2, which does not read Orientation. Sens false picks a name
    /// ending in _A, Sens true one ending in _H, and Taille picks the number before "M".
    /// </summary>
    [Header("Cercle")]
    public GameObject Path_Cercle_8M_H;
    public GameObject Path_Cercle_4M_H;
    public GameObject Path_Cercle_2M_H;
    public GameObject Path_Cercle_8M_A;
    public GameObject Path_Cercle_4M_A;
    public GameObject Path_Cercle_2M_A;
    public GameObject Path_Cercle_12M_H;
    public GameObject Path_Cercle_12M_A;
    public GameObject Path_Cercle_16M_H;
    public GameObject Path_Cercle_16M_A;

    /// <summary>
    /// Elipse paths serve FormeType 3. Orientation selects H or V in the name, Sens selects _A when
    /// false or _H when true, and Taille selects the size number.
    /// </summary>
    [Header("Elipse")]
    public GameObject Path_Elipse_H_8M_A;
    public GameObject Path_Elipse_H_4M_A;
    public GameObject Path_Elipse_H_2M_A;
    public GameObject Path_Elipse_H_8M_H;
    public GameObject Path_Elipse_H_4M_H;
    public GameObject Path_Elipse_H_2M_H;
    public GameObject Path_Elipse_V_8M_A;
    public GameObject Path_Elipse_V_4M_A;
    public GameObject Path_Elipse_V_2M_A;
    public GameObject Path_Elipse_V_8M_H;
    public GameObject Path_Elipse_V_4M_H;
    public GameObject Path_Elipse_V_2M_H;
    public GameObject Path_Elipse_V_12M_A;
    public GameObject Path_Elipse_V_12M_H;
    public GameObject Path_Elipse_V_16M_A;
    public GameObject Path_Elipse_V_16M_H;
    public GameObject Path_Elipse_H_12M_A;
    public GameObject Path_Elipse_H_12M_H;
    public GameObject Path_Elipse_H_16M_A;
    public GameObject Path_Elipse_H_16M_H;

    /// <summary>
    /// Huit paths serve FormeType 5 and follow the same Orientation, Sens and Taille rules as the
    /// Elipse group.
    /// </summary>
    [Header("Huit")]
    public GameObject Path_Huit_H_8M_A;
    public GameObject Path_Huit_H_4M_A;
    public GameObject Path_Huit_H_2M_A;
    public GameObject Path_Huit_H_8M_H;
    public GameObject Path_Huit_H_4M_H;
    public GameObject Path_Huit_H_2M_H;
    public GameObject Path_Huit_V_8M_A;
    public GameObject Path_Huit_V_4M_A;
    public GameObject Path_Huit_V_2M_A;
    public GameObject Path_Huit_V_8M_H;
    public GameObject Path_Huit_V_4M_H;
    public GameObject Path_Huit_V_2M_H;
    public GameObject Path_Huit_H_12M_A;
    public GameObject Path_Huit_H_16M_A;
    public GameObject Path_Huit_H_12M_H;
    public GameObject Path_Huit_H_16M_H;
    public GameObject Path_Huit_V_12M_A;
    public GameObject Path_Huit_V_16M_A;
    public GameObject Path_Huit_V_12M_H;
    public GameObject Path_Huit_V_16M_H;

    /// <summary>
    /// Sinusoide paths serve FormeType 4, 60 fields in all. On top of Orientation and Sens, Taille
    /// picks the number before "A" and Periode (1 to 3) picks the number before "P". For example,
    /// Taille 12 with Periode 3 picks a name containing 3P_12A.
    /// </summary>
    [Header("Sinusoide")]
    public GameObject Path_Sinusoide_H_1P_2A_GD;
    public GameObject Path_Sinusoide_H_2P_2A_GD;
    public GameObject Path_Sinusoide_H_3P_2A_GD;
    public GameObject Path_Sinusoide_H_1P_4A_GD;
    public GameObject Path_Sinusoide_H_2P_4A_GD;
    public GameObject Path_Sinusoide_H_3P_4A_GD;
    public GameObject Path_Sinusoide_H_1P_8A_GD;
    public GameObject Path_Sinusoide_H_2P_8A_GD;
    public GameObject Path_Sinusoide_H_3P_8A_GD;
    public GameObject Path_Sinusoide_H_1P_2A_DG;
    public GameObject Path_Sinusoide_H_2P_2A_DG;
    public GameObject Path_Sinusoide_H_3P_2A_DG;
    public GameObject Path_Sinusoide_H_1P_4A_DG;
    public GameObject Path_Sinusoide_H_2P_4A_DG;
    public GameObject Path_Sinusoide_H_3P_4A_DG;
    public GameObject Path_Sinusoide_H_1P_8A_DG;
    public GameObject Path_Sinusoide_H_2P_8A_DG;
    public GameObject Path_Sinusoide_H_3P_8A_DG;        
    public GameObject Path_Sinusoide_V_1P_2A_BH;
    public GameObject Path_Sinusoide_V_2P_2A_BH;
    public GameObject Path_Sinusoide_V_3P_2A_BH;
    public GameObject Path_Sinusoide_V_1P_4A_BH;
    public GameObject Path_Sinusoide_V_2P_4A_BH;
    public GameObject Path_Sinusoide_V_3P_4A_BH;
    public GameObject Path_Sinusoide_V_1P_8A_BH;
    public GameObject Path_Sinusoide_V_2P_8A_BH;
    public GameObject Path_Sinusoide_V_3P_8A_BH;
    public GameObject Path_Sinusoide_V_1P_2A_HB;
    public GameObject Path_Sinusoide_V_2P_2A_HB;
    public GameObject Path_Sinusoide_V_3P_2A_HB;
    public GameObject Path_Sinusoide_V_1P_4A_HB;
    public GameObject Path_Sinusoide_V_2P_4A_HB;
    public GameObject Path_Sinusoide_V_3P_4A_HB;
    public GameObject Path_Sinusoide_V_1P_8A_HB;
    public GameObject Path_Sinusoide_V_2P_8A_HB;
    public GameObject Path_Sinusoide_V_3P_8A_HB;
    public GameObject Path_Sinusoide_H_1P_12A_GD;
    public GameObject Path_Sinusoide_H_2P_12A_GD;
    public GameObject Path_Sinusoide_H_3P_12A_GD;
    public GameObject Path_Sinusoide_H_1P_16A_GD;
    public GameObject Path_Sinusoide_H_2P_16A_GD;
    public GameObject Path_Sinusoide_H_3P_16A_GD;
    public GameObject Path_Sinusoide_H_1P_12A_DG;
    public GameObject Path_Sinusoide_H_2P_12A_DG;
    public GameObject Path_Sinusoide_H_3P_12A_DG;
    public GameObject Path_Sinusoide_H_1P_16A_DG;
    public GameObject Path_Sinusoide_H_2P_16A_DG;
    public GameObject Path_Sinusoide_H_3P_16A_DG;
    public GameObject Path_Sinusoide_V_1P_12A_BH;
    public GameObject Path_Sinusoide_V_2P_12A_BH;
    public GameObject Path_Sinusoide_V_3P_12A_BH;
    public GameObject Path_Sinusoide_V_1P_16A_BH;
    public GameObject Path_Sinusoide_V_2P_16A_BH;
    public GameObject Path_Sinusoide_V_3P_16A_BH;
    public GameObject Path_Sinusoide_V_1P_12A_HB;
    public GameObject Path_Sinusoide_V_2P_12A_HB;
    public GameObject Path_Sinusoide_V_3P_12A_HB;
    public GameObject Path_Sinusoide_V_1P_16A_HB;
    public GameObject Path_Sinusoide_V_2P_16A_HB;
    public GameObject Path_Sinusoide_V_3P_16A_HB;
    /// <summary>
    /// Seconds of scaled game time that must pass before Update reacts to the keyboard or writes
    /// Time.timeScale. It keeps falling below zero afterwards, and Update's &lt;= 0 test stays true
    /// from then on.
    /// </summary>
    private float timerInit = 8;
    /// <summary>
    /// Runs once. It finds the session object, hides every path, shows only the one
    /// SelectPathAboutParameters leaves in PathSelectionner and binds the mover for the current
    /// FormeType. It then either freezes or launches motion, depending on whether stats have begun.
    /// Every path field must be assigned, because reading .transform on an empty field throws and
    /// the rest of Start is skipped.
    /// </summary>
    void Start()
    {
        // GameObject.Find returns null when no active object has this name, and the .gameObject
        // access would then throw. An active "CibleVrManager" must therefore exist when Start
        // runs.
        GameManager = GameObject.Find("CibleVrManager").gameObject;

        // A new list is created on each Start, so any entries given to ListPath in the Inspector
        // are discarded.
        ListPath = new List<Transform>();
        // The 60 Sinusoide paths come first, then 20 Ligne, 20 Diagonale, 10 Cercle, 20 Elipse and
        // 20 Huit paths.
        ListPath.Add(Path_Sinusoide_H_1P_2A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_2P_2A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_3P_2A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_1P_4A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_2P_4A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_3P_4A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_1P_8A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_2P_8A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_3P_8A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_1P_2A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_2P_2A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_3P_2A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_1P_4A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_2P_4A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_3P_4A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_1P_8A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_2P_8A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_3P_8A_DG.transform);
        ListPath.Add(Path_Sinusoide_V_1P_2A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_2P_2A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_3P_2A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_1P_4A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_2P_4A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_3P_4A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_1P_8A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_2P_8A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_3P_8A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_1P_2A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_2P_2A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_3P_2A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_1P_4A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_2P_4A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_3P_4A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_1P_8A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_2P_8A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_3P_8A_HB.transform);
        ListPath.Add(Path_Sinusoide_H_1P_12A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_2P_12A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_3P_12A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_1P_16A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_2P_16A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_3P_16A_GD.transform);
        ListPath.Add(Path_Sinusoide_H_1P_12A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_2P_12A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_3P_12A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_1P_16A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_2P_16A_DG.transform);
        ListPath.Add(Path_Sinusoide_H_3P_16A_DG.transform);
        ListPath.Add(Path_Sinusoide_V_1P_12A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_2P_12A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_3P_12A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_1P_16A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_2P_16A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_3P_16A_BH.transform);
        ListPath.Add(Path_Sinusoide_V_1P_12A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_2P_12A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_3P_12A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_1P_16A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_2P_16A_HB.transform);
        ListPath.Add(Path_Sinusoide_V_3P_16A_HB.transform);
        ListPath.Add(Path_Ligne_H_8M_DG.transform);
        ListPath.Add(Path_Ligne_H_8M_GD.transform);
        ListPath.Add(Path_Ligne_H_4M_DG.transform);
        ListPath.Add(Path_Ligne_H_4M_GD.transform);
        ListPath.Add(Path_Ligne_H_2M_DG.transform);
        ListPath.Add(Path_Ligne_H_2M_GD.transform);
        ListPath.Add(Path_Ligne_V_8M_HB.transform);
        ListPath.Add(Path_Ligne_V_8M_BH.transform);
        ListPath.Add(Path_Ligne_V_4M_HB.transform);
        ListPath.Add(Path_Ligne_V_4M_BH.transform);
        ListPath.Add(Path_Ligne_V_2M_HB.transform);
        ListPath.Add(Path_Ligne_V_2M_BH.transform);
        ListPath.Add(Path_Ligne_V_12M_BH.transform);
        ListPath.Add(Path_Ligne_V_12M_HB.transform);
        ListPath.Add(Path_Ligne_V_16M_BH.transform);
        ListPath.Add(Path_Ligne_V_16M_HB.transform);
        ListPath.Add(Path_Ligne_H_12M_GD.transform);
        ListPath.Add(Path_Ligne_H_12M_DG.transform);
        ListPath.Add(Path_Ligne_H_16M_GD.transform);
        ListPath.Add(Path_Ligne_H_16M_DG.transform);
        ListPath.Add(Path_Diagonale_H_8M_DG.transform);
        ListPath.Add(Path_Diagonale_H_8M_GD.transform);
        ListPath.Add(Path_Diagonale_H_4M_DG.transform);
        ListPath.Add(Path_Diagonale_H_4M_GD.transform);
        ListPath.Add(Path_Diagonale_H_2M_DG.transform);
        ListPath.Add(Path_Diagonale_H_2M_GD.transform);
        ListPath.Add(Path_Diagonale_V_8M_DG.transform);
        ListPath.Add(Path_Diagonale_V_8M_GD.transform);
        ListPath.Add(Path_Diagonale_V_4M_DG.transform);
        ListPath.Add(Path_Diagonale_V_4M_GD.transform);
        ListPath.Add(Path_Diagonale_V_2M_DG.transform);
        ListPath.Add(Path_Diagonale_V_2M_GD.transform);
        ListPath.Add(Path_Diagonale_V_12M_GD.transform);
        ListPath.Add(Path_Diagonale_V_12M_DG.transform);
        ListPath.Add(Path_Diagonale_V_16M_GD.transform);
        ListPath.Add(Path_Diagonale_V_16M_DG.transform);
        ListPath.Add(Path_Diagonale_H_12M_GD.transform);
        ListPath.Add(Path_Diagonale_H_12M_DG.transform);
        ListPath.Add(Path_Diagonale_H_16M_GD.transform);
        ListPath.Add(Path_Diagonale_H_16M_DG.transform);
        ListPath.Add(Path_Cercle_8M_H.transform);
        ListPath.Add(Path_Cercle_4M_H.transform);
        ListPath.Add(Path_Cercle_2M_H.transform);
        ListPath.Add(Path_Cercle_8M_A.transform);
        ListPath.Add(Path_Cercle_4M_A.transform);
        ListPath.Add(Path_Cercle_2M_A.transform);
        ListPath.Add(Path_Cercle_12M_H.transform);
        ListPath.Add(Path_Cercle_12M_A.transform);
        ListPath.Add(Path_Cercle_16M_H.transform);
        ListPath.Add(Path_Cercle_16M_A.transform);
        ListPath.Add(Path_Elipse_H_8M_A.transform);
        ListPath.Add(Path_Elipse_H_4M_A.transform);
        ListPath.Add(Path_Elipse_H_2M_A.transform);
        ListPath.Add(Path_Elipse_H_8M_H.transform);
        ListPath.Add(Path_Elipse_H_4M_H.transform);
        ListPath.Add(Path_Elipse_H_2M_H.transform);
        ListPath.Add(Path_Elipse_V_8M_A.transform);
        ListPath.Add(Path_Elipse_V_4M_A.transform);
        ListPath.Add(Path_Elipse_V_2M_A.transform);
        ListPath.Add(Path_Elipse_V_8M_H.transform);
        ListPath.Add(Path_Elipse_V_4M_H.transform);
        ListPath.Add(Path_Elipse_V_2M_H.transform);
        ListPath.Add(Path_Elipse_H_12M_A.transform);
        ListPath.Add(Path_Elipse_H_16M_A.transform);
        ListPath.Add(Path_Elipse_H_12M_H.transform);
        ListPath.Add(Path_Elipse_H_16M_H.transform);
        ListPath.Add(Path_Elipse_V_12M_A.transform);
        ListPath.Add(Path_Elipse_V_16M_A.transform);
        ListPath.Add(Path_Elipse_V_12M_H.transform);
        ListPath.Add(Path_Elipse_V_16M_H.transform);
        ListPath.Add(Path_Huit_H_8M_A.transform);
        ListPath.Add(Path_Huit_H_4M_A.transform);
        ListPath.Add(Path_Huit_H_2M_A.transform);
        ListPath.Add(Path_Huit_H_8M_H.transform);
        ListPath.Add(Path_Huit_H_4M_H.transform);
        ListPath.Add(Path_Huit_H_2M_H.transform);
        ListPath.Add(Path_Huit_V_8M_A.transform);
        ListPath.Add(Path_Huit_V_4M_A.transform);
        ListPath.Add(Path_Huit_V_2M_A.transform);
        ListPath.Add(Path_Huit_V_8M_H.transform);
        ListPath.Add(Path_Huit_V_4M_H.transform);
        ListPath.Add(Path_Huit_V_2M_H.transform);
        ListPath.Add(Path_Huit_H_12M_A.transform);
        ListPath.Add(Path_Huit_H_16M_A.transform);
        ListPath.Add(Path_Huit_H_12M_H.transform);
        ListPath.Add(Path_Huit_H_16M_H.transform);
        ListPath.Add(Path_Huit_V_12M_A.transform);
        ListPath.Add(Path_Huit_V_16M_A.transform);
        ListPath.Add(Path_Huit_V_12M_H.transform);
        ListPath.Add(Path_Huit_V_16M_H.transform);

        // Every path is deactivated first so that, after selection, only the chosen one is
        // switched back on. Without this loop, paths left active in the scene would stay visible
        // next to the selected one.
        foreach (Transform Path in ListPath)
        {
            Path.gameObject.SetActive(false);
        }

        // This must run after the hiding loop, because it only reassigns PathSelectionner and the
        // next line activates whatever the field then holds. When no branch matches, for example
        // Taille 6 or FormeType 7, the field keeps its Inspector value and that object is
        // activated.
        SelectPathAboutParameters();
        // The path is activated after the loop, so the selected path, which is also in ListPath,
        // ends up visible rather than hidden.
        PathSelectionner.SetActive(true);

        // FormeType 4 and 6 use the spline mover. It receives the CurvySpline found on the
        // selected path object; if that object has none, GetComponent returns null and null is
        // assigned.
        if (GameManager.GetComponent<SessionParameters>().FormeType==4 || GameManager.GetComponent<SessionParameters>().FormeType == 6)
        {
            Cible.GetComponent<MetaDataController>().Spline = PathSelectionner.GetComponent<CurvySpline>();
        }
        else
        {
            // For every other FormeType, including values outside 1 to 6, the component is
            // disabled, so Unity no longer calls its per-frame methods.
            Cible.GetComponent<MetaDataController>().enabled = false;
        }

        // Only the camera-driven shapes 1, 2, 3 and 5 touch the CameraPathAnimator anywhere in
        // this class. Start sets their orientationMode to none once; later code changes only speed
        // and animation mode.
        if (GameManager.GetComponent<SessionParameters>().FormeType == 1|| GameManager.GetComponent<SessionParameters>().FormeType == 2 || GameManager.GetComponent<SessionParameters>().FormeType == 3 || GameManager.GetComponent<SessionParameters>().FormeType == 5)
        {
            PathSelectionner.GetComponent<CameraPathAnimator>().orientationMode = CameraPathAnimator.orientationModes.none;    
        }


        // IF STAT SESSION NO YET RUN STOP THIS ACTION (THIS CAN HAPPEND WHEN YOU RELOAD SESSION BEFORE AN RUN SESSION





        //STOP VIEW PATH
        if (!GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().DebutDuCalculDesStats)
        {
            // Stats have not started yet, so the target is frozen. Camera shapes get both a zero
            // pathSpeed and a Stop() call, and FormeType 4 and 6 get a zero MetaDataController
            // speed. Motion then waits for Commencer, which Update calls on the start key.
            if (GameManager.GetComponent<SessionParameters>().FormeType == 1 || GameManager.GetComponent<SessionParameters>().FormeType == 2 || GameManager.GetComponent<SessionParameters>().FormeType == 3 || GameManager.GetComponent<SessionParameters>().FormeType == 5)
            {
                PathSelectionner.GetComponent<CameraPathAnimator>().pathSpeed = 0;
                // Stop() is applied on top of the zero speed; Commencer later writes only
                // pathSpeed back.
                PathSelectionner.GetComponent<CameraPathAnimator>().Stop();
            }
            if (GameManager.GetComponent<SessionParameters>().FormeType == 4 || GameManager.GetComponent<SessionParameters>().FormeType == 6)
            {
                    // For FormeType 4 this zeroes the Cible's MetaDataController, while Update and
                    // Commencer drive the Curve_CibleVR on "FlyerPlayership" for that shape.
                    Cible.GetComponent<MetaDataController>().Speed = 0;
            }
        }
        // ELSE ALLOW SESSION. THIS CAN OCCUR WHRN YOU START SESSION BY VIRTUAL ENVIRONEMNT
        
        if (GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().DebutDuCalculDesStats)
        {
            // Stats are already running, so motion starts at the session speed without waiting for
            // a key press.
            if (GameManager.GetComponent<SessionParameters>().FormeType == 1 || GameManager.GetComponent<SessionParameters>().FormeType == 2 || GameManager.GetComponent<SessionParameters>().FormeType == 3 || GameManager.GetComponent<SessionParameters>().FormeType == 5)
            {
                // SessionParameters.Speed is a string. float.Parse reads it with the current
                // culture, so its decimal separator must match that culture, and an empty or
                // non-numeric value throws FormatException and ends Start here. For example, "2"
                // gives pathSpeed 2.
                PathSelectionner.GetComponent<CameraPathAnimator>().pathSpeed = float.Parse(GameManager.GetComponent<SessionParameters>().Speed);
            }
            if (GameManager.GetComponent<SessionParameters>().FormeType == 4 || GameManager.GetComponent<SessionParameters>().FormeType == 6)
            {
                // The same string parse applies to the spline mover of FormeType 4 and 6.
                Cible.GetComponent<MetaDataController>().Speed = float.Parse(GameManager.GetComponent<SessionParameters>().Speed);
            }
           
        }
    }
    // Update is called once per frame
    void Update()
    {
        // This runs first on every frame, before the input and speed checks, so a change to
        // SessionParameters.Circuit during a session switches between loop and ping-pong on the
        // next frame.
        ChangeLinearLoopPath();
        //Key Navigation
        timerInit -= Time.deltaTime;
        // For the first eight seconds of scaled time this whole block is skipped: keys are ignored
        // and Time.timeScale is left as it is. At a steady 60 frames per second, timerInit reaches
        // zero after about 480 frames.
        if (timerInit <= 0 )
        {
            // GetKeyDown is true only in the frame the key goes down, so holding Space acts once.
            // Update keeps running while Time.timeScale is 0, so the same key can also resume a
            // paused session.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // The keyboard counts only while neither Button.One nor Button.Three is held on
                // the active OVRInput controller. While stats are running, the key toggles pause.
                if (GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().DebutDuCalculDesStats && !OVRInput.Get(OVRInput.Button.One, OVRInput.Controller.Active) && !OVRInput.Get(OVRInput.Button.Three, OVRInput.Controller.Active))
                {
                    Pause();
                }
                // This test comes after the pause test, so a press that starts the session here
                // cannot also reach Pause in the same frame, whatever Commencer changes. While
                // stats are not running, the key starts the session instead.
                if (!GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().DebutDuCalculDesStats && !OVRInput.Get(OVRInput.Button.One, OVRInput.Controller.Active) && !OVRInput.Get(OVRInput.Button.Three, OVRInput.Controller.Active))
                {
                    Commencer();
                }
            }

            // After the delay this runs every frame, so Ispause alone decides the time scale. Any
            // other value written to Time.timeScale is replaced the next time this line runs.
            if (Ispause)
            {
                // A time scale of 0 makes Time.deltaTime 0, so movement scaled by it stops.
                // timerInit also stops changing, but it is already at or below zero at this point.
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        // An else-if chain on FormeType resyncs the speed. A mover at speed 0 is left alone,
        // whether Start stopped it, Commencer has not run yet or Terminer stopped it; only a
        // moving target is reset to the parsed session speed, so a new Speed value applies while
        // it moves. Because of the && short-circuit, GameObject.Find("FlyerPlayership") runs only
        // when FormeType is 4.
        if(GameManager.GetComponent<SessionParameters>().FormeType==4 && GameObject.Find("FlyerPlayership").GetComponent<Curve_CibleVR>().Speed > 0)
        {
            // With Speed "3" the flyer is forced back to 3 every frame. With Speed "0", the first
            // write sets 0, and the > 0 test then blocks every later write.
            GameObject.Find("FlyerPlayership").GetComponent<Curve_CibleVR>().Speed = float.Parse(GameManager.GetComponent<SessionParameters>().Speed);
        }
        else if (GameManager.GetComponent<SessionParameters>().FormeType == 6 && Cible.GetComponent<MetaDataController>().Speed > 0)
        {
            // FormeType 4 with a stopped flyer also reaches this test and the next one. Both fail
            // for 4, so nothing is written in that frame.
            Cible.GetComponent<MetaDataController>().Speed = float.Parse(GameManager.GetComponent<SessionParameters>().Speed);
        }
        else if(GameManager.GetComponent<SessionParameters>().FormeType == 1 || GameManager.GetComponent<SessionParameters>().FormeType == 2 || GameManager.GetComponent<SessionParameters>().FormeType == 3 || GameManager.GetComponent<SessionParameters>().FormeType == 5)
        {
            // The camera check uses a 0.01 threshold instead of > 0, so a pathSpeed of 0.01 or
            // less counts as stopped. For example, a session Speed of "0.005" is written by
            // Commencer but never refreshed here.
            if (PathSelectionner.GetComponent<CameraPathAnimator>().pathSpeed > 0.01f)
            {
                PathSelectionner.GetComponent<CameraPathAnimator>().pathSpeed = float.Parse(GameManager.GetComponent<SessionParameters>().Speed);
            }
        }
    }
    /// <summary>
    /// Starts a session. It calls RefreshWriteDateToFileNow on this GameObject's
    /// RefreshWriteDateFile, starts stat calculation on ScoreManager, then sets the mover of the
    /// current FormeType to the parsed session speed. Once that speed is above zero (above 0.01 for
    /// camera shapes), Update keeps it in step with SessionParameters.Speed. Update calls this
    /// method from the start key only while DebutDuCalculDesStats is false.
    /// </summary>
    public void Commencer()
    {

        GetComponent<RefreshWriteDateFile>().RefreshWriteDateToFileNow();

        // A "ScoreManager" object with a ScoreCalculator must exist, since both lookups are used
        // directly; the speed writes below happen only if this call returns normally.
        GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().CommencerCalculStats();
        // The three FormeType checks are independent ifs. Exactly one of them matches each value
        // from 1 to 6, and none matches other values, which start stats but set no speed.
        if (GameManager.GetComponent<SessionParameters>().FormeType == 1 || GameManager.GetComponent<SessionParameters>().FormeType == 2 || GameManager.GetComponent<SessionParameters>().FormeType == 3 || GameManager.GetComponent<SessionParameters>().FormeType == 5)
        {
            PathSelectionner.GetComponent<CameraPathAnimator>().pathSpeed = float.Parse(GameManager.GetComponent<SessionParameters>().Speed);
        }
        // Unlike Start, which touches the Cible's MetaDataController for FormeType 4, this method
        // uses that component only for 6 and drives the flyer for 4.
        if (GameManager.GetComponent<SessionParameters>().FormeType == 6)
        {
            Cible.GetComponent<MetaDataController>().Speed = float.Parse(GameManager.GetComponent<SessionParameters>().Speed);
        }
        if (GameManager.GetComponent<SessionParameters>().FormeType == 4)
        {
            // This throws if no active "FlyerPlayership" exists or it has no Curve_CibleVR, since
            // both lookups are dereferenced directly.
            GameObject.Find("FlyerPlayership").GetComponent<Curve_CibleVR>().Speed = float.Parse(GameManager.GetComponent<SessionParameters>().Speed);
        }
    }
    /// <summary>
    /// Ends the session. If the game is paused, the Pause call sets Ispause back to false and
    /// switches the button back, and Update then restores Time.timeScale 1 on its next frame after
    /// the start delay. After that, FinDeSession runs on the session object's
    /// ApplyParameterWhenCibleVrLoaded.
    /// </summary>
    public void Terminer()
    {
        if (Ispause)
        {
            Pause();
        }
        GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().FinDeSession();
        // Only the FormeType 4 flyer is stopped here. Zeroing its speed also ends Update's resync,
        // which acts only on a speed above 0; other shapes keep their current speed in this
        // method.
        if (GameManager.GetComponent<SessionParameters>().FormeType == 4)
        {
            GameObject.Find("FlyerPlayership").GetComponent<Curve_CibleVR>().Speed = 0;
        }
    }
    /// <summary>
    /// Toggles rather than sets, so two calls return to the starting state; Terminer relies on this
    /// by calling it only while Ispause is true. The actual freeze happens in Update through
    /// Time.timeScale, not here.
    /// </summary>
    public void Pause()
    {
            Ispause = !Ispause;
            // This needs a PauseButtonSwitch on this same GameObject; without one, GetComponent
            // returns null and this call throws after Ispause has already been flipped.
            GetComponent<PauseButtonSwitch>().ChangePauseButton();
    }

    /// <summary>
    /// Update calls this every frame. It maps SessionParameters.Circuit to a repeat mode, true
    /// giving ping-pong and false giving loop. For FormeType 1, 2, 3 and 5 it sets the
    /// CameraPathAnimator's animation mode; for 4 and 6 it sets the MetaDataController's clamping.
    /// Any other FormeType changes nothing.
    /// </summary>
    public void ChangeLinearLoopPath()
    {
        //Camera
        if (GameManager.GetComponent<SessionParameters>().FormeType == 1||GameManager.GetComponent<SessionParameters>().FormeType==2 || GameManager.GetComponent<SessionParameters>().FormeType == 3 || GameManager.GetComponent<SessionParameters>().FormeType == 5)
        {
            // Circuit is a bool tested by two separate ifs, so exactly one of the two assignments
            // runs on each call.
            if (GameManager.GetComponent<SessionParameters>().Circuit)
            {
                PathSelectionner.GetComponent<CameraPathAnimator>().animationMode = CameraPathAnimator.animationModes.pingPong;
            }
            if (!GameManager.GetComponent<SessionParameters>().Circuit)
            {
                PathSelectionner.GetComponent<CameraPathAnimator>().animationMode = CameraPathAnimator.animationModes.loop;
            }
        }

        //Player
        if (GameManager.GetComponent<SessionParameters>().FormeType == 4 || GameManager.GetComponent<SessionParameters>().FormeType == 6)
        {
            // For FormeType 4 the clamping goes to the Cible's MetaDataController, while Update
            // and Commencer set speed on the flyer's Curve_CibleVR for that shape.
            if (GameManager.GetComponent<SessionParameters>().Circuit)
            {
                // The Curvy clamping values PingPong and Loop are the spline-side counterparts of
                // the animator's pingPong and loop modes, so both kinds of mover follow the same
                // Circuit rule.
                Cible.GetComponent<MetaDataController>().Clamping = CurvyClamping.PingPong;
            }
            if (!GameManager.GetComponent<SessionParameters>().Circuit)
            {
                Cible.GetComponent<MetaDataController>().Clamping = CurvyClamping.Loop;
            }
        }

    }
    /// <summary>
    /// Walks a decision tree over SessionParameters and assigns one path object to PathSelectionner
    /// when the values match. It never activates or hides anything; Start handles that. FormeType
    /// picks the shape group, then Orientation (H when false, V when true), Sens, Taille (2, 4, 8,
    /// 12 or 16) and, for FormeType 4, Periode (1 to 3) narrow the choice. Values outside these
    /// sets leave the field unchanged. For example, FormeType 4, Orientation true, Sens false,
    /// Taille 8 and Periode 2 give Path_Sinusoide_V_2P_8A_HB.
    /// </summary>
    public void SelectPathAboutParameters()
    {
        // The FormeType blocks are separate ifs, but each tests a different value of the same int,
        // so at most one of them runs.
        if(GameManager.GetComponent<SessionParameters>().FormeType==1)
        {
           // For lines, Orientation false picks the H fields and true picks the V fields; the
           // else-if below repeats the test only as its complement.
           if(!GameManager.GetComponent<SessionParameters>().Orientation)
           {
                // In the horizontal case, Sens false picks the _DG fields. Taille must equal the
                // number before "M" exactly, so Taille 6 matches nothing and leaves the field as
                // it was.
                if(!GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                            PathSelectionner = Path_Ligne_H_2M_DG;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                            PathSelectionner = Path_Ligne_H_4M_DG;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                            PathSelectionner = Path_Ligne_H_8M_DG;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Ligne_H_12M_DG;
                    }
                 
                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Ligne_H_16M_DG;
                    }
                    
                }
                // Sens true picks the _GD horizontal lines with the same Taille matching.
                if(GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Ligne_H_2M_GD;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Ligne_H_4M_GD;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Ligne_H_8M_GD;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Ligne_H_12M_GD;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Ligne_H_16M_GD;
                    }
                }
           }
           else if(GameManager.GetComponent<SessionParameters>().Orientation)
           {
                // For vertical lines, Sens false picks the _HB fields, and the Sens true branch
                // below picks the _BH fields.
                if (!GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Ligne_V_2M_HB;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Ligne_V_4M_HB;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Ligne_V_8M_HB;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Ligne_V_12M_HB;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Ligne_V_16M_HB;
                    }
                }
                if (GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Ligne_V_2M_BH;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Ligne_V_4M_BH;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Ligne_V_8M_BH;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Ligne_V_12M_BH;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Ligne_V_16M_BH;
                    }
                }
            }
        }
        // Circles do not read Orientation at all; only Sens and Taille decide the choice.
        if (GameManager.GetComponent<SessionParameters>().FormeType == 2)
        {
                // Sens false picks the _A circles. For example, Taille 12 gives Path_Cercle_12M_A.
                if (!GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Cercle_2M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Cercle_4M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Cercle_8M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Cercle_12M_A;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Cercle_16M_A;
                    }
                }
                // Sens true picks the _H circles.
                if (GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Cercle_2M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Cercle_4M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Cercle_8M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Cercle_12M_H;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Cercle_16M_H;
                    }
                }
        }

        // Ellipses use the same three levels as lines, Orientation then Sens then Taille, with _A
        // for Sens false and _H for Sens true.
        if (GameManager.GetComponent<SessionParameters>().FormeType == 3)
        {
            // Orientation false leads to the H ellipses. For example, Sens true with Taille 4
            // gives Path_Elipse_H_4M_H.
            if (!GameManager.GetComponent<SessionParameters>().Orientation)
            {
                if (!GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Elipse_H_2M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Elipse_H_4M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Elipse_H_8M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Elipse_H_12M_A;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Elipse_H_16M_A;
                    }
                }
                if (GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Elipse_H_2M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Elipse_H_4M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Elipse_H_8M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Elipse_H_12M_H;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Elipse_H_16M_H;
                    }
                }
            }
            else if (GameManager.GetComponent<SessionParameters>().Orientation)
            {
                // Orientation true leads to the V ellipses, with the same Sens and Taille rules.
                if (!GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Elipse_V_2M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Elipse_V_4M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Elipse_V_8M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Elipse_V_12M_A;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Elipse_V_16M_A;
                    }
                }
                if (GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Elipse_V_2M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Elipse_V_4M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Elipse_V_8M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Elipse_V_12M_H;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Elipse_V_16M_H;
                    }
                }
            }
        }


        // Sinusoids add a fourth level. Within each Taille, Periode 1, 2 or 3 picks the field
        // containing 1P, 2P or 3P. Any other Periode leaves PathSelectionner unchanged even when
        // Orientation, Sens and Taille all match.
        if (GameManager.GetComponent<SessionParameters>().FormeType == 4)
        {
            // Orientation false leads to the horizontal sinusoids, 30 fields split by Sens.
            if (!GameManager.GetComponent<SessionParameters>().Orientation)
            {
                if (!GameManager.GetComponent<SessionParameters>().Sens)
                {
                    // Sens false picks the _DG horizontal sinusoids, and Taille matches the number
                    // before "A". For example, Taille 4 with Periode 1 gives
                    // Path_Sinusoide_H_1P_4A_DG.
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        if(GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_2A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_2A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_2A_DG;
                        }
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_4A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_4A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_4A_DG;
                        }

                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_8A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_8A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_8A_DG;
                        }
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_12A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_12A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_12A_DG;
                        }
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_16A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_16A_DG;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_16A_DG;
                        }
                    }
                }
                // Sens true picks the _GD horizontal sinusoids over the same grid of five Taille
                // values and three Periode values.
                if (GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_2A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_2A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_2A_GD;
                        }
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_4A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_4A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_4A_GD;
                        }
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_8A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_8A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_8A_GD;
                        }
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_12A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_12A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_12A_GD;
                        }

                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_H_1P_16A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_H_2P_16A_GD;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_H_3P_16A_GD;
                        }
                    }
                }
            }
            else if (GameManager.GetComponent<SessionParameters>().Orientation)
            {
                // Vertical sinusoids: Sens false picks _HB and the Sens true branch below picks
                // _BH, each over the same grid of 15 fields.
                if (!GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_2A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_2A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_2A_HB;
                        }
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_4A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_4A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_4A_HB;
                        }
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_8A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_8A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_8A_HB;
                        }
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_12A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_12A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_12A_HB;
                        }
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_16A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_16A_HB;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_16A_HB;
                        }
                    }

                }
                if (GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_2A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_2A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_2A_BH;
                        }
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_4A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_4A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_4A_BH;
                        }
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_8A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_8A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_8A_BH;
                        }
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_12A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_12A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_12A_BH;
                        }

                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        if (GameManager.GetComponent<SessionParameters>().Periode == 1)
                        {
                            PathSelectionner = Path_Sinusoide_V_1P_16A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 2)
                        {
                            PathSelectionner = Path_Sinusoide_V_2P_16A_BH;
                        }
                        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
                        {
                            PathSelectionner = Path_Sinusoide_V_3P_16A_BH;
                        }
                    }
                }
            }
        }




        // Huit paths follow the ellipse rules exactly: Orientation picks H or V, Sens picks _A or
        // _H, and Taille picks the size.
        if (GameManager.GetComponent<SessionParameters>().FormeType == 5)
        {
            // Orientation false leads to the H Huit fields. For example, Sens false with Taille 16
            // gives Path_Huit_H_16M_A.
            if (!GameManager.GetComponent<SessionParameters>().Orientation)
            {
                if (!GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Huit_H_2M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Huit_H_4M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Huit_H_8M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Huit_H_12M_A;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Huit_H_16M_A;
                    }
                }
                if (GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Huit_H_2M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Huit_H_4M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Huit_H_8M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Huit_H_12M_H;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Huit_H_16M_H;
                    }
                }
            }
            else if (GameManager.GetComponent<SessionParameters>().Orientation)
            {
                // Orientation true leads to the V Huit fields with the same Sens and Taille rules.
                if (!GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Huit_V_2M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Huit_V_4M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Huit_V_8M_A;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Huit_V_12M_A;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Huit_V_16M_A;
                    }
                }
                if (GameManager.GetComponent<SessionParameters>().Sens)
                {
                    if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                    {
                        PathSelectionner = Path_Huit_V_2M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                    {
                        PathSelectionner = Path_Huit_V_4M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                    {
                        PathSelectionner = Path_Huit_V_8M_H;
                    }
                    if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                    {
                        PathSelectionner = Path_Huit_V_12M_H;
                    }

                    if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                    {
                        PathSelectionner = Path_Huit_V_16M_H;
                    }
                }
            }
        }

        // FormeType 6 ignores Orientation and Sens and uses OrientationDiagonale instead: 0 gives
        // the H _DG fields, 1 the H _GD fields, 3 the V _DG fields and 2 the V _GD fields. Any
        // value other than 0 to 3 leaves PathSelectionner unchanged.
        if (GameManager.GetComponent<SessionParameters>().FormeType == 6)
        {
            // For example, OrientationDiagonale 0 with Taille 8 gives Path_Diagonale_H_8M_DG.
            if(GameManager.GetComponent<SessionParameters>().OrientationDiagonale==0)
            {
                if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                {
                    PathSelectionner = Path_Diagonale_H_2M_DG;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                {
                    PathSelectionner = Path_Diagonale_H_4M_DG;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                {
                    PathSelectionner = Path_Diagonale_H_8M_DG;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                {
                    PathSelectionner = Path_Diagonale_H_12M_DG;
                }

                if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                {
                    PathSelectionner = Path_Diagonale_H_16M_DG;
                }
            }
            if (GameManager.GetComponent<SessionParameters>().OrientationDiagonale == 1)
            {
                if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                {
                    PathSelectionner = Path_Diagonale_H_2M_GD;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                {
                    PathSelectionner = Path_Diagonale_H_4M_GD;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                {
                    PathSelectionner = Path_Diagonale_H_8M_GD;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                {
                    PathSelectionner = Path_Diagonale_H_12M_GD;
                }

                if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                {
                    PathSelectionner = Path_Diagonale_H_16M_GD;
                }
            }
            // The case for 3 is tested before the case for 2, but the tests exclude each other, so
            // their order does not change the result.
            if (GameManager.GetComponent<SessionParameters>().OrientationDiagonale == 3)
            {
                if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                {
                    PathSelectionner = Path_Diagonale_V_2M_DG;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                {
                    PathSelectionner = Path_Diagonale_V_4M_DG;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                {
                    PathSelectionner = Path_Diagonale_V_8M_DG;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                {
                    PathSelectionner = Path_Diagonale_V_12M_DG;
                }

                if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                {
                    PathSelectionner = Path_Diagonale_V_16M_DG;
                }
            }
            // OrientationDiagonale 2 picks the V _GD diagonals. For example, Taille 2 gives
            // Path_Diagonale_V_2M_GD.
            if (GameManager.GetComponent<SessionParameters>().OrientationDiagonale == 2)
            {
                if (GameManager.GetComponent<SessionParameters>().Taille == 2)
                {
                    PathSelectionner = Path_Diagonale_V_2M_GD;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 4)
                {
                    PathSelectionner = Path_Diagonale_V_4M_GD;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 8)
                {
                    PathSelectionner = Path_Diagonale_V_8M_GD;
                }
                if (GameManager.GetComponent<SessionParameters>().Taille == 12)
                {
                    PathSelectionner = Path_Diagonale_V_12M_GD;
                }

                if (GameManager.GetComponent<SessionParameters>().Taille == 16)
                {
                    PathSelectionner = Path_Diagonale_V_16M_GD;
                }
            }
        }

    }
}
