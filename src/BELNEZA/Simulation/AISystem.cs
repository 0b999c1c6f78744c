namespace BELNEZA.Simulation {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using BELNEZA.Client;
    using BELNEZA.Client.Gamedata;

    /// <summary>
    /// Runs the battle one tick at a time. Slot 0 plays for team T0 from the bottom of the field,
    /// slot 1 for team T1 from the top.
    /// </summary>
    public class AISystem {
        /// <summary>
        /// Percent of the damage that a stoned target takes.
        /// </summary>
        public const int StoneBonus = 150;

        static readonly Dictionary<string, Type> CommandTypes = typeof(AISystem).Assembly.GetTypes()
            .Where(type => type.IsDefined(typeof(AICommandsAttribute), false))
            .ToDictionary(type => type.GetCustomAttribute<AICommandsAttribute>().Name);

        public static AISystem Instance { get; private set; }

        public Random SeededRand;
        public GamedataTables GameDataProvider;
        public AIGameState CurrentState = new AIGameState();
        public Dictionary<string, AIAgent> Agents = new Dictionary<string, AIAgent>();
        /// <summary>
        /// The events of the last tick.
        /// </summary>
        public List<AIEvent> Events = new List<AIEvent>();
        /// <summary>
        /// The number of the current tick; the first Tick is 1.
        /// </summary>
        public int TotalTicks;

        List<AISystemCommand> _commands = new List<AISystemCommand>();
        Dictionary<string, List<AICommandBase>> _programs = new Dictionary<string, List<AICommandBase>>();
        int _agentCount;

        /// <summary>
        /// The new system becomes Instance. The same seed gives the same battle.
        /// </summary>
        public AISystem(int seed) {
            SeededRand = new Random(seed);
            GameDataProvider = GamedataManager.Instance.Gamedata;
            Instance = this;
        }

        public static int SlotToTeam(int slot) {
            return slot == 0 ? AITargetInfo.T0 : AITargetInfo.T1;
        }

        /// <summary>
        /// A target must be another live agent that is interactable, not hidden and targettable.
        /// A null target stands for any target.
        /// </summary>
        public static bool CanTarget(AIRegisters source, AIRegisters target) {
            return target == null || (target != source && Instance.IsValidAgentID(target.AgentID) && target.Interactable
                && !target.Hidden && !target.Untargettable && target.Data.NotTargettable == 0);
        }

        /// <summary>
        /// Puts in an agent of a unit of the game data, acting from the next tick.
        /// </summary>
        public AIRegisters AddAgent(string unitId, int level, int slot, int x, int y, int objective = 0) {
            AgentData data = AgentData.CreateAgent(unitId, level, GameDataProvider.GetUnitJSONDictionary()[unitId]);
            var reg = new AIRegisters {
                AgentID = (++_agentCount).ToString(),
                Data = data,
                Slot = slot,
                PosX = x,
                PosY = y,
                Size = data.Size,
                Health = data.Health,
                Objective = objective
            };
            Agents.Add(reg.AgentID, new AIAgent { Registers = reg });
            return reg;
        }

        /// <summary>
        /// Each agent first handles a raised kill interrupt. Each live, ready agent then leaves an
        /// ended transformation, runs the command at its PC (PC moving on first, wrapping to 0 at
        /// the program's end), moves, and notes the enemies it now overlaps. Then the queued
        /// commands that are due run, and destroyed agents are removed once their DestroyTime has
        /// passed.
        /// </summary>
        public void Tick() {
            TotalTicks++;
            Events.Clear();
            foreach (AIAgent agent in Agents.Values) {
                AIRegisters reg = agent.Registers;
                reg.ApplyKill(true);
                if (!reg.Ready || !IsValidAgentID(reg.AgentID)) {
                    continue;
                }
                if (reg.UntransformedData != null && TotalTicks >= reg.TransformEndTick) {
                    reg.Data = reg.UntransformedData;
                    reg.UntransformedData = null;
                    reg.PC = 0;
                }
                List<AICommandBase> program = GetProgram(reg.Data.ProgramID);
                if (reg.PC >= program.Count) {
                    reg.PC = 0;
                }
                reg.AttackFrame = false;
                reg.MultiTargetIDs.Clear();
                program[reg.PC++].Execute(reg);
                reg.PosX += reg.MoveX;
                reg.PosY += reg.MoveY;
                reg.OverlapIDs.Clear();
                foreach (AIRegisters other in GetAllRegistersByTeam(SlotToTeam(1 - reg.Slot))) {
                    if (CanTarget(reg, other) && AIMath.GridDistance(reg.PosX, reg.PosY, reg.Size, other.PosX, other.PosY, other.Size, false) <= 0) {
                        reg.OverlapIDs.Add(other.AgentID);
                    }
                }
            }
            foreach (AISystemCommand command in _commands.FindAll(c => c.Tick <= TotalTicks)) {
                _commands.Remove(command);
                command.Execute();
            }
            foreach (AIAgent agent in Agents.Values.Where(a => a.Registers.Destroy
                    && TotalTicks >= a.Registers.DestroyTick + AIMath.MilisecondsToTicks(a.Registers.Data.DestroyTime)).ToList()) {
                Agents.Remove(agent.Registers.AgentID);
            }
        }

        /// <summary>
        /// Builds a program of the game data once: each line is a command's AICommands name and the
        /// integers for its constructor, whose optional parameters default when left out.
        /// </summary>
        List<AICommandBase> GetProgram(string programId) {
            if (!_programs.ContainsKey(programId)) {
                _programs[programId] = GameDataProvider.Programs[programId].Select(line => {
                    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    ConstructorInfo constructor = CommandTypes[words[0]].GetConstructors()[0];
                    object[] args = constructor.GetParameters()
                        .Select(p => p.Position + 1 < words.Length ? (object)int.Parse(words[p.Position + 1]) : p.DefaultValue).ToArray();
                    return (AICommandBase)constructor.Invoke(args);
                }).ToList();
            }
            return _programs[programId];
        }

        public void AddAISystemCommand(AISystemCommand command) {
            _commands.Add(command);
        }

        public void GainEnergy(int slot) {
            CurrentState.GetAIPlayerForSlot(slot).energy++;
        }

        /// <summary>
        /// An agent that is in the battle and not killed.
        /// </summary>
        public bool IsValidAgentID(string id) {
            return Agents.TryGetValue(id, out AIAgent agent) && (agent.Registers.KillFrame == 0 || agent.Registers.KillFrame > TotalTicks);
        }

        public AIRegisters GetAgentRegFromID(string id) {
            return Agents.TryGetValue(id, out AIAgent agent) ? agent.Registers : null;
        }

        public List<AIRegisters> GetAllRegistersByTeam(int team) {
            return Agents.Values.Select(a => a.Registers).Where(r => SlotToTeam(r.Slot) == team).ToList();
        }

        public void GetClosestObjectiveAndDistance(AIRegisters reg, out string id, out int dist) {
            GetClosest(reg, true, out id, out dist);
        }

        public AIRegisters GetClosestTargetAndDistance(AIRegisters reg, out string id, out int dist) {
            return GetClosest(reg, false, out id, out dist);
        }

        /// <summary>
        /// The closest enemy the agent can target, centre to centre, passing over the targets its
        /// attack has already gathered (so repeated calls pick the next closest). None gives an
        /// empty id and int.MaxValue.
        /// </summary>
        AIRegisters GetClosest(AIRegisters reg, bool objectivesOnly, out string id, out int dist) {
            AIRegisters closest = null;
            id = string.Empty;
            dist = int.MaxValue;
            foreach (AIRegisters other in GetAllRegistersByTeam(SlotToTeam(1 - reg.Slot))) {
                int d = AIMath.GridDistance(reg.PosX, reg.PosY, 0, other.PosX, other.PosY, 0, false);
                if (d < dist && CanTarget(reg, other) && (!objectivesOnly || other.Objective >= 1) && !reg.MultiTargetIDs.Contains(other.AgentID)) {
                    closest = other;
                    id = other.AgentID;
                    dist = d;
                }
            }
            return closest;
        }
    }

    public class AIPlayer {
        public int energy;
        /// <summary>
        /// The enemy objectives this player has destroyed.
        /// </summary>
        public int objective;
    }

    public class AIGameState {
        AIPlayer[] _players = { new AIPlayer(), new AIPlayer() };

        public AIPlayer GetAIPlayerForSlot(int slot) {
            return _players[slot];
        }
    }
}
