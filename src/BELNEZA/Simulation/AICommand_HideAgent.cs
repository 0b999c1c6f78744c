/*
 * Command that sets the Hidden flag on the agent's registers and leaves everything else unchanged.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("HIDE_AGENT")]
    public class AICommand_HideAgent : AICommandBase {

        public AICommand_HideAgent() {
            Name = "HIDE_AGENT";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Hidden = true;
            return reg;
        }
    }
}
