/*
 * Command that does nothing when run; Execute hands back the registers exactly as received.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("LABL")]
    public class AICommand_Label : AICommandBase {
        public AICommand_Label() {
            Name = "LABL";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            return reg;
        }
    }
}
