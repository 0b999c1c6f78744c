using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// A UI effect that plays its clip on request.
    /// </summary>
    public class UIFXController : MonoBehaviour
    {
        [SerializeField] private Animation _Animation;

        public void Play()
        {
            _Animation.Play();
        }
    }
}
