/*
 * Edits one blood pressure scenario action: systolic and diastolic pressure, Korotkoff sound
 * volume, an auscultation gap choice, and either a flatline setting or, in VitalSim mode, a stored
 * pulse quality code. The state lives in the form's controls plus two int fields. getAttributes
 * turns it into a semicolon-separated string and UnPackAttributes reads it back, and setAttributes
 * and onCancel use that pair to take a snapshot and roll back to it. The same state is also
 * written out as unified response entries, as a command script and as display text, and "---" in
 * korotkoffValueLabel marks the volume as unset throughout. OnUpDownChanged keeps systolic at
 * least 10 above diastolic whenever diastolic is not zero.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using SimMan.skagerak_common_scenario_files;
using Zalrevel.ScenarioFileLib;
using static Zalrevel.ScenarioFileLib.Enumerations;
using SimMan.Resources;
using System.Resources;

namespace SimMan
{
    /// <summary>
    /// Panels, time controls and OK/Cancel buttons such as contentPanel, secondUpDown and OKButton
    /// are used here but not declared, so they come from ScenarioElement; this class adds the blood
    /// pressure controls to contentPanel.
    /// </summary>
    public class BPAction : ScenarioElement
    {
        private System.Windows.Forms.Label sysBPLabel;
        private System.Windows.Forms.Label diaBPLabel;
        private System.Windows.Forms.NumericUpDown sysBPUpDown;
        private System.Windows.Forms.NumericUpDown diaBPUpDown;
        private System.Windows.Forms.Label korotkoffLabel;
        /// <summary>
        /// Vertical slider for the Korotkoff volume, with a range of 0 to 9 set in
        /// InitializeComponent.
        /// </summary>
        private ZalrevelWidgets.SAPSslider korotkoffTrackBar;
        private System.Windows.Forms.GroupBox ausGroup;
        private System.Windows.Forms.RadioButton gapButton;
        private System.Windows.Forms.RadioButton noGapButton;
        private System.Windows.Forms.RadioButton noChangeButton;
        private System.Windows.Forms.GroupBox flatlineGroupBox;
        private System.Windows.Forms.Label korotkoffValueLabel;
        /// <summary>
        /// Holds the flatline choice, read back as a FlatlineControl.FlatLineID; NO_CHANGE means no
        /// flatline output is written.
        /// </summary>
        private FlatlineControl flatLineControl;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set from the volume field in UnPackAttributes, with -1 when that field is "-";
        /// getAttributes and the other outputs read the slider and label instead of this field.
        /// </summary>
        int BPVolume = -1;
        /// <summary>
        /// Pulse quality code, used only in VitalSim mode. -1 means unset; writeToUnifiedFormat
        /// maps 0, 1 and 2 to no, weak and normal pulse.
        /// </summary>
        private int pulseVS = -1;
        /// <summary>
        /// Kept as a field so that UnPackAttributes can detach and reattach the same delegate
        /// instance around its programmatic value changes.
        /// </summary>
        private event EventHandler upDownChangeListener;
        public BPAction()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Handlers are attached before SetDefaultValues runs, so the default values also go
            // through the 10-point systolic/diastolic gap check.
            InitializeEventHandlers();
            AdjustLayout();
            TranslateGUIstrings();
            // Runs last, after the controls exist and the handlers are wired.
            SetDefaultValues();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null when the designer created container-owned components; it
            // is checked before disposing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeEventHandlers()
        {
            // The delegate is built once and stored; the same instance is added to both up-downs.
            this.upDownChangeListener = new EventHandler(this.OnUpDownChanged);

            // The slider's handler receives ScrollEventArgs, so it gets its own handler rather
            // than the shared EventHandler.
            this.korotkoffTrackBar.ValueChanged += new System.Windows.Forms.ScrollEventHandler(this.OnKorotkoffValueChanged);
            this.sysBPUpDown.ValueChanged += this.upDownChangeListener;
            this.diaBPUpDown.ValueChanged += this.upDownChangeListener;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
            // Sizes, positions and texts for the controls below come from this form's resources
            // under each control's name.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BPAction));
            this.sysBPLabel = new System.Windows.Forms.Label();
            this.diaBPLabel = new System.Windows.Forms.Label();
            this.sysBPUpDown = new System.Windows.Forms.NumericUpDown();
            this.diaBPUpDown = new System.Windows.Forms.NumericUpDown();
            this.korotkoffLabel = new System.Windows.Forms.Label();
            this.ausGroup = new System.Windows.Forms.GroupBox();
            this.gapButton = new System.Windows.Forms.RadioButton();
            this.noGapButton = new System.Windows.Forms.RadioButton();
            this.noChangeButton = new System.Windows.Forms.RadioButton();
            this.korotkoffValueLabel = new System.Windows.Forms.Label();
            this.flatLineControl = new SimMan.skagerak_common_scenario_files.FlatlineControl();
            this.korotkoffTrackBar = new ZalrevelWidgets.SAPSslider();
            this.flatlineGroupBox = new System.Windows.Forms.GroupBox();
            // Layout of the inherited panels and this form is suspended while controls are added,
            // then resumed at the end of this method.
            this.contentPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.performWhenPanel.SuspendLayout();
            this.grpPerformWhen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).BeginInit();
            this.OKCancelPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sysBPUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diaBPUpDown)).BeginInit();
            this.ausGroup.SuspendLayout();
            this.flatlineGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.flatlineGroupBox);
            this.contentPanel.Controls.Add(this.korotkoffTrackBar);
            this.contentPanel.Controls.Add(this.korotkoffValueLabel);
            this.contentPanel.Controls.Add(this.ausGroup);
            this.contentPanel.Controls.Add(this.korotkoffLabel);
            this.contentPanel.Controls.Add(this.diaBPUpDown);
            this.contentPanel.Controls.Add(this.sysBPUpDown);
            this.contentPanel.Controls.Add(this.diaBPLabel);
            this.contentPanel.Controls.Add(this.sysBPLabel);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // performWhenPanel
            // 
            resources.ApplyResources(this.performWhenPanel, "performWhenPanel");
            // 
            // grpPerformWhen
            // 
            resources.ApplyResources(this.grpPerformWhen, "grpPerformWhen");
            // 
            // occursButton
            // 
            resources.ApplyResources(this.occursButton, "occursButton");
            // 
            // notOccursButton
            // 
            resources.ApplyResources(this.notOccursButton, "notOccursButton");
            // 
            // neverOccursButton
            // 
            resources.ApplyResources(this.neverOccursButton, "neverOccursButton");
            // 
            // secondUpDown
            // 
            resources.ApplyResources(this.secondUpDown, "secondUpDown");
            // 
            // minuteUpDown
            // 
            resources.ApplyResources(this.minuteUpDown, "minuteUpDown");
            // 
            // secondLabel
            // 
            resources.ApplyResources(this.secondLabel, "secondLabel");
            // 
            // minuteLabel
            // 
            resources.ApplyResources(this.minuteLabel, "minuteLabel");
            // 
            // testButton
            // 
            resources.ApplyResources(this.testButton, "testButton");
            // 
            // OKCancelPanel
            // 
            resources.ApplyResources(this.OKCancelPanel, "OKCancelPanel");
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            // 
            // theCancelButton
            // 
            resources.ApplyResources(this.theCancelButton, "theCancelButton");
            // 
            // sysBPLabel
            // 
            resources.ApplyResources(this.sysBPLabel, "sysBPLabel");
            this.sysBPLabel.Name = "sysBPLabel";
            // 
            // diaBPLabel
            // 
            resources.ApplyResources(this.diaBPLabel, "diaBPLabel");
            this.diaBPLabel.Name = "diaBPLabel";
            // 
            // sysBPUpDown
            // 
            this.sysBPUpDown.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // Both up-downs step by 2 and allow 0 to 300, with 0 being the NumericUpDown default
            // minimum.
            resources.ApplyResources(this.sysBPUpDown, "sysBPUpDown");
            this.sysBPUpDown.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.sysBPUpDown.Name = "sysBPUpDown";
            // Designer defaults are 120 systolic and 80 diastolic; SetDefaultValues may replace
            // them depending on mode.
            this.sysBPUpDown.Value = new decimal(new int[] {
            120,
            0,
            0,
            0});
            // 
            // diaBPUpDown
            // 
            this.diaBPUpDown.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            resources.ApplyResources(this.diaBPUpDown, "diaBPUpDown");
            this.diaBPUpDown.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.diaBPUpDown.Name = "diaBPUpDown";
            this.diaBPUpDown.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // korotkoffLabel
            // 
            resources.ApplyResources(this.korotkoffLabel, "korotkoffLabel");
            this.korotkoffLabel.Name = "korotkoffLabel";
            // 
            // ausGroup
            // 
            this.ausGroup.Controls.Add(this.gapButton);
            this.ausGroup.Controls.Add(this.noGapButton);
            this.ausGroup.Controls.Add(this.noChangeButton);
            resources.ApplyResources(this.ausGroup, "ausGroup");
            this.ausGroup.Name = "ausGroup";
            this.ausGroup.TabStop = false;
            // 
            // gapButton
            // 
            resources.ApplyResources(this.gapButton, "gapButton");
            this.gapButton.Name = "gapButton";
            // 
            // noGapButton
            // 
            resources.ApplyResources(this.noGapButton, "noGapButton");
            this.noGapButton.Name = "noGapButton";
            // 
            // noChangeButton
            // 
            this.noChangeButton.Checked = true;
            // "No change" is the preselected gap option, so a new action writes no gap setting
            // until another button is chosen.
            resources.ApplyResources(this.noChangeButton, "noChangeButton");
            this.noChangeButton.Name = "noChangeButton";
            this.noChangeButton.TabStop = true;
            // 
            // korotkoffValueLabel
            // 
            resources.ApplyResources(this.korotkoffValueLabel, "korotkoffValueLabel");
            this.korotkoffValueLabel.Name = "korotkoffValueLabel";
            // 
            // flatLineControl
            // 
            resources.ApplyResources(this.flatLineControl, "flatLineControl");
            this.flatLineControl.Name = "flatLineControl";
            // 
            // korotkoffTrackBar
            // 
            this.korotkoffTrackBar.BackColor = System.Drawing.Color.Transparent;
            this.korotkoffTrackBar.BarPenColor = System.Drawing.Color.Black;
            this.korotkoffTrackBar.DisplayIncreaseDecrease = false;
            this.korotkoffTrackBar.DisplayPlusMinusLabels = true;
            this.korotkoffTrackBar.DisplayReversedThumb = false;
            this.korotkoffTrackBar.LargeChange = ((uint)(1u));
            resources.ApplyResources(this.korotkoffTrackBar, "korotkoffTrackBar");
            // The slider starts at its maximum of 9, and the label decides whether that value
            // counts as set.
            this.korotkoffTrackBar.Maximum = 9;
            this.korotkoffTrackBar.MouseEffects = false;
            this.korotkoffTrackBar.Name = "korotkoffTrackBar";
            this.korotkoffTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.korotkoffTrackBar.SliderBarExtension = 0;
            this.korotkoffTrackBar.SmallChange = ((uint)(1u));
            this.korotkoffTrackBar.ThumbPenColor = System.Drawing.Color.Black;
            this.korotkoffTrackBar.ThumbSize = 10;
            this.korotkoffTrackBar.Value = 9;
            // 
            // flatlineGroupBox
            // 
            this.flatlineGroupBox.Controls.Add(this.flatLineControl);
            resources.ApplyResources(this.flatlineGroupBox, "flatlineGroupBox");
            this.flatlineGroupBox.Name = "flatlineGroupBox";
            this.flatlineGroupBox.TabStop = false;
            // 
            // BPAction
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "BPAction";
            this.contentPanel.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.performWhenPanel.ResumeLayout(false);
            this.grpPerformWhen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).EndInit();
            this.OKCancelPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sysBPUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diaBPUpDown)).EndInit();
            this.ausGroup.ResumeLayout(false);
            this.flatlineGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Writing the new value into the label also clears the "---" marker, so after any slider
        /// move the volume is included in every output.
        /// </summary>
        protected void OnKorotkoffValueChanged( object sender, ScrollEventArgs args )
        {
            korotkoffValueLabel.Text = "" + args.NewValue;
        }

        /// <summary>
        /// event handling method of up-down controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnUpDownChanged(object sender, EventArgs e)
        {
            // Each branch checks its own rule: systolic must be greater than or equal to diastolic
            // + 10 unless diastolic is 0. A correction sets Value again, which raises ValueChanged
            // and re-enters this method until the rule holds.
            if (sender == this.sysBPUpDown)
            {
                int sysValue = (int) this.sysBPUpDown.Value;

                // Example: dia 80 and the user sets sys to 86. 80 > 76, so sys goes to 88, then 80
                // > 78 gives 90, and 80 > 80 is false, so it stops at 90.
                if (this.diaBPUpDown.Value > sysValue - 10 && this.diaBPUpDown.Value != 0)
                {
                    // The systolic value is pushed upward by the increment (2) rather than the
                    // diastolic one being lowered.
                    this.sysBPUpDown.Value += this.sysBPUpDown.Increment;
                }
            }
            else if (sender == this.diaBPUpDown)
            {
                int diaValue = (int) this.diaBPUpDown.Value;

                // Example: sys 120 and the user raises dia to 112. 120 < 122, so dia drops to 110,
                // and 120 < 120 is false, so it stops. When diastolic is 0 no correction is made.
                if (this.sysBPUpDown.Value < diaValue + 10 && this.diaBPUpDown.Value != 0)
                {
                    // The diastolic value is pulled down by the increment (2) until the gap holds.
                    this.diaBPUpDown.Value -= this.diaBPUpDown.Increment;
                }
            }
        }

        public override bool isEventType()
        {
            return false;
        }

        /// <summary>
        /// Reads up to five ";"-separated fields in this order: systolic, diastolic, volume, gap
        /// flag, then flatline ID or, in VitalSim mode, pulse code. Missing trailing fields leave
        /// their controls unchanged, and "-" means keep or unset. For example, "120;80;-;-;-;" sets
        /// 120/80, unsets the volume, selects "no change" for the gap and, outside VitalSim mode,
        /// sets the flatline to NO_CHANGE.
        /// </summary>
        public override void UnPackAttributes(String attributes)
        {
            // Tokens are consumed in order, so the fields are positional and cannot be reordered.
            SimMan.SupportClass.Tokenizer parser = new SimMan.SupportClass.Tokenizer(attributes, ";");
            string token = "";

            if (parser.HasMoreTokens())
            {
                token = parser.NextToken();
                if (!token.Equals("-"))
                {
                    // The listener is removed while a loaded value is set, so the stored pair is
                    // not adjusted by the gap rule; for example, the saved sys 120 is not pushed
                    // up while dia still holds an older, higher value.
                    sysBPUpDown.ValueChanged -= upDownChangeListener;
                    sysBPUpDown.Value = Int32.Parse(token);
                    sysBPUpDown.ValueChanged += upDownChangeListener;
                }
            }

            if (parser.HasMoreTokens())
            {
                token = parser.NextToken();
                if (!token.Equals("-"))
                {
                    diaBPUpDown.ValueChanged -= upDownChangeListener;
                    diaBPUpDown.Value = Int32.Parse(token);
                    diaBPUpDown.ValueChanged += upDownChangeListener;
                }
            }

            if (parser.HasMoreTokens())
            {
                token = parser.NextToken();
                // "-" marks the volume as unset. BPVolume goes back to -1, the label goes back to
                // "---" and the slider is left as it is.
                if (token.Equals("-"))
                {
                    BPVolume = -1;
                    korotkoffValueLabel.Text = "---";
                }
                else
                {
                    // The slider, BPVolume and the label are all set from the same token, so
                    // getAttributes will write this value back.
                    korotkoffTrackBar.Value = Int32.Parse(token);
                    BPVolume = Int32.Parse(token);
                    korotkoffValueLabel.Text = token;
                }
            }

            if (parser.HasMoreTokens())
            {
                token = parser.NextToken();
                // The match is case-sensitive: "G" means gap, "g" means no gap, and anything else,
                // including "-", selects "no change".
                if (token.Equals("G"))
                {
                    gapButton.Checked = true;
                }
                else if (token.Equals("g"))
                {
                    noGapButton.Checked = true;
                }
                else
                {
                    noChangeButton.Checked = true;
                }
            }

            if (parser.HasMoreTokens())
            {
                token = parser.NextToken();
                // The same fifth field means different things by mode: a pulse code in VitalSim
                // mode, otherwise a flatline ID.
                if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.VITALSIM)
                {
                    if (!token.Equals("-"))
                    {
                        // A pulse token that does not parse leaves pulseVS at its previous value.
                        try
                        {
                            pulseVS = Int32.Parse(token);
                        }
                        catch (Exception)
                        {
                            //nothing to do.
                        }
                    }
                }
                else
                {
                    if (token.Equals("-"))
                    {
                        flatLineControl.SetFlatLine(FlatlineControl.FlatLineID.NO_CHANGE);
                    }
                    else
                    {
                        // The number is cast directly to FlatLineID, which is the reverse of the
                        // int cast in getAttributes.
                        flatLineControl.SetFlatLine((FlatlineControl.FlatLineID) Int32.Parse(token));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the string that UnPackAttributes reads, always with five fields, each ending in
        /// ";".
        /// </summary>
        public override string getAttributes()
        {
            string attributes = "";

            // Both values come from whole-number decimals, so they print without a fraction, such
            // as "120;80;".
            attributes = sysBPUpDown.Value.ToString() + ";" + diaBPUpDown.Value.ToString() + ";";

            // The volume is written only when the label shows a value, i.e. after the slider was
            // moved or a volume was loaded.
            if (!korotkoffValueLabel.Text.Equals("---"))
            {
                attributes += korotkoffTrackBar.Value.ToString() + ";";
            }
            else
            {
                attributes += "-;";
            }

            // Written as "g" for no gap, "G" for gap and "-" for no change, matching the parsing
            // in UnPackAttributes.
            if (noGapButton.Checked)
            {
                attributes += "g;";
            }
            else if (gapButton.Checked)
            {
                attributes += "G;";
            }
            else
            {
                attributes += "-;";
            }

            // In VitalSim mode the fifth field carries pulseVS ("-" when it is -1) and the
            // flatline control is ignored.
            if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.VITALSIM)
            {
                attributes += (pulseVS != -1 ? pulseVS.ToString() : "-") + ";";
            }
            else if (flatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.NO_CHANGE)
            {
                attributes += "-;";
            }
            else
            {
                // The FlatLineID is written as its integer value, for example "1;" for an enum
                // value of 1.
                attributes += (Decimal)(int)flatLineControl.GetFlatLine() + ";";
            }

            return attributes;
        }

        /// <summary>
        /// Appends response entries to responseGroup. Systolic and diastolic are always written;
        /// volume, gap, flatline and pulse are written only when set. Each
        /// Unified.getSingleValueResponse call provides the entry that the following Id and
        /// NewValue lines fill.
        /// </summary>
        public override void writeToUnifiedFormat(ResponseGroupType responseGroup)
        {
            SingleValueResponseType singleValueResponse = Unified.getSingleValueResponse(responseGroup);
            singleValueResponse.Id = Unified.toUnifiedResponseId(AllResponsesEnum.FSYSTP);
            singleValueResponse.NewValue = Unified.toUnifiedString((int)sysBPUpDown.Value);
            singleValueResponse = Unified.getSingleValueResponse(responseGroup);
            singleValueResponse.Id = Unified.toUnifiedResponseId(AllResponsesEnum.FDIATP);
            singleValueResponse.NewValue = Unified.toUnifiedString((int)diaBPUpDown.Value);

            // Same "---" check as getAttributes: an unset volume produces no FKRTLO entry.
            if (!korotkoffValueLabel.Text.Equals("---"))
            {
                singleValueResponse = Unified.getSingleValueResponse(responseGroup);
                singleValueResponse.Id = Unified.toUnifiedResponseId(AllResponsesEnum.FKRTLO);
                singleValueResponse.NewValue = Unified.toUnifiedString(korotkoffTrackBar.Value);
            }
        
            // Both gap choices use the FAUSGA id with a boolean; "no change" writes nothing.
            if (noGapButton.Checked)
            {
                singleValueResponse = Unified.getSingleValueResponse(responseGroup);
                singleValueResponse.Id = Unified.toUnifiedResponseId(AllResponsesEnum.FAUSGA);
                singleValueResponse.NewValue = Unified.toUnifiedString(false);
            }
            else if (gapButton.Checked)
            {
                singleValueResponse = Unified.getSingleValueResponse(responseGroup);
                singleValueResponse.Id = Unified.toUnifiedResponseId(AllResponsesEnum.FAUSGA);
                singleValueResponse.NewValue = Unified.toUnifiedString(true);
            }
        
            // FLATLINE maps to true and NORMAL_ECG maps to false under the SFLATLINE id.
            if (flatLineControl.GetFlatLine() != FlatlineControl.FlatLineID.NO_CHANGE)
            {
                singleValueResponse = Unified.getSingleValueResponse(responseGroup);
                singleValueResponse.Id = Unified.toUnifiedResponseId(AllResponsesEnum.SFLATLINE);

                if (flatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.FLATLINE)
                {
                    singleValueResponse.NewValue = Unified.toUnifiedString(true);
                }
                else if (flatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.NORMAL_ECG)
                {
                    singleValueResponse.NewValue = Unified.toUnifiedString(false);
                }
            }

            // pulseVS is only set by UnPackAttributes in VitalSim mode, so outside that path it
            // stays -1 and no pulse entry is written.
            if (pulseVS != -1)
            {
                String convertedPulseString = "";
                // The codes are checked one by one: 0 is NPL, 1 is WPL and 2 is NOR, and any other
                // value leaves the string empty.
                if (pulseVS == 0)
                {//no pulse
                    convertedPulseString = Unified.toUnifiedString(PulseEnum.NPL);
                }
                if (pulseVS == 1)
                {//weak
                    convertedPulseString = Unified.toUnifiedString(PulseEnum.WPL);
                }
                if (pulseVS == 2)
                {//normal
                    convertedPulseString = Unified.toUnifiedString(PulseEnum.NOR);
                }

                singleValueResponse = Unified.getSingleValueResponse(responseGroup);
                // The response id depends on the Unified VitalSim mode: MALE, ALSSIM and
                // SIMJUNIOR_ALSSIM use PULSE_QUALITY_VS, and every other mode uses PULSE_QUALITY.
                if (Unified.vitalSimMode == Unified.VitalSimMode.MALE ||
                    Unified.vitalSimMode == Unified.VitalSimMode.ALSSIM ||
                    Unified.vitalSimMode == Unified.VitalSimMode.SIMJUNIOR_ALSSIM)
                {
                    singleValueResponse.Id = Unified.toUnifiedResponseId(AllResponsesEnum.PULSE_QUALITY_VS);
                }
                else
                {
                    singleValueResponse.Id = Unified.toUnifiedResponseId(AllResponsesEnum.PULSE_QUALITY);
                }
                singleValueResponse.NewValue = convertedPulseString;
            }
        }

        /// <summary>
        /// Builds the command script for this action, with commands separated by "; ". Example
        /// outside SimBaby mode with 120/80, volume 5 and gap unchanged: "SendBloodPressureControl
        /// $RUNNING 120 80; SendSetSoundVolume 20 5; ".
        /// </summary>
        public override String getAssociatedCode()
        {
            string associatedStringToReturn = "";

            // SimBaby mode sends systolic and diastolic as two separate SendGuiTrendParameter
            // commands instead of one blood pressure command.
            if (RuntimeModeController.IsSimBabyMode())
            {
                associatedStringToReturn = "SendGuiTrendParameter $BPSYS " + sysBPUpDown.Value + " $OFF $OFF; ";
                associatedStringToReturn += "SendGuiTrendParameter $BPDIA " + diaBPUpDown.Value + " $OFF $OFF; ";
            }
            else
            {
                associatedStringToReturn = "SendBloodPressureControl $RUNNING " + sysBPUpDown.Value + " " + diaBPUpDown.Value + "; ";
            }

            if (!korotkoffValueLabel.Text.Equals("---"))
            {
                // Emitted only when the volume is set; the slider value is the second argument
                // after the fixed 20.
                associatedStringToReturn += "SendSetSoundVolume " + 20 + " " + korotkoffTrackBar.Value + "; ";
            }

            // A gap command is added only for an explicit gap choice, with $ON for gap and $OFF
            // for no gap.
            if (!noChangeButton.Checked)
            {
                associatedStringToReturn += "; SendAuscultationGapControl " +
                    (gapButton.Checked ? "$ON" : "$OFF");
            }

            return associatedStringToReturn;
        }

        /// <summary>
        /// Builds the display text from translated strings, for example "&lt;BP text&gt; 120/80
        /// &lt;volume text&gt; = 5 &lt;gap text&gt;". Volume, gap and flatline parts are added only
        /// when set.
        /// </summary>
        public override String getIdentification()
        {
            String strID = Params.resTranslate("BloodPressureActionText") + " " + sysBPUpDown.Value +
                "/" + diaBPUpDown.Value;

            if (!korotkoffValueLabel.Text.Equals("---"))
            {
                strID += "  " + Params.resTranslate("VolumeActionText") + " = " +
                    korotkoffTrackBar.Value;
            }

            if (gapButton.Checked)
            {
                strID += " " + Params.resTranslate("GapText");
            }
            else if (noGapButton.Checked)
            {
                strID += " " + Params.resTranslate("NogapText");
            }

            if (flatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.FLATLINE)
            {
                strID += " " + Params.resTranslate("FlatlineTxt");
            }
            else if (flatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.NORMAL_ECG)
            {
                strID += " " + Params.resTranslate("NoflatlineTxt");
            }

            return strID;
        }

        /// <summary>
        /// Restores the controls from the snapshot taken by setAttributes. The restore goes through
        /// UnPackAttributes, so listener detaching and the mode-dependent fifth field apply here as
        /// well.
        /// </summary>
        protected override void onCancel()
        {
            UnPackAttributes( theCancelAttributes );
        }

        public override void onExit()
        {
            base.onExit();
        }

        /// <summary>
        /// Takes the snapshot that onCancel rolls back to; it has to run before editing for Cancel
        /// to undo those edits.
        /// </summary>
        public override void setAttributes()
        {
            theCancelAttributes = getAttributes();
        }

        private void TranslateGUIstrings()
        {
            this.Text = Params.resTranslate("titleBPText");
            this.sysBPLabel.Text = Params.resTranslate("systolicLabelText");
            this.diaBPLabel.Text = Params.resTranslate("diastolicLabelText");
            this.korotkoffLabel.Text = Params.resTranslate("korotkoffVolumeText");
            this.ausGroup.Text = Params.resTranslate("auscultationgapText");

            this.noChangeButton.Text = Params.resTranslate("NochangeTxt");
            this.noGapButton.Text = Params.resTranslate("NogapText");
            this.gapButton.Text = Params.resTranslate("GapText");
            this.OKButton.Text = Params.resTranslate("labelOkText");
            this.theCancelButton.Text = Params.resTranslate("labelCancelText");
            this.flatlineGroupBox.Text = Params.resTranslate("FlatlineonpatientmonitorTxt");
        }

        /// <summary>
        /// SimMan mode uses 120/80 and other modes use 94/66; the flatline is NO_CHANGE in both.
        /// The gap handler is live here: sys 94 with dia still 80 passes (80 &gt; 84 is false), and
        /// then dia 66 passes (94 &lt; 76 is false), so neither value is adjusted.
        /// </summary>
        private void SetDefaultValues()
        {
            if (RuntimeModeController.IsSimManMode())
            {
                sysBPUpDown.Value = new decimal(120);
                diaBPUpDown.Value = new decimal(80);
                flatLineControl.SetFlatLine(FlatlineControl.FlatLineID.NO_CHANGE);
            }
            else
            {
                sysBPUpDown.Value = new decimal(94);
                diaBPUpDown.Value = new decimal(66);
                flatLineControl.SetFlatLine(FlatlineControl.FlatLineID.NO_CHANGE);
            }
        }
    }
}
