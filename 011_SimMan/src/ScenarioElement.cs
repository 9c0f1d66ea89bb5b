using System;
using System.Windows.Forms;
using Zalrevel.ScenarioFileLib;

namespace SimMan
{
    /// <summary>
    /// Base of every action and event dialog. A dialog holds one action (or event) of a frame: it
    /// unpacks the stored attribute text, lets the user edit it, and gives back the attributes, the
    /// legacy TCL code, the summary line and the unified-format response or condition.
    /// </summary>
    public partial class ScenarioElement : Form
    {
        /// <summary>Pulse levels as stored in the legacy pulse attributes.</summary>
        public enum PulseValue
        {
            NORMAL = 0,
            WEAK = 1,
            ABSENT = 2,
            NO_CHANGE = 3,
            STRONG = 4
        }

        /// <summary>Attributes saved by setAttributes before editing; onCancel restores them.</summary>
        protected string theCancelAttributes = "";

        public ScenarioElement()
        {
            InitializeComponent();
        }

        public virtual void UnPackAttributes(string attributes)
        {
        }

        public virtual string getAttributes()
        {
            return "";
        }

        /// <summary>Remembers the current attributes so that Cancel can restore them.</summary>
        public virtual void setAttributes()
        {
            theCancelAttributes = getAttributes();
        }

        public virtual string getAssociatedCode()
        {
            return "";
        }

        public virtual string getIdentification()
        {
            return "";
        }

        public virtual bool isEventType()
        {
            return false;
        }

        public virtual void writeToUnifiedFormat(ResponseGroupType responseGroup)
        {
        }

        public virtual IConditionType writeToUnifiedFormat(ConditionsType conditions)
        {
            return null;
        }

        protected virtual void onCancel()
        {
            UnPackAttributes(theCancelAttributes);
        }

        /// <summary>Accepts the dialog; overrides check their values first and call InvalidExit instead.</summary>
        public virtual void onExit()
        {
            DialogResult = DialogResult.OK;
            Hide();
        }

        /// <summary>Keeps the dialog open and tells the user why it cannot be closed.</summary>
        protected void InvalidExit(string message)
        {
            DialogResult = DialogResult.None;
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Grows the dialog so that every control of the content panel fits above the bottom panel.
        /// </summary>
        protected virtual void AdjustLayout()
        {
            int width = 0;
            int height = 0;
            foreach (Control control in contentPanel.Controls)
            {
                width = Math.Max(width, control.Right);
                height = Math.Max(height, control.Bottom);
            }
            width += contentPanel.Padding.Right;
            height += contentPanel.Padding.Bottom + bottomPanel.Height;
            ClientSize = new System.Drawing.Size(Math.Max(ClientSize.Width, width), Math.Max(ClientSize.Height, height));
        }

        private void OnOKClicked(object sender, EventArgs e)
        {
            onExit();
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            onCancel();
            DialogResult = DialogResult.Cancel;
            Hide();
        }

        /// <summary>Closing with the window's close box counts as Cancel.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && DialogResult != DialogResult.OK)
            {
                onCancel();
                DialogResult = DialogResult.Cancel;
            }
            base.OnFormClosing(e);
        }
    }
}
