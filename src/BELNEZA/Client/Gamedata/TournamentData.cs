namespace BELNEZA.Client.Gamedata
{
    using System.Collections.Generic;

    /// <summary>
    /// A tournament: its strings, icon and entry product, how many wins and losses it allows, and
    /// its prize chest for each number of wins.
    /// </summary>
    public class TournamentData
    {
        public string NameLocId;
        public string DescLocId;
        public string Icon;
        public string EntryProduct;
        public int MaxWins;
        public int MaxLosses;
        public List<ChestData> Prizes = new List<ChestData>();
    }
}
