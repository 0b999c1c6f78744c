/*
 * Command that replaces Result with 1 when it is strictly greater than the construction constant,
 * else 0; ISGT 5 turns 5 into 0 and 6 into 1.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("ISGT", AICommandCategory.PARAMETER)]
    public class AICommand_IsGT : AICommandBase {
        int _i = 0;

        public AICommand_IsGT(int i) {
            _i = i;
            Name = "ISGT - " + _i;
        }

        public override AIRegisters Execute(AIRegisters reg) {
            if (reg.Result > _i) {
                reg.Result = 1;
            } else {
                reg.Result = 0;
            }
            return reg;
        }
    }
}
