/*
 * Command whose Execute returns the registers untouched; its attribute links it to the TARGET_TYPE
 * stat.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("MULTITARG", StatTypes.TARGET_TYPE)]
    public class AICommand_Multitarget : AICommandBase {

        public AICommand_Multitarget() {
            Name = "MULTITARG";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            return reg;
        }
    }
}
