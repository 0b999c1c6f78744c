/*
 * Command that sets the program counter to index plus offset only when Result is 0, then clears
 * Result either way; GOTO_Z 5 after a Result of 0 sends PC to 5.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GOTO_Z", AICommandCategory.PARAMETER)]
    public class AICommand_GotoZ : AICommandBase {
        int _commandCount = 0;

        public AICommand_GotoZ(int i, int commandCount = 0) {
            Index = i;
            _commandCount = commandCount;
            Name = "GOTO_Z - " + (Index + _commandCount);
        }

        public int Index { get; private set; }

        public override AIRegisters Execute(AIRegisters reg) {
            if (reg.Result == 0)
                reg.PC = Index + _commandCount;
            reg.Result = 0;
            return reg;
        }
    }
}
