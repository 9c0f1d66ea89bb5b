namespace SimMan
{
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using OpenSaveLibrary;

    partial class AirwayAction
    {
        private const int MAX_NUMERIC = 100;
        // Airway control numbers 0-9 are the ten obstructions (see getSimManAssociatedCode) and
        // 10-13, 15-17 and 19 are the breathing indices above; cyanosis and compliance take the
        // two numbers left free.
        public static int CYANOSE_INDEX = 14;
        public static int COMPLIANCE_INDEX = 18;

        private System.ComponentModel.IContainer components = null;

        private ButtonMultiStatePopup Trismus;
        private ButtonMultiStatePopup Tounge;
        private ButtonMultiStatePopup Pharyngeal;
        private ButtonMultiStatePopup Larynges;
        private ButtonMultiStatePopup CRM;
        private ButtonMultiStatePopup RLung;
        private ButtonMultiStatePopup LLung;
        private ButtonMultiStatePopup Stomach;
        private ButtonMultiStatePopup RPNeumo;
        private ButtonMultiStatePopup LPNeumo;
        private ButtonMultiStatePopup cyanose;
        private ButtonMultiStatePopup LLungCompliance;
        private ButtonMultiStatePopup RLungCompliance;
        /// <summary>The ten adult obstructions, in the order of the saved attributes.</summary>
        private ArrayList Obstructions;
        private GroupBox tongueBlockGroupBox;
        private RadioButton automaticTongueBlock;
        private RadioButton noBlockTongueBlock;
        private RadioButton noChangeTongueBlock;
        private Button resetButton;
        private Button ventNotIntubButton;
        private Button notVentNotIntubButton;
        // Lung resistance/compliance values of an older layout; kept hidden, only the lock uses them.
        private CheckBox resLockButton;
        private MySpinBoxControl.MySpinBoxControl llungCompTrackBar;
        private MySpinBoxControl.MySpinBoxControl rlungCompTrackBar;
        private MySpinBoxControl.MySpinBoxControl llungResTrackBar;
        private MySpinBoxControl.MySpinBoxControl rlungResTrackBar;
        private StateChanged compliance_3_2_handler;

        public AirwayAction()
        {
            InitializeComponent();
            InitializeModeComponents();
            AdjustLayout();
        }

        private void InitializeComponent()
        {
            this.Trismus = new ButtonMultiStatePopup();
            this.Tounge = new ButtonMultiStatePopup();
            this.Pharyngeal = new ButtonMultiStatePopup();
            this.Larynges = new ButtonMultiStatePopup();
            this.CRM = new ButtonMultiStatePopup();
            this.RLung = new ButtonMultiStatePopup();
            this.LLung = new ButtonMultiStatePopup();
            this.Stomach = new ButtonMultiStatePopup();
            this.RPNeumo = new ButtonMultiStatePopup();
            this.LPNeumo = new ButtonMultiStatePopup();
            this.cyanose = new ButtonMultiStatePopup();
            this.LLungCompliance = new ButtonMultiStatePopup();
            this.RLungCompliance = new ButtonMultiStatePopup();
            this.tongueBlockGroupBox = new GroupBox();
            this.automaticTongueBlock = new RadioButton();
            this.noBlockTongueBlock = new RadioButton();
            this.noChangeTongueBlock = new RadioButton();
            this.resetButton = new Button();
            this.ventNotIntubButton = new Button();
            this.notVentNotIntubButton = new Button();
            this.resLockButton = new CheckBox();
            this.llungCompTrackBar = new MySpinBoxControl.MySpinBoxControl();
            this.rlungCompTrackBar = new MySpinBoxControl.MySpinBoxControl();
            this.llungResTrackBar = new MySpinBoxControl.MySpinBoxControl();
            this.rlungResTrackBar = new MySpinBoxControl.MySpinBoxControl();
            this.contentPanel.SuspendLayout();
            this.tongueBlockGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.tongueBlockGroupBox);
            this.contentPanel.Controls.Add(this.resetButton);
            this.contentPanel.Controls.Add(this.ventNotIntubButton);
            this.contentPanel.Controls.Add(this.notVentNotIntubButton);
            this.contentPanel.Controls.Add(this.resLockButton);
            this.contentPanel.Controls.Add(this.llungCompTrackBar);
            this.contentPanel.Controls.Add(this.rlungCompTrackBar);
            this.contentPanel.Controls.Add(this.llungResTrackBar);
            this.contentPanel.Controls.Add(this.rlungResTrackBar);
            this.contentPanel.Paint += new PaintEventHandler(this.contentPanel_Paint);
            // 
            // tongueBlockGroupBox
            // 
            this.tongueBlockGroupBox.Controls.Add(this.automaticTongueBlock);
            this.tongueBlockGroupBox.Controls.Add(this.noBlockTongueBlock);
            this.tongueBlockGroupBox.Controls.Add(this.noChangeTongueBlock);
            this.tongueBlockGroupBox.Name = "tongueBlockGroupBox";
            this.tongueBlockGroupBox.Size = new Size(230, 96);
            this.tongueBlockGroupBox.TabStop = false;
            this.tongueBlockGroupBox.Text = "Upper airway obstruction";
            this.automaticTongueBlock.Location = new Point(10, 20);
            this.automaticTongueBlock.Name = "automaticTongueBlock";
            this.automaticTongueBlock.Size = new Size(210, 22);
            this.automaticTongueBlock.Text = "Automatic";
            this.noBlockTongueBlock.Location = new Point(10, 44);
            this.noBlockTongueBlock.Name = "noBlockTongueBlock";
            this.noBlockTongueBlock.Size = new Size(210, 22);
            this.noBlockTongueBlock.Text = "No block";
            this.noChangeTongueBlock.Checked = true;
            this.noChangeTongueBlock.Location = new Point(10, 68);
            this.noChangeTongueBlock.Name = "noChangeTongueBlock";
            this.noChangeTongueBlock.Size = new Size(210, 22);
            this.noChangeTongueBlock.Text = "No change";
            // 
            // resetButton, ventNotIntubButton, notVentNotIntubButton
            // 
            this.resetButton.Location = new Point(270, 12);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new Size(190, 25);
            this.resetButton.Text = "Reset all";
            this.resetButton.Click += new System.EventHandler(this.OnResetClicked);
            this.ventNotIntubButton.Location = new Point(270, 42);
            this.ventNotIntubButton.Name = "ventNotIntubButton";
            this.ventNotIntubButton.Size = new Size(190, 25);
            this.ventNotIntubButton.Text = "Can ventilate, cannot intubate";
            this.ventNotIntubButton.Click += new System.EventHandler(this.OnVentNotIntubClicked);
            this.notVentNotIntubButton.Location = new Point(270, 72);
            this.notVentNotIntubButton.Name = "notVentNotIntubButton";
            this.notVentNotIntubButton.Size = new Size(190, 25);
            this.notVentNotIntubButton.Text = "Cannot ventilate, cannot intubate";
            this.notVentNotIntubButton.Click += new System.EventHandler(this.OnNotVentNotIntubClicked);
            // 
            // resLockButton and the lung value spin boxes (hidden)
            // 
            this.resLockButton.Name = "resLockButton";
            this.resLockButton.Visible = false;
            this.resLockButton.CheckedChanged += new System.EventHandler(this.OnLockCheckChanged);
            this.llungCompTrackBar.Name = "llungCompTrackBar";
            this.llungCompTrackBar.Visible = false;
            this.rlungCompTrackBar.Name = "rlungCompTrackBar";
            this.rlungCompTrackBar.Visible = false;
            this.llungResTrackBar.Name = "llungResTrackBar";
            this.llungResTrackBar.Visible = false;
            this.rlungResTrackBar.Name = "rlungResTrackBar";
            this.rlungResTrackBar.Visible = false;
            // 
            // AirwayAction
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(480, 420);
            this.Name = "AirwayAction";
            this.Text = "Airway";
            this.contentPanel.ResumeLayout(false);
            this.tongueBlockGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the popups of the current manikin, one row each with its label, gives them their
        /// states (the last state of each is "no change", which every popup starts in) and
        /// translates the texts.
        /// </summary>
        private void InitializeModeComponents()
        {
            this.Obstructions = new ArrayList(new ButtonMultiStatePopup[] {
                this.Trismus, this.Tounge, this.Pharyngeal, this.Larynges, this.CRM,
                this.RLung, this.LLung, this.Stomach, this.RPNeumo, this.LPNeumo });
            string onOff = "On|Off", normal = "NormalText", enabled = "Enabled|Disabled";
            if (RuntimeModeController.IsSimManMode())
            {
                this.addRow(this.Trismus, "trismusActionText", onOff, 0);
                this.addRow(this.Tounge, "tongueActionText", "Max|" + normal, 1);
                this.addRow(this.Pharyngeal, "pharyngealActionText", onOff, 2);
                this.addRow(this.Larynges, "laryngoActionText", onOff, 3);
                this.addRow(this.CRM, "decreasedCRMActionText", onOff, 4);
                this.addRow(this.RLung, "rLungResistanceActionText", "completeText|" + normal, 5);
                this.addRow(this.LLung, "lLungResistanceActionText", "completeText|" + normal, 6);
                this.addRow(this.Stomach, "stomachActionText", enabled, 7);
                this.addRow(this.RPNeumo, "rightPneumoActionText", "pneumothoraxText|" + normal, 8);
                this.addRow(this.LPNeumo, "leftPneumoActionText", "pneumothoraxText|" + normal, 9);
                this.tongueBlockGroupBox.Visible = false;
            }
            else
            {
                this.addRow(this.cyanose, "cyanoseActionText", enabled, 0);
                this.addRow(this.Tounge, "tongueActionText", normal + "|ShortMediumText|Max", 1);
                this.addRow(this.Pharyngeal, "pharyngealActionText", onOff, 2);
                this.addRow(this.Larynges, "laryngoActionText", onOff, 3);
                this.addRow(this.LPNeumo, "leftPneumoActionText", "pneumothoraxText|" + normal, 4);
                this.addRow(this.LLung, "lLungResistanceActionText", normal + "|increasedText|completeText", 5);
                this.addRow(this.RLung, "rLungResistanceActionText", normal + "|increasedText|completeText", 6);
                this.addRow(this.LLungCompliance, "lungComplianceText", "Decreased|" + normal, 7);
                this.addRow(this.RLungCompliance, "lungComplianceText", "Decreased|" + normal, 8);
                this.addRow(this.Stomach, "stomachActionText", enabled, 9);
                this.tongueBlockGroupBox.Location = new Point(12, 12 + 26 * 10);
                this.tongueBlockGroupBox.Text = Params.resTranslate("UpperAirwayObstructionText");
                this.automaticTongueBlock.Text = Params.resTranslate("Automatic");
                this.noBlockTongueBlock.Text = Params.resTranslate("No block");
                this.noChangeTongueBlock.Text = Params.resTranslate("NoChangeText");
            }
            this.compliance_3_2_handler = new StateChanged(this.OnComplianceStateChanged);
            this.__enableCompliancePopupEvents();
            this.Text = Params.resTranslate("airwayActionText");
            this.resetButton.Text = Params.resTranslate("resetAllActionText");
            this.ventNotIntubButton.Text = Params.resTranslate(this.ventNotIntubButton.Text);
            this.notVentNotIntubButton.Text = Params.resTranslate(this.notVentNotIntubButton.Text);
            this.OKButton.Text = Params.resTranslate("labelOkText");
            this.theCancelButton.Text = Params.resTranslate("labelCancelText");
        }

        private static readonly Color[] StateColors = { Color.LightCoral, Color.PaleGreen, Color.Khaki };

        /// <summary>Places a popup and its label in the given row; stateKeys are the '|'-separated texts of the states before "no change".</summary>
        private void addRow(ButtonMultiStatePopup popup, string labelKey, string stateKeys, int row)
        {
            string[] keys = stateKeys.Split('|');
            for (int i = 0; i < keys.Length; i++)
            {
                popup.ButtonTexts[i] = Params.resTranslate(keys[i]);
                popup.Buttons[i].BackColor = StateColors[i];
            }
            popup.ButtonTexts[keys.Length] = Params.resTranslate("NoChangeText");
            popup.NumStates = keys.Length + 1;
            popup.State = keys.Length;
            popup.ItemWidth = 120;
            popup.Behaviour = Behaviours.CLOSE_ON_SELECT;
            Label label = new Label();
            label.Text = Params.resTranslate(labelKey);
            if (popup == this.LLungCompliance || popup == this.RLungCompliance)
            {
                label.Text += popup == this.LLungCompliance ? " (L)" : " (R)";
            }
            label.SetBounds(12, 15 + 26 * row, 210, 18);
            popup.Location = new Point(226, 12 + 26 * row);
            popup.DescriptionText = label.Text;
            this.contentPanel.Controls.Add(label);
            this.contentPanel.Controls.Add(popup);
        }
    }
}
