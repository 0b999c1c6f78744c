namespace BELNEZA.Client
{
    /// <summary>
    /// What a prize chest holds.
    /// </summary>
    public class ChestData
    {
        public int SoftCurrency;
        public int TotalCards;
    }
}
