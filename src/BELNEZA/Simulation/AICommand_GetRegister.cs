/*
 * Command that reads the register whose AIRegisterTypes value equals the construction index and
 * copies its value into Result; index 3, for example, reads register type 3.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GETREGVAL")]
    public class AICommand_GetRegister : AICommandBase {
        int _index = 0;

        public AICommand_GetRegister(int index) {
            _index = index;
            Name = "GETREGVAL - " + _index;
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.Result = reg.GetValue((AIRegisters.AIRegisterTypes)_index);
            return reg;
        }
    }
}
