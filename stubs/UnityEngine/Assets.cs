// Stand-in for UnityEngine.SerializeField, Sprite, CanvasGroup and Time (Unity engine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Sprites are art that is not here: a loaded sprite is blank and carries only its name.
    /// </summary>
    public sealed class Sprite : Object
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
    }
}
