namespace BELNEZA.Client.Model
{
    using System.Collections.Generic;

    public class Product
    {
        public string ID;
        public ProductsManager.ProductCategory Category;
        public long Price;
        public Consumables.Types GenericProductCurrencyType;
        public List<ProductDrop> Drops = new List<ProductDrop>();
        public ProductTokens Tokens;
    }

    /// <summary>
    /// A free product's chests: Count are ready, and while none is, the next ones come at
    /// ExpiresAt.
    /// </summary>
    public class ProductTokens
    {
        public double ExpiresAt;
        public int MaxFreeTokens;
        public int Count;
        public int TotalUsedCount;

        public int Total
        {
            get { return Count; }
        }
    }
}
