namespace BELNEZA.Client.Consumables
{
    /// <summary>
    /// The kinds of consumable. src/Hail.csproj aliases this namespace as Consumables, so the
    /// build needs it to exist.
    /// </summary>
    public enum Types
    {
        HardCurrency,
        SoftCurrency,
        Card,
        Recipe
    }
}
