// The Unity engine's player loop and renderer, as a host program drives them. These two entries are
// not Unity API: RunFrame runs one frame of the scene, and DescribeScene writes what the scene
// shows as text, in place of a rendered picture.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        /// <summary>
        /// One frame, in Unity's order: Start for components that have not started, FixedUpdate,
        /// Update, a step of each running coroutine, then animations and tweens move on by the
        /// frame's time. The touches and the mouse release are the frame's input.
        /// </summary>
        public static void RunFrame(Touch[] touches = null, bool mouseButtonUp = false, float deltaTime = FrameTime)
        {
            Input.touches = touches ?? new Touch[0];
            Input.mouseButtonUp = mouseButtonUp;
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in Running<MonoBehaviour>())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in Running<MonoBehaviour>())
                {
                    if (behaviour.started && Runs(behaviour))
                    {
                        behaviour.Send(message);
                    }
                }
            }
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (coroutine.Owner == null || !coroutine.Owner.gameObject.activeInHierarchy || !coroutine.Step())
                {
                    Coroutines.Remove(coroutine);
                }
            }
            foreach (Animation animation in Running<Animation>())
            {
                if (animation.enabled)
                {
                    animation.Advance(deltaTime);
                }
            }
            LeanTween.Advance(deltaTime);
            Input.touches = new Touch[0];
            Input.mouseButtonUp = false;
        }

        /// <summary>
        /// One line for each active object: its path, then the text, sprite, playing clip (or the
        /// pose of the clip last played or sampled), alpha and sound that it shows.
        /// </summary>
        public static string DescribeScene()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject root in Roots.ToArray())
            {
                Describe(root, string.Empty, text);
            }
            return text.ToString();
        }

        private static void Describe(GameObject obj, string parentPath, StringBuilder text)
        {
            if (!obj.activeInHierarchy)
            {
                return;
            }
            string path = parentPath + obj.name;
            text.Append(path);
            foreach (Component component in obj.Components)
            {
                if (component is TextMeshProUGUI label && !string.IsNullOrEmpty(label.text))
                {
                    text.Append(" text=\"").Append(label.text).Append('"');
                }
                else if (component is Image image && image.sprite != null)
                {
                    text.Append(" sprite=").Append(image.sprite.name);
                }
                else if (component is Animation animation && animation.Shown != null)
                {
                    text.Append(animation.isPlaying ? " clip=" : " pose=").Append(animation.Shown.name);
                    text.Append(animation.isPlaying ? string.Empty : "@" + animation.ShownTime.ToString("0.##", CultureInfo.InvariantCulture));
                }
                else if (component is CanvasGroup group)
                {
                    text.Append(" alpha=").Append(group.alpha.ToString("0.##", CultureInfo.InvariantCulture));
                }
                else if (component is AudioSource source && source.Played != null)
                {
                    text.Append(" sound=").Append(source.Played.name);
                }
            }
            text.AppendLine();
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Describe(obj.transform.GetChild(i).gameObject, path + "/", text);
            }
        }

        private static bool Runs(Behaviour behaviour)
        {
            return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static List<T> Running<T>() where T : Component
        {
            List<GameObject> objects = new List<GameObject>();
            foreach (GameObject root in Roots.ToArray())
            {
                root.Collect(objects);
            }
            List<T> found = new List<T>();
            foreach (GameObject obj in objects)
            {
                foreach (Component component in obj.Components)
                {
                    if (component is T match && obj.activeInHierarchy)
                    {
                        found.Add(match);
                    }
                }
            }
            return found;
        }
    }
}
