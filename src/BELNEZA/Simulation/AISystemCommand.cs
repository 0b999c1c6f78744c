namespace BELNEZA.Simulation {
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Work queued on the system, run by AISystem.Tick once TotalTicks reaches Tick.
    /// </summary>
    public abstract class AISystemCommand {
        public int Tick;

        public abstract void Execute();
    }

    public class DamageAISystemCommand : AISystemCommand {
        public AIDamageOrder Order;
        AISystem _system;

        public DamageAISystemCommand(AIDamageOrder order, int tick, AISystem system) {
            Order = order;
            Tick = tick + order.DelayTicks;
            _system = system;
        }

        /// <summary>
        /// Each agent not yet killed among the target and the secondary targets, other than the
        /// source, takes the damage once (TowerDamage if it is an objective) divided by
        /// TargetCount. One brought to 0 health is killed from the next tick on.
        /// </summary>
        public override void Execute() {
            var ids = new List<string> { Order.Target.AgentID };
            ids.AddRange(Order.SecondaryTargetIDs);
            foreach (string id in ids.Distinct()) {
                AIRegisters target = _system.GetAgentRegFromID(id);
                if (target == Order.Source || !_system.IsValidAgentID(id) || target.KillFrame != 0) {
                    continue;
                }
                int damage = target.Objective >= 1 ? Order.DamageConfig.TowerDamage : Order.DamageConfig.Damage;
                target.Health -= damage / Order.TargetCount;
                if (target.Health <= 0) {
                    target.AddInterrupt(1);
                    target.ApplyKill(false);
                }
            }
        }
    }

    /// <summary>
    /// A player's request to play a card.
    /// </summary>
    public class UseCardAISystemCommand {
        public string CardId;
    }
}
