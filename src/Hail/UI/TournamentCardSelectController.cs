/*
 * Drives the draft step of a tournament: it shows the card options from the current tournament,
 * lets the player pick one, and mirrors the growing loadout in a deck display and a cards-left
 * label. Init reads the tournament from TournamentManager, then SetUpCardOptions builds or reuses
 * card widgets and SetUpCurrentDeck refreshes the deck. A pick sets two flags. The server reply
 * clears one and the pick animation clears the other, and only when both are clear does
 * OnCardSelectionComplete rebuild the options. When the tournament is completed or the loadout
 * already holds the draft total, the completion callback runs instead of showing options.
 */
using System;
using System.Collections.Generic;
using BELNEZA.Events;
using BELNEZA.Keystone;
using BELNEZA.Keystone.UI;
using BELNEZA.Tweens;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hail.UI
{
    public class TournamentCardSelectController : UIMonoBehaviour
    {
        [SerializeField] private Transform _CardContainer;
        [SerializeField] private PlayerDeckDisplayController _DeckController;
        [SerializeField] private TextMeshProUGUI _CardsLeftText;

        private Action _onComplete;

        private List<TournamentCardController> _cardControllers = new List<TournamentCardController>();
        /// <summary>
        /// Draft size. Init overwrites it from the "draft_cards_total_count" constant, with 10 as
        /// the fallback, so this initial 10 matters only if Init returns early.
        /// </summary>
        private int _totalCards = 10;
        /// <summary>
        /// True while a DraftCard request is in flight; OnCardSelected ignores further picks until
        /// the reply clears it.
        /// </summary>
        private bool _callingSelectCard = false;
        /// <summary>
        /// True from a pick until the card reports its selection animation is done; it is paired
        /// with the request flag so the next options appear only after both finish.
        /// </summary>
        private bool _waitingForSelectCardAnim = false;

        public void Init(Action onComplete)
        {
            // With no tournament or no options, Init returns before storing the callback, so
            // nothing is shown and onComplete is never invoked.
            if (TournamentManager.Instance == null || TournamentManager.Instance.Tournament == null)
            {
                return;
            }

            BELNEZA.Client.Model.Tournament tournament = TournamentManager.Instance.Tournament;

            if (tournament.DraftCardOptions == null || tournament.DraftCardOptions.Count <= 0)
            {
                return;
            }

            // Read before SetUpCardOptions because both the loadout-full check and the deck
            // display depend on it.
            _totalCards = GamedataProvider.Gamedata.Constants.GetIntConstant("draft_cards_total_count", 10);

            // Stored before SetUpCardOptions, which may invoke it right away.
            _onComplete = onComplete;

            SetUpCardOptions(tournament);

            SetUpCurrentDeck(tournament);
        }

        void SetUpCardOptions(BELNEZA.Client.Model.Tournament tournament)
        {
            if (tournament.Completed) // Tournament over? Just show win
            {
                if (_onComplete != null)
                {
                    _onComplete();
                }
                return;
            }

            // Example: with a total of 10 and a loadout of 10 cards, no options are shown and the
            // completion callback runs.
            if (tournament.Loadout != null && tournament.Loadout.Count >= _totalCards) // already selected last card, but failed to join event last time for some reason. Just show wins.
            {
                if (_onComplete != null)
                {
                    _onComplete();
                }
                return;
            }

            // Widgets are pooled and only the shortfall is loaded. For example, 3 existing
            // controllers and 5 options loads 2 more.
            int currCount = _cardControllers.Count;

            for (int i = currCount; i < tournament.DraftCardOptions.Count; i++) // Initialize Cards
            {
                TournamentCardController card = UIPrefabsManager.Load<TournamentCardController>("Hail/10.0_Tournament/DraftCardContainer", false, false, false);
                card.transform.SetParent(_CardContainer, false);
                _cardControllers.Add(card);
            }

            // Every pooled widget is visited, and those past the option count are deactivated
            // without re-initialising. For example, 5 widgets with 3 options shows only the first
            // 3.
            for (int i = 0; i < _cardControllers.Count; i++)
            {
                if (i < tournament.DraftCardOptions.Count)
                {
                    _cardControllers[i].gameObject.SetActive(true);
                }
                else
                {
                    _cardControllers[i].gameObject.SetActive(false); // hide extra cards
                    continue;
                }

                _cardControllers[i].Init(tournament.DraftCardOptions[i], OnCardSelected, OnCardSelectedAnimComplete);
            }
        }

        void SetUpCurrentDeck(BELNEZA.Client.Model.Tournament tournament)
        {
            if (tournament.Loadout == null || tournament.Loadout.Count <= 0) // Just selecting card 1, init as locked
            {
                _DeckController.InitForDraft(_totalCards);
            }
            else // Most recently selected card unlocked, the rest locked
            {
                // Passes the last loadout entry as the newest pick, together with the whole
                // loadout and the draft size.
                _DeckController.InitDraftCard(tournament.Loadout[tournament.Loadout.Count - 1], tournament.Loadout, _totalCards);
            }

            if (_CardsLeftText != null) // Update how many cards are left to pick
            {
                int cardsPicked = 0;
                if (tournament.Loadout != null)
                {
                    cardsPicked = tournament.Loadout.Count;
                }

                // Clamped to zero so a loadout larger than the total shows 0 rather than a
                // negative count.
                int cardsLeft = _totalCards - cardsPicked;

                if (cardsLeft < 0)
                {
                    cardsLeft = 0;
                }

                _CardsLeftText.text = string.Format(LocalizationProvider.Localize("ID_DRAFT_CARDS_REMAINING"), cardsLeft);
            }
        }

        /// <summary>
        /// Handler passed to each card's Init; it receives the chosen card's identifier.
        /// </summary>
        void OnCardSelected(string card)
        {
            if (_callingSelectCard)
            {
                return;
            }

            _waitingForSelectCardAnim = true;
            // Two loading views are shown. The invisible one is hidden when the animation
            // completes, and the server one when the reply arrives.
            WindowsManager.ShowLoading(LoadingViewType.INVISIBLE, true, false);
            _callingSelectCard = true;
            WindowsManager.ShowLoading(LoadingViewType.SERVER, true, false);

            TournamentManager.Instance.DraftCard(card, (BELNEZA.Client.ResponseError err, BELNEZA.Client.Model.Tournament tournament) =>
            {
                WindowsManager.HideLoading(LoadingViewType.SERVER);
                _callingSelectCard = false;
                // Called before the error check, so a failed request still clears its flag. The
                // options are rebuilt from the manager's tournament once the animation is also
                // done.
                OnCardSelectionComplete();

                if (err != null)
                {
                    return;
                }
                else
                {
                    // Deck and remaining count refresh only on success, using the tournament
                    // returned in the reply.
                    SetUpCurrentDeck(tournament);
                }
            });
        }

        void OnCardSelectedAnimComplete()
        {
            _waitingForSelectCardAnim = false;
            WindowsManager.HideLoading(LoadingViewType.INVISIBLE);
            OnCardSelectionComplete();
        }

        // Runs after both server response and animation are complete
        void OnCardSelectionComplete()
        {
            // Both completion paths call this; whichever finishes first returns here and the
            // second one proceeds to rebuild the options.
            if (_callingSelectCard || _waitingForSelectCardAnim)
            {
                return;
            }

            SetUpCardOptions(TournamentManager.Instance.Tournament);
        }
    }
}
