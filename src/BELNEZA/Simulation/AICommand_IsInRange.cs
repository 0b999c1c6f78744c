/*
 * Command that sets Result to 1 only when a target ID is set, its registers resolve, and
 * TargetDistance is within the construction range converted by AIMath.RangeToGrid; otherwise
 * Result stays 0.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("INRANGE", StatTypes.ATTACK_RANGE)]
    public class AICommand_IsInRange : AICommandBase {
        int _i = 0;

        public AICommand_IsInRange(int i) {
            _i = i;
            Name = "INRANGE - " + _i;
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Result = 0;
            if (reg.TargetID != string.Empty) {
                AIRegisters regT = AISystem.Instance.GetAgentRegFromID(reg.TargetID);
                if (regT == null)
                    return reg;
                int attackRange = AIMath.RangeToGrid(_i);
                // The distance is read as last stored, not recomputed, so it is only as current as
                // the last command that wrote it, such as GETOBJ, REG_DISTANCE or REG_DAMAGE.
                int curTargetDistance = reg.TargetDistance;
                if (curTargetDistance <= attackRange) {
                    reg.Result = 1;
                }
            }
            return reg;
        }
    }
}
