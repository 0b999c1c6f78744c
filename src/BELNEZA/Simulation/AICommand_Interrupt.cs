/*
 * Command that passes the interrupt number given at construction to AddInterrupt on the agent's
 * registers, leaving everything else as it was.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("INT")]
    public class AICommand_Interrupt : AICommandBase {
        int _i = 0;

        public AICommand_Interrupt(int i) {
            _i = i;
            Name = "INT - " + _i;
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.AddInterrupt(_i);
            return reg;
        }
    }
}
