using System;
using BELNEZA.Client.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hail.UI
{
    /// <summary>
    /// Shows one drop: its icon, name and quantity.
    /// </summary>
    public class StoreItemCell : MonoBehaviour
    {
        [SerializeField] private Image _Icon;
        [SerializeField] private TextMeshProUGUI _Name;
        [SerializeField] private TextMeshProUGUI _Quantity;

        private Action _onClick;

        public void Init(ProductDrop drop, Action onClick)
        {
            // Sprite path is the drop's ID under Hail/CommonIcons/Items/.
            _Icon.sprite = UIPrefabsManager.LoadSprite("Hail/CommonIcons/Items/" + drop.GetID());
            _Name.text = drop.GetLocalizedName();
            // Shown as x plus the quantity, so 5 shows x5.
            _Quantity.text = "x" + drop.GetQuantity();
            _onClick = onClick;
        }

        public void OnClickCell()
        {
            // A null callback makes the click do nothing.
            if (_onClick != null)
            {
                _onClick();
            }
        }
    }
}
