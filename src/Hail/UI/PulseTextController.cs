/*
 * Wraps a TextMeshPro label and its Animation so the text can change with a pulse, pulse in a
 * loop, or animate between two numbers. SetText with pulse stores the new text and applies it only
 * when PulseOnce reports that the animation finished.
 */
using UnityEngine;
using System;
using TMPro;
using UI;
using BELNEZA.Keystone;

namespace Hail.UI
{
    public class PulseTextController : MonoBehaviour
    {
        [SerializeField] private Animation _Animation;
        [SerializeField] private TextMeshProUGUI _Text;

        public Color Color
        {
            get
            {
                if (_Text == null)
                {
                    return Color.white;
                }

                return _Text.color;
            }
            set
            {
                if (_Text == null)
                {
                    return;
                }

                _Text.color = value;
            }
        }

        public string Text
        {
            get
            {
                if (_Text == null)
                {
                    return null;
                }

                return _Text.text;
            }
            set
            {
                if (_Text == null)
                {
                    return;
                }

                _Text.text = value;
            }
        }

        public void SetText(string text, bool pulse = false)
        {
            // Stored before pulsing, so if several pulses overlap, each completion applies the
            // most recent text.
            _textToSet = text;

            if (pulse)
            {
                PulseOnce(() =>
                {
                    ChangeText();
                });
            }
            else
            {
                Text = text;
            }
        }

        private string _textToSet;
        private void ChangeText()
        {
            // Skips the assignment when the label already shows the pending text.
            if (!Text.Equals(_textToSet))
            {
                Text = _textToSet;
            }
        }

        public void PulseOnce(System.Action onComplete)
        {
            // Coroutines cannot start on an inactive object, so onComplete is called at once and
            // the text still changes.
            if (!gameObject.activeInHierarchy)
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }

            // This sets the component's wrap mode, while PulseLoop and Stop set the clip's wrap
            // mode.
            _Animation.wrapMode = WrapMode.Once;
            StartCoroutine(_Animation.PlayWithCallback(onComplete));
        }

        public void PulseLoop()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            _Animation.clip.wrapMode = WrapMode.Loop;
            _Animation.Play();
        }

        public void Stop()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            // Resets the clip to Once so a later play does not keep looping.
            _Animation.clip.wrapMode = WrapMode.Once;
            _Animation.Stop();
        }

        public void Animate(int startAmount, int targetAmount, System.Action onComplete = null, float duration = 1.0f, float delayStart = 0)
        {
            // Delegates to the label's Animate extension with the same arguments. Unlike the
            // properties above, it requires _Text to be assigned.
            _Text.Animate(startAmount, targetAmount, onComplete, duration, delayStart);
        }
    }
}
