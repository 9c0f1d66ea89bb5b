/*
 * Edits one scenario event that fires on ventilations, compressions or CPR being started, stopped,
 * or running past an accumulated number of seconds. Three radio buttons in the detect group pick
 * the activity, and three more pick the trigger. The chosen pair is saved as a short attribute
 * string by getAttributes and restored by UnPackAttributes. The same pair is also turned into a
 * unified-format condition, a script expression and a translated description. setAttributes keeps
 * a snapshot of the string so that onCancel can restore the form from it.
 */
using System;
using Zalrevel.ScenarioFileLib;
using static Zalrevel.ScenarioFileLib.Enumerations;

namespace SimMan
{
    public partial class CPREvent : ScenarioElement
    {
        /// <summary>
        /// Activity codes returned by getEventType and compared in every output method; 0 from
        /// getEventType means no activity is selected.
        /// </summary>
        private int Vent = 1;
        private int Comp = 2;
        private int CPR = 3;

        public CPREvent()
        {
            // Controls must exist before handlers are attached, texts are translated and the
            // layout is adjusted.
            InitializeComponent();
            InitializeEventHandling();
            TranslateGUIstrings();
            AdjustLayout();
        }

        private void InitializeEventHandling()
        {
            // One handler serves all three trigger buttons because a radio button also raises
            // CheckedChanged when it is unchecked, so switching away from accumulated disables the
            // seconds controls again.
            checkHandler = new EventHandler(OnCheckStateChanged);
            startedButton.CheckedChanged += checkHandler;
            stoppedButton.CheckedChanged += checkHandler;
            accButton.CheckedChanged += checkHandler;
        }

        protected void OnCheckStateChanged(object sender, EventArgs e)
        {
            secondsUpDown.Enabled = accButton.Checked;
            secondsLabel.Enabled = accButton.Checked;
        }

        private void TranslateGUIstrings()
        {
            this.Text = Params.resTranslate("titleCPREventText");
            detectBox.Text = Params.resTranslate("DetectText");
            ventButton.Text = Params.resTranslate("VentilationsText");
            compButton.Text = Params.resTranslate("CompressionsText");
            CPRButton.Text = Params.resTranslate("CPRText");
            startedButton.Text = Params.resTranslate("startedCheckboxText");
            stoppedButton.Text = Params.resTranslate("stoppedCheckboxText");
            accButton.Text = Params.resTranslate("performAccumulatedCheckboxText");
            secondsLabel.Text = Params.resTranslate("secText");
            OKButton.Text = Params.resTranslate("labelOkText");
            theCancelButton.Text = Params.resTranslate("labelCancelText");
        }

        public override bool isEventType()
        {
            return true;
        }

        /// <summary>
        /// Every string written by getAttributes reads back to the same selection: "VB" gives
        /// ventilations started, "CA90" gives compressions accumulated with 90 seconds, "S" gives
        /// CPR stopped and "A" with no digits keeps the default of 60. The branch order matters
        /// because "A" and "S" are tested before the looser "V" and "C" prefixes, and "VA", "VS",
        /// "CA" and "CS" come before "V" and "C". An empty or null string selects started only.
        /// </summary>
        public override void UnPackAttributes(string attributes)
        {
            // All trigger buttons are cleared first so that only the branch below decides which
            // one ends up checked.
            startedButton.Checked = false;
            stoppedButton.Checked = false;
            accButton.Checked = false;
            secondsUpDown.Enabled = false;
            secondsLabel.Enabled = false;
            if (attributes == null)
            {
                attributes = "";
            }
            secondsUpDown.Value = 60;
            if (attributes.Length < 1)
            {
                startedButton.Checked = true;
                return;
            }

            if (attributes.StartsWith("A"))
            {
                CPRButton.Checked = true;
                accButton.Checked = true;
                secondsUpDown.Enabled = true;
                if (attributes.Length > 1)
                {
                    // The digits after the one-letter prefix are the seconds, e.g. "A45" sets 45.
                    secondsUpDown.Value = int.Parse(attributes.Substring(1));
                }
            }
            else if (attributes.StartsWith("VA"))
            {
                ventButton.Checked = true;
                accButton.Checked = true;
                secondsUpDown.Enabled = true;
                if (attributes.Length > 2)
                {
                    secondsUpDown.Value = int.Parse(attributes.Substring(2));
                }
            }
            else if (attributes.StartsWith("CA"))
            {
                compButton.Checked = true;
                accButton.Checked = true;
                secondsUpDown.Enabled = true;
                if (attributes.Length > 2)
                {
                    secondsUpDown.Value = int.Parse(attributes.Substring(2));
                }
            }
            else if (attributes.StartsWith("S"))
            {
                CPRButton.Checked = true;
                stoppedButton.Checked = true;
            }
            else if (attributes.StartsWith("VS"))
            {
                ventButton.Checked = true;
                stoppedButton.Checked = true;
            }
            else if (attributes.StartsWith("CS"))
            {
                compButton.Checked = true;
                stoppedButton.Checked = true;
            }
            else if (attributes.StartsWith("B") || attributes.StartsWith("X") || attributes.StartsWith("c"))
            {
                CPRButton.Checked = true;
                startedButton.Checked = true;
            }
            else if (attributes.StartsWith("VB") || attributes.StartsWith("V"))
            {
                ventButton.Checked = true;
                startedButton.Checked = true;
            }
            else if (attributes.StartsWith("CB") || attributes.StartsWith("C"))
            {
                compButton.Checked = true;
                startedButton.Checked = true;
            }
            secondsLabel.Enabled = secondsUpDown.Enabled;
        }

        public override void setAttributes()
        {
            // Snapshot taken before editing so that onCancel can put the form back with
            // UnPackAttributes.
            theCancelAttributes = getAttributes();
        }

        /// <summary>
        /// The activity buttons share the detect group box, so at most one is checked; the checks
        /// run in the order vent, compressions, CPR.
        /// </summary>
        private int getEventType()
        {
            if (ventButton.Checked)
            {
                return Vent;
            }
            if (compButton.Checked)
            {
                return Comp;
            }
            if (CPRButton.Checked)
            {
                return CPR;
            }
            return 0;
        }

        /// <summary>
        /// The prefix is "V" for ventilations, "C" for compressions and empty for CPR, followed by
        /// "S" for stopped, "B" for started, or "A" plus the seconds for accumulated. For example,
        /// CPR accumulated at 120 gives "A120". With no activity selected the result is "CB".
        /// </summary>
        public override string getAttributes()
        {
            int eventType = getEventType();
            string prefix;
            if (eventType == Vent)
            {
                prefix = "V";
            }
            else if (eventType == Comp)
            {
                prefix = "C";
            }
            else if (eventType == CPR)
            {
                prefix = "";
            }
            else
            {
                return "CB";
            }

            if (stoppedButton.Checked)
            {
                return prefix + "S";
            }
            if (accButton.Checked)
            {
                return prefix + "A" + secondsUpDown.Value;
            }
            return prefix + "B";
        }

        /// <summary>
        /// Registers the named timer as a user-defined Timer variable starting at "0", then builds
        /// an accumulated timeout that holds when the timer exceeds the seconds value. The wrapper
        /// is returned to be added to the condition list, and the inner timeout is handed back
        /// through condition.
        /// </summary>
        private AnyConditionType createTimerCondition(string timerId, out IConditionType condition)
        {
            Unified.addUserDefinedVariable(timerId, VariableTypeEnum.Timer, "0");
            TimeoutConditionType timeout = new TimeoutConditionType();
            AnyConditionType anyCondition = new AnyConditionType();
            anyCondition.TimeoutCondition = timeout;
            timeout.TimerId = timerId;
            timeout.TestOperator = TimeoutOperatorEnum.GreaterThan;
            timeout.TypeOfTimeout = TimeoutEnum.Accumulated;
            timeout.Seconds = (uint)secondsUpDown.Value;
            condition = timeout;
            return anyCondition;
        }

        /// <summary>
        /// Stopped and started map to tag conditions with the stop flag true or false. CPR uses a
        /// separate "Stop CPR" tag for stopping. Accumulated maps to a timer condition on the
        /// activity's own timer. The wrapper is added to conditions only when an activity is
        /// selected, and the returned inner condition stays null otherwise.
        /// </summary>
        public override IConditionType writeToUnifiedFormat(ConditionsType conditions)
        {
            IConditionType condition = null;
            AnyConditionType anyCondition = null;
            int eventType = getEventType();

            if (eventType == Vent)
            {
                if (stoppedButton.Checked)
                {
                    anyCondition = Unified.getConditionFromTag("Ventilations", true, out condition);
                }
                else if (accButton.Checked)
                {
                    anyCondition = createTimerCondition(Unified.VENTILATIONS_TIMER, out condition);
                }
                else
                {
                    anyCondition = Unified.getConditionFromTag("Ventilations", false, out condition);
                }
            }
            else if (eventType == Comp)
            {
                if (stoppedButton.Checked)
                {
                    anyCondition = Unified.getConditionFromTag("Compressions", true, out condition);
                }
                else if (accButton.Checked)
                {
                    anyCondition = createTimerCondition(Unified.COMPRESSIONS_TIMER, out condition);
                }
                else
                {
                    anyCondition = Unified.getConditionFromTag("Compressions", false, out condition);
                }
            }
            else if (eventType == CPR)
            {
                if (stoppedButton.Checked)
                {
                    anyCondition = Unified.getConditionFromTag("Stop CPR", true, out condition);
                }
                else if (accButton.Checked)
                {
                    anyCondition = createTimerCondition(Unified.CPR_TIMER, out condition);
                }
                else
                {
                    anyCondition = Unified.getConditionFromTag("CPR", false, out condition);
                }
            }

            if (eventType == Vent || eventType == Comp || eventType == CPR)
            {
                conditions.ConditionCol.Add(anyCondition);
            }
            return condition;
        }

        /// <summary>
        /// Builds the script expression for the selected trigger: started and stopped compare the
        /// mode signal against $START or $STOP, and accumulated compares the activity's time value
        /// with the seconds, e.g. "${CompProgress.Time} &gt; 60". Any case not matched falls
        /// through to the compressions-started expression.
        /// </summary>
        public override string getAssociatedCode()
        {
            int eventType = getEventType();
            if (stoppedButton.Checked)
            {
                if (eventType == Vent)
                {
                    return "($SigNo == $S_VENT_MODE) && (${VentMode.Mode} == $STOP)";
                }
                if (eventType == Comp)
                {
                    return "($SigNo == $S_COMP_MODE) && (${CompMode.Mode} == $STOP)";
                }
                if (eventType == CPR)
                {
                    return "($SigNo == $S_CPR_MODE) && (${CPRMode.Mode} == $STOP)";
                }
            }
            else if (accButton.Checked)
            {
                if (eventType == Vent)
                {
                    return "${LordaLor.Time} > " + secondsUpDown.Value;
                }
                if (eventType == Comp)
                {
                    return "${CompProgress.Time} > " + secondsUpDown.Value;
                }
                if (eventType == CPR)
                {
                    return "${CPRProgress.Time} > " + secondsUpDown.Value;
                }
            }
            else if (startedButton.Checked)
            {
                if (eventType == Vent)
                {
                    return "($SigNo == $S_VENT_MODE) && (${VentMode.Mode} == $START)";
                }
                if (eventType == Comp)
                {
                    return "($SigNo == $S_COMP_MODE) && (${CompMode.Mode} == $START)";
                }
                if (eventType == CPR)
                {
                    return "($SigNo == $S_CPR_MODE) && (${CPRMode.Mode} == $START)";
                }
            }
            return "($SigNo == $S_COMP_MODE) && (${CompMode.Mode} == $START)";
        }

        /// <summary>
        /// Picks the translated text for the checked trigger. Accumulated appends the seconds and a
        /// short unit text, e.g. the accumulated text followed by "60", a space and the unit.
        /// </summary>
        private string describe(string stoppedKey, string accumulatedKey, string startedKey)
        {
            if (stoppedButton.Checked)
            {
                return Params.resTranslate(stoppedKey);
            }
            if (accButton.Checked)
            {
                return Params.resTranslate(accumulatedKey) + secondsUpDown.Value + " " + Params.resTranslate("shortForCPRTime");
            }
            return Params.resTranslate(startedKey);
        }

        public override string getIdentification()
        {
            int eventType = getEventType();
            if (eventType == Vent)
            {
                return describe("VentStoppedText", "VentAccumulatedText", "VentStartedText");
            }
            if (eventType == Comp)
            {
                return describe("CompStoppedText", "CompAccumulatedText", "CompStartedText");
            }
            if (eventType == CPR)
            {
                return describe("CPRstoppedText", "CPRaccumulatedText", "CPRstartedText");
            }
            // With no activity selected the compressions-started text is used.
            return Params.resTranslate("CompStartedText");
        }

        protected override void onCancel()
        {
            UnPackAttributes(theCancelAttributes);
        }

        /// <summary>
        /// Exit is refused with a warning when no activity is selected or the seconds exceed 1000;
        /// otherwise the base class completes the exit.
        /// </summary>
        public override void onExit()
        {
            if (getEventType() == 0)
            {
                InvalidExit(Params.resTranslate("CPRWarningMessageText"));
                return;
            }
            if ((int)secondsUpDown.Value > 1000)
            {
                InvalidExit(Params.resTranslate("valueOutOfRangeText"));
                return;
            }
            base.onExit();
        }
    }
}
