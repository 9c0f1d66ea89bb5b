using System;

namespace NetParamLibCS
{
    public enum ParameterType
    {
        SIMULATION
    }

    public enum SendBehavior
    {
        SEND_AS_IS
    }

    /// <summary>A named parameter of a parameter list, mirrored between the simulator and the client.</summary>
    public abstract class ParameterDoc
    {
        protected ParameterDoc(string listName, string name)
        {
            ListName = listName;
            Name = name;
        }

        public string ListName { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>A parameter with a value; listeners hear of every change of the value.</summary>
    public class ParameterDocValue<T> : ParameterDoc
    {
        private T value;
        private event EventHandler valueChanged;

        public ParameterDocValue(string listName, string name) : base(listName, name)
        {
        }

        public T paramValue
        {
            get { return value; }
            set
            {
                if (Equals(this.value, value))
                    return;
                this.value = value;
                EventHandler handler = valueChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public void AddValueListener(EventHandler listener)
        {
            valueChanged += listener;
        }

        public void RemoveValueListener(EventHandler listener)
        {
            valueChanged -= listener;
        }
    }
}
