namespace BELNEZA.Client
{
    using System;
    using System.Collections.Generic;
    using BELNEZA.Client.Model;
    using BELNEZA.Client.Player;
    using BELNEZA.Client.Service;
    using BELNEZA.Events;
    using BELNEZA.Keystone.Services;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The client's side of the game server: its requests, the player's stats and the clock. It
    /// is the game's IUserStatProvider.
    /// </summary>
    public class ClientManager : IUserStatProvider
    {
        private static ClientManager _instance;

        public static ClientManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ClientManager();
                    ServiceLocator.Register<IUserStatProvider>(_instance);
                }
                return _instance;
            }
        }

        public UserStat UserStat { get; private set; } = new UserStat();

        public UserService UserService { get; private set; } = new UserService();

        /// <summary>
        /// Seconds since 1970, UTC.
        /// </summary>
        public double GetUTCTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
        }

        /// <summary>
        /// The answer gives the player's stats, the products and the tournaments.
        /// </summary>
        public void Login(Action<ResponseError> onComplete)
        {
            Send<JObject>("login", null, (err, response) =>
            {
                if (err == null)
                {
                    ProductsManager.Instance = new ProductsManager(response["products"].ToObject<List<Product>>());
                    Hail.TournamentManager.Instance = response.ToObject<Hail.TournamentManager>();
                }
                onComplete(err);
            });
        }

        /// <summary>
        /// Sends the request to the game server and calls back with its error or its result. A
        /// result that holds the player's stats updates UserStat first, and tells the game.
        /// </summary>
        internal void Send<T>(string action, JObject parameters, Action<ResponseError, T> callback)
        {
            JObject request = parameters ?? new JObject();
            request["action"] = action;
            JObject answer = JObject.Parse(GameServer.Server.Send(request.ToString(Formatting.None)));
            if (answer["error"] != null)
            {
                callback(new ResponseError { Code = (string)answer["error"] }, default(T));
                return;
            }
            JToken result = answer["result"];
            if (result["user"] != null)
            {
                UserStat = result["user"].ToObject<UserStat>();
                GameEventsManager.Instance.BroadcastMessage(GameEvents.ON_USER_STAT_CHANGED);
            }
            callback(null, result.ToObject<T>());
        }
    }

    /// <summary>
    /// Why the server could not meet a request.
    /// </summary>
    public class ResponseError
    {
        public string Code;
    }
}
