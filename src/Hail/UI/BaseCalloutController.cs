using System;
using TMPro;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// A text callout on the canvas: it plays its clip once, then takes itself off the canvas and
    /// calls back.
    /// </summary>
    public class BaseCalloutController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _Text;
        [SerializeField] private Animation _Animation;

        /// <summary>
        /// When set, this callout neither cuts short nor is cut short by another one.
        /// </summary>
        public bool _AllowMultiple;

        private Action _onComplete;

        public string Text
        {
            set { _Text.text = value; }
        }

        public Color TextColor
        {
            set { _Text.color = value; }
        }

        public RectTransform RectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        public void PlayAndClose(Action onComplete)
        {
            _onComplete = onComplete;
            StartCoroutine(_Animation.PlayWithCallback(Close));
        }

        /// <summary>
        /// Ends the callout at once, as if its clip had ended.
        /// </summary>
        public void ForceComplete()
        {
            _Animation.Stop();
            Close();
        }

        private void Close()
        {
            Action onComplete = _onComplete;
            _onComplete = null;
            WindowsManager.RemoveFromCanvas(gameObject);
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
