/*
 * Per-agent settings: health percent 100 and look coordinates -1 by default.
 */
using Newtonsoft.Json;

namespace BELNEZA.Simulation
{
    public class AIConfig_Agent
    {
        public int HealthPercent = 100;

        public int LookX = -1;
        public int LookY = -1;
    }

}
