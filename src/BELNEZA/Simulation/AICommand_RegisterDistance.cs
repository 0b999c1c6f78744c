/*
 * Command that recomputes TargetDistance to the attack target with sizes passed as 0, measuring
 * from the agent or, when SpawnFromBase is 1, from its own slot's BASE. The target is the agent
 * itself for self-origin and spell attacks, otherwise the registered TargetID agent; with neither
 * found, TargetDistance keeps its old value.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    [AICommands("REG_DISTANCE")]
    public class AICommand_RegisterDistance : AICommandBase {

        public AICommand_RegisterDistance() {
            Name = "REG_DISTANCE";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            AIRegisters target = null;
            if (reg.Data.AttackOriginOnSelf == 1 || reg.Data.MoveType == (int)AgentUtility.MoveTypes.SPELL) {
                target = reg; //original target
            } else {
                if (AISystem.Instance.Agents.ContainsKey(reg.TargetID))
                    target = AISystem.Instance.Agents[reg.TargetID].Registers; //original target
            }
            if (target == null) {
                return reg;
            }
            int pos_x = reg.PosX;
            int pos_y = reg.PosY;
            if (reg.Data.SpawnFromBase == 1) { //Calculate distance (x,y) from base to target instead of source
                // The first BASE found in the same slot wins; with none, the agent's own position
                // stays as the origin.
                foreach (AIAgent ag in AISystem.Instance.Agents.Values) {
                    if (ag.Registers.Objective == (int)AIAgent.ObjTypes.BASE && reg.Slot == ag.Registers.Slot) {
                        pos_x = ag.Registers.PosX;
                        pos_y = ag.Registers.PosY;
                        break;
                    }
                }
            }
            reg.TargetDistance = AIMath.GridDistance(pos_x, pos_y, 0, target.PosX, target.PosY, 0, false);
            return reg;
        }
    }
}
