/*
 * Command that sends the event whose AIEventTypes value equals the integer given at construction,
 * so 3 sends the type numbered 3, leaving the registers otherwise unchanged.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("EVENT", AICommandCategory.EVENT)]
    public class AICommand_Event : AICommandBase {

        public int _i = 0;

        public AICommand_Event(int i) {
            _i = i;
            Name = "EVENT - " + _i;
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.SendEvent((AIEvent.AIEventTypes)_i);
            return reg;
        }
    }
}
