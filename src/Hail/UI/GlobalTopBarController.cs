using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// The bar at the top of the menu: the player's currencies, each with a button to its store
    /// section.
    /// </summary>
    public class GlobalTopBarController : MonoBehaviour
    {
        public enum FXStatType
        {
            HardCurrency,
            SoftCurrency
        }

        private const float FlyTime = 0.5f;

        [SerializeField] private Transform _HardCurrency;
        [SerializeField] private Transform _SoftCurrency;

        /// <summary>
        /// When set, the HUD does not hide the bar.
        /// </summary>
        public bool forceVisible;

        private Action<StoreController.Section> _onStore;

        public CanvasGroup CanvasGroup
        {
            get { return GetComponent<CanvasGroup>(); }
        }

        public void Init(Action<StoreController.Section> onStore)
        {
            _onStore = onStore;
        }

        public void OnClickHardCurrencyStore()
        {
            _onStore(StoreController.Section.HardCurrency);
        }

        public void OnClickSoftCurrencyStore()
        {
            _onStore(StoreController.Section.SoftCurrency);
        }

        /// <summary>
        /// Shows "+amount" in the colour, flying from the point to the currency's place on the bar,
        /// then calls back.
        /// </summary>
        public void PlayCurrencyFlySequence(int amount, Color color, Vector3 from, FXStatType type, Action onComplete)
        {
            TextMeshProUGUI fly = UIPrefabsManager.Load<TextMeshProUGUI>("Hail/0.0_Global/CurrencyFlyText");
            fly.transform.SetParent(transform, false);
            fly.text = "+" + amount;
            fly.color = color;
            StartCoroutine(Fly(fly.transform, from, type == FXStatType.HardCurrency ? _HardCurrency : _SoftCurrency, onComplete));
        }

        private IEnumerator Fly(Transform fly, Vector3 from, Transform to, Action onComplete)
        {
            for (float passed = 0; passed < FlyTime; passed += Time.deltaTime)
            {
                fly.position = from + (to.position - from) * (passed / FlyTime);
                yield return null;
            }
            Destroy(fly.gameObject);
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
