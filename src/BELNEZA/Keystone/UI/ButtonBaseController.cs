using UnityEngine;

namespace BELNEZA.Keystone.UI
{
    public enum ButtonState
    {
        ACTIVE,
        DISABLED
    }

    public class ButtonBaseController : MonoBehaviour
    {
        public bool Interactable { get; set; } = true;

        /// <summary>
        /// A disabled button shows faded; with setInteractable, the state also decides whether the
        /// button takes presses.
        /// </summary>
        public void SetState(ButtonState state, bool setInteractable)
        {
            GetComponent<CanvasGroup>().alpha = state == ButtonState.ACTIVE ? 1f : 0.5f;
            if (setInteractable)
            {
                Interactable = state == ButtonState.ACTIVE;
            }
        }
    }
}
