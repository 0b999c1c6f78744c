/*
 * Lazily builds one GamedataManager on the first Instance read. Its constructor parses the
 * Resources text asset "Gamedata" into GamedataTables, so every later caller shares that single
 * load.
 */
namespace BELNEZA.Client
{
    using BELNEZA.Client.Gamedata;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// Loads the game data from Resources/Gamedata the first time it is asked for.
    /// </summary>
    public class GamedataManager
    {
        private static GamedataManager _instance;

        public static GamedataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GamedataManager();
                }
                return _instance;
            }
        }

        public GamedataTables Gamedata { get; private set; }

        private GamedataManager()
        {
            // Runs only once; when no "Gamedata" asset exists, Resources.Load returns null and the
            // first Instance read throws.
            Gamedata = JsonConvert.DeserializeObject<GamedataTables>(Resources.Load<TextAsset>("Gamedata").text);
        }
    }
}
