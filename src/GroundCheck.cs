/*
 * Reports through isGrounded whether this trigger overlaps a collider on a layer in
 * groundLayerMask.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    [SerializeField]
    private LayerMask groundLayerMask; 

    public bool isGrounded = false;

    private void OnTriggerStay2D(Collider2D collider)
    {
        // The bit for layer 8 is 256, so the test passes when the mask contains bit 256.
        isGrounded = collider != null && ((1 << collider.gameObject.layer) & groundLayerMask) != 0;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        isGrounded = false;
    }
}
