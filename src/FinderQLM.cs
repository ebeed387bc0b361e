using UnityEngine;
using UnityEngine.UI;
using QlmLicenseLib;
using TMPro;

public class FinderQLM : MonoBehaviour
{
    /// <summary>
    /// Private, but set in the inspector through SerializeField.
    /// </summary>
    [SerializeField]
    private GameObject Button;
    [SerializeField]
    private GameObject Text;
    // Start is called before the first frame update
    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {

    }
}
