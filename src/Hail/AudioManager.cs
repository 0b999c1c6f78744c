/*
 * Keeps one AudioManager, built on first access to Instance, whose AudioSource is added in Awake
 * and then used by PlayFromAudioBank for every clip.
 */
using UnityEngine;

namespace Hail
{
    /// <summary>
    /// Plays the game's sounds from its bank of clips in Resources.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager _instance;

        public static AudioManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // AddComponent runs Awake at once, so the AudioSource exists before this
                    // getter returns.
                    _instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                }
                return _instance;
            }
        }

        private void Awake()
        {
            gameObject.AddComponent<AudioSource>();
        }

        public void PlayFromAudioBank(string clipName)
        {
            // PlayOneShot lets a sound overlap ones still playing.
            GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Audio/Bank/" + clipName));
        }
    }
}
