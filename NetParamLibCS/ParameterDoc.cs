using System;
using System.ComponentModel;
using System.Globalization;

namespace NetParamLibCS
{
    public enum ParameterType
    {
        SIMULATION,
        VARIABLE = 400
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

        /// <summary>Set by the client's connection: sends a written value as text, or (null) a triggered event, to the simulator.</summary>
        internal Action<ParameterDoc, string> Sender { get; set; }

        protected void Send(string text)
        {
            Sender?.Invoke(this, text);
        }

        /// <summary>What the simulator sent: a value as text, or null when it raised the parameter's event.</summary>
        internal abstract void Receive(string text);

        internal static string Format(object value)
        {
            return value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }

        internal static T Parse<T>(string text)
        {
            if (typeof(T) == typeof(bool) && (text == "0" || text == "1"))
                return (T)(object)(text == "1");
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A parameter with a value; listeners hear of every change of the value, and a value written
    /// here is sent to the simulator. A text parameter starts empty.
    /// </summary>
    public class ParameterDocValue<T> : ParameterDoc
    {
        private T value;
        private event EventHandler valueChanged;

        public ParameterDocValue(string listName, string name) : base(listName, name)
        {
            if (typeof(T) == typeof(string))
                value = (T)(object)"";
        }

        public T paramValue
        {
            get { return value; }
            set
            {
                if (Change(value))
                    Send(Format(value));
            }
        }

        private bool Change(T newValue)
        {
            if (Equals(value, newValue))
                return false;
            value = newValue;
            valueChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        internal override void Receive(string text)
        {
            if (text != null)
                Change(Parse<T>(text));
        }

        public void AddValueListener(EventHandler listener)
        {
            valueChanged += listener;
        }

        public void RemoveValueListener(EventHandler listener)
        {
            valueChanged -= listener;
        }

        public override string ToString()
        {
            return Format(value);
        }
    }

    /// <summary>A simulation variable with a whole-number value (ParameterType.VARIABLE), e.g. the session clock in centiseconds.</summary>
    public class ParameterVariableInteger : ParameterDocValue<int>
    {
        public ParameterVariableInteger(string listName, string name) : base(listName, name)
        {
        }
    }

    /// <summary>An event parameter: the client triggers it, and its listeners hear when the simulator raises it.</summary>
    public class ParameterDocEvent : ParameterDoc
    {
        private event PropertyChangedEventHandler raised;

        public ParameterDocEvent(string listName, string name) : base(listName, name)
        {
        }

        /// <summary>Sends the event to the simulator.</summary>
        public void TriggerEvent(object sender, EventArgs e)
        {
            Send(null);
        }

        public void AddEventListener(PropertyChangedEventHandler listener)
        {
            raised += listener;
        }

        internal override void Receive(string text)
        {
            if (text == null)
                raised?.Invoke(this, new PropertyChangedEventArgs(Name));
        }
    }

    /// <summary>An event parameter that also carries an on/off value, mirrored like a value parameter.</summary>
    public class ParameterDocEventBool : ParameterDocEvent
    {
        private readonly ParameterDocValue<bool> state;

        public ParameterDocEventBool(string listName, string name) : base(listName, name)
        {
            state = new ParameterDocValue<bool>(listName, name) { Sender = (p, text) => Send(text) };
        }

        public bool paramValue
        {
            get { return state.paramValue; }
            set { state.paramValue = value; }
        }

        public void AddValueListener(EventHandler listener)
        {
            state.AddValueListener((s, e) => listener(this, e));
        }

        internal override void Receive(string text)
        {
            if (text == null)
                base.Receive(null);
            else
                state.Receive(text);
        }
    }
}
