/*
 * Once, about one real-time second after the first frame, copies the Text strings of this object's
 * first 24 children into the matching input fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CloneVVSTmp : MonoBehaviour
{
    public InputField[] inputFields;
    public Coroutine c;

    // Update is called once per frame
    void Update()
    {
        if (c == null)
        {
            // The coroutine handle stays set after it ends, so the copy runs only once.
            c = StartCoroutine(FillInputFiels());
        }
    }

    IEnumerator FillInputFiels()
    {
        Debug.Log("--------Wait 1");
        yield return new WaitForSecondsRealtime(1.0f);
        Debug.Log("--------Copy");
        for (int i = 0; i < 24; i++)
        {
            inputFields[i].text = transform.GetChild(i).GetComponent<Text>().text;
        }
    }
}
