/*
 * Keeps an AI player's card rotation as ID strings: an eight-slot deck queue, a four-slot tray of
 * playable cards, a next card waiting to enter the tray, and an optional special card kept out of
 * rotation. Init fills the card list and ID lookup, clears the deck and calls GenerateTray, which
 * queues every non-special card (shuffled with the shared seeded random) and deals the tray and
 * next card from the front. UseCard sends a played card from the tray to the back of the deck and
 * nulls its slot; LoadCard then fills the first null slot with NextCard and draws a new NextCard.
 * Only the ID fields are serialized, so Cards and CardsDict are empty after deserializing until
 * Init runs again.
 */
using System;
using Newtonsoft.Json;
using System.Text;
using System.Collections.Generic;

namespace BELNEZA.Simulation
{
    [Serializable]
    public class AICardLoadout
    {
        /// <summary>
        /// Sizes Deck; EnqueueDeck drops any card once all eight slots are filled.
        /// </summary>
        public const int MAX_CARD_COUNT = 8;
        public const int MAX_TRAY_COUNT = 4;

        [JsonIgnore]
        [NonSerialized]
        public List<AICardData> Cards = new List<AICardData>();
        /// <summary>
        /// One entry per card ID; Init keeps the first card seen for an ID.
        /// </summary>
        [JsonIgnore]
        [NonSerialized]
        public Dictionary<string, AICardData> CardsDict = new Dictionary<string, AICardData>();
        public string NextCard;
        /// <summary>
        /// Queue with its front at index 0; an empty string marks a free slot.
        /// </summary>
        public string[] Deck = new string[MAX_CARD_COUNT];
        /// <summary>
        /// A null entry marks a slot freed by UseCard and waiting for LoadCard.
        /// </summary>
        public string[] Tray = new string[MAX_TRAY_COUNT];
        public string SpecialCard;

        [JsonIgnore]
        public AICardData Special
        {
            // Looks the ID up in CardsDict, so it throws if Init did not register the special
            // card.
            get { return string.IsNullOrEmpty(SpecialCard) ? null : CardsDict[SpecialCard]; }
        }

        private void LogCards(string state)
        {
            var sb = new StringBuilder();
            sb.Append(state + ": ");
            sb.Append("TRAY: ");
            for (var i = 0; i < Tray.Length; i++)
            {
                sb.Append(Tray[i] != null ? Tray[i] : "NULL").Append(",");
            }

            sb.Append("NEXT: " + (NextCard != null ? NextCard : "NULL"));
            sb.AppendLine();
            sb.Append("DECK:");
            for (var i = 0; i < Deck.Length; i++)
            {
                sb.Append(Deck[i] != null ? Deck[i] : "NULL").Append(",");
            }
        }


        /// <summary>
        /// Only the first ability card becomes the special card. Cards is appended to, not cleared,
        /// so a second call adds duplicates to Cards while CardsDict keeps the first entries.
        /// </summary>
        public void Init(List<AICardData> cards, List<AICardData> abilityCards, bool randomize = true)
        {
            SpecialCard = string.Empty;
            if (abilityCards.Count > 0)
            {
                SpecialCard = abilityCards[0].Model.ID;
            }

            Cards.AddRange(cards);
            Cards.AddRange(abilityCards);
            if (randomize)
            {
                // Sorting by ID gives the seeded shuffle in GenerateTray a fixed starting order,
                // so the same seed yields the same deck whatever order the lists arrived in.
                Cards.Sort((x, y) =>
                {
                    return x.Model.ID.CompareTo(y.Model.ID);
                });
            }

            foreach (var card in Cards)
            {
                if (!CardsDict.ContainsKey(card.Model.ID))
                {
                    CardsDict.Add(card.Model.ID, card);
                }
            }
            for (var i = 0; i < Deck.Length; i++)
            {
                Deck[i] = string.Empty;
            }

            GenerateTray(randomize);
        }

        /// <summary>
        /// Writes into the first empty slot, e.g. deck ["a","",...] becomes ["a","b",...] for "b".
        /// </summary>
        private void EnqueueDeck(string cardId)
        {
            for (var i = 0; i < Deck.Length; i++)
            {
                if (string.IsNullOrEmpty(Deck[i]))
                {
                    Deck[i] = cardId;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the front slot and shifts the rest left, clearing the last slot. From
        /// ["a","b","",...] it returns "a" and leaves ["b","",...]; an empty deck returns an empty
        /// string.
        /// </summary>
        private string DequeueDeck()
        {
            var returnCardId = Deck[0];
            for (var i = 1; i < Deck.Length; i++)
            {
                Deck[i - 1] = Deck[i];
            }
            Deck[Deck.Length - 1] = string.Empty;
            return returnCardId;
        }


        /// <summary>
        /// Deck is not cleared here, so cards are queued after whatever slots are already taken.
        /// </summary>
        public void GenerateTray(bool randomize = true)
        {
            //randomize
            var deckPileCopy = new List<string>();
            foreach (var ai in Cards)
            {
                if (ai.Model.CardType == (byte)AICardType.Special)
                {
                    continue;
                }
                deckPileCopy.Add(ai.Model.ID);
            }
            var x = deckPileCopy.Count;
            for (var i = 0; i < x; i++)
            {
                if (randomize)
                {
                    // Each pick removes its ID from the pool, so every card is queued exactly
                    // once.
                    var index = AISystem.Instance.SeededRand.Next(0, deckPileCopy.Count);
                    EnqueueDeck(deckPileCopy[index]);
                    deckPileCopy.RemoveAt(index);
                }
                else
                {
                    EnqueueDeck(deckPileCopy[i]);
                }
            }
            for (var i = 0; i < MAX_TRAY_COUNT; i++)
            {
                if (Deck.Length <= 0)
                {
                    break;
                }
                // With three non-special cards a, b and c the tray becomes a, b, c and an empty
                // string, and NextCard is also empty.
                Tray[i] = DequeueDeck();
            }
            NextCard = DequeueDeck();
        }

        /// <summary>
        /// Only null tray slots count as free; a slot holding an empty string from GenerateTray is
        /// not refilled. If no slot is free, NextCard stays unchanged.
        /// </summary>
        public void LoadCard()
        {
            if (Deck == null || Deck.Length <= 0 || Tray == null)
            {
                return;
            }

            bool emptyTrayFound = false;
            for (var i = 0; i < Tray.Length; i++)
            {
                if (Tray[i] == null)
                {
                    Tray[i] = NextCard;
                    emptyTrayFound = true;
                    break;
                }
            }
            if (!emptyTrayFound)
            {
                LogCards("!!LoadCardERR!!");
                return;
            }
            NextCard = DequeueDeck();
        }

        /// <summary>
        /// The slot must hold an ID in CardsDict; a null slot makes the dictionary lookup throw.
        /// </summary>
        public bool CanUseCard(int selected, int mana)
        {
            if (selected < 0 || selected > Tray.Length - 1)
            {
                return false;
            }
            return (CardsDict[Tray[selected]].Model.Cost <= mana);
        }

        /// <summary>
        /// Only the first slot holding the ID is cleared, and the card rejoins the deck at its
        /// back.
        /// </summary>
        public void UseCard(string cardID)
        {
            var cardFound = false;
            for (var i = 0; i < Tray.Length; i++)
            {
                var oc = Tray[i];
                if (oc == null)
                {
                    continue;
                }
                if (oc != cardID)
                {
                    continue;
                }
                cardFound = true;
                EnqueueDeck(Tray[i]);
                Tray[i] = null;
                break;
            }
            if (!cardFound)
            {
                LogCards("!!" + cardID + " TRAYERR!!");
            }
        }

        public AICardData GetCardFromTray(int index)
        {
            if (index < 0 || index >= Tray.Length)
            {
                LogCards("INDEX ERR");
                return null;
            }
            // Same lookup rule as CanUseCard: the slot must hold a registered ID.
            return CardsDict[Tray[index]];
        }
    }

    /// <summary>
    /// Base command: Execute hands the registers back unchanged and ToString reports Name.
    /// </summary>
    [Serializable]
    public class AICommandBase
    {
        protected string Name = "NOOP";

        public AICommandBase()
        {
        }

        public virtual AIRegisters Execute(AIRegisters reg)
        {
            return reg;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
