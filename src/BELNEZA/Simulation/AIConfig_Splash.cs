/*
 * AIConfig_Transform holds a queue of registers to be turned into another unit. Each
 * RunAndValidate call transforms the head of the queue and returns false, and it returns true with
 * a null out value once the queue is empty. AIConfig_Splash only holds a splash centre and size.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BELNEZA.Simulation
{
    [Serializable]
    public class AIConfig_Transform
    {
        public string TransformCardID;
        public string TransformModelID;
        public int Duration;
        public int GridRange;
        public List<AIRegisters> TransformRegisters = new List<AIRegisters>();

        public AIConfig_Transform()
        {
        }

        /// <summary>
        /// The new agent always has level 1 and the stats of the model found by TransformModelID.
        /// Callers repeat the call until it returns true.
        /// </summary>
        public bool RunAndValidate(out AIRegisters current)
        {
            if (TransformRegisters.Count > 0)
            {
                current = TransformRegisters[0];
                //transform into the new agent
                var model = AISystem.Instance.GameDataProvider.GetUnitModel(TransformModelID);

                var agentData = AgentData.CreateAgent(TransformCardID, 1, model.StatsJSON);

                TransformRegisters[0].ApplyTransformation(agentData, Duration);

                //remove
                TransformRegisters.RemoveAt(0);

                return false;
            }

            current = null;
            return true;
        }
    }

    public class AIConfig_Splash
    {
        public int Size;
        public int X;
        public int Y;

        /// <summary>
        /// The third argument becomes Size.
        /// </summary>
        public AIConfig_Splash(int x, int y, int d)
        {
            X = x;
            Y = y;
            Size = d;
        }
    }
}
