/*
 * Command that replaces Result with 1 when it equals the construction constant, otherwise 0; after
 * ISEQUAL 3 a Result of 3 becomes 1 for a following jump to test.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("ISEQUAL", AICommandCategory.PARAMETER)]
    public class AICommand_IsEqual : AICommandBase {
        int _i = 0;

        public AICommand_IsEqual(int i, string label = "") {
            _i = i;
            Name = "ISEQUAL " + _i;
        }

        public override AIRegisters Execute(AIRegisters reg) {
            if (reg.Result == _i) {
                reg.Result = 1;
            } else {
                reg.Result = 0;
            }
            return reg;
        }
    }
}
