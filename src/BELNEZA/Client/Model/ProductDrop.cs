using Hail;

namespace BELNEZA.Client.Model
{
    /// <summary>
    /// One item of a product or reward. Layout names the store item prefab that shows it; the
    /// localized name is the string of its ID.
    /// </summary>
    public class ProductDrop : IConsumable
    {
        public Consumables.Types Type;
        public string ID;
        public int Quantity;
        public string Layout;

        public Consumables.Types ConsumableType()
        {
            return Type;
        }

        public int GetQuantity()
        {
            return Quantity;
        }

        public string GetLocalizedName()
        {
            return LocalizationProvider.Localize(ID);
        }

        public string GetID()
        {
            return ID;
        }

        public string GetLayout()
        {
            return Layout;
        }
    }
}
