namespace BELNEZA.Client
{
    using System;
    using System.Collections.Generic;
    using BELNEZA.Client.Model;
    using BELNEZA.Client.Service;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The products the player can buy, as the login gave them; a purchase keeps the product the
    /// server answers.
    /// </summary>
    public class ProductsManager
    {
        public enum ProductCategory
        {
            FREE_CHEST,
            TOURNAMENT_ENTRY,
            HARD_CURRENCY
        }

        private readonly List<Product> _products;

        internal ProductsManager(List<Product> products)
        {
            _products = products;
        }

        /// <summary>
        /// Null until the client has logged in.
        /// </summary>
        public static ProductsManager Instance { get; internal set; }

        public List<Product> FilterByCategory(ProductCategory category)
        {
            return _products.FindAll(product => product.Category == category);
        }

        public Product GetProductById(string id)
        {
            return _products.Find(product => product.ID == id);
        }

        public void BuyProduct(Product product, Action<ResponseError, DropsResponse> callback)
        {
            ClientManager.Instance.Send<DropsResponse>("buyProduct", new JObject { ["productId"] = product.ID }, (err, response) =>
            {
                if (err == null)
                {
                    _products[_products.FindIndex(p => p.ID == response.Product.ID)] = response.Product;
                }
                callback(err, response);
            });
        }

        /// <summary>
        /// Asks for the next free chest to be the upgraded one; the answer is that chest.
        /// </summary>
        public void RequestFreeChestUpgrade(Action<ResponseError, ProductDrop> callback)
        {
            ClientManager.Instance.Send<JObject>("upgradeFreeChest", null, (err, response) =>
            {
                callback(err, err == null ? response["drop"].ToObject<ProductDrop>() : null);
            });
        }
    }
}
