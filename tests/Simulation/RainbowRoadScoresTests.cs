/*
 * JSON keys "user" and "guild" fill User and Guild. A missing "user" key leaves User at 0.
 */
using BELNEZA.Client.Service;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Simulation
{
    public class RainbowRoadScoresTests
    {
        [Theory]
        [InlineData("{\"user\":5,\"guild\":7}", 5, 7)]
        [InlineData("{\"guild\":2}", 0, 2)]
        public void ScoresReadTheServerKeys(string json, int user, int guild)
        {
            RainbowRoadScores scores = JsonConvert.DeserializeObject<RainbowRoadScores>(json);
            Assert.Equal((user, guild), (scores.User, scores.Guild));
        }
    }
}
