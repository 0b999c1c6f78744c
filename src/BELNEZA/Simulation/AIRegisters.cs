namespace BELNEZA.Simulation {
    using System.Collections.Generic;

    /// <summary>
    /// The state of one agent that its program reads and writes.
    /// </summary>
    public class AIRegisters {
        public enum AIRegisterTypes {
            TIMER,
            INTERRUPT
        }

        public AgentData Data;
        /// <summary>
        /// Set while transformed: Data returns to it at TransformEndTick.
        /// </summary>
        public AgentData UntransformedData;
        public int TransformEndTick;

        public string AgentID;
        public string TargetID = string.Empty;
        public string LastTargetID = string.Empty;
        public int Slot;
        public int Objective;
        public int ProgramIndex = (int)AIAgent.ProgramStates.ACT;
        public int PC;
        public int Result;
        public int Timer;
        public int AIState;
        public int Interrupt;
        /// <summary>
        /// Percent; 100 runs the agent at normal speed.
        /// </summary>
        public int ProgramSpeed = 100;

        public int Health;
        public int Size;
        public int PosX;
        public int PosY;
        public int MoveX;
        public int MoveY;
        /// <summary>
        /// A negative coordinate means no static target.
        /// </summary>
        public int StaticTargetX = -1;
        public int StaticTargetY = -1;
        public int TargetDistance;
        public int CurrentGridSpeed;
        public int RiverJumpY;
        public int Charge;
        public int Stealth;
        public int Combo;
        public int StoneCount;
        public int KillFrame;
        public int DestroyTick;
        public int AttackStartDelay;
        public int AttackEndDelay;

        public bool Active = true;
        public bool Ready = true;
        public bool Interactable = true;
        public bool Destroy;
        public bool Hidden;
        public bool Untargettable;
        public bool AttackFrame;

        /// <summary>
        /// Targettable enemies this agent overlaps, refreshed by AISystem.Tick after each move.
        /// </summary>
        public SortedSet<string> OverlapIDs = new SortedSet<string>();
        public HashSet<string> DamageOverlapIDs = new HashSet<string>();
        public List<string> LinkedAgentIDs;
        /// <summary>
        /// The targets gathered by this turn's attack; AISystem.Tick clears it before each turn.
        /// </summary>
        public List<string> MultiTargetIDs = new List<string>();

        public int GetProgramSpeed() {
            return ProgramSpeed;
        }

        public int GetRadius() {
            return Size;
        }

        public int GetEffectiveDamageRange() {
            return Data.Range;
        }

        public int GetValue(AIRegisterTypes type) {
            return type == AIRegisterTypes.TIMER ? Timer : Interrupt;
        }

        public void SetAIState(int state) {
            AIState = state;
        }

        /// <summary>
        /// Interrupt 1 is the kill interrupt, which ApplyKill handles.
        /// </summary>
        public void AddInterrupt(int i) {
            Interrupt = i;
        }

        /// <summary>
        /// Handles a raised kill interrupt: the agent is dead from this tick on, or from the next
        /// one when not immediate. A killed objective scores one for the other player.
        /// </summary>
        public void ApplyKill(bool immediate) {
            if (Interrupt != 1) {
                return;
            }
            Interrupt = 0;
            KillFrame = AISystem.Instance.TotalTicks + (immediate ? 0 : 1);
            if (Objective >= 1) {
                AISystem.Instance.CurrentState.GetAIPlayerForSlot(1 - Slot).objective++;
            }
        }

        /// <summary>
        /// The agent runs the new data's program from its start until duration (ms) has passed.
        /// </summary>
        public void ApplyTransformation(AgentData data, int duration) {
            if (UntransformedData == null) {
                UntransformedData = Data;
            }
            Data = data;
            PC = 0;
            TransformEndTick = AISystem.Instance.TotalTicks + AIMath.MilisecondsToTicks(duration);
        }

        public void SendEvent(AIEvent.AIEventTypes type, object data = null) {
            AISystem.Instance.Events.Add(new AIEvent { Type = type, AgentID = AgentID, Data = data });
        }
    }
}
