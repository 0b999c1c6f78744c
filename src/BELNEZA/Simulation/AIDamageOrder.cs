namespace BELNEZA.Simulation {
    using System.Collections.Generic;

    /// <summary>
    /// One hit from source on target and the secondary targets, landing DelayTicks after it is
    /// queued. Its damage is divided by TargetCount.
    /// </summary>
    public class AIDamageOrder {
        public AIRegisters Source;
        public AIRegisters Target;
        public int DelayTicks;
        public int TargetCount = 1;
        public List<string> SecondaryTargetIDs = new List<string>();
        public int ProjectileDestinationX;
        public int ProjectileDestinationY;
        public AIConfig_Damage DamageConfig;

        public AIDamageOrder(AIRegisters source, AIRegisters target, int startDelayTicks, int distanceDelayTicks = 0) {
            Source = source;
            Target = target;
            DelayTicks = startDelayTicks + distanceDelayTicks;
            DamageConfig = new AIConfig_Damage(source, target);
        }
    }
}
