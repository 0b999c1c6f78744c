/*
 * Carries two integer scores, mapped by Json.NET to the JSON keys "user" and "guild".
 */
namespace BELNEZA.Client.Service
{
    using Newtonsoft.Json;
    public class RainbowRoadScores
    {
        [JsonProperty("user")]
        public int User;
        [JsonProperty("guild")]
        public int Guild;
    }
}
