using System;
using System.Collections.Generic;
using System.Linq;
using BELNEZA.Client.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Hail.UI
{
    /// <summary>
    /// The chest-opening screen: the chest and the treasures it gives.
    /// </summary>
    public class TreasureRevealController : WindowController
    {
        public class TreasureConfig
        {
            public ProductDrop Drop;

            public TreasureConfig(ProductDrop drop)
            {
                Drop = drop;
            }
        }

        public class TreasureRevealConfig
        {
            public List<TreasureConfig> Treasures = new List<TreasureConfig>();
            public bool SortTreasures;
            public string ChestId;
            public Action OnComplete;
        }

        [SerializeField] private Image _Chest;
        [SerializeField] private Transform _TreasureContainer;

        private Action _onComplete;

        /// <summary>
        /// Shows the treasures, ordered by type when SortTreasures is set, and the chest named by
        /// ChestId when it is set.
        /// </summary>
        public void Init(TreasureRevealConfig config)
        {
            _onComplete = config.OnComplete;
            _Chest.gameObject.SetActive(!string.IsNullOrEmpty(config.ChestId));
            if (!string.IsNullOrEmpty(config.ChestId))
            {
                _Chest.sprite = UIPrefabsManager.LoadSprite("Hail/CommonIcons/Chests/" + config.ChestId);
            }
            IEnumerable<TreasureConfig> treasures = config.SortTreasures ? config.Treasures.OrderBy(t => t.Drop.ConsumableType()) : config.Treasures;
            foreach (TreasureConfig treasure in treasures)
            {
                StoreItemCell cell = UIPrefabsManager.Load<StoreItemCell>("Hail/4.0_Store/ItemLayouts/pf_store_item_" + treasure.Drop.GetLayout());
                cell.transform.SetParent(_TreasureContainer, false);
                cell.Init(treasure.Drop, null);
            }
        }

        /// <summary>
        /// The player has seen the treasures.
        /// </summary>
        public void OnClickFinish()
        {
            if (_onComplete != null)
            {
                _onComplete();
            }
            Close();
        }
    }
}
