using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// While active, a tap on its object opens the stats tooltip with its text over the object.
    /// </summary>
    public class OpenGlobalTooltipComponent : MonoBehaviour
    {
        [SerializeField] private string _TextId = string.Empty;
        [SerializeField] private float _YOffset;

        private bool _active = true;

        public void ToggleActive(bool active)
        {
            _active = active;
        }

        public void OnClick()
        {
            if (!_active)
            {
                return;
            }
            GlobalTooltipController tooltip = UIPrefabsManager.Load<GlobalTooltipController>("Hail/0.0_Global/StatsTooltip");
            tooltip.YOffset = _YOffset;
            tooltip.Init(LocalizationProvider.Localize(_TextId));
            GlobalTooltipController.ShowStatsTooltip(tooltip, transform.position);
        }
    }
}
