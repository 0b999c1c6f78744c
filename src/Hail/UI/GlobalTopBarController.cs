using System;
using System.Collections;
using BELNEZA.Client;
using BELNEZA.Events;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hail.UI
{
    /// <summary>
    /// The bar at the top of the menu: the player's currencies, each with a button to its store
    /// section. What it shows changes when the player's stats change or a currency flies in, unless
    /// updates are locked.
    /// </summary>
    public class GlobalTopBarController : MonoBehaviour
    {
        public enum FXStatType
        {
            HardCurrency,
            SoftCurrency
        }

        private const float FlyTime = 0.5f;

        [SerializeField] private TextMeshProUGUI _HardCurrency;
        [SerializeField] private TextMeshProUGUI _SoftCurrency;

        /// <summary>
        /// When set, the HUD does not hide the bar.
        /// </summary>
        public bool forceVisible;

        private Action<StoreController.Section> _onStore;
        private bool _locked;

        public CanvasGroup CanvasGroup
        {
            get { return GetComponent<CanvasGroup>(); }
        }

        private void Awake()
        {
            ShowCurrencies();
        }

        private void OnEnable()
        {
            GameEventsManager.Instance.RegisterListener(GameEvents.ON_USER_STAT_CHANGED, OnUserStatChanged);
        }

        private void OnDisable()
        {
            GameEventsManager.Instance.UnregisterListener(GameEvents.ON_USER_STAT_CHANGED, OnUserStatChanged);
        }

        private void OnUserStatChanged()
        {
            if (!_locked)
            {
                ShowCurrencies();
            }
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
        /// While locked, what the bar shows stays as it is; unlocking with refresh shows the
        /// player's current currencies.
        /// </summary>
        public void LockUpdates(bool locked, bool refresh = false)
        {
            _locked = locked;
            if (!locked && refresh)
            {
                ShowCurrencies();
            }
        }

        /// <summary>
        /// Shows "+amount" in the colour, flying from the point to the currency's place on the bar;
        /// on arrival the amount is added to what the bar shows, then it calls back.
        /// </summary>
        public void PlayCurrencyFlySequence(int amount, Color color, Vector3 from, FXStatType type, Action onComplete)
        {
            TextMeshProUGUI fly = UIPrefabsManager.Load<TextMeshProUGUI>("Hail/0.0_Global/CurrencyFlyText");
            fly.text = "+" + amount;
            fly.color = color;
            StartCoroutine(Fly(fly.gameObject, from, type, () =>
            {
                TextMeshProUGUI label = type == FXStatType.HardCurrency ? _HardCurrency : _SoftCurrency;
                if (!_locked)
                {
                    label.text = (long.Parse(label.text) + amount).ToString();
                }
                onComplete();
            }));
        }

        /// <summary>
        /// Flies the currency's icon from the point to its place on the bar, which then shows the
        /// player's current currencies, and calls back.
        /// </summary>
        public void PlayFlyFX(Vector3 from, FXStatType type, Action onComplete)
        {
            Image icon = UIPrefabsManager.Load<Image>("Hail/0.0_Global/CurrencyFlyIcon");
            icon.sprite = UIPrefabsManager.LoadSprite("Hail/CommonIcons/Items/" + (type == FXStatType.HardCurrency ? "hard_currency" : "soft_currency"));
            StartCoroutine(Fly(icon.gameObject, from, type, () =>
            {
                if (!_locked)
                {
                    ShowCurrencies();
                }
                onComplete();
            }));
        }

        private void ShowCurrencies()
        {
            _HardCurrency.text = ClientManager.Instance.UserStat.TotalPremiumCurrency.ToString();
            _SoftCurrency.text = ClientManager.Instance.UserStat.SoftCurrency.ToString();
        }

        private IEnumerator Fly(GameObject fly, Vector3 from, FXStatType type, Action onArrived)
        {
            fly.transform.SetParent(transform, false);
            Vector3 to = (type == FXStatType.HardCurrency ? _HardCurrency : _SoftCurrency).transform.position;
            for (float passed = 0; passed < FlyTime; passed += Time.deltaTime)
            {
                fly.transform.position = from + (to - from) * (passed / FlyTime);
                yield return null;
            }
            Destroy(fly);
            onArrived();
        }
    }
}
