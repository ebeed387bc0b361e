/*
 * Keeps Session_SetUp's active state in step with this object's Animator on base layer 0. Each
 * physics step it shows the object once the layer is in "Pannel_Open", and hides it once the layer
 * is in neither "Pannel_Open" nor "Pannel_Close".
 */
using UnityEngine;

public class ActivateSetUpOnPanel : MonoBehaviour
{
    public GameObject Session_SetUp;
    public Animator _Anim;

    void Awake()
    {
        _Anim = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        if(Session_SetUp.activeInHierarchy == false)
        {
            if(_Anim.GetCurrentAnimatorStateInfo(0).IsName("Pannel_Open"))
            {
                Session_SetUp.SetActive(true);
            }
        }
        else
        {
            if(_Anim.GetCurrentAnimatorStateInfo(0).IsName("Pannel_Open") == false)
            {
                // Excluding the close state keeps the object visible while the closing animation
                // plays.
                if(_Anim.GetCurrentAnimatorStateInfo(0).IsName("Pannel_Close")== false)
                {
                    Session_SetUp.SetActive(false);
                }
               
            }
        }
    }
}
