using System.Collections.Generic;
using System.Text;

namespace SimMan.skagerak_common_scenario_files
{
    /// <summary>
    /// Base of the actions that only set named variables. Each variable is an element of
    /// elementList; the attributes are "name=value" pairs separated by ';', one per element in use,
    /// and the TCL code sets each variable in use.
    /// </summary>
    public class GenericVariableAction : ScenarioElement
    {
        /// <summary>Where the variable lives: DOC is a variable of the scenario document.</summary>
        public enum Source
        {
            DOC
        }

        /// <summary>Value type of the variable.</summary>
        public enum Type
        {
            INT
        }

        public class GenericVariableActionElement
        {
            public readonly Source source;
            public readonly Type type;
            public readonly string name;
            /// <summary>False when the action leaves the variable unchanged.</summary>
            public bool inUse;
            private string text;

            public GenericVariableActionElement(Source source, Type type, string name)
            {
                this.source = source;
                this.type = type;
                this.name = name;
            }

            /// <summary>The value as text; setting it puts the element in use.</summary>
            public string data
            {
                get { return text; }
                set { text = value; inUse = true; }
            }

            internal void Clear()
            {
                text = null;
                inUse = false;
            }
        }

        protected Dictionary<string, GenericVariableActionElement> elementList = new Dictionary<string, GenericVariableActionElement>();
        private string actionName = "";

        protected void setActionName(string name)
        {
            actionName = name;
        }

        /// <summary>Elements missing from the attributes are left unchanged (not in use).</summary>
        public override void UnPackAttributes(string attributes)
        {
            foreach (GenericVariableActionElement element in elementList.Values)
            {
                element.Clear();
            }
            foreach (string pair in (attributes ?? "").Split(';'))
            {
                int split = pair.IndexOf('=');
                GenericVariableActionElement element;
                if (split > 0 && elementList.TryGetValue(pair.Substring(0, split), out element))
                {
                    element.data = pair.Substring(split + 1);
                }
            }
        }

        public override string getAttributes()
        {
            StringBuilder attributes = new StringBuilder();
            foreach (GenericVariableActionElement element in elementList.Values)
            {
                if (element.inUse)
                {
                    attributes.Append(element.name).Append('=').Append(element.data).Append(';');
                }
            }
            return attributes.ToString();
        }

        /// <summary>One "SetVariable" command per element in use, e.g. SetVariable DOC {ConvulsionsAction.Current convulsion type} 1</summary>
        public override string getAssociatedCode()
        {
            StringBuilder code = new StringBuilder();
            foreach (GenericVariableActionElement element in elementList.Values)
            {
                if (element.inUse)
                {
                    code.Append("SetVariable ").Append(element.source).Append(" {").Append(actionName).Append('.')
                        .Append(element.name).Append("} ").Append(element.data).Append("; ");
                }
            }
            return code.ToString();
        }
    }
}
