using UnityEngine;

namespace Hail.UI
{
    /// <summary>
    /// The bar at the bottom of the menu.
    /// </summary>
    public class GlobalBottomBarController : MonoBehaviour
    {
    }
}
