/*
 * Command that sets the program counter to index plus offset only when Result is nonzero, then
 * clears Result either way so the next test starts from 0.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("GOTONZ", AICommandCategory.PARAMETER)]
    public class AICommand_GotoNZ : AICommandBase {
        int _commandCount = 0;

        public AICommand_GotoNZ(int i, int commandCount = 0) {
            Index = i;
            _commandCount = commandCount;
            Name = "GOTONZ - " + (Index + _commandCount);
        }

        public int Index { get; private set; }

        public override AIRegisters Execute(AIRegisters reg) {
            if (reg.Result != 0)
                reg.PC = Index + _commandCount;
            reg.Result = 0;
            return reg;
        }
    }
}
