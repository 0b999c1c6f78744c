/*
 * Popup offering to upgrade the free chest before it is opened. Start picks the chest icon from
 * the fyber_upgrade_product constant, and Init stores the two actions the buttons run.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

using System;
using BELNEZA.Client;
using BELNEZA.Client.Model;
using BELNEZA.Client.Player;
using BELNEZA.Client.Gamedata;
using BELNEZA.Keystone.UI;
using BELNEZA.Keystone.Services;

namespace Hail.UI
{
    public class FreeChestUpgradePopupController : WindowController
    {
        [SerializeField] private Image _Image;

        [SerializeField] private ButtonBaseController _DenyBtn;
        [SerializeField] private ButtonBaseController _AcceptBtn;

        private System.Action _onClickWatch;
        private System.Action _onClickDeny;

        // Use this for initialization
        void Start () {
            int league = ServiceLocator.Get<IUserStatProvider>().UserStat.League;
            string upgradeProduct = GamedataProvider.Gamedata.Constants.GetStringConstant("fyber_upgrade_product");
            
            string chestLeague = "bronze";
            // The icon name is the product ID up to its last underscore, so "silver_chest" gives
            // "silver". With no underscore the name stays "bronze".
            int index = upgradeProduct.LastIndexOf('_');
            if (index >= 0)
            {
                chestLeague = upgradeProduct.Substring(0, index);
            }
            
            if (_Image != null)
            {
                _Image.sprite = UIPrefabsManager.LoadSprite(string.Concat("Hail/CommonIcons/PVP/pf_icon_", chestLeague));
            }
        }

        public void Init(System.Action onClickWatch, System.Action onClickDeny)
        {
            _onClickWatch = onClickWatch;
            _onClickDeny = onClickDeny;
        }

        public void OnClickDeny()
        {
            if (_onClickDeny != null)
            {
                _onClickDeny();
            }
            // Deny runs its action and then closes the popup itself.
            Close();
        }

        /// <summary>
        /// Watch disables both buttons to block repeat clicks but does not close the popup; the
        /// action given to Init must close it.
        /// </summary>
        public void OnClickWatch()
        {
            if (_DenyBtn != null)
            {
                _DenyBtn.Interactable = false;
            }
            if (_AcceptBtn != null)
            {
                _AcceptBtn.Interactable = false;
            }
            if (_onClickWatch != null)
            {
                _onClickWatch();
            }
        }

    }
}
