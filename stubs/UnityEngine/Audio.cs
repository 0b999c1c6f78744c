// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine). Sounds are art that is not
// here: a clip is blank and carries only its name, and a source keeps the clip it played last.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        internal AudioClip Played { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            Played = clip;
        }
    }
}
