/*
 * Team numbers used by AISystem.SlotToTeam: slot 0 is T0, slot 1 is T1.
 */
namespace BELNEZA.Simulation {
    public static class AITargetInfo {
        public const int T0 = 0;
        public const int T1 = 1;
    }
}
