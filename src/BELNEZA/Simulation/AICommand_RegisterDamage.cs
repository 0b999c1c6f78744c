/*
 * Command that performs an attack: it builds a damage order for the primary target, gathers extra
 * targets as the agent's data directs, and queues DamageAISystemCommand entries with AISystem.
 * Extras are held in the targets field and their IDs in reg.MultiTargetIDs, which
 * AddRegisterToLists and RemoveRegisterFromLists keep in step. CreateDamageOrder supplies each
 * order's delays, projectile end point and splash position and steps Combo, while InEffectiveRange
 * and InFOV filter candidates. Afterwards it sends an attack event, resets Timer and movement, and
 * sets AttackFrame.
 */
namespace BELNEZA.Simulation {
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    [AICommands("REG_DAMAGE")]
    public class AICommand_RegisterDamage : AICommandBase {
        /// <summary>
        /// Shared by every run of this command instance and cleared before gathering, so it only
        /// holds the current attack's targets.
        /// </summary>
        List<AIRegisters> targets = new List<AIRegisters>();

        public AICommand_RegisterDamage() {
            Name = "REG_DAMAGE";
        }

        public override AIRegisters Execute(AIRegisters reg) {
            // An inactive agent, such as one after DEACTIVATE, produces no order, event or reset.
            if (!reg.Active) {
                return reg;
            }
            AIRegisters target = null;
            // Self-origin and spell attacks center on the attacker; otherwise the TargetID agent
            // must still be registered.
            if (reg.Data.AttackOriginOnSelf == 1 || reg.Data.MoveType == (int)AgentUtility.MoveTypes.SPELL) {
                target = reg; //original target
            } else {
                if (AISystem.Instance.Agents.ContainsKey(reg.TargetID))
                    target = AISystem.Instance.Agents[reg.TargetID].Registers; //original target
            }
            if (target == null) {
                return reg;
            }

            AIDamageOrder order = CreateDamageOrder(reg, target);
            reg.AttackStartDelay = 0; //reset delay to 0
            reg.AttackEndDelay = 0; // used for damage without animation

            targets.Clear();
            // TargetCount 0 is area damage over one side: TargetFriendly 2 takes both teams, 1 the
            // agent's own team, anything else the opposing slot's team.
            if (reg.Data.TargetCount == 0) {//aoe
                List<AIRegisters> registers = null;
                if (reg.Data.TargetFriendly == 2) {
                    registers = new List<AIRegisters>();
                    registers.AddRange(AISystem.Instance.GetAllRegistersByTeam(AITargetInfo.T0));
                    registers.AddRange(AISystem.Instance.GetAllRegistersByTeam(AITargetInfo.T1));
                } else if (reg.Data.TargetFriendly == 1) {
                    registers = AISystem.Instance.GetAllRegistersByTeam(AISystem.SlotToTeam(reg.Slot));
                } else {
                    registers = AISystem.Instance.GetAllRegistersByTeam(AISystem.SlotToTeam(1 - reg.Slot));
                }
                // The primary is not excluded here, so if in range it lands in targets too.
                for (int i = 0; i < registers.Count; i++) {
                    AIRegisters candidate = registers[i];
                    if (InEffectiveRange(reg, candidate)) {
                        AddRegisterToLists(candidate, targets, reg.MultiTargetIDs);
                    }
                }
            } else if (reg.Data.TargetCount > 1) {
                AddRegisterToLists(target,targets,reg.MultiTargetIDs);
                if (reg.Data.DamageFieldOfView == 0) {
                    for (int i = 0; i < reg.Data.TargetCount - 1; i++) {
                        string closestAgentID = string.Empty;
                        int distance = int.MaxValue;
                        AIRegisters tar = AISystem.Instance.GetClosestTargetAndDistance(reg, out closestAgentID, out distance);
                        if (tar != null &&tar.AgentID != target.AgentID && InEffectiveRange(reg, tar)) {
                            AddRegisterToLists(tar, targets, reg.MultiTargetIDs);
                        }
                    }
                } else {
                    // The count check includes the primary still held in targets, so at most
                    // TargetCount - 1 extras are kept; with TargetCount 3 the scan stops after
                    // two.
                    List<AIRegisters> registers = AISystem.Instance.GetAllRegistersByTeam(AISystem.SlotToTeam(1 - reg.Slot));
                    for (int i = 0; i < registers.Count;i++) {
                        if (registers[i] == target) {
                            continue;
                        }
                        if (InEffectiveRange(reg, registers[i]) && InFOV(reg, target, registers[i])) {
                            AddRegisterToLists(registers[i], targets, reg.MultiTargetIDs);
                            if (targets.Count >= reg.Data.TargetCount) {
                                break;
                            }
                        }
                    }
                }
                RemoveRegisterFromLists(target, targets, reg.MultiTargetIDs);
            }
            if (reg.Data.SeparateDamageOrders == 1) {
                for (int i = 0; i < targets.Count; i++) {
                    // Each call also steps Combo and sends DAMAGE_ORDER, so with an unchanged
                    // TargetID two extras raise Combo by two beyond the primary's order.
                    AIDamageOrder o = CreateDamageOrder(reg, targets[i]);
                    // Divided damage adds the extra count to every order's TargetCount, the
                    // primary's included.
                    if (reg.Data.DivideDamageForTargets == 1) {
                        o.TargetCount += targets.Count;
                    }
                    var command = new DamageAISystemCommand(o, AISystem.Instance.TotalTicks, AISystem.Instance);
                    AISystem.Instance.AddAISystemCommand(command);
                }
                if (reg.Data.DivideDamageForTargets == 1) {
                    order.TargetCount += targets.Count;
                }
                // The primary target's order goes out too, unless the primary was gathered.
                if (!targets.Contains(target)) {
                    AISystem.Instance.AddAISystemCommand(new DamageAISystemCommand(order, AISystem.Instance.TotalTicks, AISystem.Instance));
                }
            } else {
                // The single order names every ID MultiTargetIDs holds at this point.
                order.SecondaryTargetIDs.Clear();
                order.SecondaryTargetIDs.AddRange(reg.MultiTargetIDs);
                if (reg.Data.DivideDamageForTargets == 1) {
                    order.TargetCount += order.SecondaryTargetIDs.Count;
                }
                var command = new DamageAISystemCommand(order, AISystem.Instance.TotalTicks, AISystem.Instance);
                AISystem.Instance.AddAISystemCommand(command);
            }
            if (reg.Charge == 1) {
                reg.SendEvent(AIEvent.AIEventTypes.CHARGE_HIT);
            } else {
                reg.SendEvent(AIEvent.AIEventTypes.ATTACK);
            }
            // Only IDLE moves to ATTACK; any other state is left as is.
            if (reg.AIState == (int)AIAgent.AIStates.IDLE) {
                reg.SetAIState((int)AIAgent.AIStates.ATTACK);
            }
            // Clearing Timer makes a later COUNT_TIMER count from this attack.
            reg.Timer = 0;
            reg.MoveX = 0;
            reg.MoveY = 0;
            if (reg.Data.DieOnAttack == 1) {
                reg.Untargettable = true;
            }
            reg.AttackFrame = true;
            return reg;
        }

        /// <summary>
        /// Appends reg and its AgentID together; a register already in registers is ignored, so
        /// neither list changes.
        /// </summary>
        public void AddRegisterToLists(AIRegisters reg,List<AIRegisters> registers, List<string>ids) {
            if (registers.Contains(reg)) {
                return;
            }
            registers.Add(reg);
            ids.Add(reg.AgentID);
        }

        /// <summary>
        /// Removes reg and the first matching ID, but only when reg is in registers.
        /// </summary>
        public void RemoveRegisterFromLists(AIRegisters reg, List<AIRegisters> registers, List<string> ids) {
            if (!registers.Contains(reg)) {
                return;
            }
            registers.Remove(reg);
            ids.Remove(reg.AgentID);
        }

        /// <summary>
        /// Start delay is the attack wait ticks over program speed, 1 for a charge hit, plus spell
        /// time for spells. Travel delay comes from projectile prediction unless the Y-only or
        /// spawn-from-base rules replace it, and those two rules also overwrite reg.TargetDistance.
        /// </summary>
        public AIDamageOrder CreateDamageOrder(AIRegisters reg, AIRegisters target) {
            AIRegisters projSource = reg;
            bool isProjectile = reg.Data.ProjectileSpeed > 0;
            int startDelayTicks = AIMath.IntDivide(reg.Data.GetAttackStartWaitTicks(), reg.GetProgramSpeed());
            if (reg.Charge == 1)
                startDelayTicks = 1; //charge hit is already predicted
            if (reg.Data.MoveType == (int)AgentUtility.MoveTypes.SPELL)
                startDelayTicks += AIMath.MilisecondsToTicks(reg.Data.SpellTime); //cast ticks + fall ticks  
            int endX = 0;
            int endY = 0;
            int distDelayTicks = 0;
            // Projectiles aim where the target is predicted to be from its current MoveX and
            // MoveY; otherwise the order aims at its present position with no travel delay.
            if (isProjectile) {
                AIMath.PredictProjectileTargetCoordinate(reg.PosX, reg.PosY, target.PosX, target.PosY, target.MoveX,
                       target.MoveY, startDelayTicks, reg.Data.ProjectileSpeed, out distDelayTicks, out endX, out endY);
            } else {
                endX = target.PosX;
                endY = target.PosY;
            }
            // Y-only distance is measured at the target's X from Y 0 for team T0, or from Y 32000
            // otherwise.
            if (reg.Data.DistanceYOnly == 1) {
                int team = AISystem.SlotToTeam(reg.Slot);
                reg.TargetDistance = AIMath.GridDistance(target.PosX, team == AITargetInfo.T0 ? 0 : 32000, 0, target.PosX, target.PosY, 0, false);
                distDelayTicks = AIMath.GetDistanceProjectileDelay(reg.TargetDistance, reg.Data.ProjectileSpeed);
            } else if (reg.Data.SpawnFromBase == 1) {//Calculate distance (x,y) from base to target instead of source
                // The first BASE agent in the same slot becomes the source; if none exists the
                // attacker's own position is used.
                foreach (AIAgent ag in AISystem.Instance.Agents.Values) {
                    if (ag.Registers.Objective == (int)AIAgent.ObjTypes.BASE && reg.Slot == ag.Registers.Slot) {
                        projSource = ag.Registers;
                        break;
                    }
                }
                reg.TargetDistance = AIMath.GridDistance(projSource.PosX, projSource.PosY, 0, target.PosX, target.PosY, 0, false);
                distDelayTicks = reg.Charge == 1 ? 0 : AIMath.GetDistanceProjectileDelay(reg.TargetDistance, reg.Data.ProjectileSpeed);
            }

            // Combo counts consecutive orders on the same TargetID: three in a row on a new target
            // give 0, 1 and 2.
            if (reg.TargetID != reg.LastTargetID) {
                reg.Combo = 0;
            } else {
                reg.Combo++;
            }
            reg.LastTargetID = reg.TargetID;

            var o = new AIDamageOrder(reg, target, startDelayTicks, distDelayTicks);
            reg.SendEvent(AIEvent.AIEventTypes.DAMAGE_ORDER, o);

            if (isProjectile) {
                o.ProjectileDestinationX = endX;
                o.ProjectileDestinationY = endY;
            }
            // Splash needs a target with MoveType 0 and a diameter above 0, and sits where the
            // line from attacker to end point meets the target's size.
            if (target.Data.MoveType == 0 && o.DamageConfig.SizeDiameter > 0) {
                int splashDestX = 0;
                int splashDestY = 0;
                AIMath.GetProjectileRadiusIntersect(reg.PosX, reg.PosY, endX, endY, target.Size, out splashDestX, out splashDestY);
                o.DamageConfig.SetSplashPosition(splashDestX, splashDestY);
            }
            return o;
        }

        /// <summary>
        /// Fails when AISystem.CanTarget rejects the pair. For a given target, distance is
        /// GridDistance with both sizes; for null, the closest target is looked up and both radii
        /// come off its distance. That distance must not exceed the effective damage range after
        /// AIMath.RangeToGrid.
        /// </summary>
        public bool InEffectiveRange(AIRegisters source, AIRegisters target) {
            if (!AISystem.CanTarget(source, target)) {
                return false;
            }
            int targetDistance = int.MaxValue;
            if (target == null) {
                string id = string.Empty;
                target = AISystem.Instance.GetClosestTargetAndDistance(source, out id, out targetDistance);
                if (target == null) {
                    return false;
                }
                targetDistance -= target.GetRadius();
                targetDistance -= source.GetRadius();
            } else {
                targetDistance = AIMath.GridDistance(source.PosX, source.PosY, source.Size, target.PosX, target.PosY, target.Size, false);
            }
            int effectiveDistance = source.GetEffectiveDamageRange();
            effectiveDistance = AIMath.RangeToGrid(effectiveDistance);

            return targetDistance <= effectiveDistance;
        }


        /// <summary>
        /// Accepts check when the dot of the unit directions to check and to the main target
        /// reaches the cosine of the DamageFieldOfView angle. For 30 that threshold is about 0.87;
        /// a point on the main line gives 1.
        /// </summary>
        public bool InFOV(AIRegisters source, AIRegisters mainTarget, AIRegisters check) {
            FIntVector2 v1;
            v1.X = mainTarget.PosX - source.PosX;
            v1.Y = mainTarget.PosY - source.PosY;
            // Normalizing both makes the dot product the cosine of the angle between them.
            v1.Normalize();

            FIntVector2 v2;
            v2.X = check.PosX - source.PosX;
            v2.Y = check.PosY - source.PosY;
            v2.Normalize();

            FInt dot = FIntVector2.Dot(v2, v1);
            FInt angleRad = FPoint.PI * source.Data.DamageFieldOfView / 180;
            FInt angleCos = FInt.Create((long)(Math.Cos(angleRad.RawValue / (double)(1 << FInt.SHIFT)) * (1 << FInt.SHIFT)), false);
            // Raw values share one fixed-point scale, so they compare directly; the field of view
            // acts as a half-angle, so 30 admits 30 degrees either side of the main direction.
            return dot.RawValue >= angleCos.RawValue;
        }
    }
}
