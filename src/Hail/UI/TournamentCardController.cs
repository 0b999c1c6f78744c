using System;
using UnityEngine;
using UnityEngine.UI;

namespace Hail.UI
{
    /// <summary>
    /// A card offered in the draft.
    /// </summary>
    public class TournamentCardController : MonoBehaviour
    {
        private const string ANIM_PICK = "DraftCardPick";

        [SerializeField] private Image _Card;
        [SerializeField] private Animation _Animation;

        private string _cardId;
        private Action<string> _onSelected;
        private Action _onAnimComplete;

        public void Init(string cardId, Action<string> onSelected, Action onAnimComplete)
        {
            _cardId = cardId;
            _onSelected = onSelected;
            _onAnimComplete = onAnimComplete;
            _Card.sprite = UIPrefabsManager.LoadSprite("Hail/Cards/" + cardId);
        }

        /// <summary>
        /// Picks the card and plays the pick clip, whose end is reported.
        /// </summary>
        public void OnClick()
        {
            _onSelected(_cardId);
            _Animation.PlayWithCallback(ANIM_PICK, _onAnimComplete);
        }
    }
}
