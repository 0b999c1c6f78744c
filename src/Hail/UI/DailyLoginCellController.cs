/*
 * Drives one day slot in a daily login reward list. Init fills the day label, builds a store item
 * layout for the slot's drop and sets the slot animation from the config's state. Clicking shows a
 * callout for upcoming or already claimed days; for a ready day it asks the user service for login
 * rewards. Chest rewards go through the treasure reveal window, while other rewards are shown in
 * place with callouts and currency fly effects on the shared top bar. Both paths end in
 * OnRevealComplete, which switches the slot to claimed and reports back through the config's
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using BELNEZA.Keystone.UI;
using UI;
using BELNEZA.Client.Model;
using System.Collections.Generic;
using BELNEZA.Client;
using BELNEZA.Client.Service;
using BELNEZA.Client.Gamedata;

namespace Hail.UI
{
    public class DailyLoginCellController : UIMonoBehaviour
    {
        /// <summary>
        /// Animation clip names. Init plays whichever one Config.AnimState holds, and OnClickCell
        /// compares AnimState against them by string equality, so a state outside these three does
        /// nothing on click.
        /// </summary>
        public const string ANIM_IDLE = "DailySlotUpcoming";
        public const string ANIM_READY = "DailySlotOpen";
        public const string ANIM_CLAIMED = "DailySlotReceived";

        [SerializeField] private Animation _CellAnim;
        [SerializeField] private TMPro.TextMeshProUGUI _DayText;
        [SerializeField] private Transform _DropContainer;

        /// <summary>
        /// Start point for the claim callouts and FX; ShowClaimedDrops falls back to the cell's own
        /// transform when this is not assigned.
        /// </summary>
        [SerializeField] private Transform _FxOrigin;
        [SerializeField] private UIFXController _EndFx;

        /// <summary>
        /// Per-slot data supplied by the owner. AnimState selects both the first animation and the
        /// click behaviour, and IsChest selects the reveal path. DailyLoginTopBar must be set
        /// before a ready cell is clicked, because ClaimReward uses it without a null check.
        /// </summary>
        public class Config
        {
            public string AnimState;
            public int Day;
            public ProductDrop Drop;
            public bool IsChest;

            public PopupTopBarContainer DailyLoginTopBar;

            /// <summary>
            /// Invoked with this same Config once the reward has been shown, so the owner can react
            /// to the claim.
            /// </summary>
            public System.Action<Config> OnRevealComplete;
        }
        private Config _config;

        public void Init(Config config)
        {
            // A null config is ignored and leaves any earlier config and visuals in place.
            if (config == null)
            {
                return;
            }

            _config = config;

            _DayText.Text(string.Format(LocalizationProvider.Localize("ID_DAY_NUMBER"), _config.Day));

            if (_DropContainer != null && _config.Drop != null)
            {
                // Removes the items left by a previous Init, iterating in reverse so child indices
                // stay valid. Afterwards the container holds only the new drop's layout.
                for (int i = _DropContainer.childCount - 1; i >= 0; i--)
                {
                    Destroy(_DropContainer.GetChild(i).gameObject);
                }

                // The prefab path is the fixed store item prefix followed by the layout name that
                // the drop reports.
                string layoutName = _config.Drop.GetLayout();
                string storePath = string.Concat("Hail/4.0_Store/ItemLayouts/pf_store_item_", layoutName);
                StoreItemCell itemCell = UIPrefabsManager.Load<StoreItemCell>(storePath);

                itemCell.transform.SetParent(_DropContainer, false);
                itemCell.Init(_config.Drop, null);

                // Stretches the item to fill the container exactly: anchors sit at both corners,
                // and the size delta and offset are zero.
                RectTransform rect = itemCell.GetComponent<RectTransform>();
                if (rect != null)
                {
                    rect.anchorMin = Vector2.zero;
                    rect.anchorMax = Vector2.one;
                    rect.sizeDelta = Vector2.zero;
                    rect.anchoredPosition = Vector2.zero;
                }
            }

            if (_CellAnim != null)
            {
                // Stops any clip from an earlier state first, so a re-Init does not continue the
                // old animation.
                _CellAnim.Stop();
                if (_config.AnimState == ANIM_CLAIMED)
                {
                    // Skip the incoming animation if its in a claimed state
                    _CellAnim.SampleAtTime(ANIM_CLAIMED, _CellAnim.GetClip(ANIM_CLAIMED).length);
                }
                else
                {
                    // Idle and ready states play their clip from the start.
                    _CellAnim.Play(_config.AnimState);
                }
            }
        }
        
        public void OnClickCell()
        {
            // Clicks that arrive before Init are ignored.
            if (_config == null)
            {
                return;
            }

            if (_config.AnimState == ANIM_IDLE)
            {
                GlobalCalloutsController.ShowCallout(LocalizationProvider.Localize("ID_LOGIN_TO_CLAIM"), GlobalCalloutsController.GetPresetPosition(GlobalCalloutsController.PresetPosition.MIDDLE), "Hail/0.0_Global/HudTextCallout");
            }
            else if (_config.AnimState == ANIM_CLAIMED)
            {
                GlobalCalloutsController.ShowCallout(LocalizationProvider.Localize("ID_ALREADY_CLAIMED"), GlobalCalloutsController.GetPresetPosition(GlobalCalloutsController.PresetPosition.MIDDLE), "Hail/0.0_Global/HudTextCallout");
            }
            else if (_config.AnimState == ANIM_READY)
            {
                // Only the ready state reaches the server; the upcoming and claimed states just
                // show an explanatory callout.
                ClaimReward();
            }
        }

        /// <summary>
        /// Claims through CheckLoginRewards while a server loading view is shown and the top bar is
        /// locked, so the currency display is not updated ahead of the reward effects. Every exit
        /// from the callback unlocks the bar again. Errors and empty drop lists just return without
        /// a message.
        /// </summary>
        private void ClaimReward()
        {
            WindowsManager.ShowLoading(LoadingViewType.SERVER);
            _config.DailyLoginTopBar.LockUpdates(true);

            ClientManager.Instance.UserService.CheckLoginRewards((err, response) =>
            {
                WindowsManager.HideLoading(LoadingViewType.SERVER);
                if (err != null)
                {
                    _config.DailyLoginTopBar.LockUpdates(false, true);
                    return;
                }

                if (response == null || response.Drops == null || response.Drops.Count <= 0)
                {
                    // Something went wrong
                    _config.DailyLoginTopBar.LockUpdates(false, true);
                    return;
                }

                // Chest days reveal the server's drops, and the bar is unlocked before the reveal
                // window opens.
                if (_config.IsChest)
                {
                    // Flow: Do the Treasure Control reveal -> complete -> play the FX
                    _config.DailyLoginTopBar.LockUpdates(false, true);

                    List<TreasureRevealController.TreasureConfig> treasures = new List<TreasureRevealController.TreasureConfig>();
                    for (int i = 0; i < response.Drops.Count; i++)
                    {
                        // Adds one reveal entry per dropped item, in response order; SortTreasures
                        // lets the reveal reorder them.
                        treasures.Add(new TreasureRevealController.TreasureConfig(response.Drops[i]));
                    }
        
                    TreasureRevealController.TreasureRevealConfig config = new TreasureRevealController.TreasureRevealConfig();
                    config.Treasures = treasures;
                    config.SortTreasures = true;
                    // The chest shown in the reveal is the slot's configured drop, not an item
                    // from the response.
                    config.ChestId = _config.Drop.GetID();
                    // The reveal calls OnRevealComplete when it finishes, which marks this slot
                    // claimed.
                    config.OnComplete = OnRevealComplete;
        
                    TreasureRevealController ctrl = WindowsManager.Open<TreasureRevealController>("Hail/2.0_MainHub/2.2.2_ChestOpening");
                    ctrl.Init(config);
                }
                else
                {
                    // Non-chest days skip the reveal window and mark the slot claimed immediately.
                    _config.DailyLoginTopBar.LockUpdates(false);     
                    // An invisible loading view stays up until the callouts and fly effects below
                    // finish; the ShowClaimedDrops callback hides it.
                    WindowsManager.ShowLoading(LoadingViewType.INVISIBLE, true, true);

                    OnRevealComplete();

                    List<IConsumable > userConsumables = new List<IConsumable>();
                    // The effects show the slot's configured drop, not the drops from the
                    // response.
                    userConsumables.Add(_config.Drop);
                    ShowClaimedDrops(userConsumables, () =>
                    {
                        WindowsManager.HideLoading(LoadingViewType.INVISIBLE);
                    });
                }
            });
        }
   
        /// <summary>
        /// Called when the reveal is complete (either after the treasure reveal or when a non-chest reward is claimed)
        /// </summary>
        private void OnRevealComplete()
        {
            // Plays the claimed clip from its start, unlike Init, which jumps to the clip's last
            // frame.
            if (_CellAnim != null)
            {
                _CellAnim.Play(ANIM_CLAIMED);
            }

            if (_config.OnRevealComplete != null)
            {
                _config.OnRevealComplete(_config);
            }

            if (_EndFx != null)
            {
                _EndFx.Play();
            }

            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayFromAudioBank("ui_purchase");
            }
        }

        #region FX
        /// <summary>
        /// Maps each drop to one FX entry. Hard and soft currency get only an FxType and empty
        /// callout text, which ShowFXForDropsRoutine turns into a top bar fly sequence. Every other
        /// type gets callout text instead: for example, a card with quantity 3 gives the card
        /// sprite tag followed by "+ 3 " and the card's localized name.
        /// </summary>
        private List<DropFXConfig> CreateFxConfigsForDrops(List<IConsumable> drops)
        {
            List<DropFXConfig> configs = new List<DropFXConfig>();
            for (int i = 0; i < drops.Count; i++)
            {
                IConsumable consumable = drops[i];
                Consumables.Types cType = consumable.ConsumableType();
                int qty = consumable.GetQuantity();

                switch (cType)
                {
                    case Consumables.Types.HardCurrency:
                        configs.Add(new DropFXConfig() { Amount = qty, FxType = GlobalTopBarController.FXStatType.HardCurrency });
                        break;
                    case Consumables.Types.SoftCurrency:
                        configs.Add(new DropFXConfig() { Amount = qty, FxType = GlobalTopBarController.FXStatType.SoftCurrency });
                        break;
                    case Consumables.Types.Card:
                        configs.Add(new DropFXConfig() { Amount = qty, calloutText = "<sprite=\"currency\" index=15> + " + qty + " " + drops[i].GetLocalizedName() });
                        break;
                    case Consumables.Types.Recipe:
                        string recipeId = consumable.GetID();
                        // Recipes whose ID contains "tournament_token" get a different sprite tag
                        // in front. Other recipes and unlisted types get plain "+ qty name" text.
                        if (!string.IsNullOrEmpty(recipeId) && recipeId.Contains("tournament_token"))
                        {
                            configs.Add(new DropFXConfig() { Amount = qty, calloutText = "<sprite=\"currency\" index=4> + " + qty + " " + drops[i].GetLocalizedName() });
                        }
                        else
                        {
                            configs.Add(new DropFXConfig() { Amount = qty, calloutText = "+ " + qty + " " + drops[i].GetLocalizedName() });
                        }
                        break;
                    default:
                        configs.Add(new DropFXConfig() { Amount = qty, calloutText = "+ " + qty + " " + drops[i].GetLocalizedName() });
                        break;
                }
            }
            return configs;
        }

        /// <summary>
        /// One step of the claim effect sequence. A non-empty calloutText shows a callout;
        /// otherwise Amount and FxType drive the top bar fly.
        /// </summary>
        public class DropFXConfig
        {
            public int Amount;
            public GlobalTopBarController.FXStatType FxType;
            public string cardId = string.Empty;
            public string calloutText = string.Empty;
        }

        /// <summary>
        /// The coroutine runs on this MonoBehaviour, so the sequence stops if the cell is disabled
        /// or destroyed before it ends, and callback is then not called.
        /// </summary>
        public void ShowFXForDrops(List<DropFXConfig> configs, Vector3 pos, System.Action callback)
        {
           StartCoroutine(ShowFXForDropsRoutine(configs, pos, callback));
        }

        private IEnumerator ShowFXForDropsRoutine(List<DropFXConfig> configs, Vector3 pos, System.Action callback)
        {
            // Plays entries one after another. wait is set before each effect and cleared by that
            // effect's completion callback, and the loop yields one frame at a time until it
            // clears. An empty list calls callback immediately.
            bool wait = false;
            for (int i = 0; i < configs.Count; i++)
            {
                wait = true;
                GlobalTopBarController.FXStatType fxType = configs[i].FxType;

                // Callouts always use white; only currency flies take a currency colour from
                // UIColorsHelper.
                Color txtColor = Color.white;
                
                if (!string.IsNullOrEmpty(configs[i].calloutText))
                {
                    GlobalCalloutsController.ShowCallout(configs[i].calloutText, txtColor, pos, "Hail/0.0_Global/HudTextCallout", () =>
                    {
                        wait = false;
                    });
                }
                else
                {
                    if (fxType == GlobalTopBarController.FXStatType.SoftCurrency)
                    {
                        txtColor = UIColorsHelper.GetCurrencyColor(BELNEZA.Client.Consumables.Types.SoftCurrency);
                    }
                    else if (fxType == GlobalTopBarController.FXStatType.HardCurrency)
                    {
                        txtColor = UIColorsHelper.GetCurrencyColor(BELNEZA.Client.Consumables.Types.HardCurrency);
                    }
                    
                    // Passes the amount, colour, start position and FxType to the shared top bar,
                    // which must be set on the config.
                    _config.DailyLoginTopBar.PlayCurrencyFlySequence(configs[i].Amount, txtColor, pos, fxType, () =>
                    {
                        wait = false;
                    });
                }

                while (wait)
                {
                    yield return null;
                }
            }

            if (callback != null)
            {
                callback();
            }
        }
        /// <summary>
        /// Shows a "Claimed!" callout at the FX origin, then the per-drop effects from the same
        /// point, then callback. With a null or empty gifts list nothing is shown and callback is
        /// never called.
        /// </summary>
        public void ShowClaimedDrops(List<IConsumable> gifts, System.Action callback)
        {
            Vector3 pos = _FxOrigin == null ? transform.position : _FxOrigin.position;

            if (gifts != null && gifts.Count > 0)
            {
                GlobalCalloutsController.ShowCallout("Claimed!", pos, "Hail/0.0_Global/HudTextCallout", () =>
                {
                    ShowFXForDrops(CreateFxConfigsForDrops(gifts), pos, callback);
                });
            }
        }

        /// <summary>
        /// Forwards a single fly effect to the top bar and calls callback when it ends. When the
        /// config has no top bar, nothing plays and callback is not called.
        /// </summary>
        private void TopBarPlayFlyFx(Vector3 pos, GlobalTopBarController.FXStatType fxType, System.Action callback)
        {
            if (_config.DailyLoginTopBar != null)
            {
                _config.DailyLoginTopBar.PlayFlyFX(pos, fxType, () =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
            }
        }
        #endregion
    }
}
