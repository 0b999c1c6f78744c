/*
 * Command that moves the program counter relative to its current value by the index plus offset,
 * both folded into Index at construction, and clears Result; JMP 3 from PC 7 gives PC 10.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("JMP", AICommandCategory.PARAMETER)]
    public class AICommand_JMP : AICommandBase {

        public AICommand_JMP(int i, int commandCount = 0) {
            Index = i + commandCount;
            Name = "JMP - " + Index;
        }

        public int Index { get; private set; }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.PC += Index;
            reg.Result = 0;
            return reg;
        }
    }
}
