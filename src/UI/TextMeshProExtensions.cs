using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace UI
{
    public static class TextMeshProExtensions
    {
        public static void Text(this TextMeshProUGUI label, string text)
        {
            label.text = text;
        }

        /// <summary>
        /// After the delay, counts the shown number from start to target over the duration, then
        /// calls back.
        /// </summary>
        public static void Animate(this TextMeshProUGUI label, int startAmount, int targetAmount, Action onComplete = null, float duration = 1.0f, float delayStart = 0)
        {
            // Runs on the label's object, so deactivating or destroying it stops the count, and
            // onComplete then never runs.
            label.StartCoroutine(Count(label, startAmount, targetAmount, onComplete, duration, delayStart));
        }

        private static IEnumerator Count(TextMeshProUGUI label, int startAmount, int targetAmount, Action onComplete, float duration, float delayStart)
        {
            label.text = startAmount.ToString();
            for (float waited = 0; waited < delayStart; waited += Time.deltaTime)
            {
                yield return null;
            }
            for (float passed = 0; passed < duration; passed += Time.deltaTime)
            {
                // Linear and rounded each frame: going from 0 to 100 over 1 s shows 25 at 0.25 s.
                label.text = ((int)Math.Round(startAmount + (targetAmount - startAmount) * passed / duration)).ToString();
                yield return null;
            }
            // Sets the exact target, since the loop exits before passed reaches duration.
            label.text = targetAmount.ToString();
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
