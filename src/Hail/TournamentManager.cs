using System;
using System.Collections.Generic;
using BELNEZA.Client;
using BELNEZA.Client.Gamedata;
using BELNEZA.Client.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Hail
{
    /// <summary>
    /// The tournaments as the login gave them: the schedule, the player's tournament and the free
    /// entry tokens the player holds, by entry product.
    /// </summary>
    public class TournamentManager
    {
        [JsonProperty("tournaments")]
        private List<TournamentConfig> _tournaments = new List<TournamentConfig>();
        [JsonProperty("freeEntryTokens")]
        private Dictionary<string, int> _freeEntryTokens = new Dictionary<string, int>();

        /// <summary>
        /// Null until the client has logged in.
        /// </summary>
        public static TournamentManager Instance { get; internal set; }

        [JsonProperty("tournament")]
        public Tournament Tournament { get; private set; }

        public List<TournamentConfig> GetAvailableTournaments()
        {
            return _tournaments;
        }

        public TournamentConfig GetTournamentConfigForCurrentInstance()
        {
            return _tournaments.Find(config => config.ID == Tournament.InstanceId);
        }

        /// <summary>
        /// Sends the pick; the tournament the server answers is kept.
        /// </summary>
        public void DraftCard(string card, Action<ResponseError, Tournament> callback)
        {
            ClientManager.Instance.Send<JObject>("draftCard", new JObject { ["card"] = card }, (err, response) =>
            {
                if (err == null)
                {
                    Tournament = response["tournament"].ToObject<Tournament>();
                }
                callback(err, Tournament);
            });
        }

        /// <summary>
        /// The prize chest for that many wins; null outside the tournament's prizes.
        /// </summary>
        public static ChestData GetPrizeChestData(TournamentData data, int wins)
        {
            return wins >= 0 && wins < data.Prizes.Count ? data.Prizes[wins] : null;
        }

        /// <summary>
        /// The entry product's price after its currency's sprite: index 0 for soft currency, 1 for
        /// hard currency.
        /// </summary>
        public static string GetEntryFeeText(TournamentData data)
        {
            Product entry = ProductsManager.Instance.GetProductById(data.EntryProduct);
            int sprite = entry.GenericProductCurrencyType == BELNEZA.Client.Consumables.Types.HardCurrency ? 1 : 0;
            return string.Format("<sprite=\"currency\" index={0}>", sprite) + entry.Price;
        }

        public static bool HasFreeEntry(TournamentData data)
        {
            int tokens;
            return Instance._freeEntryTokens.TryGetValue(data.EntryProduct, out tokens) && tokens > 0;
        }
    }
}
