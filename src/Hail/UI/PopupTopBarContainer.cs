namespace Hail.UI
{
    /// <summary>
    /// The top bar of a popup, such as the daily login's.
    /// </summary>
    public class PopupTopBarContainer : GlobalTopBarController
    {
    }
}
