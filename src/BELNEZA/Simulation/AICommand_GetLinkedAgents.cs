/*
 * Command that counts linked agents that still resolve through AISystem and have not reached their
 * kill frame, then stores that count divided by the number of linked IDs in Result; a null list
 * leaves Result untouched.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;
    [AICommands("GET_LINKED", AICommandCategory.PROGRAM)]
    public class AICommand_GetLinkedAgents : AICommandBase {

        public AICommand_GetLinkedAgents() {
            Name = "GET_LINKED";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            if (reg.LinkedAgentIDs != null) {
                int max = reg.LinkedAgentIDs.Count;
                int found = 0;
                int curTick = AISystem.Instance.TotalTicks;
                for (int i = 0; i < reg.LinkedAgentIDs.Count; i++) {
                    AIRegisters linkedAgent = AISystem.Instance.GetAgentRegFromID(reg.LinkedAgentIDs[i]);
                    if (linkedAgent != null) {
                        // A KillFrame of 0, or one later than the current tick, counts as alive.
                        if (linkedAgent.KillFrame == 0 || linkedAgent.KillFrame > curTick) {
                            found++;
                        }
                    }
                }
                reg.Result = AIMath.IntDivide(found, max);
            }
            return reg;
        }
    }
}
