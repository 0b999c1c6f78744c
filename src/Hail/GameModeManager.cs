using UnityEngine;

namespace Hail
{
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
    }
}
