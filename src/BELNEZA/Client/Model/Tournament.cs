namespace BELNEZA.Client.Model
{
    using System.Collections.Generic;
    using BELNEZA.Client.Gamedata;

    /// <summary>
    /// The player's tournament: ActiveTournamentId is its game-data row and InstanceId the
    /// scheduled instance the player joined.
    /// </summary>
    public class Tournament
    {
        public string ActiveTournamentId;
        public string InstanceId;
        public int Wins;
        public int Losses;
        public bool Completed;
        public List<string> Loadout = new List<string>();
        public List<string> DraftCardOptions = new List<string>();

        public TournamentData GetData()
        {
            return GamedataManager.Instance.Gamedata.TournamentData.FindByPK(ActiveTournamentId);
        }
    }

    /// <summary>
    /// A scheduled instance of a tournament of the game data.
    /// </summary>
    public class TournamentConfig
    {
        public string ID;
        public string GamedataID;
        public double StartTime;
        public double EndTime;
    }
}
