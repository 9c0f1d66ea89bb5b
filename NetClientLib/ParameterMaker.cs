using System.Collections.Generic;
using NetParamLibCS;

namespace NetClientLib
{
    /// <summary>
    /// Makes the parameters that mirror the simulator's: one per list and name, taken up by every
    /// connection.
    /// </summary>
    public class ParameterMaker
    {
        private static readonly ParameterMaker instance = new ParameterMaker();
        private readonly Dictionary<string, ParameterDoc> parameters = new Dictionary<string, ParameterDoc>();

        public static ParameterMaker sGet()
        {
            return instance;
        }

        /// <summary>The parameter of the list with this name, the same one each time it is asked for, and a job of the connections.</summary>
        public ParameterDoc createServerMirrorParameter(string listName, string name, ParameterType type, SendBehavior behavior)
        {
            string key = listName + "/" + name;
            lock (parameters)
            {
                ParameterDoc parameter;
                if (!parameters.TryGetValue(key, out parameter))
                {
                    parameter = new ParameterDocValue<string>(listName, name);
                    parameters.Add(key, parameter);
                }
                NetClientManager.sGet().addJob(key);
                return parameter;
            }
        }

        /// <summary>Sets the value of the parameter with the key "list/name", as the simulator sent it.</summary>
        internal void setValue(string key, string value)
        {
            ParameterDoc parameter;
            lock (parameters)
                parameters.TryGetValue(key, out parameter);
            ParameterDocValue<string> text = parameter as ParameterDocValue<string>;
            if (text != null)
                text.paramValue = value;
        }
    }
}
