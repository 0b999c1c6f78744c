/*
 * Command that asks AISystem for the closest objective, writes its ID and distance into TargetID
 * and TargetDistance, and clears Result, so later INRANGE checks read that distance.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    using BELNEZA.Geometry;

    [AICommands("GETOBJ")]
    public class AICommand_GetObjective : AICommandBase {

        public AICommand_GetObjective() {
            Name = "GETOBJ";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            int d = int.MaxValue;
            string tar = string.Empty;
            AISystem.Instance.GetClosestObjectiveAndDistance(reg, out tar, out d);
            reg.TargetID = tar;
            reg.TargetDistance = d;
            reg.Result = 0;
            return reg;
        }
    }
}
