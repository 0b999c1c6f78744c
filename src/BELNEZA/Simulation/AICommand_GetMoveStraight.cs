/*
 * Command that moves the agent straight along Y at the grid speed for its movement state, ignoring
 * any target and with no program-speed scaling; team T1 gets the negated step.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    using BELNEZA.Geometry;

    [AICommands("GETMOVE_ST")]
    public class AICommand_GetMoveStraight : AICommandBase {

        public AICommand_GetMoveStraight() {
            Name = "GETMOVE_ST";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.SendEvent(AIEvent.AIEventTypes.MOVE);
            reg.MoveX = 0;
            reg.MoveY = 0;
            // Stealth speed wins over charge speed when both flags are 1, because its check runs
            // second.
            int finalMS = reg.Data.MoveSpeed;
            if (reg.Charge == 1)
                finalMS = reg.Data.ChargeMoveSpeed;
            if (reg.Stealth == 1)
                finalMS = reg.Data.StealthMoveSpeed;
            reg.CurrentGridSpeed = AgentUtility.MoveSpeed.GetGridSpeed(finalMS);
            reg.MoveX = 0;
            reg.MoveY = reg.CurrentGridSpeed; //move along y axis 
            if (AISystem.SlotToTeam(reg.Slot) == AITargetInfo.T1) {
                reg.MoveY = -reg.MoveY;
            }
            return reg;
        }
    }
}
