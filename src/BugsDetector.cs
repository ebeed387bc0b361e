/*
 * Each frame picks, among registered bug objects, the one whose direction from this object is
 * closest to the reticle direction within an angular threshold. AddBug and RemoveBug keep the
 * list, and m_target and m_targeted are reset every frame before they receive the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class BugsDetector : MonoBehaviour
{
    public List<GameObject> m_bugs;
    public float m_rayon;
    public GameObject m_target;
    public bool m_targeted;
    public Transform m_transform;
    public GameObject m_GUI_reticule;

    public float m_factorRay = 0.3607971f;
	public float m_size_insect = 0.100f;

    // Use this for initialization
    void Start()
    {
        // Start replaces the list, so entries set in the inspector are dropped.
        m_bugs = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        m_targeted = false;
        m_target = null;
        float plusPetitAngle = float.MaxValue;
        for (int i = 0; i < m_bugs.Count; i++)
        {
            Vector3 bugDirection = m_bugs[i].transform.position - transform.position;
            bugDirection = bugDirection.normalized;
            Vector3 reticuleDirection = m_GUI_reticule.transform.position - transform.position;
            reticuleDirection.Normalize();

            // For example, m_rayon 1 with the default factor and size gives atan2(0.3508, 1.524),
            // a threshold of about 12.96°.
            var angle = Mathf.Abs(Vector3.Angle(reticuleDirection, bugDirection));
            // The threshold is atan(radius·factor − 0.1·size, 1.524) in degrees. If several
            // bugs fall inside it, the one closest to the aim wins.
            if (angle < Mathf.Atan2((m_rayon * m_factorRay) - 0.1f * m_size_insect, 1.524f) * Mathf.Rad2Deg && angle < plusPetitAngle)
            {
                plusPetitAngle = angle;
                m_targeted = true;
                m_target = m_bugs[i];
            }
        }
    }
    public void AddBug(GameObject _bug)
    {
        m_bugs.Add(_bug);
    }

    public void RemoveBug(GameObject _bug)
    {
        m_bugs.Remove(_bug);
    }
}
