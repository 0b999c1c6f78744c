namespace BELNEZA.Simulation {
    /// <summary>
    /// What an agent reports during a tick, for the battle view; AISystem.Events holds the last
    /// tick's.
    /// </summary>
    public class AIEvent {
        public enum AIEventTypes {
            MOVE,
            ATTACK,
            CHARGE_HIT,
            DAMAGE_ORDER,
            DEACTIVATE,
            DESTROY,
            MANA_GENERATION,
            JUMP_START,
            JUMP_END
        }

        public AIEventTypes Type;
        public string AgentID;
        public object Data;
    }
}
