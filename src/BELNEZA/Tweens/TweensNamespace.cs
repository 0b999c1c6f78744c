namespace BELNEZA.Tweens
{
    /// <summary>
    /// The namespace's placeholder: the menu imports it, and nothing of it is in this part.
    /// </summary>
    internal static class TweensNamespace
    {
    }
}
