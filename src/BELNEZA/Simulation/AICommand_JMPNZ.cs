/*
 * Command that adds Index to the program counter only when Result is nonzero, then clears Result
 * either way; Index is the construction index plus offset, so the jump is relative, unlike GOTONZ.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("JMPNZ", AICommandCategory.PARAMETER)]
    public class AICommand_JMPNZ : AICommandBase {

        public AICommand_JMPNZ(int i, int commandCount = 0) {
            Index = i + commandCount;
            Name = "JMPNZ " + Index;
        }

        public int Index { get; private set; }

        public override AIRegisters Execute(AIRegisters reg) {
            if (reg.Result != 0) {
                reg.PC += Index;
            }
            reg.Result = 0;
            return reg;
        }
    }
}
