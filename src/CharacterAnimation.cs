using UnityEngine;

/// <summary>
/// Sets Animator triggers for a character; the Animator may sit on the character or a child, and a
/// character without one simply shows no animation.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
    private Animator animator;

    /// <summary>
    /// The trigger carries the spell's name, e.g. "Fireball" or "Attack".
    /// </summary>
    public void SpellAnimation(string spellName)
    {
        SetTrigger(spellName);
    }

    public void IdleAnimation()
    {
        SetTrigger("Idle");
    }

    public void WalkAnimation()
    {
        SetTrigger("Walk");
    }

    public void JumpAnimation()
    {
        SetTrigger("Jump");
    }

    public void LandedAnimation()
    {
        SetTrigger("Landed");
    }

    public void DieAnimation()
    {
        SetTrigger("Die");
    }

    private void SetTrigger(string trigger)
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }

        if (animator != null)
        {
            animator.SetTrigger(trigger);
        }
    }
}
