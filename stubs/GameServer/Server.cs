// Stand-in for the game's server, which does not run here and is not rebuilt: an in-process server
// that answers the client's JSON requests from a state of its own, read from GameServer/state.json
// when it starts, and changes that state as each request says. Times are seconds since 1970 (UTC);
// the state file gives the tournament schedule relative to the server's start. A gem pack
// (HARD_CURRENCY product) is bought for real money through billing, whose stand-in always answers
// unpaid.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Server
    {
        private const int DraftOptionsCount = 3;

        private static JObject _state;
        private static Random _random;

        /// <summary>
        /// Starts the server again from the state file, or from the state given.
        /// </summary>
        public static void Restart(string state = null)
        {
            _state = JObject.Parse(state ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "state.json")));
            _random = new Random(1);
            foreach (JObject tournament in _state["tournaments"].Children<JObject>())
            {
                tournament["startTime"] = Now + (double)tournament["startsIn"];
                tournament["endTime"] = Now + (double)tournament["endsIn"];
            }
        }

        /// <summary>
        /// A request is {"action": ..., its parameters}; the answer is {"result": ...}, or
        /// {"error": code} where the request cannot be met.
        /// </summary>
        public static string Send(string request)
        {
            if (_state == null)
            {
                Restart();
            }
            JObject call = JObject.Parse(request);
            JObject answer;
            try
            {
                answer = new JObject { ["result"] = Handle((string)call["action"], call) };
            }
            catch (RequestError error)
            {
                answer = new JObject { ["error"] = error.Message };
            }
            return answer.ToString(Formatting.None);
        }

        private static JToken Handle(string action, JObject call)
        {
            JObject user = (JObject)_state["user"];
            switch (action)
            {
                case "login":
                    RefillFreeChests();
                    return new JObject
                    {
                        ["user"] = user,
                        ["products"] = _state["products"],
                        ["tournaments"] = _state["tournaments"],
                        ["tournament"] = _state["tournament"],
                        ["freeEntryTokens"] = _state["freeEntryTokens"]
                    };
                case "claimLoginReward":
                    return new JObject { ["drops"] = Credit(ClaimLoginReward()), ["user"] = user };
                case "buyProduct":
                    JObject product = FindProduct((string)call["productId"]);
                    return new JObject { ["drops"] = Credit(Buy(product)), ["product"] = product, ["user"] = user };
                case "upgradeFreeChest":
                    return new JObject { ["drop"] = UpgradeFreeChest() };
                case "draftCard":
                    DraftCard((string)call["card"]);
                    return new JObject { ["tournament"] = _state["tournament"] };
            }
            throw new RequestError("unknown_action");
        }

        private static double Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0; }
        }

        private static JObject FindProduct(string id)
        {
            RefillFreeChests();
            JObject product = _state["products"].Children<JObject>().FirstOrDefault(p => (string)p["id"] == id);
            if (product == null)
            {
                throw new RequestError("unknown_product");
            }
            return product;
        }

        /// <summary>
        /// Free chests whose cooldown has ended are ready again, as many as their maximum.
        /// </summary>
        private static void RefillFreeChests()
        {
            foreach (JToken tokens in _state["products"].Select(p => p["tokens"]).Where(t => t != null))
            {
                if ((int)tokens["count"] <= 0 && (double)tokens["expiresAt"] <= Now)
                {
                    tokens["count"] = tokens["maxFreeTokens"];
                    tokens["expiresAt"] = 0;
                }
            }
        }

        /// <summary>
        /// A free chest spends one of its ready chests (the last one starts the cooldown) and
        /// gives the upgraded chest's drops once an upgrade is asked for. A gem pack is for real
        /// money and unpaid. Any other product is paid for in its currency.
        /// </summary>
        private static JToken Buy(JObject product)
        {
            if ((string)product["category"] == "HARD_CURRENCY")
            {
                throw new RequestError("unpaid");
            }
            JToken tokens = product["tokens"];
            if (tokens == null)
            {
                Pay((string)product["genericProductCurrencyType"], (long)product["price"]);
                return product["drops"];
            }
            if ((int)tokens["count"] <= 0)
            {
                throw new RequestError("no_free_chest_ready");
            }
            tokens["count"] = (int)tokens["count"] - 1;
            tokens["totalUsedCount"] = (int)tokens["totalUsedCount"] + 1;
            if ((int)tokens["count"] == 0)
            {
                tokens["expiresAt"] = Now + (double)tokens["cooldownSeconds"];
            }
            JToken upgrade = _state["freeChestUpgrade"];
            bool upgraded = (bool)upgrade["upgraded"];
            upgrade["upgraded"] = false;
            return upgraded ? upgrade["drops"] : product["drops"];
        }

        private static JToken UpgradeFreeChest()
        {
            RefillFreeChests();
            JObject freeChest = _state["products"].Children<JObject>().First(p => (string)p["category"] == "FREE_CHEST");
            if ((int)freeChest["tokens"]["count"] <= 0)
            {
                throw new RequestError("no_free_chest_ready");
            }
            _state["freeChestUpgrade"]["upgraded"] = true;
            return _state["freeChestUpgrade"]["drop"];
        }

        /// <summary>
        /// The claimable day's reward: a chest day gives the chest's contents. The day is then
        /// claimed, and none is claimable until the next login day.
        /// </summary>
        private static JToken ClaimLoginReward()
        {
            JToken rewards = _state["loginRewards"];
            if (!(bool)rewards["claimable"])
            {
                throw new RequestError("already_claimed");
            }
            JToken day = rewards["days"][(int)rewards["claimedDays"]];
            rewards["claimable"] = false;
            rewards["claimedDays"] = (int)rewards["claimedDays"] + 1;
            return day["contents"] ?? new JArray(day["drop"]);
        }

        /// <summary>
        /// A pick that is one of the current options joins the loadout; new options are drawn from
        /// the card pool until the loadout is full.
        /// </summary>
        private static void DraftCard(string card)
        {
            JToken tournament = _state["tournament"];
            if (!tournament["draftCardOptions"].Values<string>().Contains(card))
            {
                throw new RequestError("not_an_option");
            }
            ((JArray)tournament["loadout"]).Add(card);
            bool full = tournament["loadout"].Count() >= ((int?)_state["draftCardsTotalCount"] ?? 10);
            JArray pool = (JArray)_state["draftCardPool"].DeepClone();
            JArray options = new JArray();
            while (!full && options.Count < DraftOptionsCount)
            {
                int pick = _random.Next(pool.Count);
                options.Add(pool[pick]);
                pool.RemoveAt(pick);
            }
            tournament["draftCardOptions"] = options;
        }

        private static string Balance(string currency)
        {
            return currency == "HardCurrency" ? "totalPremiumCurrency" : "softCurrency";
        }

        private static void Pay(string currency, long price)
        {
            string balance = Balance(currency);
            if ((long)_state["user"][balance] < price)
            {
                throw new RequestError("insufficient_funds");
            }
            _state["user"][balance] = (long)_state["user"][balance] - price;
        }

        /// <summary>
        /// Adds the currencies among the drops to the player's.
        /// </summary>
        private static JToken Credit(JToken drops)
        {
            foreach (JToken drop in drops)
            {
                string type = (string)drop["type"];
                if (type == "SoftCurrency" || type == "HardCurrency")
                {
                    string balance = Balance(type);
                    _state["user"][balance] = (long)_state["user"][balance] + (long)drop["quantity"];
                }
            }
            return drops;
        }

        private class RequestError : Exception
        {
            public RequestError(string code) : base(code)
            {
            }
        }
    }
}
