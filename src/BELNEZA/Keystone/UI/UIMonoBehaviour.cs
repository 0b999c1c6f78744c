using UnityEngine;

namespace BELNEZA.Keystone.UI
{
    /// <summary>
    /// The base of the UI's behaviours.
    /// </summary>
    public class UIMonoBehaviour : MonoBehaviour
    {
    }
}
