/*
 * Collects what an agent spawns for one program state and builds the agent data for it. SPAWN and
 * SPAWN_DELAY read the on-spawn set, DEATH the on-death set, ACT the custom set, and any other
 * state the plain spawn set. For the chosen set, the constructor looks up each listed unit in the
 * game data's unit JSON dictionary, pairs it with its count, and reads the layout, level offset
 * and delays. It then passes the units, counts, parent card ID and level to
 * AgentData.CreateMultiplesOfAgents. SpawnInterval comes from the parent's SpawnFrameOffset
 * whatever the state.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BELNEZA.Simulation
{
    public class AIConfig_Spawn
    {
        /// <summary>
        /// Registers of the agent doing the spawning; its Data drives every value below.
        /// </summary>
        public AIRegisters Parent;

        public int SpawnInterval;
        public int ActDelay;
        public int DeployDelay;

        public bool LinkAgents;

        public List<AgentData> AgentDatas = new List<AgentData>();
        public string SpawnLayout = string.Empty;
        public Dictionary<string, int> SpawnModifier = new Dictionary<string, int>();

        public AIConfig_Spawn(AIRegisters parent, int state, bool linkAgents = false)
        {
            Parent = parent;
            SpawnInterval = Parent.Data.SpawnFrameOffset;

            var unitIds = new List<string>();
            var spawnCounts = new List<int>();
            // Starting level, which each branch may replace using its level offset.
            var newLevel = parent.Data.Level;
            switch (state)
            {
                case (int)AIAgent.ProgramStates.SPAWN_DELAY:
                case (int)AIAgent.ProgramStates.SPAWN:
                    for (int i = 0; i < parent.Data.SpawnOnSpawnUnitID.Count; i++)
                    {
                        // Unit IDs missing from the unit dictionary are skipped with their count; a
                        // unit with no count gets one.
                        if (AISystem.Instance.GameDataProvider.GetUnitJSONDictionary().ContainsKey(Parent.Data.SpawnOnSpawnUnitID[i]))
                        {
                            // The stored string is the dictionary's value for the listed ID, not
                            // the ID itself.
                            unitIds.Add(AISystem.Instance.GameDataProvider.GetUnitJSONDictionary()[Parent.Data.SpawnOnSpawnUnitID[i]]);
                            // Counts are read at the unit's original position i, so skipping a
                            // missing unit keeps later counts paired with the right units.
                            spawnCounts.Add(i < Parent.Data.SpawnOnSpawnCount.Count ? Parent.Data.SpawnOnSpawnCount[i] : 1);
                        }
                    }
                    SpawnLayout = Parent.Data.SpawnOnSpawnLayout;
                    // An offset of -1 pins the level to 1; otherwise the offset is added, so
                    // parent level 5 with offset 2 gives 7.
                    newLevel = Parent.Data.SpawnOnSpawnLevelOffset == -1 ? 1 : Parent.Data.SpawnOnSpawnLevelOffset + newLevel;
                    ActDelay = parent.Data.SpawnOnSpawnActDelay;
                    // The configured delay is divided by 33 in FInt arithmetic and its IntValue
                    // kept.
                    DeployDelay = ((FInt)parent.Data.SpawnOnSpawnDeployDelay / (FInt)33).IntValue;
                    break;
                case (int)AIAgent.ProgramStates.DEATH:
                    for (int i = 0; i < parent.Data.SpawnOnDeathUnitID.Count; i++)
                    {
                        if (AISystem.Instance.GameDataProvider.GetUnitJSONDictionary().ContainsKey(Parent.Data.SpawnOnDeathUnitID[i]))
                        {
                            unitIds.Add(AISystem.Instance.GameDataProvider.GetUnitJSONDictionary()[Parent.Data.SpawnOnDeathUnitID[i]]);
                            spawnCounts.Add(i < Parent.Data.SpawnOnDeathCount.Count ? Parent.Data.SpawnOnDeathCount[i] : 1);
                        }
                    }
                    SpawnLayout = Parent.Data.SpawnOnDeathLayout;
                    newLevel = Parent.Data.SpawnOnDeathLevelOffset == -1 ? 1 : Parent.Data.SpawnOnDeathLevelOffset + newLevel;
                    ActDelay = parent.Data.SpawnOnDeathActDelay;
                    DeployDelay = ((FInt)parent.Data.SpawnOnDeathDeployDelay / (FInt)33).IntValue;
                    break;
                case (int)AIAgent.ProgramStates.ACT:
                    for (int i = 0; i < parent.Data.SpawnCustomUnitID.Count; i++)
                    {
                        if (AISystem.Instance.GameDataProvider.GetUnitJSONDictionary().ContainsKey(Parent.Data.SpawnCustomUnitID[i]))
                        {
                            unitIds.Add(AISystem.Instance.GameDataProvider.GetUnitJSONDictionary()[Parent.Data.SpawnCustomUnitID[i]]);
                            spawnCounts.Add(i < Parent.Data.SpawnCustomCount.Count ? Parent.Data.SpawnCustomCount[i] : 1);
                        }
                    }
                    SpawnLayout = Parent.Data.SpawnCustomLayout;
                    newLevel = Parent.Data.SpawnCustomLevelOffset == -1 ? 1 : Parent.Data.SpawnCustomLevelOffset + newLevel;
                    ActDelay = parent.Data.SpawnCustomActDelay;
                    DeployDelay = ((FInt)parent.Data.SpawnCustomDeployDelay / (FInt)33).IntValue;
                    break;
                default:
                    for (int i = 0; i < parent.Data.SpawnUnitID.Count; i++)
                    {
                        if (AISystem.Instance.GameDataProvider.GetUnitJSONDictionary().ContainsKey(Parent.Data.SpawnUnitID[i]))
                        {
                            unitIds.Add(AISystem.Instance.GameDataProvider.GetUnitJSONDictionary()[Parent.Data.SpawnUnitID[i]]);
                            spawnCounts.Add(i < Parent.Data.SpawnCount.Count ? Parent.Data.SpawnCount[i] : 1);
                        }

                    }
                    SpawnLayout = Parent.Data.SpawnLayout;
                    newLevel = Parent.Data.SpawnLevelOffset == -1 ? 1 : Parent.Data.SpawnLevelOffset + newLevel;
                    ActDelay = parent.Data.SpawnActDelay;
                    DeployDelay = ((FInt)parent.Data.SpawnDeployDelay / (FInt)33).IntValue;
                    break;
            }

            // Stored exactly as passed; false unless the caller asks for linked agents.
            LinkAgents = linkAgents;
            AgentDatas = AgentData.CreateMultiplesOfAgents(Parent.Data.CardID, newLevel, unitIds, spawnCounts);
        }
    }

}
