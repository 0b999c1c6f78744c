/*
 * Opens text callouts from prefabs on the dialogue layer and tracks the latest one in a shared
 * static field. Every ShowCallout overload goes through OpenCallout, which force-completes the
 * current callout unless that callout allows several at once. The overload then sets the text,
 * plus any colour or position, and plays the callout until it closes. Screen-space positions are
 * clamped to keep the callout inside the view, while world positions are used as given.
 * OpenCallout<T> together with ShowCallout(callout) lets a caller configure a typed callout before
 * playing it.
 */
using Hail;
using UnityEngine;

namespace Hail.UI
{
    public class GlobalCalloutsController
    {
        /// <summary>
        /// Replaced on every open or show; later callouts force-complete it unless it allows
        /// multiple.
        /// </summary>
        public static BaseCalloutController CurrentCallout = null;
        
        public static void ShowCallout(string calloutText, string prefabPath = "Hail/0.0_Global/HudTextCallout",
            System.Action onComplete = null)
        {
            var openCallout = OpenCallout(prefabPath);
            // When the prefab fails to load, onComplete still runs at once, so a caller waiting on
            // it, such as a routine that plays drops in sequence, is not left waiting.
            if (openCallout == null)
            {
                if (onComplete != null)
                {
                    onComplete.Invoke();
                }
                return;
            }

            openCallout.Text = calloutText;
            openCallout.PlayAndClose(onComplete);
        }

        public static void ShowCallout(string calloutText, Vector2 spawnPosition, string prefabPath = "Hail/0.0_Global/HudTextCallout", System.Action onComplete = null)
        {
            var openCallout = OpenCallout(prefabPath);
            if (openCallout == null)
            {
                if (onComplete != null)
                {
                    onComplete.Invoke();
                }
                return;
            }
            openCallout.Text = calloutText;
            // The clamp uses the callout's sizeDelta so that its whole rect, not only its centre,
            // stays inside the view.
            openCallout.RectTransform.anchoredPosition = ClampCalloutTargetPosition(spawnPosition, openCallout.RectTransform);
            openCallout.PlayAndClose(onComplete);
        }

        public static void ShowCallout(string calloutText, Vector3 worldPos,
            string prefabPath = "Hail/0.0_Global/HudTextCallout", System.Action onComplete = null)
        {
            var openCallout = OpenCallout(prefabPath);
            if (openCallout == null)
            {
                if (onComplete != null)
                {
                    onComplete.Invoke();
                }
                return;
            }

            openCallout.Text = calloutText;
            // Unlike the Vector2 overloads, this sets the world position without clamping it to
            // the view.
            openCallout.transform.position = worldPos;
            openCallout.PlayAndClose(onComplete);
        }

        public static void ShowCallout(string calloutText, Color color, string prefabPath = "Hail/0.0_Global/HudTextCallout", System.Action onComplete = null)
        {
            var openCallout = OpenCallout(prefabPath);
            if (openCallout == null)
            {
                if (onComplete != null)
                {
                    onComplete.Invoke();
                }
                return;
            }

            openCallout.Text = calloutText;
            openCallout.TextColor = color;
            openCallout.PlayAndClose(onComplete);
        }

        public static void ShowCallout(string calloutText, Color color, Vector3 worldPos, string prefabPath = "Hail/0.0_Global/HudTextCallout", System.Action onComplete = null)
        {
            var openCallout = OpenCallout(prefabPath);
            if (openCallout == null)
            {
                if (onComplete != null)
                {
                    onComplete.Invoke();
                }
                return;
            }

            openCallout.Text = calloutText;
            openCallout.TextColor = color;
            openCallout.transform.position = worldPos;
            openCallout.PlayAndClose(onComplete);
        }

        public static void ShowCallout(string calloutText, Color color, Vector2 spawnPosition, string prefabPath = "Hail/0.0_Global/HudTextCallout", System.Action onComplete = null)
        {
            var openCallout = OpenCallout(prefabPath);
            if (openCallout == null)
            {
                if (onComplete != null)
                {
                    onComplete.Invoke();
                }
                return;
            }
            openCallout.TextColor = color;
            openCallout.Text = calloutText;
            openCallout.RectTransform.anchoredPosition = ClampCalloutTargetPosition(spawnPosition, openCallout.RectTransform);
            openCallout.PlayAndClose(onComplete);
        }

        /// <summary>
        /// Returns null both when the prefab is missing and when its controller is not a T; in the
        /// second case the callout is still on the canvas and set as current.
        /// </summary>
        public static T OpenCallout<T>(string prefabPath) where T : BaseCalloutController
        {
            return OpenCallout(prefabPath) as T;
        }

        public static void ShowCallout(BaseCalloutController callout, System.Action onComplete = null)
        {
            if (callout == null)
            {
                if (onComplete != null)
                {
                    onComplete.Invoke();
                }
                return;
            }
            // A callout from OpenCallout<T> is already CurrentCallout, so this check skips
            // force-completing it; a different current callout is stopped only when neither of the
            // two allows multiple.
            if (CurrentCallout != null && CurrentCallout != callout && !CurrentCallout._AllowMultiple && !callout._AllowMultiple)
            {
                CurrentCallout.ForceComplete();
            }
            CurrentCallout = callout;
            callout.PlayAndClose(onComplete);
        }

        private static BaseCalloutController OpenCallout(string prefabPath)
        {
            var prefab = UIPrefabsManager.Load(prefabPath, false, true, false, false);
            if (prefab == null)
            {
                return null;
            }
            WindowsManager.AddToCanvas(prefab, UILayer.DIALOGUE);
            var controller = prefab.GetComponent<BaseCalloutController>();
            // Only the previous callout's _AllowMultiple is checked here; the setting of the one
            // being opened does not matter.
            if (CurrentCallout != null && !CurrentCallout._AllowMultiple)
            {
                CurrentCallout.ForceComplete();
            }
            CurrentCallout = controller;
            return CurrentCallout;
        }
        
        private static Vector2 ClampCalloutTargetPosition(Vector2 targetPosition, RectTransform calloutTransform)
        {
            // Fixed half-size factors treat the callout as centred on its position, unlike the
            // pivot-aware clamp used for tooltips.
            var xNormalizedPercent = 0.5f;
            var yNormalizedPercent = 0.5f;
            var calloutTransformSize = calloutTransform.sizeDelta;
            var viewSize = WindowsManager.Instance.ViewSize;
            // Boundaries are packed as x left, y top, z right, w bottom, in anchored units
            // measured from the view centre.
            var clampedAreaBoundaries = new Vector4(-(viewSize.x * xNormalizedPercent), viewSize.y * yNormalizedPercent,
                viewSize.x * xNormalizedPercent, -(viewSize.y * yNormalizedPercent));
            // Each edge is moved inward by half the callout's size. Example: a 1080x1920 view and
            // a 400x200 callout give x in [-340, 340] and y in [-860, 860], so a target of (500,
            // 0) becomes (340, 0).
            var calloutClampedAreaBoundaries = new Vector4(
                clampedAreaBoundaries.x + calloutTransformSize.x * xNormalizedPercent,
                clampedAreaBoundaries.y - calloutTransformSize.y * yNormalizedPercent,
                clampedAreaBoundaries.z - calloutTransformSize.x * xNormalizedPercent,
                clampedAreaBoundaries.w + calloutTransformSize.y * yNormalizedPercent);
            var calloutClampedTargetPosition = targetPosition;
            calloutClampedTargetPosition.x = Mathf.Clamp(calloutClampedTargetPosition.x,
                calloutClampedAreaBoundaries.x, calloutClampedAreaBoundaries.z);
            calloutClampedTargetPosition.y = Mathf.Clamp(calloutClampedTargetPosition.y,
                calloutClampedAreaBoundaries.w, calloutClampedAreaBoundaries.y);
            return calloutClampedTargetPosition;
        }

        /// <summary>
        /// Offsets from the view centre: TOP is a quarter of the view height above it, e.g. (0,
        /// 480) for a height of 1920, and BOTTOM is the same distance below; MIDDLE and any other
        /// value give the centre.
        /// </summary>
        public static Vector2 GetPresetPosition(PresetPosition pos)
        {
            switch (pos)
            {
                case PresetPosition.TOP:
                    return new Vector2(0, WindowsManager.Instance.ViewSize.y * 0.25f);
                case PresetPosition.BOTTOM:
                    return new Vector2(0, -(WindowsManager.Instance.ViewSize.y * 0.25f));
            }

            return Vector2.zero;
        }

        public enum PresetPosition
        {
            TOP = 0,
            MIDDLE,
            BOTTOM
        }
    }
}
