namespace BELNEZA.Client
{
    /// <summary>
    /// Something the player receives: what it is, how many, and its name.
    /// </summary>
    public interface IConsumable
    {
        Consumables.Types ConsumableType();

        int GetQuantity();

        string GetLocalizedName();

        string GetID();
    }
}
