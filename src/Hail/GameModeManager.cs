using BELNEZA.Client;
using UnityEngine;

namespace Hail
{
    /// <summary>
    /// The game's start: the first scene runs it, and it enters the menu.
    /// </summary>
    public class GameModeManager : MonoBehaviour
    {
        /// <summary>
        /// None is the state before any mode is ready.
        /// </summary>
        public enum GameModeType
        {
            None,
            HailMenuMode
        }

        public static GameModeManager Instance { get; private set; }

        /// <summary>
        /// The data the current mode was entered with.
        /// </summary>
        public object CurrentModeData { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Logs the client in, then enters the menu.
        /// </summary>
        private void Start()
        {
            ClientManager.Instance.Login(err =>
            {
                if (err == null)
                {
                    HailMenuMode.Config config = new HailMenuMode.Config();
                    CurrentModeData = config;
                    StartCoroutine(new HailMenuMode(config).Enter());
                }
            });
        }
    }
}
