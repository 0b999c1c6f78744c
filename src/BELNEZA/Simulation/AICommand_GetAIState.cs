/*
 * Command that copies the agent's AIState into Result so following compare and jump commands can
 * test it.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GETAISTATE")]
    public class AICommand_GetAIState : AICommandBase {

        public AICommand_GetAIState() {
            Name = "GETAISTATE";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Result = reg.AIState;
            return reg;
        }
    }
}
