namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("IN_WORLD")]
    public class AICommand_InWorld : AICommandBase {

        public AICommand_InWorld() {
            Name = "IN_WORLD";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            // Result is 1 when the position lies inside 0..18000 by 0..32000, and 0 outside.
            reg.Result = (reg.PosX < 0 || reg.PosY < 0 || reg.PosX > 18000 || reg.PosY > 32000) ? 0 : 1;
            return reg;
        }
    }
}
