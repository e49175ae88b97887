/*
 * Answers per-touch questions from Unity's touch input by index: has touch num just begun, is it
 * held (stationary or moving), or has it just ended. Each phase query first checks the index
 * against the touch count, so an absent touch gives false instead of an error.
 */
using UnityEngine;
namespace Game.Core.Util
{
    public static class GameInputHelper
    {
        public static int GetTouchCount()
        {
            return Input.touchCount;
        }
        public static bool IsTouchDown(int num)
        {
            if (Input.touchCount > num)
            {
                if (Input.GetTouch(num).phase == TouchPhase.Began)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Moved counts as held, so a finger that is dragging keeps this true.
        /// </summary>
        public static bool IsKeepingTouch(int num)
        {
            if (Input.touchCount > num)
            {
                if (Input.GetTouch(num).phase == TouchPhase.Stationary ||
                    Input.GetTouch(num).phase == TouchPhase.Moved)
                    return true;
            }

            return false;
        }

        public static bool IsTouchUp(int num)
        {
            if (Input.touchCount > num)
            {
                if (Input.GetTouch(num).phase == TouchPhase.Ended)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// This one does not check the index, so confirm the touch exists first. The Vector2
        /// position converts to a Vector3 with z = 0.
        /// </summary>
        public static Vector3 GetScreenPosition(int num)
        {
            return Input.GetTouch(num).position;
        }
    }
}
