// Stand-in for the Locomotion helper of Mecanim's sample: drives an animator's Speed and Direction floats.
using UnityEngine;

public class Locomotion
{
    readonly Animator m_Animator;

    public Locomotion(Animator animator) { m_Animator = animator; }

    public void Do(float speed, float direction)
    {
        m_Animator.SetFloat("Speed", speed);
        m_Animator.SetFloat("Direction", direction);
    }
}
