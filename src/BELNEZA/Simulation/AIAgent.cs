/*
 * Enums for an agent's program, objective and AI states, plus its registers; AIRegisters starts
 * ProgramIndex at ACT.
 */
namespace BELNEZA.Simulation {
    public class AIAgent {
        public enum ProgramStates {
            SPAWN,
            ACT,
            DEATH,
            SPAWN_DELAY
        }

        /// <summary>
        /// Objective 0 is no objective.
        /// </summary>
        public enum ObjTypes {
            BASE = 1,
            TOWER
        }

        public enum AIStates {
            IDLE,
            ATTACK
        }

        public AIRegisters Registers;
    }
}
