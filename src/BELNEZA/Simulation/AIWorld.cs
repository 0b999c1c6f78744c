namespace BELNEZA.Simulation {
    using System;

    /// <summary>
    /// The 18000 x 32000 field. Team T0 holds the bottom half and its towers stand at y 6500, team
    /// T1's at y 25500. The river runs across the middle (y 15000 to 17000), crossed by a bridge on
    /// each of the two lanes (x 3500 and 14500, 1000 to either side).
    /// </summary>
    public static class AIWorld {
        const int RIVER_START_Y = 15000;
        const int RIVER_END_Y = 17000;
        const int LEFT_LANE_X = 3500;
        const int RIGHT_LANE_X = 14500;
        const int BRIDGE_HALF_WIDTH = 1000;
        const int T0_TOWERS_Y = 6500;
        const int T1_TOWERS_Y = 25500;

        public static bool OnRiver(int x, int y) {
            return y >= RIVER_START_Y && y < RIVER_END_Y && Math.Abs(x - GetClosestCenterLaneXOffset(x)) > BRIDGE_HALF_WIDTH;
        }

        /// <summary>
        /// True while the agent has not yet reached the enemy team's tower line.
        /// </summary>
        public static bool BeforeEnemyTowers(int team, int x, int y) {
            return team == AITargetInfo.T0 ? y < T1_TOWERS_Y : y > T0_TOWERS_Y;
        }

        public static int GetClosestCenterLaneXOffset(int x) {
            return x < 9000 ? LEFT_LANE_X : RIGHT_LANE_X;
        }
    }
}
