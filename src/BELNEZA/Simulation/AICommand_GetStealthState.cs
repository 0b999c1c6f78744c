/*
 * Command that copies the agent's Stealth register into Result for following compare and jump
 * commands to test.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GET_STEALTH")]
    public class AICommand_GetStealthState : AICommandBase {

        public AICommand_GetStealthState() {
            Name = "GET_STEALTH";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Result = reg.Stealth;
            return reg;
        }
    }
}
