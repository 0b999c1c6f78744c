/*
 * Tests of the card loadout. Deal gives each id a cost of one plus its position and adds one
 * special card, then deals them either shuffled or in order. The tests check the tray, the next
 * card, the deck, the rotation after a card is played, and the mana check on tray cards.
 */
using System.Collections.Generic;
using System.Linq;
using BELNEZA.Simulation;
using Xunit;

namespace Tests.Simulation
{
    public class CardTests : SimTest
    {
        private static readonly string[] Ids = { "a", "b", "c", "d", "e", "f", "g", "h" };

        private AICardLoadout Deal(IEnumerable<string> ids, bool randomize = true)
        {
            // The system is built and then discarded. The seeded-deck test expects two deals made
            // after it to match whatever their input order.
            new AISystem(3);
            var loadout = new AICardLoadout();
            var special = new AICardData { Model = new AICardModel { ID = "s", CardType = (byte)AICardType.Special } };
            loadout.Init(ids.Select((id, i) => new AICardData { Model = new AICardModel { ID = id, Cost = i + 1 } }).ToList(),
                new List<AICardData> { special }, randomize);
            return loadout;
        }

        [Fact]
        public void SeededDeckFillsTheTrayAndNextCardWhateverTheOrder()
        {
            AICardLoadout first = Deal(Ids);
            AICardLoadout second = Deal(Ids.Reverse());
            Assert.Equal(first.NextCard, second.NextCard);
            // Eight ids fill four tray slots, the next card and the first three deck slots. The
            // other five deck entries are empty strings.
            Assert.Equal(first.Tray.Concat(first.Deck), second.Tray.Concat(second.Deck));
            Assert.Equal(Ids, first.Tray.Append(first.NextCard).Concat(first.Deck.Take(3)).OrderBy(id => id));
            Assert.Equal(new[] { "", "", "", "", "" }, first.Deck.Skip(3));
            Assert.Equal(("s", "s"), (first.SpecialCard, first.Special.Model.ID));
            Assert.NotEqual(Ids.Take(4), first.Tray);
        }

        [Fact]
        public void PlayedCardGoesToTheBackAndNextCardTakesItsSlot()
        {
            // Unshuffled, the tray is a-d, the next card is e and the deck starts f, g, h. Playing
            // b empties tray slot 1 and puts b behind h at deck index 3. LoadCard moves e into the
            // slot, f becomes next, and b shifts to index 2.
            AICardLoadout loadout = Deal(Ids, false);
            loadout.UseCard("b");
            Assert.Equal((null, "b"), (loadout.Tray[1], loadout.Deck[3]));
            loadout.LoadCard();
            Assert.Equal(("e", "f", "b"), (loadout.Tray[1], loadout.NextCard, loadout.Deck[2]));
            var config = new AIConfig_UseCard(new UseCardAISystemCommand { CardId = loadout.Tray[1] }, 5, 6);
            Assert.Equal(("e", 5, 6, 1, false), (config.CardId, config.PosX, config.PosY, config.Team, config.LoadCard));
        }

        [Theory]
        [InlineData(0, 1, true, "a")]
        [InlineData(3, 3, false, "d")]
        [InlineData(4, 9, false, null)]
        public void TrayCardsPlayWithinTheirCost(int index, int mana, bool usable, string id)
        {
            AICardLoadout loadout = Deal(Ids, false);
            // Card a costs 1, so 1 mana plays it. Card d costs 4, so 3 mana does not. Index 4 lies
            // past the four-slot tray, so it yields no card and is unusable even with 9 mana.
            Assert.Equal((usable, id), (loadout.CanUseCard(index, mana), loadout.GetCardFromTray(index)?.Model.ID));
        }
    }
}
