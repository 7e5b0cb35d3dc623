/*
 * Maps script-type and value-type numbers to their names and back, using one fixed table per
 * subclass. The BaseType constructors check the runtime type of the object being built and pick
 * ScriptType.types or ValueType.types, so a ScriptType or ValueType gets both its number and its
 * name from either one. Any other subclass gets "UNKNOWN" or -1 instead.
 */
using System;

namespace Cartographer.Scripts
{
    public class BaseType
    {
        public int number;
        public string name;

        private static string[] types = new String[] { "" };
        /// <summary>
        /// Returns an empty string for any index outside the table, so ScriptType(7) gets name ""
        /// but keeps number 7.
        /// </summary>
        public static string GetName(int i, string[] types)
        {
            if (i >= 0 && i < types.Length)
                return types[i];
            return "";
        }
        /// <summary>
        /// Exact, case-sensitive linear match; a name not in the table yields 0, so
        /// ScriptType("foo") gets number 0 while its name stays "foo".
        /// </summary>
        public static int GetNumber(string type, string[] types)
        {
            for (int i = 0; i < types.Length; i++)
            {
                if (type == types[i])
                    return i;
            }
            return 0;
        }

        public BaseType(int i)
        {
            number = i;
            if (this.GetType() == typeof(ScriptType))
                name = GetName(i, ScriptType.types);
            else if (this.GetType() == typeof(ValueType))
                name = GetName(i, ValueType.types);
            else
                name = "UNKNOWN";
        }
        public BaseType(string type)
        {
            name = type;
            if (this.GetType() == typeof(ScriptType))
                number = GetNumber(type, ScriptType.types);
            else if (this.GetType() == typeof(ValueType))
                number = GetNumber(type, ValueType.types);
            else
                number = -1;
        }
    }

    public class ScriptType : BaseType
    {
        public static String[] types = new String[] { "startup", "dormant", "continuous", "static", "command_script" };

        public ScriptType(int i) : base(i) { }
        public ScriptType(string type) : base(type) { }
    }

    public class ValueType : BaseType
    {
        public static String[] types;
        /// <summary>
        /// Fills all 100 (0x64) slots with a placeholder first, so every index from 0 to 99 has a
        /// name, e.g. ValueType(12) gets "unknown (12)"; the known entries then overwrite their own
        /// slots.
        /// </summary>
        static ValueType()
        {
            types = new string[0x64];
            for (int i = 0; i < 0x64; i++)
            {
                types[i] = "unknown (" + i + ")";
            }
            types[2] = "command";
            types[4] = "void";
            types[5] = "bool";
            types[6] = "real";
            types[7] = "short";
            types[8] = "int";
            types[9] = "string";
            types[10] = "stringid";
            types[13] = "trigger_volume";
            types[19] = "ai";
            types[31] = "object_list";
            types[48] = "difficulty";
            types[65] = "object";
            types[66] = "unit";
            types[67] = "vehicle";
            types[69] = "device";
        }

        public ValueType(int i) : base(i) { }
        public ValueType(string type) : base(type) { }
    }
}
