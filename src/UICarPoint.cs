/*
 * Places this UI element where the car appears from a camera by dividing the X and Z offsets by
 * the Y offset, scaled by m. ExecuteInEditMode makes it update in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UICarPoint : MonoBehaviour
{
    public Transform Camera;
    public Transform Car;
    RectTransform rt;
    public float m = 1;
    // Start is called before the first frame update
    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    private void LateUpdate()
    {
        float x = (Car.position - Camera.position).x;
        float y = (Car.position - Camera.position).y;
        float z = (Car.position - Camera.position).z;
        // Offsets x 10, z 20 and y 50 with m 100 give (20, 40); a zero Y offset yields infinite or
        // NaN coordinates.
        float X = x * 1 / y * m;
        float Z = z * 1 / y * m;
        rt.localPosition =new Vector2(X, Z);
    }
}
