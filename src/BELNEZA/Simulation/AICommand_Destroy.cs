/*
 * Command that sends a DESTROY event, flags the registers for destruction and stamps DestroyTick
 * with the system's current total tick count.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("DESTROY")]
    public class AICommand_Destroy : AICommandBase {

        public AICommand_Destroy() {
            Name = "DESTROY";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.SendEvent(AIEvent.AIEventTypes.DESTROY);
            reg.Destroy = true;
            reg.DestroyTick = AISystem.Instance.TotalTicks;
            return reg;
        }
    }
}
