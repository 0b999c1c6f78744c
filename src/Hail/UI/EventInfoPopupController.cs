using BELNEZA.Client;
using TMPro;
using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// A tournament's name and description.
    /// </summary>
    public class EventInfoPopupController : WindowController
    {
        [SerializeField] private TextMeshProUGUI _Name;
        [SerializeField] private TextMeshProUGUI _Description;

        public void Init(string gamedataId, string nameLocId)
        {
            _Name.text = LocalizationProvider.Localize(nameLocId);
            // The name key comes from the caller, but the description key comes from the
            // tournament's gamedata row.
            _Description.text = LocalizationProvider.Localize(GamedataManager.Instance.Gamedata.TournamentData.FindByPK(gamedataId).DescLocId);
        }
    }
}
