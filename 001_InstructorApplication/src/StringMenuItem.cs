using System;
using ElteNoPublic.Tools;

namespace InstructorApplication
{
    /// <summary>A checkable menu item with a text and data (e.g. a language); checking or unchecking it runs its action.</summary>
    public class StringMenuItem : PropertyChangedBase
    {
        private readonly Action<StringMenuItem> action;
        private bool isChecked;

        public StringMenuItem(string text, bool isChecked, object data, Action<StringMenuItem> action)
        {
            Text = text;
            this.isChecked = isChecked;
            Data = data;
            this.action = action;
        }

        public string Text { get; private set; }

        public object Data { get; private set; }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // An unchanged value neither notifies nor runs the action. The constructor sets
                // the field directly, so the initial state never runs it.
                if (isChecked == value)
                    return;
                isChecked = value;
                NotifyPropertyChanged("IsChecked");
                // Runs after the notification, on both checking and unchecking. A null action is
                // allowed.
                action?.Invoke(this);
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
