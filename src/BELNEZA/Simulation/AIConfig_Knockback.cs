/*
 * Builds a knockback description from an agent's registers, taking spawn, death or act decay and
 * force according to the program state. CreateConfig returns null when reg is null, when no force
 * is above zero, or when the current state's decay is zero. Otherwise it fills in the push origin,
 * the source team and the direction flags.
 */
using System;
using Newtonsoft.Json;

namespace BELNEZA.Simulation
{
    [Serializable]
    public class AIConfig_Knockback
    {
        public int Team;         //Which team to exclude; values must be 1 or 2 or 0

        public int Decay;        //1 tile per X frame
        public int Force;       //max number of tiles moved if not obstructed
        public int PosX;        //x and y must be the same as agent
        public int PosY;

        public bool DistanceYOnly;
        public bool Diagonal;

        /// <summary>
        /// Used as the scale passed to IntPercent and as the fallback decay when the scaled value
        /// is zero or less.
        /// </summary>
        private static int _decay = 10;

        public AIConfig_Knockback()
        {
        }

        public static AIConfig_Knockback CreateConfig(AIRegisters reg)
        {
            // Any one positive force passes this check, not just the force of the current state.
            if (reg == null || (reg.Data.SpawnKnockbackForce <= 0 && reg.Data.DeathKnockbackForce <= 0 && reg.Data.KnockbackForce <= 0)) { return null; }

            var config = new AIConfig_Knockback();
            switch ((AIAgent.ProgramStates)reg.ProgramIndex)
            {
                case AIAgent.ProgramStates.SPAWN:
                    if (reg.Data.SpawnKnockbackDecay == 0) { return null; }
                    config.Decay = AIMath.IntPercent(reg.Data.SpawnKnockbackDecay, _decay);
                    config.Force = reg.Data.SpawnKnockbackForce;
                    break;
                case AIAgent.ProgramStates.DEATH:
                    if (reg.Data.DeathKnockbackDecay == 0) { return null; }
                    config.Decay = AIMath.IntPercent(reg.Data.DeathKnockbackDecay, _decay);
                    config.Force = reg.Data.DeathKnockbackForce;
                    break;
                case AIAgent.ProgramStates.ACT:
                    if (reg.Data.KnockbackDecay == 0) { return null; }
                    config.Decay = AIMath.IntPercent(reg.Data.KnockbackDecay, _decay);
                    config.Force = reg.Data.KnockbackForce;
                    break;
            }

            // States other than SPAWN, DEATH and ACT reach here with Decay 0 and Force 0, so they
            // get this default decay.
            if (config.Decay <= 0) { config.Decay = _decay; }

            if (reg.Data.SpawnFromBase == 1)
            {
                // With SpawnFromBase set to 1, the push starts from this fixed point instead of
                // the agent's position.
                config.PosX = 9000;
                config.PosY = 3000;
            }
            else
            {
                config.PosX = reg.PosX;
                config.PosY = reg.PosY;
            }

            // Team comes from the agent's slot through AISystem.SlotToTeam.
            config.Team = AISystem.SlotToTeam(reg.Slot);

            config.DistanceYOnly = (reg.Data.DistanceYOnly == 1);
            config.Diagonal = (reg.Data.DiagonalKnockback == 1);

            return config;
        }
    }
}
