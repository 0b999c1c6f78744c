// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity engine): the input of the current
// frame, as the host gives it to EngineHost.RunFrame.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Moved = 1,
        Ended = 3
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }

        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static bool mouseButtonUp;

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseButtonUp;
        }
    }
}
