using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// A window that WindowsManager opens on a layer.
    /// </summary>
    public class WindowController : MonoBehaviour
    {
        /// <summary>
        /// Takes the window off its layer, which ends it.
        /// </summary>
        public void Close()
        {
            WindowsManager.RemoveFromCanvas(gameObject);
        }
    }
}
