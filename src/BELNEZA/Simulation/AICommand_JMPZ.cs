/*
 * Command that adds Index to the program counter only when Result is 0, then clears Result either
 * way; Index is the construction index plus offset, so the jump is relative, unlike GOTO_Z.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("JMPZ", AICommandCategory.PARAMETER)]
    public class AICommand_JMPZ : AICommandBase {

        public AICommand_JMPZ(int i, int commandCount = 0) {
            Index = i + commandCount;
            Name = "JMPZ - " + Index;
        }

        public int Index { get; private set; }

        public override AIRegisters Execute(AIRegisters reg) {
            if (reg.Result == 0) {
                reg.PC += Index;
            }
            reg.Result = 0;
            return reg;
        }
    }
}
