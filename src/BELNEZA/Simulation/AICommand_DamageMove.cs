/*
 * Command that queues a damage order against each overlapping agent not handled before, recording
 * handled IDs in DamageOverlapIDs so repeated runs skip them. Each order carries a start delay of
 * the attack wait ticks divided by program speed and goes to AISystem as a DamageAISystemCommand
 * stamped with the current total tick.
 */
namespace BELNEZA.Simulation {
    using System.Linq;

    using UnityEngine;

    [AICommands("DMG_MOVE")]
    public class AICommand_DamageMove : AICommandBase {

        public AICommand_DamageMove() {
            Name = "DMG_MOVE";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            bool moveDamageOnly = false;
            var sorted = reg.OverlapIDs.ToList();
            for (int i = 0; i < reg.OverlapIDs.Count; i++) {
                if (reg.DamageOverlapIDs.Contains(sorted[i])) {
                    continue;//already tried to damage this agent.
                }
                // The ID is recorded before the lookup, so an agent whose registers are missing is
                // not retried either.
                reg.DamageOverlapIDs.Add(sorted[i]);
                AIRegisters target = AISystem.Instance.GetAgentRegFromID(sorted[i]);
                if (target == null)
                    continue;
                int startTicks = AIMath.IntDivide(reg.Data.GetAttackStartWaitTicks(), reg.GetProgramSpeed());

                AIDamageOrder order = new AIDamageOrder(reg, target, startTicks);
                if (target.Data.MoveType == 0) {
                    moveDamageOnly = true;
                }
                var command = new DamageAISystemCommand(order, AISystem.Instance.TotalTicks, AISystem.Instance);
                AISystem.Instance.AddAISystemCommand(command);
            }
            // Result is 1 if any newly ordered target has MoveType 0, otherwise 0.
            reg.Result = moveDamageOnly ? 1 : 0;
            return reg;
        }
    }
}
