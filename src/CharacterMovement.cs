/*
 * Moves a character toward an assigned target object and handles jumping, switching animations as
 * its state changes. SetTargetPosition starts the walk, and each Update steps toward the target at
 * speed units per second. Within one unit the target is cleared, CharacterData.isInPosition is set
 * and the idle animation plays. Jump applies an upward impulse only when the character is grounded
 * and alive and clears the GroundCheck flag. Update then waits for the flag to come back and plays
 * the landing.
 */
using Assets.HeroEditor.Common;
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
    public float speed = 5;
    public float jumpForce = 5;
    public GameObject TargetPosition;
    bool isJumping;

    // Update is called once per frame
    void Update()
    {
        // Landing is detected once the ground check reports contact again after a jump began.
        if (isJumping && IsGrounded())
        {
            isJumping = false;
            gameObject.GetComponent<CharacterAnimation>().LandedAnimation();
            gameObject.GetComponent<CharacterAnimation>().IdleAnimation();
        }
        

        if (TargetPosition != null)
        {
            if (Vector3.Distance(gameObject.transform.position, TargetPosition.transform.position) < 1f)
            {
                TargetPosition = null;
                GetComponent<CharacterData>().isInPosition = true;
                GetComponent<CharacterAnimation>().IdleAnimation();
            }
            else
            {
                // Moves in x and y only; converting the Vector2 result back to a position sets z
                // to 0.
                transform.position = Vector2.MoveTowards(new Vector2(transform.position.x, transform.position.y),
                    TargetPosition.transform.position, speed * Time.deltaTime);
            }
        }
    }

    public void SetTargetPosition(GameObject targetPos)
    {
        TargetPosition = targetPos;
        GetComponent<CharacterAnimation>().WalkAnimation();
    }

    public void LookAt(GameObject objectToLookAt)
    {
    }
    
    public void Jump()
    {
        if (IsGrounded() && GetComponent<CharacterData>().IsAlive())
        {
            isJumping = true;
            // Contact is reported anew only once the body has left the ground and come back.
            transform.Find("GroundCheck").GetComponent<GroundCheck>().isGrounded = false;
            GetComponent<CharacterAnimation>().JumpAnimation();
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
        }
    }

    private bool IsGrounded()
    {
        // Requires a child named GroundCheck that carries a GroundCheck component.
        return transform.Find("GroundCheck").GetComponent<GroundCheck>().isGrounded;
    }
}
