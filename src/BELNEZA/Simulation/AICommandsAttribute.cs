/*
 * Attribute metadata for AI command classes: a name plus, by constructor, a category or a stat.
 */
namespace BELNEZA.Simulation {
    using System;

    public enum AICommandCategory {
        EVENT,
        PROGRAM,
        PARAMETER
    }

    public enum StatTypes {
        ATTACK_RANGE,
        TARGET_TYPE
    }

    /// <summary>
    /// Names a command class; program lines use the name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AICommandsAttribute : Attribute {
        public string Name { get; private set; }
        public AICommandCategory Category { get; private set; }
        public StatTypes Stat { get; private set; }

        /// <summary>
        /// Unset properties keep their zero member: a name-only attribute reads Category EVENT and
        /// Stat ATTACK_RANGE.
        /// </summary>
        public AICommandsAttribute(string name) {
            Name = name;
        }

        /// <summary>
        /// Stat stays ATTACK_RANGE when only a category is given.
        /// </summary>
        public AICommandsAttribute(string name, AICommandCategory category) : this(name) {
            Category = category;
        }

        public AICommandsAttribute(string name, StatTypes stat) : this(name) {
            Stat = stat;
        }
    }
}
