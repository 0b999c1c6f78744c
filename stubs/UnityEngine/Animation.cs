// Stand-in for UnityEngine.Animation, AnimationClip and WrapMode (Unity engine). The clips are art
// that is not here: any name gives a blank clip of a short fixed length, which raises no events.
// An animation plays a clip for its length (or loops it) as frames advance, and shows the pose of
// the clip it last played or sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public sealed class AnimationClip : Object
    {
        internal const float BlankLength = 0.25f;

        internal AnimationClip(string clipName)
        {
            name = clipName;
        }

        public float length
        {
            get { return BlankLength; }
        }

        public WrapMode wrapMode { get; set; }

        public void SampleAnimation(GameObject go, float time)
        {
            Animation animation = go.GetComponent<Animation>();
            if (animation != null)
            {
                animation.Show(this, time);
            }
        }
    }

    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
        private AnimationClip _playing;

        public WrapMode wrapMode { get; set; }

        public AnimationClip clip
        {
            get { return GetClip(gameObject.name); }
        }

        public bool isPlaying
        {
            get { return _playing != null; }
        }

        internal AnimationClip Shown { get; private set; }

        internal float ShownTime { get; private set; }

        public AnimationClip GetClip(string clipName)
        {
            if (!_clips.TryGetValue(clipName, out AnimationClip found))
            {
                found = new AnimationClip(clipName);
                _clips[clipName] = found;
            }
            return found;
        }

        public bool Play()
        {
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            _playing = GetClip(animation);
            Show(_playing, 0);
            return true;
        }

        public void Stop()
        {
            _playing = null;
        }

        internal void Show(AnimationClip shown, float time)
        {
            Shown = shown;
            ShownTime = time;
        }

        internal void Advance(float deltaTime)
        {
            if (_playing == null)
            {
                return;
            }
            float time = ShownTime + deltaTime;
            WrapMode mode = _playing.wrapMode != WrapMode.Default ? _playing.wrapMode : wrapMode;
            if (time >= _playing.length && mode == WrapMode.Loop)
            {
                time %= _playing.length;
            }
            else if (time >= _playing.length)
            {
                time = _playing.length;
                _playing = null;
            }
            ShownTime = time;
        }
    }
}
