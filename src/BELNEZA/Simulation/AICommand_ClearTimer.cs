/*
 * Command that sets the agent's Timer register to 0 and returns the same register set, so counting
 * restarts from zero.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("CLEAR_TIMER")]
    public class AICommand_ClearTimer : AICommandBase {

        public AICommand_ClearTimer() {
            Name = "CLEAR_TIMER";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Timer = 0;
            return reg;
        }
    }
}
