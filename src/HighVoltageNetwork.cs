/*
 * On Awake, links each child pylon to its next sibling in hierarchy order, leaving the last
 * unlinked, and rebuilds its cables, so reordering children changes the chain.
 */
using UnityEngine;

public class HighVoltageNetwork : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    void Awake() {
        for(int j = 0; j< transform.childCount; j++) {
            HighVoltageCables highVoltageCables = transform.GetChild(j).gameObject.GetComponent<HighVoltageCables>();
            if(highVoltageCables!=null) {
                highVoltageCables.nextHighVoltage = j ==  transform.childCount -1 ? null : transform.GetChild(j+1).gameObject;
                highVoltageCables.Create();
            }
        }
    }

    void Update()
    {
    }
}
