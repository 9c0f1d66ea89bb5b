using System;
using System.Drawing;
using System.Windows.Forms;

namespace MySpinBoxControl
{
    /// <summary>
    /// One value of a dialog: a "Change" check box, a label, a spin box and a unit. While the box
    /// is unchecked the value is left unchanged by the action, and NoChangeText stands in place of
    /// the number. CurrentValue keeps what was set even outside Minimum..Maximum; the spin box
    /// shows it clamped.
    /// </summary>
    public class MySpinBoxControl : UserControl
    {
        private readonly CheckBox changeBox = new CheckBox();
        private readonly Label textLabel = new Label();
        private readonly SimMan.FormattedNumericUpDown spinBox = new SimMan.FormattedNumericUpDown();
        private readonly Label noChangeLabel = new Label();
        private readonly Label unitLabel = new Label();
        private decimal currentValue;
        private decimal defaultValue;
        private bool showing;

        public MySpinBoxControl()
        {
            changeBox.SetBounds(0, 2, 70, 20);
            textLabel.SetBounds(72, 4, 110, 18);
            spinBox.SetBounds(184, 1, 70, 21);
            noChangeLabel.SetBounds(184, 4, 70, 18);
            unitLabel.SetBounds(258, 4, 60, 18);
            Controls.AddRange(new Control[] { changeBox, textLabel, spinBox, noChangeLabel, unitLabel });
            Size = new Size(320, 24);
            changeBox.CheckedChanged += delegate { Change = changeBox.Checked; };
            spinBox.ValueChanged += delegate { if (!showing) currentValue = spinBox.Value; };
            Change = false;
        }

        public bool Change
        {
            get { return changeBox.Checked; }
            set
            {
                changeBox.Checked = value;
                spinBox.Visible = value;
                noChangeLabel.Visible = !value;
                // A value that is not changed starts again from the default when it is checked.
                if (!value)
                {
                    CurrentValue = defaultValue;
                }
            }
        }

        public decimal CurrentValue
        {
            get { return currentValue; }
            set { currentValue = value; ShowValue(); }
        }

        public decimal DefaultValue
        {
            get { return defaultValue; }
            set
            {
                defaultValue = value;
                if (!Change)
                {
                    CurrentValue = value;
                }
            }
        }

        public decimal Minimum
        {
            get { return spinBox.Minimum; }
            set { spinBox.Minimum = value; ShowValue(); }
        }

        public decimal Maximum
        {
            get { return spinBox.Maximum; }
            set { spinBox.Maximum = value; ShowValue(); }
        }

        public decimal Step
        {
            get { return spinBox.Increment; }
            set { spinBox.Increment = value; }
        }

        public int DecimalPlaces
        {
            get { return spinBox.DecimalPlaces; }
            set { spinBox.DecimalPlaces = value; }
        }

        public char Delimiter
        {
            get { return spinBox.Delimiter; }
            set { spinBox.Delimiter = value; }
        }

        public string CheckText
        {
            get { return changeBox.Text; }
            set { changeBox.Text = value; }
        }

        public string NoChangeText
        {
            get { return noChangeLabel.Text; }
            set { noChangeLabel.Text = value; }
        }

        public string TextLabel
        {
            get { return textLabel.Text; }
            set { textLabel.Text = value; }
        }

        public string UnitLabel
        {
            get { return unitLabel.Text; }
            set { unitLabel.Text = value; }
        }

        private void ShowValue()
        {
            showing = true;
            spinBox.Value = Math.Max(spinBox.Minimum, Math.Min(spinBox.Maximum, currentValue));
            showing = false;
        }
    }
}
