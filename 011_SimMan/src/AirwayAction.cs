/*
 * Edits one airway step of a scenario through multi-state popup controls and turns those settings
 * into three outputs: a semicolon-separated attribute string (getAttributes, read back by
 * UnPackAttributes), a command script of SendAirwayControl lines (getAssociatedCode) and a
 * translated, §-separated summary (getIdentification). Each of these four entry points branches on
 * RuntimeModeController.IsSimManMode(), and the two modes give the same State numbers different
 * meanings; for example, Tounge state 0 emits $MAX in SimMan mode and $MIN otherwise. The private
 * converters at the end map popup states to stored numbers and back. setAttributes snapshots the
 * current string so that onCancel can restore it by unpacking. Button handlers apply preset
 * combinations of states.
 */
namespace SimMan
{
    using Zalrevel.ScenarioFileLib;
    using OpenSaveLibrary;
    using System;
    using System.Windows.Forms;

    public partial class AirwayAction : ScenarioElement
    {
        /// <summary>
        /// Index numbers exposed as mutable public static fields rather than const, so other code
        /// may reassign them; the sequence runs from 10 to 19 but has no entry for 14 or 18.
        /// </summary>
        public static int STOMACHRISE_INDEX = 10;
        public static int RETRACTION_INDEX = 11;
        public static int CHESTRISE_LEFT_INDEX = 12;
        public static int CHESTRISE_RIGHT_INDEX = 13;
        public static int TORSOMOTION_LEFT_INDEX = 15;
        public static int TORSOMOTION_RIGHT_INDEX = 16;
        public static int SEESAWBREATHING_INDEX = 17;
        public static int IRREGULARBREATHING_INDEX = 19;

        /// <summary>
        /// Sets the controls back to the pattern that the matching identification method recognises
        /// as a full reset, so after this click getIdentification can report the reset-all text
        /// instead of a list of changes.
        /// </summary>
        private void OnResetClicked(object sender, EventArgs e)
        {
            // In SimMan mode the popups are reached through the Obstructions list; state 1 is Off
            // for the on/off controls and $MIN (shown as Normal) for Tounge and the lungs.
            if (RuntimeModeController.IsSimManMode())
            {
                foreach (ButtonMultiStatePopup popup in this.Obstructions)
                {
                    popup.State = 1;
                }
                // Stomach is set after the loop so it ends at 0 even if it is also in
                // Obstructions; the SimMan attribute string writes Stomach as its eighth field,
                // and getSimManIdentification expects position 7 to be 0 and every other position
                // to be 1 for a reset.
                this.Stomach.State = 0;
            }
            else
            {
                // These nine states are the exact values getSimBabyIdentification checks for its
                // reset-all text; RLungCompliance is also set to 1, but that check does not look
                // at it. Here 0 on Tounge and the lungs means Min/Normal, unlike in SimMan mode.
                this.Tounge.State = 0;
                this.LLung.State = 0;
                this.RLung.State = 0;
                this.Pharyngeal.State = 1;
                this.Larynges.State = 1;
                this.LPNeumo.State = 1;
                this.Stomach.State = 0;
                this.cyanose.State = 0;
                this.LLungCompliance.State = 1;
                this.RLungCompliance.State = 1;
            }
        }

        /// <summary>
        /// Preset for this button. In SimMan mode, 0 on Tounge gives $MAX and 0 on Pharyngeal and
        /// CRM gives $ON, while 1 on both lungs gives $MIN, so only the upper airway is set to
        /// block; controls not named here keep their current states.
        /// </summary>
        private void OnVentNotIntubClicked(object sender, EventArgs e)
        {
            if (RuntimeModeController.IsSimManMode())
            {
                this.Tounge.State = 0;
                this.Pharyngeal.State = 0;
                this.CRM.State = 0;
                this.LLung.State = 1;
                this.RLung.State = 1;
            }
            else
            {
                // Otherwise, the three-level Tounge goes to 2 ($MAX), Larynges to 1 ($OFF) and
                // both lungs to 0 ($MIN), with Pharyngeal at 0 ($ON).
                this.Tounge.State = 2;
                this.Larynges.State = 1;
                this.LLung.State = 0;
                this.RLung.State = 0;
                this.Pharyngeal.State = 0;
            }
        }

        /// <summary>
        /// Same as OnVentNotIntubClicked except for the lungs: in SimMan mode both go to 0, which
        /// emits $MAX and is summarised as complete resistance.
        /// </summary>
        private void OnNotVentNotIntubClicked(object sender, EventArgs e)
        {
            if (RuntimeModeController.IsSimManMode())
            {
                this.Tounge.State = 0;
                this.Pharyngeal.State = 0;
                this.CRM.State = 0;
                this.LLung.State = 0;
                this.RLung.State = 0;
            }
            else
            {
                // Otherwise, Larynges goes to 0 ($ON) and both lungs to 2 ($MAX, summarised as
                // complete), alongside Tounge at $MAX and Pharyngeal at $ON.
                this.Tounge.State = 2;
                this.Larynges.State = 0;
                this.LLung.State = 2;
                this.RLung.State = 2;
                this.Pharyngeal.State = 0;
            }
        }

        private void contentPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the left and right compliance popups at the same state by copying the state of
        /// whichever one raised the change onto the other. A sender that is neither popup is
        /// ignored.
        /// </summary>
        public void OnComplianceStateChanged(Control sender, int state)
        {
            if (sender == this.RLungCompliance)
            {
                // compliance_3_2_handler is detached from both popups while the other one is
                // assigned, so the StateChanged raised by that assignment does not reach the
                // handler and start a copy back; the disable/enable calls must stay paired,
                // because each enable adds one more subscription.
                this.__disableCompliancePopupEvents();
                this.LLungCompliance.State = state;
                this.__enableCompliancePopupEvents();
            }
            else if (sender == this.LLungCompliance)
            {
                this.__disableCompliancePopupEvents();
                this.RLungCompliance.State = state;
                this.__enableCompliancePopupEvents();
            }
        }

        /// <summary>
        /// When the lock box becomes checked, copies the right lung's compliance and resistance
        /// track-bar values onto the left ones and invalidates the left bars so they repaint with
        /// the copied values. Unchecking changes nothing.
        /// </summary>
        private void OnLockCheckChanged(object sender, EventArgs e)
        {
            if (this.resLockButton.Checked)
            {
                this.llungCompTrackBar.CurrentValue = this.rlungCompTrackBar.CurrentValue;
                this.llungResTrackBar.CurrentValue = this.rlungResTrackBar.CurrentValue;
                this.llungCompTrackBar.Invalidate();
                this.llungResTrackBar.Invalidate();
            }
        }

        private void __disableCompliancePopupEvents()
        {
            this.LLungCompliance.StateChanged -= this.compliance_3_2_handler;
            this.RLungCompliance.StateChanged -= this.compliance_3_2_handler;
        }

        /// <summary>
        /// Re-adds the handler to both popups; call it only after __disableCompliancePopupEvents,
        /// or each popup ends up with the handler attached twice and it runs twice per change.
        /// </summary>
        private void __enableCompliancePopupEvents()
        {
            this.LLungCompliance.StateChanged += this.compliance_3_2_handler;
            this.RLungCompliance.StateChanged += this.compliance_3_2_handler;
        }

        /// <summary>
        /// Reads the non-SimMan string written by getSimBabyAttributes, one ';' token per field in
        /// a fixed order: placeholder, Tounge, Pharyngeal, Larynges, placeholder, RLung, LLung,
        /// Stomach, placeholder, LPNeumo, minutes, seconds, four numbers that are parsed but not
        /// kept, cyanose, tongue block and LLungCompliance. Each field is guarded by HasMoreTokens,
        /// so a short string sets only its leading fields; the lock box and both lungs are still
        /// assigned at the end.
        /// </summary>
        private void unPackSimBabyAttributes(string attributes)
        {
            SupportClass.Tokenizer tokenizer = new SupportClass.Tokenizer(attributes, ";");
            try
            {
                int num;
                // Lung values default to 3, the no-change state of NumericToMinMedMax, so a string
                // that stops before the lung fields still assigns both lung popups, but to 3.
                int num2 = 3;
                int num3 = 3;
                // The first token is the -1 placeholder written by getSimBabyAttributes; it is
                // read only to advance the tokenizer.
                if (tokenizer.HasMoreTokens())
                {
                    tokenizer.NextToken();
                }
                if (tokenizer.HasMoreTokens())
                {
                    // Tounge is stored as 0, 50, MAX_NUMERIC or -1; NumericToMinMedMax turns 50
                    // into state 1, 100 into 2 and any unexpected number into 3.
                    num = int.Parse(tokenizer.NextToken());
                    this.Tounge.State = this.NumericToMinMedMax(num);
                }
                if (tokenizer.HasMoreTokens())
                {
                    num = int.Parse(tokenizer.NextToken());
                    this.Pharyngeal.State = this.NumericToOnOff(num);
                }
                if (tokenizer.HasMoreTokens())
                {
                    num = int.Parse(tokenizer.NextToken());
                    this.Larynges.State = this.NumericToOnOff(num);
                }
                if (tokenizer.HasMoreTokens())
                {
                    tokenizer.NextToken();
                }
                if (tokenizer.HasMoreTokens())
                {
                    // RLung and LLung are only remembered here and are applied after every other
                    // field.
                    num2 = int.Parse(tokenizer.NextToken());
                }
                if (tokenizer.HasMoreTokens())
                {
                    num3 = int.Parse(tokenizer.NextToken());
                }
                if (tokenizer.HasMoreTokens())
                {
                    num = int.Parse(tokenizer.NextToken());
                    // Files whose scenario major version is below 3 store the stomach flag
                    // inverted, so 0 and 1 are swapped before conversion, while -1 and other
                    // values pass through and become state 2. Example: an old file's 0 becomes 1,
                    // which is state 1 (Off).
                    if (RuntimeModeController.CurrentScenarioVersionMajor() < 3)
                    {
                        if (num == 0)
                        {
                            num = 1;
                        }
                        else if (num == 1)
                        {
                            num = 0;
                        }
                    }
                    this.Stomach.State = this.NumericToOnOff(num);
                }
                if (tokenizer.HasMoreTokens())
                {
                    tokenizer.NextToken();
                }
                if (tokenizer.HasMoreTokens())
                {
                    num = int.Parse(tokenizer.NextToken());
                    this.LPNeumo.State = this.NumericToOnOff(num);
                }
                if (tokenizer.HasMoreTokens())
                {
                    num = int.Parse(tokenizer.NextToken());
                    this.minuteUpDown.Value = num;
                }
                if (tokenizer.HasMoreTokens())
                {
                    num = int.Parse(tokenizer.NextToken());
                    this.secondUpDown.Value = num;
                }
                // These four tokens are the lung resistance and compliance numbers that
                // getSimBabyAttributes writes (10/50/100 and 20/50). They are parsed, so a
                // non-number still raises FormatException, but the results are discarded and the
                // popups are driven by the other fields.
                if (tokenizer.HasMoreTokens())
                {
                    int.Parse(tokenizer.NextToken());
                }
                if (tokenizer.HasMoreTokens())
                {
                    int.Parse(tokenizer.NextToken());
                }
                if (tokenizer.HasMoreTokens())
                {
                    int.Parse(tokenizer.NextToken());
                }
                if (tokenizer.HasMoreTokens())
                {
                    int.Parse(tokenizer.NextToken());
                }
                // Cyanose is stored inverted relative to the popup: stored 1 is state 0, stored 0
                // is state 1, and -1 or anything else is state 2 (no change), mirroring
                // getSimBabyAttributes.
                if (tokenizer.HasMoreTokens())
                {
                    num = int.Parse(tokenizer.NextToken());
                    if (num == 1)
                    {
                        this.cyanose.State = 0;
                    }
                    else if (num == 0)
                    {
                        this.cyanose.State = 1;
                    }
                    else
                    {
                        this.cyanose.State = 2;
                    }
                }
                // The tongue block token is compared as text, not parsed: "0" selects automatic,
                // "1" selects no block, and any other token, such as "-1", selects no change.
                if (tokenizer.HasMoreTokens())
                {
                    string str = tokenizer.NextToken();
                    if (str.Equals("0"))
                    {
                        this.automaticTongueBlock.Checked = true;
                    }
                    else if (str.Equals("1"))
                    {
                        this.noBlockTongueBlock.Checked = true;
                    }
                    else
                    {
                        this.noChangeTongueBlock.Checked = true;
                    }
                }
                // Only the left compliance popup is read back; RLungCompliance is not set from the
                // string.
                if (tokenizer.HasMoreTokens())
                {
                    num = int.Parse(tokenizer.NextToken());
                    this.LLungCompliance.State = this.NumericToOnOff(num);
                }
                // Runs only if no token failed; it clears the lock box and then applies the lung
                // states held in num2 and num3, right lung first.
                this.resLockButton.Checked = false;
                this.RLung.State = this.NumericToMinMedMax(num2);
                this.LLung.State = this.NumericToMinMedMax(num3);
            }
            catch (FormatException exception)
            {
                string stackTrace = exception.StackTrace;
                Console.WriteLine("Exception in AirwayAction.UnpackSimBabySpecificAttributes(): " + exception.Message);
            }
            catch (Exception exception2)
            {
                string str3 = exception2.StackTrace;
                Console.WriteLine("Exception in AirwayAction.UnpackSimBabySpecificAttributes(): " + exception2.Message);
            }
        }

        /// <summary>
        /// Reads the SimMan string written by getSimManAttributes: one on/off token for each entry
        /// of Obstructions in list order, then minutes and seconds, then up to four trailing
        /// numbers that are parsed and discarded. The lock box is cleared before any token is read,
        /// so it ends unchecked even when parsing fails.
        /// </summary>
        private void unPackSimManAttributes(string attributes)
        {
            SupportClass.Tokenizer tokenizer = new SupportClass.Tokenizer(attributes, ";");
            this.resLockButton.Checked = false;
            try
            {
                // The i-th token goes to Obstructions[i], so the list order must match the field
                // order getSimManAttributes writes (Trismus through LPNeumo); these tokens and the
                // two time fields are read without a HasMoreTokens check.
                for (int i = 0; i < this.Obstructions.Count; i++)
                {
                    int num = int.Parse(tokenizer.NextToken());
                    int num2 = RuntimeModeController.CurrentScenarioVersionMajor();
                    // Position 7, where the attribute string carries the stomach flag, is stored
                    // inverted in files whose major version is below 3, so 0 and 1 are swapped;
                    // the version is fetched for every token but used only for this slot.
                    if ((i == 7) && (num2 < 3))
                    {
                        if (num == 0)
                        {
                            num = 1;
                        }
                        else if (num == 1)
                        {
                            num = 0;
                        }
                    }
                    ((ButtonMultiStatePopup)this.Obstructions[i]).State = this.NumericToOnOff(num);
                }
                // Minutes and seconds follow directly after the last obstruction token.
                int num3 = int.Parse(tokenizer.NextToken());
                this.minuteUpDown.Value = num3;
                num3 = int.Parse(tokenizer.NextToken());
                this.secondUpDown.Value = num3;
                // The trailing lung resistance and compliance values (10 or 100, and 50) are only
                // parsed; their values are not used.
                if (tokenizer.HasMoreTokens())
                {
                    int.Parse(tokenizer.NextToken());
                }
                if (tokenizer.HasMoreTokens())
                {
                    int.Parse(tokenizer.NextToken());
                }
                if (tokenizer.HasMoreTokens())
                {
                    int.Parse(tokenizer.NextToken());
                }
                if (tokenizer.HasMoreTokens())
                {
                    int.Parse(tokenizer.NextToken());
                }
                this.resLockButton.Checked = false;
            }
            catch (Exception exception)
            {
                // Any exception, such as a FormatException from a non-numeric token, is swallowed
                // here without logging; popups set before the failure keep their new states.
                exception.ToString();
            }
        }

        /// <summary>
        /// Converts null to an empty string so the tokenizer always receives a string, then picks
        /// the parser by mode; the string has to be in the layout of the current mode, because the
        /// two layouts differ.
        /// </summary>
        public override void UnPackAttributes(string attributes)
        {
            if (attributes == null)
            {
                attributes = "";
            }
            if (RuntimeModeController.IsSimManMode())
            {
                this.unPackSimManAttributes(attributes);
            }
            else
            {
                this.unPackSimBabyAttributes(attributes);
            }
        }

        /// <summary>
        /// Builds the SimMan string: ten on/off fields (state 0→0, 1→1, 2→-1) in the order Trismus,
        /// Tounge, Pharyngeal, Larynges, CRM, RLung, LLung, Stomach, RPNeumo, LPNeumo, then
        /// minutes, seconds and a resistance/compliance pair for the left and then the right lung.
        /// Example: every popup at 1 with a 0 min 30 s delay gives
        /// "1;1;1;1;1;1;1;1;1;1;0;30;10;50;10;50".
        /// </summary>
        private string getSimManAttributes()
        {
            string str = "";
            str = str + this.OnOffToNumeric(this.Trismus.State);
            str = str + ";" + this.OnOffToNumeric(this.Tounge.State);
            str = str + ";" + this.OnOffToNumeric(this.Pharyngeal.State);
            str = str + ";" + this.OnOffToNumeric(this.Larynges.State);
            str = str + ";" + this.OnOffToNumeric(this.CRM.State);
            str = str + ";" + this.OnOffToNumeric(this.RLung.State);
            str = str + ";" + this.OnOffToNumeric(this.LLung.State);
            str = str + ";" + this.OnOffToNumeric(this.Stomach.State);
            str = str + ";" + this.OnOffToNumeric(this.RPNeumo.State);
            str = str + ";" + this.OnOffToNumeric(this.LPNeumo.State);
            object obj2 = str;
            str = string.Concat(new object[] { obj2, ";", this.minuteUpDown.Value, ";", this.secondUpDown.Value });
            // Left lung resistance number: state 0 writes 100 and any other state writes 10;
            // unPackSimManAttributes does not read it back.
            if (this.LLung.State == 1)
            {
                str = str + ";10";
            }
            else if (this.LLung.State == 0)
            {
                str = str + ";100";
            }
            else
            {
                str = str + ";10";
            }
            // Compliance is always written as 50 in SimMan mode, for both lungs.
            str = str + ";" + 50;
            if (this.RLung.State == 1)
            {
                str = str + ";10";
            }
            else if (this.RLung.State == 0)
            {
                str = str + ";100";
            }
            else
            {
                str = str + ";10";
            }
            return (str + ";" + 50);
        }

        /// <summary>
        /// Builds the non-SimMan string that unPackSimBabyAttributes reads, keeping -1 placeholders
        /// at positions 0, 4 and 8 so that field positions stay fixed. Example: after
        /// OnResetClicked, with no delay and automatic tongue block checked, the result is
        /// "-1;0;1;1;-1;0;0;0;-1;1;0;0;10;50;10;50;1;0;1".
        /// </summary>
        private string getSimBabyAttributes()
        {
            string str = "";
            str = str + "-1";
            object obj2 = str;
            // Three-level controls are written through MinMedMaxToNumeric (0, 50, MAX_NUMERIC or
            // -1), and on/off controls through OnOffToNumeric (0, 1 or -1).
            str = string.Concat(new object[] { obj2, ";", this.MinMedMaxToNumeric(this.Tounge.State) });
            obj2 = str;
            str = string.Concat(new object[] { obj2, ";", this.OnOffToNumeric(this.Pharyngeal.State) });
            obj2 = str;
            str = string.Concat(new object[] { obj2, ";", this.OnOffToNumeric(this.Larynges.State) });
            str = str + ";-1";
            obj2 = str;
            str = string.Concat(new object[] { obj2, ";", this.MinMedMaxToNumeric(this.RLung.State) });
            obj2 = str;
            str = string.Concat(new object[] { obj2, ";", this.MinMedMaxToNumeric(this.LLung.State) });
            obj2 = str;
            str = string.Concat(new object[] { obj2, ";", this.OnOffToNumeric(this.Stomach.State) });
            str = str + ";-1";
            obj2 = str;
            str = string.Concat(new object[] { obj2, ";", this.OnOffToNumeric(this.LPNeumo.State) });
            obj2 = str;
            str = string.Concat(new object[] { obj2, ";", this.minuteUpDown.Value, ";", this.secondUpDown.Value });
            // Resistance number for the left lung: states 0, 1 and 2 give 10, 50 and 100, and
            // state 3 (no change) falls back to 10.
            if (this.LLung.State == 0)
            {
                str = str + ";10";
            }
            else if (this.LLung.State == 1)
            {
                str = str + ";50";
            }
            else if (this.LLung.State == 2)
            {
                str = str + ";100";
            }
            else
            {
                str = str + ";10";
            }
            // Compliance number: state 0 writes 20 and any other state writes 50.
            if (this.LLungCompliance.State == 0)
            {
                str = str + ";" + 20;
            }
            else
            {
                str = str + ";" + 50;
            }
            if (this.RLung.State == 0)
            {
                str = str + ";10";
            }
            else if (this.RLung.State == 1)
            {
                str = str + ";50";
            }
            else if (this.RLung.State == 2)
            {
                str = str + ";100";
            }
            else
            {
                str = str + ";10";
            }
            if (this.RLungCompliance.State == 0)
            {
                str = str + ";" + 20;
            }
            else
            {
                str = str + ";" + 50;
            }
            // Cyanose is written inverted: state 0 writes 1 and state 1 writes 0, and
            // unPackSimBabyAttributes maps these back the same way; other states write -1.
            if (this.cyanose.State == 0)
            {
                str = str + ";1";
            }
            else if (this.cyanose.State == 1)
            {
                str = str + ";0";
            }
            else
            {
                str = str + ";-1";
            }
            // Tongue block radio choice: automatic writes 0, no block writes 1, and otherwise -1
            // is written.
            if (this.automaticTongueBlock.Checked)
            {
                str = str + ";0";
            }
            else if (this.noBlockTongueBlock.Checked)
            {
                str = str + ";1";
            }
            else
            {
                str = str + ";-1";
            }
            // The left compliance state is written once more as an on/off value;
            // unPackSimBabyAttributes restores compliance from this final token.
            return (str + ";" + this.OnOffToNumeric(this.LLungCompliance.State));
        }

        /// <summary>
        /// Chooses the attribute layout by the current mode; the string round-trips through
        /// UnPackAttributes only while the mode stays the same.
        /// </summary>
        public override string getAttributes()
        {
            if (RuntimeModeController.IsSimManMode())
            {
                return this.getSimManAttributes();
            }
            return this.getSimBabyAttributes();
        }

        public override void writeToUnifiedFormat(ResponseGroupType responseGroup)
        {
        }

		/// <summary>
		/// Builds the SimMan command script. Each of the ten controls in state 0 or 1 appends "; ",
		/// then the shared delay prefix, then "SendAirwayControl &lt;index&gt; &lt;value&gt;", with
		/// a fixed index per control: Trismus 0, Tounge 1, Pharyngeal 2, Larynges 3, CRM 4, RLung
		/// 5, LLung 6, Stomach 7, RPNeumo 8, LPNeumo 9. State 2 appends nothing, so with every
		/// popup at 2 the result is empty; otherwise it starts with "; ".
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="System.Convert.ToSingle(System.Double)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="System.Convert.ToSingle(System.Int32)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="System.Convert.ToSingle(System.Decimal)")]
        private string getSimManAssociatedCode()
        {
            string str2;
            string str = "";
            str2 = "";
            // Delay in milliseconds: the decimal minutes*60+seconds is truncated to int and
            // multiplied by 0x3e8 (1000). Example: 1 min 30 s gives 90 * 1000 = 90000, so every
            // command gets the prefix "after 90000 "; a zero delay leaves the prefix empty.
            int num = ((int) ((this.minuteUpDown.Value * 60M) + this.secondUpDown.Value)) * 0x3e8;
            if (num != 0)
            {
                str2 = "after " + num + " ";
            }
            switch (this.Trismus.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 0 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 0 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            // For Tounge and the two lungs, state 0 sends $MAX and state 1 sends $MIN, unlike the
            // on/off controls, where 0 sends $ON.
            switch (this.Tounge.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 1 + " $MAX";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 1 + " $MIN";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.Pharyngeal.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 2 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 2 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.Larynges.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 3 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 3 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.CRM.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 4 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 4 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.RLung.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 5 + " $MAX";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 5 + " $MIN";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.LLung.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 6 + " $MAX";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 6 + " $MIN";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.Stomach.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 7 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 7 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.RPNeumo.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 8 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 8 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.LPNeumo.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 9 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 9 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            // Example: with only Trismus at 0, every other popup at 2 and no delay, this returns
            // "; SendAirwayControl 0 $ON".
            return str;
        }

        /// <summary>
        /// Builds the non-SimMan command script with the same delay prefix and "; "-joined format
        /// as the SimMan version, but for fewer controls: Tounge 1, Pharyngeal 2, Larynges 3, RLung
        /// 5, LLung 6, Stomach 7 and LPNeumo 9, then cyanose and left compliance under
        /// CYANOSE_INDEX and COMPLIANCE_INDEX. Trismus, CRM, RPNeumo, RLungCompliance and the
        /// tongue-block buttons produce no command.
        /// </summary>
        private string getSimBabyAssociatedCode()
        {
            string str2;
            string str = "";
            str2 = "";
            int num = ((int)((this.minuteUpDown.Value * 60M) + this.secondUpDown.Value)) * 1000;
            if (num != 0)
            {
                str2 = "after " + num + " ";
            }
            // Tounge is three-level here: states 0, 1 and 2 send $MIN, $MED and $MAX; its
            // no-change state 3 has no case and appends nothing.
            switch (this.Tounge.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 1 + " $MIN";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 1 + " $MED";
                    break;

                case 2:
                    str = str + "; " + str2 + "SendAirwayControl " + 1 + " $MAX";
                    break;
            }
            switch (this.Pharyngeal.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 2 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 2 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.Larynges.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 3 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 3 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            // The lungs use the same three levels; state 3 is the no-change value and appends
            // nothing.
            switch (this.RLung.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 5 + " $MIN";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 5 + " $MED";
                    break;

                case 2:
                    str = str + "; " + str2 + "SendAirwayControl " + 5 + " $MAX";
                    break;

                case 3:
                    0.ToString();
                    break;
            }
            switch (this.LLung.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 6 + " $MIN";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 6 + " $MED";
                    break;

                case 2:
                    str = str + "; " + str2 + "SendAirwayControl " + 6 + " $MAX";
                    break;

                case 3:
                    0.ToString();
                    break;
            }
            switch (this.Stomach.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 7 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 7 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            switch (this.LPNeumo.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + 9 + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + 9 + " $OFF";
                    break;

                case 2:
                    0.ToString();
                    break;
            }
            // Cyanose state 0 sends $ON and state 1 sends $OFF; any other state, including 2,
            // appends nothing.
            switch (this.cyanose.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + CYANOSE_INDEX + " $ON";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + CYANOSE_INDEX + " $OFF";
                    break;

                default:
                    0.ToString();
                    break;
            }
            // Only the left compliance popup is read here: state 0 sends $DECREASED, state 1 sends
            // $NORMAL, and other states append nothing.
            switch (this.LLungCompliance.State)
            {
                case 0:
                    str = str + "; " + str2 + "SendAirwayControl " + COMPLIANCE_INDEX + " $DECREASED";
                    break;

                case 1:
                    str = str + "; " + str2 + "SendAirwayControl " + COMPLIANCE_INDEX + " $NORMAL";
                    break;

                default:
                    0.ToString();
                    break;
            }
            return str;
        }

        /// <summary>
        /// Chooses the command script by the current mode.
        /// </summary>
        public override string getAssociatedCode()
        {
            if (RuntimeModeController.IsSimManMode())
            {
                return this.getSimManAssociatedCode();
            }
            return this.getSimBabyAssociatedCode();
        }

        /// <summary>
        /// Builds the SimMan summary: a translated airway title, then "&lt;label&gt;: &lt;value&gt;
        /// §  " for each control not in state 2, then an optional delay. It collapses to the
        /// reset-all text when the popups match the reset pattern, and returns an empty string when
        /// no control is set.
        /// </summary>
        private string getSimManIdentification()
        {
            string str = Params.resTranslate("airwayActionText") + "§  ";
            string str2 = "";
            // State 2 means no change and is left out of the summary.
            if (this.Trismus.State != 2)
            {
                str2 = "";
                switch (this.Trismus.State)
                {
                    case 0:
                        str2 = Params.resTranslate("On");
                        break;

                    case 1:
                        str2 = Params.resTranslate("Off");
                        break;
                }
                str = str + Params.resTranslate("trismusActionText") + ": " + str2 + " §  ";
            }
            // Tounge shows Max. for state 0 and Normal for state 1, matching the $MAX and $MIN
            // commands.
            if (this.Tounge.State != 2)
            {
                str2 = "";
                switch (this.Tounge.State)
                {
                    case 0:
                        str2 = Params.resTranslate("Max") + ".";
                        break;

                    case 1:
                        str2 = Params.resTranslate("NormalText");
                        break;
                }
                str = str + Params.resTranslate("tongueActionText") + ": " + str2 + " §  ";
            }
            if (this.Pharyngeal.State != 2)
            {
                str2 = "";
                switch (this.Pharyngeal.State)
                {
                    case 0:
                        str2 = Params.resTranslate("On");
                        break;

                    case 1:
                        str2 = Params.resTranslate("Off");
                        break;
                }
                str = str + Params.resTranslate("pharyngealActionText") + ": " + str2 + " §  ";
            }
            if (this.CRM.State != 2)
            {
                str2 = "";
                switch (this.CRM.State)
                {
                    case 0:
                        str2 = Params.resTranslate("On");
                        break;

                    case 1:
                        str2 = Params.resTranslate("Off");
                        break;
                }
                str = str + Params.resTranslate("decreasedCRMActionText") + ": " + str2 + " §  ";
            }
            if (this.Larynges.State != 2)
            {
                str2 = "";
                switch (this.Larynges.State)
                {
                    case 0:
                        str2 = Params.resTranslate("On");
                        break;

                    case 1:
                        str2 = Params.resTranslate("Off");
                        break;
                }
                str = str + Params.resTranslate("laryngoActionText") + ": " + str2 + " §  ";
            }
            if (this.LPNeumo.State != 2)
            {
                str2 = "";
                switch (this.LPNeumo.State)
                {
                    case 0:
                        str2 = Params.resTranslate("pneumothoraxText");
                        break;

                    case 1:
                        str2 = Params.resTranslate("NormalText");
                        break;
                }
                str = str + Params.resTranslate("leftPneumoActionText") + ": " + str2 + " §  ";
            }
            if (this.RPNeumo.State != 2)
            {
                str2 = "";
                switch (this.RPNeumo.State)
                {
                    case 0:
                        str2 = Params.resTranslate("pneumothoraxText");
                        break;

                    case 1:
                        str2 = Params.resTranslate("NormalText");
                        break;
                }
                str = str + Params.resTranslate("rightPneumoActionText") + ": " + str2 + " §  ";
            }
            if (this.LLung.State != 2)
            {
                str2 = "";
                switch (this.LLung.State)
                {
                    case 0:
                        str2 = Params.resTranslate("completeText");
                        break;

                    case 1:
                        str2 = Params.resTranslate("NormalText");
                        break;
                }
                str = str + Params.resTranslate("lLungResistanceActionText") + ": " + str2 + " §  ";
            }
            if (this.RLung.State != 2)
            {
                str2 = "";
                switch (this.RLung.State)
                {
                    case 0:
                        str2 = Params.resTranslate("completeText");
                        break;

                    case 1:
                        str2 = Params.resTranslate("NormalText");
                        break;
                }
                str = str + Params.resTranslate("rLungResistanceActionText") + ": " + str2 + " §  ";
            }
            if (this.Stomach.State != 2)
            {
                str2 = "";
                switch (this.Stomach.State)
                {
                    case 0:
                        str2 = Params.resTranslate("Enabled");
                        break;

                    case 1:
                        str2 = Params.resTranslate("Disabled");
                        break;
                }
                str = str + Params.resTranslate("stomachActionText") + ": " + str2 + " §  ";
            }
            // Reset-all test: position 7 of Obstructions must be 0 and every other position must
            // be 1, the pattern OnResetClicked sets; an empty Obstructions list also counts as a
            // reset, because the flag starts true.
            bool flag = true;
            for (int i = 0; i < this.Obstructions.Count; i++)
            {
                if ((i == 7) && (((ButtonMultiStatePopup)this.Obstructions[i]).State != 0))
                {
                    flag = false;
                }
                else if ((i != 7) && (((ButtonMultiStatePopup)this.Obstructions[i]).State != 1))
                {
                    flag = false;
                }
            }
            // On a match, the entries built above are discarded and replaced by the reset-all
            // text.
            if (flag)
            {
                str = Params.resTranslate("airwayActionText") + "§ " + Params.resTranslate("resetAllActionText") + " § ";
            }
            // If nothing was appended, the string is still just the title with its "§  "
            // separator, and the method returns an empty summary without showing the delay.
            if (str.EndsWith(Params.resTranslate("airwayActionText") +  "§  "))
            {
                str = "";
                return str;
            }
            // Removes the last three characters: either the "§  " after the final entry, which
            // leaves that entry's leading space, or the trailing " § " of the reset-all text.
            str = str.Substring(0, str.Length - 3);
            // The delay is appended only when minutes or seconds are non-zero.
            if ((this.minuteUpDown.Value != 0M) || (this.secondUpDown.Value != 0M))
            {
                str = str + "§  " + Params.resTranslate("delayActionText") + ": ";
                // Values below 10 get a leading zero. Example: 1 min 5 s becomes "01 <minutes> 05
                // <seconds>", with both unit words translated.
                if (this.minuteUpDown.Value < 10M)
                {
                    str = str + "0";
                }
                str = str + this.minuteUpDown.Value.ToString() + " " + Params.resTranslate("minuteText") + " ";
                if (this.secondUpDown.Value < 10M)
                {
                    str = str + "0";
                }
                str = str + this.secondUpDown.Value.ToString() + " " + Params.resTranslate("secText");
            }
            return str;
        }

        /// <summary>
        /// Builds the non-SimMan summary in the same way as getSimManIdentification, covering
        /// cyanose, Tounge, Pharyngeal, Larynges, LPNeumo, both lungs, left compliance, Stomach and
        /// the tongue block. On/off popups are skipped in state 2, while the three-level Tounge and
        /// lungs are skipped in state 3.
        /// </summary>
        private string getSimBabyIdentification()
        {
            string str = Params.resTranslate("airwayActionText") + "§  ";
            string str2 = "";
            if (this.cyanose.State != 2)
            {
                str2 = "";
                switch (this.cyanose.State)
                {
                    case 0:
                        str2 = Params.resTranslate("Enabled");
                        break;

                    case 1:
                        str2 = Params.resTranslate("Disabled");
                        break;
                }
                str = str + Params.resTranslate("cyanoseActionText") + ": " + str2 + " §  ";
            }
            // Tounge states 0, 1 and 2 read as the NormalText, ShortMediumText and Max texts, the
            // last two followed by a period; state 3 is left out.
            if (this.Tounge.State != 3)
            {
                switch (this.Tounge.State)
                {
                    case 0:
                        str2 = Params.resTranslate("NormalText");
                        break;

                    case 1:
                        str2 = Params.resTranslate("ShortMediumText") + ".";
                        break;

                    case 2:
                        str2 = Params.resTranslate("Max") + ".";
                        break;
                }
                str = str + Params.resTranslate("tongueActionText") + ": " + str2 + " §  ";
            }
            if (this.Pharyngeal.State != 2)
            {
                str2 = "";
                switch (this.Pharyngeal.State)
                {
                    case 0:
                        str2 = Params.resTranslate("On");
                        break;

                    case 1:
                        str2 = Params.resTranslate("Off");
                        break;
                }
                str = str + Params.resTranslate("pharyngealActionText") + ": " + str2 + " §  ";
            }
            if (this.Larynges.State != 2)
            {
                str2 = "";
                switch (this.Larynges.State)
                {
                    case 0:
                        str2 = Params.resTranslate("On");
                        break;

                    case 1:
                        str2 = Params.resTranslate("Off");
                        break;
                }
                str = str + Params.resTranslate("laryngoActionText") + ": " + str2 + " §  ";
            }
            if (this.LPNeumo.State != 2)
            {
                str2 = "";
                switch (this.LPNeumo.State)
                {
                    case 0:
                        str2 = Params.resTranslate("pneumothoraxText");
                        break;

                    case 1:
                        str2 = Params.resTranslate("NormalText");
                        break;
                }
                str = str + Params.resTranslate("leftPneumoActionText") + ": " + str2 + " §  ";
            }
            // Lung resistance states 0, 1 and 2 read as the NormalText, increasedText and
            // completeText strings; state 3 is left out.
            if (this.LLung.State != 3)
            {
                switch (this.LLung.State)
                {
                    case 0:
                        str2 = Params.resTranslate("NormalText");
                        break;

                    case 1:
                        str2 = Params.resTranslate("increasedText");
                        break;

                    case 2:
                        str2 = Params.resTranslate("completeText");
                        break;
                }
                str = str + Params.resTranslate("lLungResistanceActionText") + ": " + str2 + " §  ";
            }
            if (this.RLung.State != 3)
            {
                switch (this.RLung.State)
                {
                    case 0:
                        str2 = Params.resTranslate("NormalText");
                        break;

                    case 1:
                        str2 = Params.resTranslate("increasedText");
                        break;

                    case 2:
                        str2 = Params.resTranslate("completeText");
                        break;
                }
                str = str + Params.resTranslate("rLungResistanceActionText") + ": " + str2 + " §  ";
            }
            if (this.LLungCompliance.State != 2)
            {
                str2 = "";
                switch (this.LLungCompliance.State)
                {
                    case 0:
                        str2 = Params.resTranslate("Decreased");
                        break;

                    case 1:
                        str2 = Params.resTranslate("NormalText");
                        break;
                }
                str = str + Params.resTranslate("lungComplianceText") + ": " + str2 + " §  ";
            }
            if (this.Stomach.State != 2)
            {
                str2 = "";
                switch (this.Stomach.State)
                {
                    case 0:
                        str2 = Params.resTranslate("Enabled");
                        break;

                    case 1:
                        str2 = Params.resTranslate("Disabled");
                        break;
                }
                str = str + Params.resTranslate("stomachActionText") + ": " + str2 + " §  ";
            }
            // The tongue block line appears unless the no-change radio button is checked;
            // automatic and no block each get their own text.
            if (!this.noChangeTongueBlock.Checked)
            {
                str2 = "";
                if (this.automaticTongueBlock.Checked)
                {
                    str2 = Params.resTranslate("Automatic");
                }
                else if (this.noBlockTongueBlock.Checked)
                {
                    str2 = Params.resTranslate("No block");
                }
                str = str + Params.resTranslate("UpperAirwayObstructionText") + ": " + str2 + " §  ";
            }
            // Reset-all test: each state checked must equal what OnResetClicked sets in this mode
            // (left compliance 1, cyanose 0, Stomach, Tounge and both lungs 0, and Larynges,
            // Pharyngeal and LPNeumo 1). RLungCompliance and the tongue block are not part of the
            // test.
            bool flag = true;
            if (this.LLungCompliance.State != 1)
            {
                flag = false;
            }
            if (this.cyanose.State != 0)
            {
                flag = false;
            }
            if (this.Stomach.State != 0)
            {
                flag = false;
            }
            if (this.Tounge.State != 0)
            {
                flag = false;
            }
            if (this.LLung.State != 0)
            {
                flag = false;
            }
            if (this.RLung.State != 0)
            {
                flag = false;
            }
            if (this.Larynges.State != 1)
            {
                flag = false;
            }
            if (this.Pharyngeal.State != 1)
            {
                flag = false;
            }
            if (this.LPNeumo.State != 1)
            {
                flag = false;
            }
            if (flag)
            {
                str = Params.resTranslate("airwayActionText") + "§ " + Params.resTranslate("resetAllActionText") + " § ";
            }
            // Same empty-summary rule and three-character trim as in the SimMan summary.
            if (str.EndsWith(Params.resTranslate("airwayActionText") + "§  "))
            {
                str = "";
                return str;
            }
            str = str.Substring(0, str.Length - 3);
            if ((this.minuteUpDown.Value != 0M) || (this.secondUpDown.Value != 0M))
            {
                str = str + "§  " + Params.resTranslate("delayActionText") + ": ";
                if (this.minuteUpDown.Value < 10M)
                {
                    str = str + "0";
                }
                str = str + this.minuteUpDown.Value.ToString() + " " + Params.resTranslate("minuteText") + " ";
                if (this.secondUpDown.Value < 10M)
                {
                    str = str + "0";
                }
                str = str + this.secondUpDown.Value.ToString() + " " + Params.resTranslate("secText");
            }
            return str;
        }

        /// <summary>
        /// Chooses the summary text by the current mode.
        /// </summary>
        public override string getIdentification()
        {
            if (RuntimeModeController.IsSimManMode())
            {
                return this.getSimManIdentification();
            }
            return this.getSimBabyIdentification();
        }

        public override bool isEventType()
        {
            return false;
        }

        /// <summary>
        /// Restores the popups from the snapshot taken by setAttributes; if the snapshot is null,
        /// UnPackAttributes treats it as an empty string.
        /// </summary>
        protected override void onCancel()
        {
            this.UnPackAttributes(this.theCancelAttributes);
        }

        public override void onExit()
        {
            base.onExit();
        }

        /// <summary>
        /// Standard dispose pattern: the components container is disposed only on an explicit
        /// dispose, and then the base class releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lowercase wrapper that calls Component.Dispose(), which in turn calls the Dispose(bool)
        /// override above with true.
        /// </summary>
        public void dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Stores the current attribute string so onCancel can return to it; the snapshot uses the
        /// current mode's layout.
        /// </summary>
        public override void setAttributes()
        {
            this.theCancelAttributes = this.getAttributes();
        }

        /// <summary>
        /// Maps a three-level popup state to its stored number: 0→0, 1→50, 2→MAX_NUMERIC, and 3 or
        /// any other state →-1.
        /// </summary>
        private int MinMedMaxToNumeric(int _abstractState)
        {
            switch (_abstractState)
            {
                case 0:
                    return 0;
                case 1:
                    return 50;
                case 2:
                    return MAX_NUMERIC;
                case 3:
                    return -1;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Maps back from a stored number: 0→0, 50→1 and 100→2; any other number, such as -1 or 75,
        /// becomes 3 (no change).
        /// </summary>
        private int NumericToMinMedMax(int _numericValue)
        {
            switch (_numericValue)
            {
                case 0:
                    return 0;
                case 50:
                    return 1;
                case 100:
                    return 2;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// Maps a stored on/off number to a popup state: 0 and 1 map to themselves, and -1 or any
        /// other number maps to 2 (no change).
        /// </summary>
        private int NumericToOnOff(int _numericValue)
        {
            switch (_numericValue)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case -1:
                    return 2;
                default:
                    return 2;
            }
        }

        /// <summary>
        /// Maps a popup state to a stored on/off number: 0 and 1 stay unchanged, and 2 or any other
        /// state becomes -1, so states 0, 1 and 2 survive a round trip through NumericToOnOff.
        /// </summary>
        private int OnOffToNumeric(int _abstractState)
        {
            switch (_abstractState)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return -1;
                default:
                    return -1;
            }
        }
    }
}
