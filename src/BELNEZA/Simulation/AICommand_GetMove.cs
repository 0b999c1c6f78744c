/*
 * Command that turns the agent's destination into a per-step move stored in MoveX and MoveY.
 * Execute takes either the static target coordinates or a point from GetMoveFromTarget, which can
 * swap the target's position for a waypoint while a ground unit is before the enemy towers. The
 * offset toward that point is scaled to the grid speed for the current charge or stealth state,
 * then by program speed over 100. AdjustMoveForSpecialMoves finally turns the move into a vertical
 * hop for river-jumping ground units.
 */
namespace BELNEZA.Simulation {
    using UnityEngine;

    using BELNEZA.Geometry;

    [AICommands("GETMOVE")]
    public class AICommand_GetMove : AICommandBase {

        public AICommand_GetMove() {
            Name = "GETMOVE";
        }

        void AdjustPathFollowForSpecialMoves(AIRegisters reg, ref bool followPath) {
        }

        /// <summary>
        /// Applies only to ground movers with CanJumpRiver above 0. While the position after this
        /// step lies on a river, the first such step sends JUMP_START and fixes RiverJumpY from
        /// grid speed times program speed over 100; every river step then moves only along Y by
        /// that amount. Stepping off the river sends JUMP_END and resets RiverJumpY to 0.
        /// </summary>
        void AdjustMoveForSpecialMoves(AIRegisters reg) {
            if (reg.Data.CanJumpRiver > 0 && reg.Data.MoveType == (int)AgentUtility.MoveTypes.GROUND) {//ground moves only
                bool onRiver = AIWorld.OnRiver(reg.PosX, reg.PosY);
                bool futureRiver = AIWorld.OnRiver((reg.PosX + reg.MoveX), (reg.PosY + reg.MoveY));
                if (futureRiver) {
                    if (reg.RiverJumpY == 0) {
                        reg.SendEvent(AIEvent.AIEventTypes.JUMP_START);
                        FInt slowedTileSpeed = FInt.Create(reg.CurrentGridSpeed, true);
                        if (reg.MoveY < 0) {
                            slowedTileSpeed = slowedTileSpeed.Inverse; //handle upwards move
                        }
                        FInt speed = FInt.Create(reg.GetProgramSpeed(), true);
                        FInt hundred = FInt.Create(100, true);
                        // For example, grid speed 40 at program speed 150 gives 40 * 150 / 100 =
                        // 60 per step.
                        FInt jumpY = slowedTileSpeed * speed / hundred;
                        reg.RiverJumpY = jumpY.IntValue;
                    }
                    reg.MoveX = 0;
                    reg.MoveY = reg.RiverJumpY;
                } else {
                    if (reg.RiverJumpY != 0) {
                        reg.SendEvent(AIEvent.AIEventTypes.JUMP_END);
                    }
                    reg.RiverJumpY = 0;
                }
            }
        }

        /// <summary>
        /// The target's position is the default. Only a ground mover chasing a target with
        /// Objective 1 or more, while before the enemy towers, gets a waypoint +2000 in Y for team
        /// T0 or -2000 otherwise, and halfway in X toward the target, or toward the nearest
        /// center-lane X when the target is the BASE.
        /// </summary>
        void GetMoveFromTarget(AIRegisters reg, AIAgent target, out int x, out int y) {
            x = target.Registers.PosX;
            y = target.Registers.PosY;
            int newX = 0;
            int newY = 0;
            if (reg.Data.MoveType == (int)AgentUtility.MoveTypes.GROUND) {//ground move
                int team = AISystem.SlotToTeam(reg.Slot);
                bool pathFollow = false;
                if (target.Registers.Objective >= 1) {//hardcoded check
                    bool firstPath = AIWorld.BeforeEnemyTowers(team, reg.PosX, reg.PosY);
                    if (firstPath) {
                        newY = reg.PosY;
                         newY += (team == AITargetInfo.T0) ? 2000 : -2000;
                        pathFollow = true;
                    }
                    AdjustPathFollowForSpecialMoves(reg, ref pathFollow); //tag walk or tag spawn
                    if (pathFollow) {
                        int w = target.Registers.PosX;
                        if (target.Registers.Objective == (int)AIAgent.ObjTypes.BASE) {
                            w = AIWorld.GetClosestCenterLaneXOffset(reg.PosX);
                        }
                        newX = reg.PosX + (w - reg.PosX) / 2;
                        // Example: a T0 unit at (6000, 10000) heading for X 9000 gets (6000 + 3000
                        // / 2, 12000) = (7500, 12000); the waypoint is kept only if a coordinate
                        // is positive.
                        if (newX > 0 || newY > 0) {
                            x = newX;
                            y = newY;
                        }
                    }
                }
            }
        }

        public override AIRegisters Execute(AIRegisters reg) {
            reg.SendEvent(AIEvent.AIEventTypes.MOVE);
            // Zeroing first means every early return leaves the agent standing still.
            reg.MoveX = 0;
            reg.MoveY = 0;
            if (string.IsNullOrEmpty(reg.TargetID) || !AISystem.Instance.Agents.ContainsKey(reg.TargetID) || !AISystem.Instance.Agents.ContainsKey(reg.AgentID)) {
                return reg;
            }
            AIAgent me = AISystem.Instance.Agents[reg.AgentID];
            AIAgent target = AISystem.Instance.Agents[reg.TargetID];

            int destX = 0;
            int destY = 0;

            // A negative static coordinate falls through to following the live target.
            if (reg.StaticTargetX >= 0 && reg.StaticTargetY >= 0) {
                destX = reg.StaticTargetX;
                destY = reg.StaticTargetY;
            } else {
                if (target == null) {
                    reg.Result = 0;
                    return reg;
                }
                GetMoveFromTarget(reg, target, out destX, out destY);
            }

            int dx = destX - reg.PosX;
            int dy = destY - reg.PosY;

            // Within one unit on both axes counts as arrived, which also keeps dist below from
            // being zero.
            if (System.Math.Abs(dx) <= 1 && System.Math.Abs(dy) <= 1) { //already there
                reg.Result = 0;
                return reg;
            }

            FIntVector2 move = new FIntVector2(dx, dy);
            FInt dist = FIntVector2.Length(move);

            int finalMS = reg.Data.MoveSpeed;
            if (reg.Charge == 1)
                finalMS = reg.Data.ChargeMoveSpeed;
            if (reg.Stealth == 1)
                finalMS = reg.Data.StealthMoveSpeed;
            int gridSpeed = AgentUtility.MoveSpeed.GetGridSpeed(finalMS);

            reg.CurrentGridSpeed = gridSpeed;
            FInt gridSpeedValue = FInt.Create(gridSpeed, true);
            // Multiplying by grid speed and dividing by the length gives a vector of length
            // gridSpeed toward the destination; offset (300, 400) has length 500, so grid speed 50
            // yields (30, 40).
            move.X *= gridSpeedValue;
            move.Y *= gridSpeedValue;
            move.X /= dist;
            move.Y /= dist;

            // Program speed acts as a percentage: at 200, (30, 40) becomes (60, 80).
            FInt speed = FInt.Create(reg.GetProgramSpeed(), true);
            FInt hundred = FInt.Create(100, true);
            FInt normalized = move.X * speed / hundred;
            reg.MoveX = normalized.IntValue;
            normalized = move.Y * speed / hundred;
            reg.MoveY = normalized.IntValue;

            AdjustMoveForSpecialMoves(reg);
            return reg;
        }
    }
}
