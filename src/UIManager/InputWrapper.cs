using UnityEngine;

namespace UIManager
{
    /// <summary>
    /// The touch and mouse input that the swipe controls read, taken from UnityEngine.Input.
    /// </summary>
    public static class InputWrapper
    {
        public static int touchCount
        {
            get { return Input.touchCount; }
        }

        public static Touch GetTouch(int index)
        {
            return Input.GetTouch(index);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Input.GetMouseButtonDown(button);
        }
    }
}
