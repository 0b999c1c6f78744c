/*
 * Lets the owner of a toggle group veto selections and hear accepted ones.
 */
namespace BELNEZA.Keystone.UI
{
    public interface IButtonBaseToggleGroupDelegate
    {
        bool ValidateSelection(int index, ButtonBaseController button);

        void OnButtonSelected(int index, ButtonBaseController button);
    }
}
