/*
 * Command that loads the constant given at construction into Result, so a following compare or
 * jump can act on a fixed value.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GETPARAM")]
    public class AICommand_GetParameter : AICommandBase {
        int _index = 0;

        public AICommand_GetParameter(int index) {
            _index = index;
            Name = "GETPARAM -" + _index;
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Result = _index;
            return reg;
        }
    }
}
