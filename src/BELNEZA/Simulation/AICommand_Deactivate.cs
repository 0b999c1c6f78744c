/*
 * Command that sends a DEACTIVATE event first, then switches the agent off by clearing Active,
 * Ready and Interactable, dropping its TargetID and zeroing both move components.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("DEACTIVATE")]
    public class AICommand_Deactivate : AICommandBase {

        public AICommand_Deactivate() {
            Name = "DEACTIVATE";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.SendEvent(AIEvent.AIEventTypes.DEACTIVATE);
            reg.Active = false;
            reg.Ready = false;
            reg.Interactable = false;
            reg.TargetID = string.Empty;
            reg.MoveX = 0;
            reg.MoveY = 0;
            return reg;
        }
    }
}
