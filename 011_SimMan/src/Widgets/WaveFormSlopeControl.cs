using System.Windows.Forms;

namespace SimMan.skagerak_common_scenario_files
{
    /// <summary>
    /// Slopes of the CO2 curve's expiration and inspiration edges, each 0 to 1, with one "Change"
    /// check box for both.
    /// </summary>
    public class WaveFormSlopeControl : UserControl
    {
        private readonly CheckBox changeBox = new CheckBox();
        private readonly NumericUpDown expiration = newSlope();
        private readonly NumericUpDown inspiration = newSlope();

        public WaveFormSlopeControl()
        {
            Label expirationLabel = new Label();
            Label inspirationLabel = new Label();
            changeBox.Text = SimMan.Params.resTranslate("Change");
            expirationLabel.Text = SimMan.Params.resTranslate("Expiration");
            inspirationLabel.Text = SimMan.Params.resTranslate("Inspiration");
            changeBox.SetBounds(4, 2, 150, 20);
            expirationLabel.SetBounds(4, 28, 90, 18);
            expiration.SetBounds(96, 26, 60, 21);
            inspirationLabel.SetBounds(4, 54, 90, 18);
            inspiration.SetBounds(96, 52, 60, 21);
            Controls.AddRange(new Control[] { changeBox, expirationLabel, expiration, inspirationLabel, inspiration });
            Size = new System.Drawing.Size(160, 78);
            changeBox.CheckedChanged += delegate { expiration.Enabled = inspiration.Enabled = changeBox.Checked; };
            SetChange(false);
        }

        private static NumericUpDown newSlope()
        {
            NumericUpDown slope = new NumericUpDown();
            slope.DecimalPlaces = 2;
            slope.Maximum = 1;
            slope.Increment = 0.05M;
            slope.Value = 0.5M;
            return slope;
        }

        public bool GetChange() { return changeBox.Checked; }

        public void SetChange(bool change)
        {
            changeBox.Checked = change;
            expiration.Enabled = inspiration.Enabled = change;
        }

        public decimal GetExpiration() { return expiration.Value; }

        public void SetExpiration(decimal value) { expiration.Value = value; }

        public decimal GetInspiration() { return inspiration.Value; }

        public void SetInspiration(decimal value) { inspiration.Value = value; }
    }
}
