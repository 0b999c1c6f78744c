/*
 * Base for the simulation tests. Each test class instance builds its own seeded AISystem. The
 * helpers add units, run whole ticks, look up events sent by an agent, and swap in an inline
 * program keyed by its own text.
 */
using System.Collections.Generic;
using BELNEZA.Simulation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Simulation
{
    /// <summary>
    /// AISystem.Instance and the AgentData pool are static: each test gets a new system, and tests
    /// run one at a time.
    /// </summary>
    public abstract class SimTest
    {
        protected const int TOWER = (int)AIAgent.ObjTypes.TOWER;
        protected readonly AISystem Sim = new AISystem(7);

        protected AIRegisters Add(string unit, int slot, int x, int y, int objective = 0)
        {
            return Sim.AddAgent(unit, 1, slot, x, y, objective);
        }

        protected void Run(int ticks)
        {
            for (int i = 0; i < ticks; i++)
            {
                Sim.Tick();
            }
        }

        protected AIEvent Sent(AIEvent.AIEventTypes type, AIRegisters reg)
        {
            // Find returns the first matching event, or null if the agent sent none of that type.
            return Sim.Events.Find(e => e.Type == type && e.AgentID == reg.AgentID);
        }

        protected AIRegisters WithProgram(AIRegisters reg, params string[] lines)
        {
            // The joined lines are both the ProgramID and the provider key, so identical programs
            // share one entry and different ones never collide.
            reg.Data.ProgramID = string.Join("|", lines);
            Sim.GameDataProvider.Programs[reg.Data.ProgramID] = new List<string>(lines);
            return reg;
        }
    }
}
