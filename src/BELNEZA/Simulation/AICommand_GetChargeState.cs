/*
 * Command that copies the agent's Charge register into Result for following compare and jump
 * commands to test.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GET_CHARGE")]
    public class AICommand_GetChargeState : AICommandBase {

        public AICommand_GetChargeState() {
            Name = "GET_CHARGE";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Result = reg.Charge;
            return reg;
        }
    }
}
