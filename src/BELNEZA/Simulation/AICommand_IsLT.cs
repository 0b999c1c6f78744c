/*
 * Command that replaces Result with 1 when it is strictly less than the construction constant,
 * else 0; ISLT 5 turns 4 into 1 and 5 into 0.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("ISLT", AICommandCategory.PARAMETER)]
    public class AICommand_IsLT : AICommandBase {
        int _i = 0;

        public AICommand_IsLT(int i, string label = "") {
            _i = i;
            Name = "ISLT - " + _i;
        }

        public override AIRegisters Execute(AIRegisters reg) {
            if (reg.Result < _i) {
                reg.Result = 1;
            } else {
                reg.Result = 0;
            }
            return reg;
        }
    }
}
