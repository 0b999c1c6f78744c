namespace BELNEZA.Client.Service
{
    using System;
    using System.Collections.Generic;
    using BELNEZA.Client.Model;

    public class UserService
    {
        /// <summary>
        /// Claims the day's login reward.
        /// </summary>
        public void CheckLoginRewards(Action<ResponseError, DropsResponse> callback)
        {
            ClientManager.Instance.Send("claimLoginReward", null, callback);
        }
    }

    /// <summary>
    /// What a claim or a purchase gives, and the product as the purchase left it.
    /// </summary>
    public class DropsResponse
    {
        public List<ProductDrop> Drops;
        public Product Product;
    }
}
