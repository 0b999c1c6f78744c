/*
 * Command that replaces Result with 0 when it equals the construction constant and 1 otherwise,
 * the reverse of ISEQUAL; NOTEQUAL 2 turns 2 into 0.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("NOTEQUAL", AICommandCategory.PARAMETER)]
    public class AICommand_NotEqual : AICommandBase {
        int _i = 0;

        public AICommand_NotEqual(int i) {
            _i = i;
            Name = "NOTEQUAL " + _i;
        }

        public override AIRegisters Execute(AIRegisters reg) {
            if (reg.Result == _i) {
                reg.Result = 0;
            } else {
                reg.Result = 1;
            }
            return reg;
        }
    }
}
