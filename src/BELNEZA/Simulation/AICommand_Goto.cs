/*
 * Command that sets the program counter absolutely to the index plus the offset given at
 * construction and clears Result; index 4 with offset 10 sends PC to 14.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GOTO", AICommandCategory.PARAMETER)]
    public class AICommand_Goto : AICommandBase {
        int _commandCount = 0;

        public AICommand_Goto(int i, int commandCount = 0) {
            Index = i;
            _commandCount = commandCount;
            Name = "GOTO - " + (Index + _commandCount);
        }

        public int Index { get; private set; }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.PC = Index + _commandCount;
            reg.Result = 0;
            return reg;
        }
    }
}
