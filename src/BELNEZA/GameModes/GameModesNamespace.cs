namespace BELNEZA.GameModes
{
    /// <summary>
    /// The namespace's placeholder: the menu imports it, and nothing of it is in this part.
    /// </summary>
    internal static class GameModesNamespace
    {
    }
}
