/*
 * Makes a set of buttons act as one choice: Init hooks each button's press to Select and marks the
 * default, and the delegate may veto a selection before the highlight moves and it is told.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BELNEZA.Keystone.UI
{
    public class ButtonBaseToggleGroup : MonoBehaviour
    {
        [SerializeField] private List<ButtonBaseController> _Buttons;

        private IButtonBaseToggleGroupDelegate _groupDelegate;

        public void Init(IButtonBaseToggleGroupDelegate groupDelegate, int defaultIndex)
        {
            _groupDelegate = groupDelegate;
            for (int i = 0; i < _Buttons.Count; i++)
            {
                // A copy of i, so each lambda keeps its own index.
                int index = i;
                _Buttons[i].Pressed += () => Select(index);
                _Buttons[i].SetSelected(i == defaultIndex);
            }
        }

        private void Select(int index)
        {
            ButtonBaseController button = _Buttons[index];
            if (!_groupDelegate.ValidateSelection(index, button))
            {
                return;
            }
            for (int i = 0; i < _Buttons.Count; i++)
            {
                _Buttons[i].SetSelected(i == index);
            }
            _groupDelegate.OnButtonSelected(index, button);
        }
    }
}
