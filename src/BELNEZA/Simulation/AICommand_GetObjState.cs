/*
 * Command that stores the objective of the other slot's player state in Result, taking that slot
 * as 1 - Slot so slots 0 and 1 map to each other.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GETOBJSTATE")]
    public class AICommand_GetObjState : AICommandBase {

        public AICommand_GetObjState() {
            Name = "GETOBJSTATE";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Result = AISystem.Instance.CurrentState.GetAIPlayerForSlot(1 - reg.Slot).objective;
            return reg;
        }
    }
}
