/*
 * The player's currencies and league, replaced whenever a server answer carries user stats.
 */
namespace BELNEZA.Client.Player
{
    public class UserStat
    {
        public long SoftCurrency;
        public int TotalPremiumCurrency;
        public int League;
    }

    public interface IUserStatProvider
    {
        UserStat UserStat { get; }
    }
}
