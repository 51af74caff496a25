// Stand-in for Unity's UnityEngine.Input (mouse and touch), Touch and TouchPhase. The host feeds it before a
// frame (SetMouse, SetTouch, ClearTouches); the engine calls EndFrame after each frame to clear Down/Up.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Vector3 s_MousePosition;
        private static bool s_Pressed, s_Down, s_Up;
        private static readonly List<Touch> s_Touches = new List<Touch>();

        static Input()
        {
            Engine.Resetting += () =>
            {
                s_MousePosition = new Vector3(0f, 0f, 0f);
                s_Pressed = s_Down = s_Up = false;
                s_Touches.Clear();
            };
        }

        public static Vector3 mousePosition => s_MousePosition;

        // Button 0 (left or first finger) is the only one the host feeds.
        public static bool GetMouseButton(int button) => button == 0 && s_Pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;

        public static int touchCount => s_Touches.Count;
        public static Touch GetTouch(int index) => s_Touches[index];

        // Stand-in (host): the mouse for the coming frame; Down/Up follow from the previous pressed state.
        public static void SetMouse(Vector3 position, bool pressed)
        {
            s_MousePosition = position;
            if (pressed && !s_Pressed) s_Down = true;
            if (!pressed && s_Pressed) s_Up = true;
            s_Pressed = pressed;
        }

        // Stand-in (host): the one finger (fingerId 0) for the coming frame. As on a phone, where Unity mirrors
        // the first touch to the mouse, it also moves the mouse and holds button 0 until the touch ends.
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            s_Touches.Clear();
            s_Touches.Add(new Touch { fingerId = 0, phase = phase });
            SetMouse(new Vector3(position.x, position.y, 0f), phase != TouchPhase.Ended && phase != TouchPhase.Canceled);
        }

        // Stand-in (host): no finger on the screen.
        public static void ClearTouches()
        {
            s_Touches.Clear();
        }

        // After each frame: Down/Up last one frame; an ended touch is gone and a began or moved one holds still,
        // as in Unity.
        internal static void EndFrame()
        {
            s_Down = s_Up = false;
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch touch = s_Touches[i];
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    s_Touches.RemoveAt(i);
                }
                else if (touch.phase != TouchPhase.Stationary)
                {
                    touch.phase = TouchPhase.Stationary;
                    s_Touches[i] = touch;
                }
            }
        }
    }
}
