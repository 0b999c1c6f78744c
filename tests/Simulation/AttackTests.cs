/*
 * Tests of how attacks deal damage, run against a live simulation from SimTest. Agents are placed
 * by slot and position, the world is ticked, and health, kill frames, scores or events are
 * compared with expected values. Strike builds a shared layout: one attacker with a fixed program
 * and four enemies at set distances, which the target-selection and divided-damage theories reuse.
 * The last two theories build damage and knockback configs straight from agent data, with no
 * ticking.
 */
using BELNEZA.Simulation;
using Xunit;

namespace Tests.Simulation
{
    public class AttackTests : SimTest
    {
        [Fact]
        public void ProjectileDamageLandsAfterWindUpAndFlight()
        {
            AIRegisters archer = Add("archer", 0, 3500, 21000);
            AIRegisters tower = Add("tower", 1, 3500, 25500, TOWER);
            while (Sent(AIEvent.AIEventTypes.ATTACK, archer) == null)
            {
                Sim.Tick();
            }
            // The damage order is read from the archer's own DAMAGE_ORDER event. It aims at the
            // tower's position and lands 28 ticks after the attack was seen.
            var order = (AIDamageOrder)Sent(AIEvent.AIEventTypes.DAMAGE_ORDER, archer).Data;
            Assert.Equal((28, 3500, 25500), (order.DelayTicks, order.ProjectileDestinationX, order.ProjectileDestinationY));
            // After 27 ticks the tower still has 1400 health. On the 28th tick it drops by 90 to
            // 1310, so damage lands exactly DelayTicks after the order.
            Run(27);
            Assert.Equal(1400, tower.Health);
            Run(1);
            Assert.Equal(1310, tower.Health);
        }

        /// <summary>
        /// The attacker at (9000,10000) aims at A, 1000 ahead. B is 2500 ahead, C is 1500 to the
        /// side and D is 6000 ahead. With HitSpeed 0 and Damage 90, one tick is enough to strike,
        /// and a hit target drops from 1400 to 1310.
        /// </summary>
        private AIRegisters[] Strike(int targetCount, int fieldOfView, int separate = 0, int divide = 0)
        {
            AIRegisters attacker = WithProgram(Add("knight", 0, 9000, 10000), "REG_DAMAGE");
            AIRegisters[] enemies = { Add("knight", 1, 9000, 11000), Add("knight", 1, 9000, 12500), Add("knight", 1, 10500, 10000), Add("knight", 1, 9000, 16000) };
            attacker.TargetID = enemies[0].AgentID;
            AgentData data = attacker.Data;
            (data.HitSpeed, data.Range, data.Damage, data.TargetCount, data.DamageFieldOfView) = (0, 300, 90, targetCount, fieldOfView);
            (data.SeparateDamageOrders, data.DivideDamageForTargets) = (separate, divide);
            Run(1);
            return new[] { attacker, enemies[0], enemies[1], enemies[2], enemies[3] };
        }

        [Fact]
        public void TwoLethalHitsInOneTickKillATowerAndScoreItOnce()
        {
            // The slot 0 player's objective count is expected at 1 even though both attackers land
            // lethal hits on the 50-health tower in the same tick. Health ends at -110, so both
            // hits still apply.
            AIRegisters tower = Add("tower", 1, 9000, 11000, TOWER);
            tower.Health = 50;
            for (int i = 0; i < 2; i++)
            {
                AIRegisters attacker = WithProgram(Add("knight", 0, 9000, 10000), "REG_DAMAGE");
                attacker.TargetID = tower.AgentID;
                (attacker.Data.HitSpeed, attacker.Data.Range) = (0, 300);
            }
            Run(1);
            Assert.Equal((1, 2, -110), (Sim.CurrentState.GetAIPlayerForSlot(0).objective, tower.KillFrame, tower.Health));
        }

        [Theory]
        [InlineData(1, 0, "A")]
        [InlineData(0, 0, "ABC")]
        [InlineData(2, 0, "AC")]
        [InlineData(3, 30, "AB")]
        [InlineData(3, 90, "ABC")]
        public void AttackReachesItsTargetsAreaClosestOrFieldOfView(int targetCount, int fieldOfView, string hit)
        {
            // The letters map to agents[1..4] as A to D. Count 0 hits A, B and C. Count 2 hits the
            // two closest, A at 1000 and C at 1500. With count 3, a 30 field of view keeps only A
            // and B, which lie straight ahead, and 90 adds C, which lies square to the side.
            AIRegisters[] agents = Strike(targetCount, fieldOfView);
            for (int i = 1; i < agents.Length; i++)
            {
                Assert.Equal(hit.Contains((char)('A' + i - 1)) ? 1310 : 1400, agents[i].Health);
            }
        }

        [Theory]
        [InlineData(0, 1, 0)]
        [InlineData(1, 3, 2)]
        public void DividedDamageIsTheSameInOneOrderOrInSeparateOnes(int separate, int orders, int combo)
        {
            // With three targets and division on, each target loses 30 (90/3) whether one order or
            // three are sent. With three separate orders, the attacker's combo ends at 2. D stays
            // at 1400.
            AIRegisters[] agents = Strike(3, 0, separate, 1);
            Assert.Equal(orders, Sim.Events.FindAll(e => e.Type == AIEvent.AIEventTypes.DAMAGE_ORDER).Count);
            Assert.Equal((combo, 1370, 1370, 1370, 1400), (agents[0].Combo, agents[1].Health, agents[2].Health, agents[3].Health, agents[4].Health));
        }

        [Fact]
        public void RollingLogHitsEachEnemyOnceAndStopsAtABuilding()
        {
            // The log starts 2000 behind the knight and 6000 behind the tower. The knight loses
            // 240 and the tower loses 60, and the log's KillFrame of 40 shows it is gone by the
            // end of the run.
            AIRegisters log = Add("log", 0, 9000, 3000);
            AIRegisters knight = Add("knight", 1, 9000, 5000);
            AIRegisters tower = Add("tower", 1, 9000, 9000, TOWER);
            Run(40);
            Assert.Equal((1160, 1340, 40), (knight.Health, tower.Health, log.KillFrame));
        }

        [Theory]
        [InlineData(0, 0, 0, 0, 0, 30, 30, 0)]
        [InlineData(1, 0, 0, 0, 0, 100, 40, 0)]
        [InlineData(1, 2, 0, 0, 0, 150, 60, 500)]
        [InlineData(1, 0, 1, 0, 0, 250, 100, 0)]
        [InlineData(1, 0, 0, 1, 0, 200, 200, 0)]
        [InlineData(1, 0, 0, 0, 1, 150, 40, 0)]
        [InlineData(2, 0, 0, 0, 0, 80, 20, 0)]
        public void DamageFollowsStateComboStealthChargeCurveAndStone(int state, int combo, int stealth, int charge, int stone, int damage, int tower, int freeze)
        {
            // ProgramIndex picks the state. In the rows, state 0 gives 30/30, state 1 gives 100/40
            // and state 2 gives 80/20. Combo 2 lifts state 1 to 150/60 and brings freeze 500.
            // Stealth gives 250/100, charge gives 200/200, and one stone on the target gives
            // 150/40. SplashX copies the target's PosX.
            AgentData data = AgentData.CreateAgent("c", 1, "{\"dbd\":100,\"dct\":40,\"dst\":250,\"dcd\":200,\"dsd\":30,\"ddd\":80,\"xtd\":20,"
                + "\"zfd\":500,\"zfdc\":2,\"dcv\":[\"0:100\",\"2:150\"]}");
            var source = new AIRegisters { Data = data, ProgramIndex = state, Combo = combo, Stealth = stealth, Charge = charge };
            var config = new AIConfig_Damage(source, new AIRegisters { StoneCount = stone, PosX = 7 });
            Assert.Equal((damage, tower, freeze, 7), (config.Damage, config.TowerDamage, config.FreezeDuration, config.SplashX));
        }

        [Theory]
        [InlineData(1, 3, 5)]
        [InlineData(0, -1, 0)]
        [InlineData(2, 4, 10)]
        [InlineData(3, 0, 10)]
        public void KnockbackTakesTheStatesForceAndDecay(int state, int force, int decay)
        {
            AgentData data = AgentData.CreateAgent("c", 1, "{\"zkf\":3,\"zkd\":50,\"ykf\":2,\"xkf\":4,\"xkd\":5,\"bsk\":1}");
            AIConfig_Knockback config = AIConfig_Knockback.CreateConfig(new AIRegisters { Data = data, ProgramIndex = state, Slot = 1 });
            (int, int, int, int, int)? expected = force < 0 ? null : (force, decay, 9000, 3000, AITargetInfo.T1);
            Assert.Equal(expected, config == null ? null : (config.Force, config.Decay, config.PosX, config.PosY, config.Team));
        }
    }
}
