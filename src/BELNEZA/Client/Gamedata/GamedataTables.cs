namespace BELNEZA.Client.Gamedata
{
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The game data tables. Units maps a unit id to its AgentData definition (AgentData's short
    /// keys); Programs maps a program id to its command lines; PlayerExperience holds a row per
    /// player level, and TournamentData one per tournament.
    /// </summary>
    public class GamedataTables
    {
        public Dictionary<string, JObject> Units = new Dictionary<string, JObject>();
        public Dictionary<string, List<string>> Programs = new Dictionary<string, List<string>>();
        public GamedataConstants Constants = new GamedataConstants();
        public GamedataTable<int, PlayerExperienceData> PlayerExperience = new GamedataTable<int, PlayerExperienceData>();
        public GamedataTable<string, TournamentData> TournamentData = new GamedataTable<string, TournamentData>();

        private Dictionary<string, string> _unitJSON;

        /// <summary>
        /// Each unit's definition as JSON text, written once so that the AgentData pool always
        /// meets the same text.
        /// </summary>
        public Dictionary<string, string> GetUnitJSONDictionary()
        {
            if (_unitJSON == null)
            {
                _unitJSON = Units.ToDictionary(unit => unit.Key, unit => unit.Value.ToString(Formatting.None));
            }
            return _unitJSON;
        }

        public UnitModel GetUnitModel(string id)
        {
            return new UnitModel { StatsJSON = GetUnitJSONDictionary()[id] };
        }
    }

    public class UnitModel
    {
        public string StatsJSON;
    }
}
