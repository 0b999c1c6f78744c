/*
 * Command that changes nothing: Execute returns the registers exactly as passed in.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("ERR")]
    public class AICommand_Error : AICommandBase {

        public AICommand_Error() {
            Name = "ERR";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            return reg;
        }
    }
}
