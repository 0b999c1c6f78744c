/*
 * Tests how simulation agent data is created, pooled and copied, how its attack timings and spawn
 * groups are read, and how a unit transforms for a while. It builds on SimTest, which provides
 * Sim, Add and Run for placing agents and advancing the simulation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELNEZA.Simulation;
using Xunit;

namespace Tests.Simulation
{
    public class AgentDataTests : SimTest
    {
        [Fact]
        public void AgentPutInCarriesItsUnitAtItsLevel()
        {
            // Adds a level-3 knight on slot 1 at (100, 200) and checks the stats that it carries
            // at that level.
            AIRegisters reg = Sim.AddAgent("knight", 3, 1, 100, 200);
            Assert.Equal(("knight", "knight", 3, 1694, 193), (reg.Data.DataID, reg.Data.CardID, reg.Data.Level, reg.Health, reg.Data.Damage));
            Assert.Equal((1, 100, 200, 500), (reg.Slot, reg.PosX, reg.PosY, reg.Size));
        }

        [Fact]
        public void EveryUnitRunsAndTheProgramsReachEveryCommand()
        {
            // Every unit from the game data is added and the simulation runs for 60 steps, so each
            // unit's program is executed.
            foreach (string unit in Sim.GameDataProvider.Units.Keys)
            {
                Add(unit, 0, 9000, 9000);
            }
            Run(60);
            // The command of a program line is its first space-separated word. Every one of the 38
            // names declared with AICommandsAttribute must appear as one.
            IEnumerable<string> used = Sim.GameDataProvider.Programs.Values.SelectMany(p => p).Select(line => line.Split(' ')[0]);
            IEnumerable<string> names = typeof(AISystem).Assembly.GetTypes().Select(t => t.GetCustomAttribute<AICommandsAttribute>()).Where(a => a != null).Select(a => a.Name);
            Assert.Equal(38, names.Count());
            Assert.Empty(names.Except(used));
        }

        [Fact]
        public void CopiesAreIndependentOfEachOtherAndOfThePool()
        {
            string json = Sim.GameDataProvider.GetUnitJSONDictionary()["archer"];
            // Here two JSON texts and the counts list {2} give three archers. Changing the first
            // copy's damage and spawn list leaves the third copy and a newly created agent at 99
            // damage with no spawn ids.
            List<AgentData> archers = AgentData.CreateMultiplesOfAgents("c", 2, new List<string> { json, json }, new List<int> { 2 });
            archers[0].Damage = 1;
            archers[0].SpawnUnitID.Add("x");
            AgentData fresh = AgentData.CreateAgent("c", 2, json);
            Assert.Equal((3, 99, 99, 0), (archers.Count, archers[2].Damage, fresh.Damage, fresh.SpawnUnitID.Count));
        }

        [Fact]
        public void PoolParsesATextOnceAndKeepsItsFailure()
        {
            // "hhp" is read as Health. The first CreateAgentData of a text returns data and a
            // second call with the same text returns null, while CreateAgent still hands out a
            // copy. Unparsable text gives null on every call.
            const string json = "{\"id\":\"pooled\",\"hhp\":5}";
            Assert.Equal(5, AgentData.CreateAgentData(json).Health);
            Assert.Null(AgentData.CreateAgentData(json));
            Assert.Equal(5, AgentData.CreateAgent("c", 1, json).Health);
            Assert.Null(AgentData.CreateAgent("c", 1, "not json"));
            Assert.Null(AgentData.CreateAgent("c", 1, "not json"));
        }

        /// <summary>
        /// Start and end waits add up to the full attack wait: 18 + 15 = 33 for 1100 and 18 + 18 =
        /// 36 for 1200.
        /// </summary>
        [Theory]
        [InlineData(1100, 33, 18, 15)]
        [InlineData(1200, 36, 18, 18)]
        public void AttackWaitTicks(int hitSpeed, int wait, int start, int end)
        {
            AgentData data = AgentData.CreateAgent("c", 1, "{\"hhs\":" + hitSpeed + "}");
            Assert.Equal((wait, start, end), (data.GetAttackWaitTicks(), data.GetAttackStartWaitTicks(), data.GetAttackEndWaitTicks()));
        }

        [Theory]
        [InlineData(0, "knight", 2, 1, 2, 5)]
        [InlineData(3, "knight", 2, 1, 2, 5)]
        [InlineData(1, "hog", 2, 3, 0, 7)]
        [InlineData(2, "archer", 3, 5, 3, 0)]
        [InlineData(9, "knight", 1, 4, 1, 4)]
        public void SpawnReadsTheStatesUnitsAndSkipsUnknownOnes(int state, string unit, int count, int level, int deployDelay, int actDelay)
        {
            // The parent holds four groups of spawn keys, led by the u, r, v and w prefixes.
            // States 0 and 3 give the same result, and the unknown name "nope" is skipped. Every
            // spawned agent carries the parent's card id "p".
            AgentData parent = AgentData.CreateAgent("p", 3, "{\"upn\":[\"knight\",\"nope\"],\"upc\":[2,1],\"ulo\":-1,\"udd\":66,\"udt\":5,"
                + "\"rpn\":[\"hog\",\"archer\"],\"rpc\":[1],\"rdt\":7,\"vpn\":[\"archer\"],\"vpc\":[3],\"vlo\":2,\"vdd\":99,"
                + "\"wpn\":[\"knight\"],\"wlo\":1,\"wdd\":33,\"wdt\":4}");
            var spawn = new AIConfig_Spawn(new AIRegisters { Data = parent }, state);
            Assert.Equal((unit, count, deployDelay, actDelay), (spawn.AgentDatas[0].DataID, spawn.AgentDatas.Count, spawn.DeployDelay, spawn.ActDelay));
            Assert.All(spawn.AgentDatas, data => Assert.Equal((level, "p"), (data.Level, data.CardID)));
        }

        [Fact]
        public void TransformationRunsTheNewUnitUntilItsDurationEnds()
        {
            // The transform keeps the knight's registers and swaps only its data.
            AIRegisters knight = Add("knight", 0, 9000, 9000);
            var transform = new AIConfig_Transform { TransformCardID = "t", TransformModelID = "archer", Duration = 330 };
            transform.TransformRegisters.Add(knight);
            // The first RunAndValidate returns false with the knight as current. The second
            // returns true with null, and by then the data is the archer under card id "t" at
            // level 1.
            Assert.False(transform.RunAndValidate(out AIRegisters current));
            Assert.Same(knight, current);
            Assert.True(transform.RunAndValidate(out current));
            Assert.Null(current);
            Assert.Equal(("archer", "t", 1), (knight.Data.DataID, knight.Data.CardID, knight.Data.Level));
            // The archer's "ranged" program runs through nine steps. On the tenth step the
            // knight's data comes back with its program counter at 1.
            Run(9);
            Assert.Equal("ranged", knight.Data.ProgramID);
            Run(1);
            Assert.Equal(("knight", 1), (knight.Data.DataID, knight.PC));
        }
    }
}
