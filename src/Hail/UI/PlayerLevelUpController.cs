using System;
using TMPro;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// The popup for a new player level.
    /// </summary>
    public class PlayerLevelUpController : WindowController
    {
        public class Config
        {
            public int NewLevel;
        }

        [SerializeField] private TextMeshProUGUI _LevelText;
        [SerializeField] private Transform _RewardOrigin;

        private Action<Vector3> _onDropsOrigin;

        public void Init(Config config, Action<Vector3> onDropsOrigin)
        {
            _LevelText.text = config.NewLevel.ToString();
            _onDropsOrigin = onDropsOrigin;
        }

        /// <summary>
        /// Hands on where the level's rewards start from, then closes.
        /// </summary>
        public void OnClickClose()
        {
            _onDropsOrigin(_RewardOrigin.position);
            Close();
        }
    }
}
