/*
 * Command that adds one to the agent's Timer register on every run, so after CLEAR_TIMER it counts
 * how many times it has executed.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("COUNT_TIMER")]
    public class AICommand_CountTimer : AICommandBase {
        int _lastUpdate = 0;

        public AICommand_CountTimer() {
            Name = "COUNT_TIMER";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Timer++;
            return reg;
        }
    }
}
