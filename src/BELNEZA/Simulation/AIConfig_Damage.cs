/*
 * Turns an attacking agent's registers into one damage packet against a target. The constructor
 * centres the splash on the target, then reads the source's program state: SPAWN and DEATH copy
 * fixed on-spawn or on-death values, while ACT gates each status effect on the combo count, picks
 * damage from stealth, charge or crown-tower settings, and may scale both damage figures by a
 * combo damage curve. Any other state leaves every figure at zero. Finally, a target holding stone
 * counts gets Damage scaled by AISystem.StoneBonus.
 */
using System;
using Newtonsoft.Json;


namespace BELNEZA.Simulation
{
    [Serializable]
    public class AIConfig_Damage
    {
        public int Damage;                  //regular damage units deal to all targets
        public int TowerDamage;             //regular damage units deal to tower targets (overrides DMG if > 0)

        public int SizeDiameter;             //SPLASH range

        public int SplashX;                 //Splash position
        public int SplashY;

        public int FreezeDuration;          //units affected will be frozen for a specified duration
        public int StunDuration;            //units affected will be stunned for a specified duration
        public int SlowDuration;            //units affected will be slowed for a specified duration
        public int BoostDuration;           //units affected will be boosted (increased move speed) duration
        public int KnockbackDuration;       //units affected will be knocked away (force based)
        public int ImmuneDuration;          //units affected will be immune duration
        public int StoneDuration;           //units affected will be stoned duration

        public bool DeathDamage;            //If this is a death damage


        public AIConfig_Damage()
        {
        }

        /// <summary>
        /// Source supplies the program state, combo and card data; target supplies the splash
        /// centre and stone count.
        /// </summary>
        public AIConfig_Damage(AIRegisters source, AIRegisters target)
        {
            SplashX = target.PosX;
            SplashY = target.PosY;

            switch ((AIAgent.ProgramStates)source.ProgramIndex)
            {
                case AIAgent.ProgramStates.SPAWN:
                    Damage = source.Data.SpawnDamage;
                    // Tower damage falls back to Damage when the spawn turret figure is zero or
                    // less.
                    TowerDamage = source.Data.SpawnTurretDamage > 0 ? source.Data.SpawnTurretDamage : Damage;
                    SizeDiameter = source.Data.SpawnDamageDiameter;
                    FreezeDuration = source.Data.FreezeDurationOnSpawn;
                    SlowDuration = source.Data.SlowDurationOnSpawn;
                    StunDuration = source.Data.StunDurationOnSpawn;
                    BoostDuration = source.Data.BoostDurationOnSpawn;
                    ImmuneDuration = source.Data.ImmuneDurationOnSpawn;
                    StoneDuration = source.Data.StoneDurationOnSpawn;
                    break;
                case AIAgent.ProgramStates.ACT:
                    SizeDiameter = source.Data.SplashDiameter;

                    Damage = source.Data.Damage;
                    // Each effect is included only once Combo reaches its threshold:
                    // FreezeDurationCombo 3 with Combo 2 leaves FreezeDuration at 0.
                    if (source.Combo >= source.Data.FreezeDurationCombo)
                    {
                        FreezeDuration = source.Data.FreezeDuration;
                    }
                    if (source.Combo >= source.Data.SlowDurationCombo)
                    {
                        SlowDuration = source.Data.SlowDuration;
                    }
                    if (source.Combo >= source.Data.StunDurationCombo)
                    {
                        StunDuration = source.Data.StunDuration;
                    }
                    if (source.Combo >= source.Data.BoostDurationCombo)
                    {
                        BoostDuration = source.Data.BoostDuration;
                    }
                    if (source.Combo >= source.Data.ImmuneDurationCombo)
                    {
                        ImmuneDuration = source.Data.ImmuneDuration;
                    }
                    if (source.Combo >= source.Data.StoneDurationCombo)
                    {
                        StoneDuration = source.Data.StoneDuration;
                    }

                    // Stealth wins over charge, and charge over crown-tower damage. Under stealth,
                    // towers take the normal Damage while every other target takes StealthDamage.
                    // Charge figures replace the current ones only when positive.
                    if (source.Stealth > 0)
                    {
                        TowerDamage = source.Data.Damage;
                        Damage = source.Data.StealthDamage;
                    }
                    else if (source.Charge > 0)
                    {
                        if (source.Data.ChargeDamage > 0)
                        {
                            Damage = source.Data.ChargeDamage;
                        }
                        if (source.Data.ChargeCrownTowerDamage > 0)
                        {
                            TowerDamage = source.Data.ChargeCrownTowerDamage;
                        }
                    }
                    else if (source.Data.CrownTowerDamage > 0)
                    {
                        TowerDamage = source.Data.CrownTowerDamage;
                    }
                    // When no branch set a tower figure, towers take the same Damage as other
                    // targets.
                    if (TowerDamage == 0) { TowerDamage = Damage; }

                    if (source.Data.DamageCurveString != null && source.Data.DamageCurveString.Count > 0)
                    {
                        // The curve value for the current combo scales both figures through
                        // AIMath.IntPercent, and a negative figure is clamped to 0 instead.
                        var curveMod = AgentUtility.GetDamageAtCurve(source.Data, source.Combo);
                        Damage = (Damage < 0) ? 0 : AIMath.IntPercent(Damage, curveMod);
                        TowerDamage = (TowerDamage < 0) ? 0 : AIMath.IntPercent(TowerDamage, curveMod);
                    }
                    break;
                case AIAgent.ProgramStates.DEATH:
                    // Marks the packet as coming from the source's death.
                    DeathDamage = true;
                    Damage = source.Data.DeathDamage;
                    TowerDamage = source.Data.DeathTurretDamage > 0 ? source.Data.DeathTurretDamage : Damage;
                    SizeDiameter = source.Data.DeathDamageDiameter;
                    FreezeDuration = source.Data.FreezeDurationOnDeath;
                    SlowDuration = source.Data.SlowDurationOnDeath;
                    StunDuration = source.Data.StunDurationOnDeath;
                    BoostDuration = source.Data.BoostDurationOnDeath;
                    ImmuneDuration = source.Data.ImmuneDurationOnDeath;
                    StoneDuration = source.Data.StoneDurationOnDeath;
                    break;
            }

            //stone bonus
            if (target.StoneCount > 0)
            {
                // Applied after every state, including the ACT curve, and only to Damage;
                // TowerDamage is left as is.
                Damage = AIMath.IntPercent(Damage, AISystem.StoneBonus);
            }
        }

        /// <summary>
        /// Replaces the target position the constructor stored.
        /// </summary>
        public void SetSplashPosition(int x, int y)
        {
            SplashX = x;
            SplashY = y;
        }
    }
}
