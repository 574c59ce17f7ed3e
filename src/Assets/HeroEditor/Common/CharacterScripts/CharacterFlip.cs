/*
 * Mirrors the object horizontally by the sign of its local X scale: LEFT makes it negative, and
 * any other value makes it positive. Start applies startDirection once.
 */
using UnityEngine;

namespace Assets.HeroEditor.Common.CharacterScripts
{
    public class CharacterFlip : MonoBehaviour
    {
        public int startDirection = RIGHT;
        public static int LEFT = 1;
        public static int RIGHT = 2;

        public void Start()
        {
            SetDirection(startDirection);
        }

        public void SetDirection(int direction)
        {
            var localScale = transform.localScale;
            // The sign is cleared first, so repeated calls set the facing rather than toggle it.
            // For example, -2 with RIGHT becomes 2.
            localScale.x = Mathf.Abs(localScale.x);

            if (direction == LEFT)
            {
                localScale.x *= -1;
            }
            else
            {
                localScale.x *= 1;
            }

            transform.localScale = localScale;
        }
    }
}
