/*
 * Command that asks AISystem to grant energy to the agent's slot, then sends a MANA_GENERATION
 * event carrying the value 1.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GAIN_ENERGY")]
    public class AICommand_GainEnergy : AICommandBase {

        public AICommand_GainEnergy() {
            Name = "GAIN_ENERGY";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            AISystem.Instance.GainEnergy(reg.Slot);
            reg.SendEvent(AIEvent.AIEventTypes.MANA_GENERATION, 1);
            return reg;
        }
    }
}
