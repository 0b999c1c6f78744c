/*
 * Command that sets Result to 1 when AISystem accepts the current TargetID as a valid agent ID,
 * otherwise 0.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("HAS_TARG")]
    public class AICommand_HasTarget : AICommandBase {

        public AICommand_HasTarget() {
            Name = "HAS_TARG";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Result = (AISystem.Instance.IsValidAgentID(reg.TargetID)) ? 1 : 0;
            return reg;
        }
    }
}
