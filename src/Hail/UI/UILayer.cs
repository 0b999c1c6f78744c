namespace Hail.UI
{
    /// <summary>
    /// The canvas layers, bottom to top.
    /// </summary>
    public enum UILayer
    {
        SCREEN,
        POPUP,
        DIALOGUE
    }

    public enum LoadingViewType
    {
        SERVER,
        INVISIBLE
    }
}
