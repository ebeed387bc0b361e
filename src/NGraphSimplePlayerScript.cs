/*
 * Moves this object across the X–Z plane from the arrow keys each frame and keeps it inside a
 * square spanning -10 to 10 on both axes, leaving Y unchanged.
 */
using UnityEngine;

public class NGraphSimplePlayerScript : MonoBehaviour
{
    #region members

    private const float MOVEMENT_RATE = 80f;
    private Transform mTransform;

    #endregion members

    #region unity functions

    public void Awake()
    {
        // The transform is cached once here so Update reuses it every frame.
        mTransform = transform;
    }

    public void Update()
    {
        Vector3 position = mTransform.position;

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // At 80 units per second, one frame at 60 fps moves about 1.33 units.
            position.x -= MOVEMENT_RATE * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            position.x += MOVEMENT_RATE * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            position.z -= MOVEMENT_RATE * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            position.z += MOVEMENT_RATE * Time.deltaTime;
        }

        position.x = Mathf.Clamp(position.x, -10f, 10f);
        position.z = Mathf.Clamp(position.z, -10f, 10f);
        // Vector3 is a struct, so the edited copy must be written back to move the object.
        mTransform.position = position;
    }

    #endregion unity functions
}
