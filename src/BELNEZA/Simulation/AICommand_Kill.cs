/*
 * Command that queues interrupt 1 on the agent's registers and then applies the kill through
 * ApplyKill(true), in that order.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("KILL")]
    public class AICommand_Kill : AICommandBase {

        public AICommand_Kill() {
            Name = "KILL";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.AddInterrupt(1);//1 is kill interrupt.
            reg.ApplyKill(true);
            return reg;
        }
    }
}
