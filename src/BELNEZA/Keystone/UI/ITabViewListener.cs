/*
 * Told by TabView.SelectTab of each change; previous is -1 the first time.
 */
namespace BELNEZA.Keystone.UI
{
    public interface ITabViewListener
    {
        void OnTabChange(int previousTab, int currentTab);
    }
}
