namespace BELNEZA.Simulation {
    using System;

    /// <summary>
    /// Integer maths of the simulation. Positions are grid units, 1000 to a tile; a tick is 33 ms.
    /// </summary>
    public static class AIMath {
        public static int IntPercent(int value, int percent) {
            return value * percent / 100;
        }

        /// <summary>
        /// Divides by a percentage: 30 at 150 percent gives 20.
        /// </summary>
        public static int IntDivide(int value, int percent) {
            return value * 100 / percent;
        }

        public static int MilisecondsToTicks(int miliseconds) {
            return miliseconds / 33;
        }

        /// <summary>
        /// Ranges in unit data and programs are in hundredths of a tile.
        /// </summary>
        public static int RangeToGrid(int range) {
            return range * 10;
        }

        /// <summary>
        /// The sizes are radii taken off the centre distance, so overlapping agents give zero or
        /// less. Squared gives the squared centre distance instead.
        /// </summary>
        public static int GridDistance(int x1, int y1, int size1, int x2, int y2, int size2, bool squared) {
            long dx = x2 - x1;
            long dy = y2 - y1;
            long centre = dx * dx + dy * dy;
            return squared ? (int)centre : (int)Math.Sqrt(centre) - size1 - size2;
        }

        /// <summary>
        /// Flight ticks over a distance; projectile speed is in tiles per minute like move speed,
        /// and no projectile (speed 0) takes none.
        /// </summary>
        public static int GetDistanceProjectileDelay(int distance, int projectileSpeed) {
            int gridSpeed = AgentUtility.MoveSpeed.GetGridSpeed(projectileSpeed);
            return gridSpeed > 0 ? distance / gridSpeed : 0;
        }

        /// <summary>
        /// Aims where the target will be after the start delay at its current move.
        /// </summary>
        public static void PredictProjectileTargetCoordinate(int srcX, int srcY, int tarX, int tarY, int tarMoveX, int tarMoveY,
                int startDelayTicks, int projectileSpeed, out int delayTicks, out int endX, out int endY) {
            endX = tarX + tarMoveX * startDelayTicks;
            endY = tarY + tarMoveY * startDelayTicks;
            delayTicks = GetDistanceProjectileDelay(GridDistance(srcX, srcY, 0, endX, endY, 0, false), projectileSpeed);
        }

        /// <summary>
        /// The point on the line from (x1, y1) to (x2, y2) that lies radius short of (x2, y2).
        /// </summary>
        public static void GetProjectileRadiusIntersect(int x1, int y1, int x2, int y2, int radius, out int x, out int y) {
            int length = Math.Max(1, GridDistance(x1, y1, 0, x2, y2, 0, false));
            x = x2 - (x2 - x1) * radius / length;
            y = y2 - (y2 - y1) * radius / length;
        }
    }
}
