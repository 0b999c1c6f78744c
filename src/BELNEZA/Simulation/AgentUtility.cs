namespace BELNEZA.Simulation {
    using System.Linq;

    public static class AgentUtility {
        /// <summary>
        /// Health and damage grow by 10 percent for each level above 1.
        /// </summary>
        const int LEVEL_GROWTH_PERCENT = 110;

        public enum MoveTypes {
            STATIONARY,
            GROUND,
            SPELL
        }

        public static class MoveSpeed {
            /// <summary>
            /// Move speed is in tiles per minute; the result is grid units per tick.
            /// </summary>
            public static int GetGridSpeed(int moveSpeed) {
                return moveSpeed * 33 / 60;
            }
        }

        public static AgentData GetAgentDataForLevel(AgentData data) {
            for (int i = 1; i < data.Level; i++) {
                data.Health = AIMath.IntPercent(data.Health, LEVEL_GROWTH_PERCENT);
                data.Damage = AIMath.IntPercent(data.Damage, LEVEL_GROWTH_PERCENT);
                data.StealthDamage = AIMath.IntPercent(data.StealthDamage, LEVEL_GROWTH_PERCENT);
                data.CrownTowerDamage = AIMath.IntPercent(data.CrownTowerDamage, LEVEL_GROWTH_PERCENT);
                data.ChargeDamage = AIMath.IntPercent(data.ChargeDamage, LEVEL_GROWTH_PERCENT);
                data.ChargeCrownTowerDamage = AIMath.IntPercent(data.ChargeCrownTowerDamage, LEVEL_GROWTH_PERCENT);
                data.DeathDamage = AIMath.IntPercent(data.DeathDamage, LEVEL_GROWTH_PERCENT);
                data.DeathTurretDamage = AIMath.IntPercent(data.DeathTurretDamage, LEVEL_GROWTH_PERCENT);
                data.SpawnDamage = AIMath.IntPercent(data.SpawnDamage, LEVEL_GROWTH_PERCENT);
                data.SpawnTurretDamage = AIMath.IntPercent(data.SpawnTurretDamage, LEVEL_GROWTH_PERCENT);
            }
            return data;
        }

        /// <summary>
        /// Each entry is "combo:percent", e.g. "3:150" deals 150 percent from the third combo on.
        /// </summary>
        public static void ParseDamageCurve(AgentData data) {
            foreach (string entry in data.DamageCurveString) {
                string[] pair = entry.Split(':');
                data.DamageCurveValues[int.Parse(pair[0])] = int.Parse(pair[1]);
            }
        }

        /// <summary>
        /// The percent of the highest curve step at or below combo; 100 below the first step.
        /// </summary>
        public static int GetDamageAtCurve(AgentData data, int combo) {
            return data.DamageCurveValues.Where(step => step.Key <= combo).OrderBy(step => step.Key)
                .Select(step => step.Value).DefaultIfEmpty(100).Last();
        }
    }
}
