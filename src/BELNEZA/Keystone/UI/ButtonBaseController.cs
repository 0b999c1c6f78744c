using System;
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
        [SerializeField] private GameObject _Selected;

        public event Action Pressed;

        public bool Interactable { get; set; } = true;

        /// <summary>
        /// The handler of the button's click event; a button that is not interactable ignores it.
        /// </summary>
        public void Press()
        {
            if (Interactable && Pressed != null)
            {
                Pressed();
            }
        }

        public void SetSelected(bool selected)
        {
            _Selected.SetActive(selected);
        }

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
