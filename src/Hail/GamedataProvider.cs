using BELNEZA.Client;
using BELNEZA.Client.Gamedata;

namespace Hail
{
    /// <summary>
    /// The menu's access to the client's game data.
    /// </summary>
    public static class GamedataProvider
    {
        public static GamedataTables Gamedata
        {
            get { return GamedataManager.Instance.Gamedata; }
        }
    }
}
