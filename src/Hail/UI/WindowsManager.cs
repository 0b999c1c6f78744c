using System.Collections.Generic;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// The UI canvas: one object per layer, the windows open on each, the loading views and the
    /// conversions between world, screen and canvas points. The canvas is ViewSize large and
    /// centred on its origin, PlaneDistance in front of the UI camera; the screen matches it, with
    /// its origin at the bottom left, and the world camera shows WorldUnitSize canvas units per
    /// world unit around the world's origin.
    /// </summary>
    public class WindowsManager : MonoBehaviour
    {
        private const float WorldUnitSize = 100f;
        private const float PlaneDistance = 100f;

        private static WindowsManager _instance;
        private readonly Dictionary<UILayer, Transform> _layers = new Dictionary<UILayer, Transform>();
        private readonly Dictionary<WindowController, UILayer> _windows = new Dictionary<WindowController, UILayer>();
        private readonly Dictionary<LoadingViewType, GameObject> _loadingViews = new Dictionary<LoadingViewType, GameObject>();

        public static WindowsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("UICanvas").AddComponent<WindowsManager>();
                }
                return _instance;
            }
        }

        public Vector2 ViewSize
        {
            get { return new Vector2(1080, 1920); }
        }

        private void Awake()
        {
            transform.position = new Vector3(0, 0, PlaneDistance);
            foreach (UILayer layer in System.Enum.GetValues(typeof(UILayer)))
            {
                GameObject layerObject = new GameObject(layer.ToString());
                layerObject.transform.SetParent(transform, false);
                _layers[layer] = layerObject.transform;
            }
        }

        /// <summary>
        /// Opens the window prefab on the layer; a window that fades in starts transparent.
        /// </summary>
        public static T Open<T>(string path, UILayer layer = UILayer.POPUP, bool fadeIn = true) where T : WindowController
        {
            T window = UIPrefabsManager.Load<T>(path);
            AddToCanvas(window.gameObject, layer);
            Instance._windows[window] = layer;
            if (fadeIn)
            {
                CanvasGroup group = window.GetComponent<CanvasGroup>();
                group.alpha = 0;
                LeanTween.alphaCanvas(group, 1, 0.3f);
            }
            return window;
        }

        /// <summary>
        /// Counts the windows still open on the layer.
        /// </summary>
        public static int GetWindowCountForLayer(UILayer layer)
        {
            int count = 0;
            foreach (KeyValuePair<WindowController, UILayer> window in Instance._windows)
            {
                if (window.Key != null && window.Value == layer)
                {
                    count++;
                }
            }
            return count;
        }

        public static void AddToCanvas(GameObject view, UILayer layer)
        {
            view.transform.SetParent(Instance._layers[layer], false);
        }

        public static void RemoveFromCanvas(GameObject view)
        {
            Destroy(view);
        }

        /// <summary>
        /// Puts the loading view of that type on top of the canvas, once however often it is
        /// shown. It stops input when blockInput is set, and fades in when fadeIn is set.
        /// </summary>
        public static void ShowLoading(LoadingViewType type, bool blockInput = true, bool fadeIn = true)
        {
            GameObject view;
            if (!Instance._loadingViews.TryGetValue(type, out view) || view == null)
            {
                view = UIPrefabsManager.Load("Hail/0.0_Global/Loading_" + type, false, true, false, false);
                AddToCanvas(view, UILayer.DIALOGUE);
                Instance._loadingViews[type] = view;
            }
            CanvasGroup group = view.GetComponent<CanvasGroup>();
            group.blocksRaycasts = blockInput;
            if (fadeIn)
            {
                group.alpha = 0;
                LeanTween.alphaCanvas(group, 1, 0.3f);
            }
        }

        public static void HideLoading(LoadingViewType type)
        {
            GameObject view;
            if (Instance._loadingViews.TryGetValue(type, out view))
            {
                RemoveFromCanvas(view);
                Instance._loadingViews.Remove(type);
            }
        }

        public static Vector2 WorldToUIScreen(Vector3 worldPosition)
        {
            Vector2 viewSize = Instance.ViewSize;
            return new Vector2(worldPosition.x * WorldUnitSize + viewSize.x / 2, worldPosition.y * WorldUnitSize + viewSize.y / 2);
        }

        public static Vector2 ScreenPointToUIRect(Vector2 screenPoint)
        {
            Vector2 viewSize = Instance.ViewSize;
            return new Vector2(screenPoint.x - viewSize.x / 2, screenPoint.y - viewSize.y / 2);
        }

        /// <summary>
        /// The canvas point over which the world camera shows a world position.
        /// </summary>
        public static Vector3 SuperCamToUICam(Vector3 worldPosition)
        {
            Vector2 canvasPoint = ScreenPointToUIRect(WorldToUIScreen(worldPosition));
            return new Vector3(canvasPoint.x, canvasPoint.y, PlaneDistance);
        }
    }
}
