/*
 * Keeps a free chest button in step with the first product in the free chest category and opens
 * that chest on click. When the product's tokens expire in the future, Refresh shows a cooldown
 * timer with every slot icon off. Otherwise it shows the open text and lights one slot icon per
 * available token, hiding slots beyond MaxFreeTokens. The timer receives Refresh as its callback,
 * and Refresh also runs after each purchase. A click buys the product and shows the drops in the
 * treasure reveal window. Once enough free chests have been used, an upgrade popup appears before
 * the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BELNEZA.Keystone.UI;
using BELNEZA.Keystone.Services;
using BELNEZA.Client;
using BELNEZA.Client.Consumables;
using BELNEZA.Client.Model;
using BELNEZA.Client.Player;
using UI;

namespace Hail.UI
{
    public class FreeChestController : UIMonoBehaviour {
        /// <summary>
        /// ANIM_CHESTS_READY_PREFIX is completed with the token total, so a total of 2 plays
        /// "BtnFreeChestOpen02".
        /// </summary>
        private const string ANIM_COOLDOWN = "BtnFreeChestCooldown";
        private const string ANIM_CHESTS_READY_PREFIX = "BtnFreeChestOpen0";

        [SerializeField] private global::UI.TimerWidgetController _TimerController;
        [SerializeField] private GameObject _OpenText;
        [SerializeField] private Animation _ChestsAnim;
        [SerializeField] private List<Image> _ChestImages;

        private Product _freeChest;
        private OpenGlobalTooltipComponent _tooltipComponent;

        /// <summary>
        /// Chest ID passed to the reveal window. It is empty unless an upgrade succeeded, and an
        /// empty value leaves the reveal's own default in place.
        /// </summary>
        private string _chestId = string.Empty;

        // Use this for initialization
        void Start () {
            // The tooltip component is optional; without it Refresh skips the tooltip toggle.
            _tooltipComponent = GetComponent<OpenGlobalTooltipComponent>();
            Refresh();
        }
        

        public void Refresh()
        {
            // Nothing changes until ProductsManager exists, so the button keeps its prefab state.
            if (ProductsManager.Instance == null)
            {
                return;
            }
            
            List<Product> freeChestProducts = ProductsManager.Instance.FilterByCategory(ProductsManager.ProductCategory.FREE_CHEST);
            // With no free chest product the button plays the cooldown clip, and _freeChest keeps
            // any product found earlier.
            if (freeChestProducts == null || freeChestProducts.Count <= 0)
            {
                if (_ChestsAnim != null)
                {
                    _ChestsAnim.Play(ANIM_COOLDOWN);
                }
                return;
            }
            _freeChest = freeChestProducts[0];

            bool isCoolingDown = false;
            // Cooldown means tokens exist and ExpiresAt is still ahead of the client's UTC time;
            // missing tokens count as ready.
            if (_freeChest.Tokens != null && _freeChest.Tokens.ExpiresAt > BELNEZA.Client.ClientManager.Instance.GetUTCTime())
            {
                if (_TimerController != null)
                {
                    _TimerController.gameObject.SetActive(true);
                    _TimerController.Init(_freeChest.Tokens.ExpiresAt, Refresh);
                }
                if (_OpenText != null)
                {
                    _OpenText.gameObject.SetActive(false);
                }

                if (_ChestsAnim != null)
                {
                    _ChestsAnim.Play(ANIM_COOLDOWN);
                }

                for (int i = 0; i < _ChestImages.Count; i++)
                {
                    if (_ChestImages[i] == null)
                    {
                        continue;
                    }
                    
                    // During cooldown every visible slot uses the off icon, whatever token count
                    // remains.
                    _ChestImages[i].sprite = UIPrefabsManager.LoadSprite("Hail/CommonIcons/PVP/pf_icon_free_chest_off");

                    // Slots are shown up to MaxFreeTokens: for example, a maximum of 3 with 5
                    // images shows the first 3.
                    if (i < _freeChest.Tokens.MaxFreeTokens)
                    {
                        _ChestImages[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _ChestImages[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (_freeChest.Tokens == null)
                {
                    // A ready product without tokens gets an empty ProductTokens so the code below
                    // can read its fields.
                    _freeChest.Tokens = new ProductTokens();
                }
                if (_freeChest.Tokens.Total <= 0)
                {
                    _freeChest.Tokens.Count = 1; // if total is 0 manually show 1 chest ready for opening for those that have no tokens returned from the server (for some reason)
                }

                if (_TimerController != null)
                {
                    _TimerController.gameObject.SetActive(false);
                }
                if (_OpenText != null)
                {
                    _OpenText.gameObject.SetActive(true);
                }

                if (_ChestsAnim != null)
                {
                    _ChestsAnim.Play(ANIM_CHESTS_READY_PREFIX + _freeChest.Tokens.Total);
                }

                for (int i = 0; i < _ChestImages.Count; i++)
                {
                    if (_ChestImages[i] == null)
                    {
                        continue;
                    }

                    // Lit slots match the token total. With Total 2 and MaxFreeTokens 3, slots 0
                    // and 1 are on, slot 2 is off and any further images are hidden.
                    if(i < _freeChest.Tokens.Total)
                    {
                        _ChestImages[i].sprite = UIPrefabsManager.LoadSprite("Hail/CommonIcons/PVP/pf_icon_free_chest_on");
                    }
                    else
                    {
                        _ChestImages[i].sprite = UIPrefabsManager.LoadSprite("Hail/CommonIcons/PVP/pf_icon_free_chest_off");
                    }


                    if (i < _freeChest.Tokens.MaxFreeTokens)
                    {
                        _ChestImages[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _ChestImages[i].gameObject.SetActive(false);
                    }
                }

                isCoolingDown = true;
            }

            if (_tooltipComponent != null)
            {
                // isCoolingDown is set true only in the ready branch, so the tooltip is enabled
                // during cooldown and disabled when chests are ready.
                _tooltipComponent.ToggleActive(!isCoolingDown);
            }
        }

        public void OnClick()
        {
            if (_freeChest != null)
            {
                if (_freeChest.Tokens != null)
                {
                    // Clicks do nothing when the tokens report zero or fewer chests. A null
                    // product or null tokens still goes on to the purchase.
                    if (_freeChest.Tokens.Total <= 0)
                    {
                        return;
                    }
                }
            }


            // Cleared on every click so an earlier upgrade does not change the chest shown this
            // time.
            _chestId = string.Empty;
            // The upgrade is offered once TotalUsedCount reaches the game constant, which defaults
            // to 3. For example, with 3 used chests and the default, the popup opens.
            int upgradeTotalUsedCount = GamedataManager.Instance.Gamedata.Constants.GetIntConstant("fyber_upgrade_total_used_count", 3);
            if (_freeChest != null && _freeChest.Tokens != null && _freeChest.Tokens.TotalUsedCount >= upgradeTotalUsedCount)
            {
                // The deny action is CallBuyProduct itself, so declining still opens the ordinary
                // chest.
                FreeChestUpgradePopupController upgradePopup = WindowsManager.Open<FreeChestUpgradePopupController>("Hail/2.0_MainHub/2.2.1.1_FreeChestUpgrade");
                upgradePopup.Init(() =>
                    {
                        // Watching upgrades first. Only on success is the upgraded product ID
                        // stored for the reveal and the purchase made; on error the popup closes
                        // without buying.
                        CallUpgradeFreeChest((err) =>
                            {
                                if (err != null)
                                {
                                    upgradePopup.Close();
                                    return;
                                }
                                _chestId = GamedataProvider.Gamedata.Constants.GetStringConstant("fyber_upgrade_product");
                                CallBuyProduct();
                                upgradePopup.Close();
                            });
                    },
                    CallBuyProduct);
            }
            else
            {
                CallBuyProduct();
            }
        }

        private void CallUpgradeFreeChest(System.Action<ResponseError> callback)
        {
            WindowsManager.ShowLoading(LoadingViewType.SERVER);
            // Passes only the error to callback; the returned drop is not used here.
            ProductsManager.Instance.RequestFreeChestUpgrade((err, drop) =>
            {
                WindowsManager.HideLoading(LoadingViewType.SERVER);
                if (callback != null)
                {
                    callback(err);
                }
            });
        }

        private void CallBuyProduct()
        {
            WindowsManager.ShowLoading(LoadingViewType.SERVER);
            // The loading view is hidden on any result, and an error ends the flow without a
            // reveal.
            ProductsManager.Instance.BuyProduct(_freeChest,
                (err, res) =>
                {
                    WindowsManager.HideLoading(LoadingViewType.SERVER);
                    if (err != null)
                    {
                        return;
                    }

                    List <TreasureRevealController.TreasureConfig> treasures = new List<TreasureRevealController.TreasureConfig>();
                    for (int i = 0; i < res.Drops.Count; i++)
                    {
                        treasures.Add(new TreasureRevealController.TreasureConfig(res.Drops[i]));
                    }

                    TreasureRevealController.TreasureRevealConfig config = new TreasureRevealController.TreasureRevealConfig();
                    config.Treasures = treasures;
                    config.SortTreasures = true;
                    // ChestId is set only after an upgrade; otherwise the reveal config keeps its
                    // default.
                    if (!string.IsNullOrEmpty(_chestId))
                    {
                        config.ChestId = _chestId;
                    }

                    TreasureRevealController ctrl = WindowsManager.Open<TreasureRevealController>("Hail/2.0_MainHub/2.2.2_ChestOpening");
                    ctrl.Init(config);

                    // Refreshes right after opening so the button shows the new token state or
                    // cooldown.
                    Refresh();
                });
        }
    }
}
