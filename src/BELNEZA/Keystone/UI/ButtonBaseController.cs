using UnityEngine;

namespace BELNEZA.Keystone.UI
{
    public class ButtonBaseController : MonoBehaviour
    {
        public bool Interactable { get; set; } = true;
    }
}
