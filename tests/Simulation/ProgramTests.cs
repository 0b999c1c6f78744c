/*
 * Tests of agent programs and unit behaviour over whole ticks of the simulation. Some give a
 * banner a hand-written program and check the registers it leaves: PC, Result, Timer and
 * KillFrame. Others add stock units and check movement, targeting, spell timing, linked kills,
 * energy gain and the move to the next objective once a tower falls.
 */
using System.Collections.Generic;
using BELNEZA.Simulation;
using Xunit;

namespace Tests.Simulation
{
    public class ProgramTests : SimTest
    {
        [Theory]
        [InlineData(11, 9, 0, 2)]
        [InlineData(20, 19, 9, 0)]
        [InlineData(21, 1, 5, 0)]
        public void ControlFlowProgramEndsInItsRegisters(int ticks, int pc, int result, int timer)
        {
            AIRegisters reg = WithProgram(Add("banner", 0, 0, 0), "GETPARAM 5", "ISGT 4", "JMPNZ 1", "GOTO 0", "GETPARAM 3", "ISLT 3", "JMPZ 1",
                "GOTO 0", "COUNT_TIMER", "GETREGVAL 0", "NOTEQUAL 2", "GOTONZ 8", "GETPARAM 7", "ISEQUAL 7", "GOTO_Z 0", "CLEAR_TIMER", "JMP 1",
                "GOTO 0", "GETPARAM 9");
            Run(ticks);
            Assert.Equal((pc, result, timer), (reg.PC, reg.Result, reg.Timer));
        }

        [Fact]
        public void KnightWalksToTheEnemyTowerAndStopsInRange()
        {
            AIRegisters knight = Add("knight", 0, 3500, 20000);
            AIRegisters tower = Add("tower", 1, 3500, 25500, TOWER);
            // After 200 ticks the knight has stopped, with zero move, in the ATTACK state,
            // 1400-1500 from the tower it targets, and has already damaged it.
            Run(200);
            Assert.Equal((tower.AgentID, 0, 0, (int)AIAgent.AIStates.ATTACK), (knight.TargetID, knight.MoveX, knight.MoveY, knight.AIState));
            Assert.InRange(knight.TargetDistance, 1400, 1500);
            Assert.True(tower.Health < 1400);
        }

        [Theory]
        [InlineData(500, 10000, 3500, 25500, TOWER, 100, 19, 26)]
        [InlineData(500, 10000, 3500, 25500, TOWER, 150, 29, 39)]
        [InlineData(12500, 10000, 9000, 29000, (int)AIAgent.ObjTypes.BASE, 100, 14, 29)]
        [InlineData(6500, 26000, 3500, 30000, TOWER, 100, -19, 26)]
        public void BeforeTheEnemyTowersGroundUnitsHeadForAWaypoint(int x, int y, int objX, int objY, int objective, int speed, int moveX, int moveY)
        {
            AIRegisters knight = Add("knight", 0, x, y);
            knight.ProgramSpeed = speed;
            Add("tower", 1, objX, objY, objective);
            Run(5);
            // After five ticks each knight has moved by exactly one step. Speed 150 turns the step
            // (19,26) into (29,39). A knight east of its goal's line, as in the last row, steps
            // west with a negative MoveX.
            Assert.Equal((moveX, moveY, x + moveX, y + moveY), (knight.MoveX, knight.MoveY, knight.PosX, knight.PosY));
        }

        [Theory]
        [InlineData(6000, true)]
        [InlineData(3500, false)]
        public void RiverJumpersCrossStraightOffTheBridges(int x, bool jumps)
        {
            AIRegisters hog = Add("hog", 0, x, 14950);
            Add("tower", 1, 3500, 25500, TOWER);
            Run(5);
            // Both hogs step straight across with (0,66). Only the one at x 6000 sends JUMP_START,
            // while the one at x 3500 does not.
            Assert.Equal((0, 66, jumps), (hog.MoveX, hog.MoveY, Sent(AIEvent.AIEventTypes.JUMP_START, hog) != null));
        }

        [Theory]
        [InlineData(0, 66)]
        [InlineData(1, -66)]
        public void ChargersRunStraightAtChargeSpeed(int slot, int moveY)
        {
            AIRegisters prince = Add("prince", slot, 9000, 16000);
            prince.Charge = 1;
            // Slot 0 charges toward +y and slot 1 toward -y. After seven ticks PosY has moved by
            // one 66 step.
            Run(7);
            Assert.Equal((0, moveY, 16000 + moveY), (prince.MoveX, prince.MoveY, prince.PosY));
        }

        [Fact]
        public void SpellEventsThenHidesDeactivatesAndIsRemovedBeforeItsDamageLands()
        {
            // The fireball sends MOVE on its first tick. By tick 5 it is hidden, marked for
            // destruction and inactive, with DestroyTick 4. By tick 14 it is out of Agents. Its
            // damage lands on tick 32: near loses 570, the tower loses 170, and far, 4000 away, is
            // untouched.
            AIRegisters fireball = Add("fireball", 0, 9000, 20000);
            AIRegisters near = Add("knight", 1, 9000, 21000);
            AIRegisters tower = Add("tower", 1, 10000, 20000, TOWER);
            AIRegisters far = Add("knight", 1, 9000, 24000);
            Run(1);
            Assert.NotNull(Sent(AIEvent.AIEventTypes.MOVE, fireball));
            Run(4);
            Assert.Equal((true, true, false, false, 4), (fireball.Hidden, fireball.Destroy, fireball.Active, fireball.Ready, fireball.DestroyTick));
            Assert.NotNull(Sent(AIEvent.AIEventTypes.DEACTIVATE, fireball));
            Run(9);
            Assert.False(Sim.Agents.ContainsKey(fireball.AgentID));
            Run(17);
            Assert.Equal((1400, 1400), (near.Health, tower.Health));
            Run(1);
            Assert.Equal((830, 1230, 1400), (near.Health, tower.Health, far.Health));
        }

        [Theory]
        [InlineData(3, 3, 0)]
        [InlineData(1, 0, 2)]
        public void InterruptsAreReadableAndOneKillsOnTheNextTick(int interrupt, int result, int killFrame)
        {
            // INT 3 is read back as Result 3 and the banner lives. INT 1 reads back 0 and kills
            // the banner at frame 2.
            AIRegisters reg = WithProgram(Add("banner", 0, 0, 0), "INT " + interrupt, "GETREGVAL 1");
            Run(3);
            Assert.Equal((result, killFrame), (reg.Result, reg.KillFrame));
        }

        [Fact]
        public void InWorldIsOneInsideTheWorld()
        {
            AIRegisters reg = WithProgram(Add("banner", 0, 9000, 31000), "IN_WORLD");
            Run(1);
            Assert.Equal(1, reg.Result);
        }

        [Fact]
        public void LogKillsItselfOnLeavingTheWorldAndItsLinkedBannerFollows()
        {
            // The banner is linked to the log and the knight. It outlives the log, which dies at
            // frame 15 on leaving the world, and ends with Result 50. The knight, interrupted with
            // 1 after tick 16, dies at 17. The banner dies at 23, once both linked agents are
            // dead.
            AIRegisters log = Add("log", 0, 9000, 31000);
            AIRegisters knight = Add("knight", 0, 9000, 1000);
            AIRegisters banner = Add("banner", 0, 9000, 2000);
            banner.LinkedAgentIDs = new List<string> { log.AgentID, knight.AgentID };
            Run(16);
            Assert.Equal((15, 0, 50), (log.KillFrame, banner.KillFrame, banner.Result));
            knight.AddInterrupt(1);
            Run(6);
            Assert.Equal((17, 0), (knight.KillFrame, banner.KillFrame));
            Run(1);
            Assert.Equal(23, banner.KillFrame);
        }

        [Fact]
        public void CollectorGainsEnergyEverySixtyCounts()
        {
            AIRegisters collector = Add("collector", 1, 9000, 29000);
            // After 240 ticks the slot 1 player still has no energy. The next tick adds 1 and
            // sends a MANA_GENERATION event carrying 1.
            Run(240);
            Assert.Equal(0, Sim.CurrentState.GetAIPlayerForSlot(1).energy);
            Run(1);
            Assert.Equal((1, 1), (Sim.CurrentState.GetAIPlayerForSlot(1).energy, Sent(AIEvent.AIEventTypes.MANA_GENERATION, collector).Data));
        }

        [Fact]
        public void DestroyedTowerScoresSoTheBaseWakesAndTheKnightRetargets()
        {
            AIRegisters knight = Add("knight", 0, 3500, 24000);
            AIRegisters tower = Add("tower", 1, 3500, 25500, TOWER);
            AIRegisters enemyBase = Add("base", 1, 9000, 29000, (int)AIAgent.ObjTypes.BASE);
            // The tower is left with 100 health. At tick 22 it is still alive and the base idles.
            // By tick 48 the tower died at frame 24, the slot 0 objective is 1, the base is
            // attacking and the knight targets the base.
            tower.Health = 100;
            Run(22);
            Assert.Equal((0, 0, (int)AIAgent.AIStates.IDLE), (tower.KillFrame, Sim.CurrentState.GetAIPlayerForSlot(0).objective, enemyBase.AIState));
            Run(26);
            Assert.Equal((24, 1, (int)AIAgent.AIStates.ATTACK), (tower.KillFrame, Sim.CurrentState.GetAIPlayerForSlot(0).objective, enemyBase.AIState));
            Assert.Equal(enemyBase.AgentID, knight.TargetID);
        }
    }
}
