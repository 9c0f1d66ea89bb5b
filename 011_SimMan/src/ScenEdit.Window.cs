/*
 * Runs the editor window's commands. The toolbox gets one button per entry of the dialog table,
 * with the class name as the button's Name. A click on a frame's actions or outputs takes a
 * checked tool of the matching kind, or else reopens the stored item. The dialog's result is
 * written into the frame only after the old values have gone to undoRedoManager. Open, save and
 * export wrap the diagram loader and writers; export briefly forces the conversion flags and
 * restores them afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SimMan
{
    /// <summary>
    /// The window's jobs: open, save as text and export, new frames, the toolbox, and the action and
    /// event dialogs that a frame opens.
    /// </summary>
    public partial class ScenEdit
    {
        /// <summary>The toolbox: a button per dialog; a checked one is added by the next click on a frame.</summary>
        private void createToolbox()
        {
            // Each tool's Name is a key of scenarioElements, so getScenarioElement(tool.Name)
            // always yields a dialog for a tool.
            foreach (string name in scenarioElements.Keys)
            {
                var tool = new SAPSButton { Name = name, Text = Params.resTranslate(name), Appearance = Appearance.Button, Width = 120 };
                // CPREvent is the only event in the table, so it alone is marked Output. That way
                // takeTool(true) hands it to output clicks and takeTool(false) hands the other
                // tools to action clicks.
                if (name == "CPREvent")
                    tool.ButtonType = SAPSButton.buttonType.Output;
                toolbox.Controls.Add(tool);
            }
        }

        /// <summary>Shows the tools of the running mode and the given user convention.</summary>
        public void setUserConvLayOutMode(bool newUserConvention)
        {
            newUserConvLayOutMode = newUserConvention;
            // A tool shows only when it fits the chosen convention and either the running mode or
            // both modes; for example, in SimBaby mode a SimMan-only tool is hidden.
            SAPSButton.buttonMode mode = RuntimeModeController.IsSimBabyMode() ? SAPSButton.buttonMode.SimBaby : SAPSButton.buttonMode.SimMan;
            foreach (SAPSButton tool in toolbox.Controls)
            {
                tool.Visible = (newUserConvention ? tool.isNewUserConvention() : tool.isOldUserConvention())
                    && (tool.Mode == mode || tool.Mode == SAPSButton.buttonMode.SimManAndSimBaby);
            }
        }

        /// <summary>The checked tool of the given kind, unchecked; null when none is checked.</summary>
        private SAPSButton takeTool(bool output)
        {
            foreach (SAPSButton tool in toolbox.Controls)
            {
                // Unchecking the tool makes it apply to a single click. When several tools of the
                // kind are checked, the first one in toolbox order wins.
                if (tool.Checked && tool.isOutPut() == output)
                {
                    tool.Checked = false;
                    return tool;
                }
            }
            return null;
        }

        /// <summary>Opens the dialog with the given attributes; true when it ends with OK.</summary>
        private bool edit(ScenarioElement dialog, string attributes)
        {
            // A null string means a new item, so nothing is unpacked and the dialog keeps its own
            // defaults. Otherwise the stored attributes are unpacked before setAttributes runs.
            if (attributes != null)
                dialog.UnPackAttributes(attributes);
            dialog.setAttributes();
            return dialog.ShowDialog(this) == DialogResult.OK;
        }

        public void OnActionsClicked(FrameIconComponent sender)
        {
            select(sender);
            // A checked action tool takes precedence over editing existing actions. When its
            // dialog is cancelled, the tool stays unchecked and nothing is added.
            SAPSButton tool = takeTool(false);
            if (tool != null)
            {
                ScenarioElement dialog = getScenarioElement(tool.Name);
                if (edit(dialog, null))
                    addAction(sender, tool.Name, dialog);
                return;
            }
            // With exactly one action there is no menu; otherwise each action is listed by its
            // Identification at the mouse position.
            if (sender.actionList.Count == 1)
            {
                editAction(sender, (ActionListObject)sender.actionList[0]);
                return;
            }
            var choice = new ContextMenuStrip();
            foreach (ActionListObject action in sender.actionList)
            {
                // The copy gives each menu item's delegate its own action rather than the loop
                // variable.
                ActionListObject chosen = action;
                choice.Items.Add(action.Identification, null, delegate { editAction(sender, chosen); });
            }
            choice.Show(Cursor.Position);
        }

        private void editAction(FrameIconComponent frame, ActionListObject action)
        {
            ScenarioElement dialog = getScenarioElement(action.Name);
            // An action whose name has no entry in the table gets a null dialog and is left
            // unchanged.
            if (dialog != null && edit(dialog, action.Attributes))
                storeAction(frame, action, dialog);
        }

        /// <summary>Adds the action that the dialog holds to the end of the frame's action list.</summary>
        internal void addAction(FrameIconComponent frame, string name, ScenarioElement dialog)
        {
            var action = new ActionListObject(name, dialog.getIdentification(), dialog.getAssociatedCode(), dialog.getAttributes());
            frame.actionList.Add(action);
            // The index is the slot just appended; for example, a frame with two actions records
            // index 2 for the third.
            undoRedoManager.AddedAction(frame.nativeID, name, action.Attributes, action.AssociatedCode, action.Identification, frame.actionList.Count - 1);
            frame.CallCalculateBoxSizeAndRedrawActions();
        }

        /// <summary>Stores what the dialog holds in the frame's action.</summary>
        internal void storeAction(FrameIconComponent frame, ActionListObject action, ScenarioElement dialog)
        {
            string attributes = dialog.getAttributes(), code = dialog.getAssociatedCode(), identification = dialog.getIdentification();
            // The old values must reach the undo record before the fields are overwritten below;
            // otherwise the undo step would hold the new values twice.
            undoRedoManager.ChangedAction(action.Name, frame.nativeID, action.Attributes, action.AssociatedCode, action.Identification, attributes, code, identification);
            action.Attributes = attributes;
            action.AssociatedCode = code;
            action.Identification = identification;
            frame.CallCalculateBoxSizeAndRedrawActions();
        }

        public void OnEventsClicked(FrameIconComponent sender, MyCanvas output)
        {
            select(sender);
            SAPSButton tool = takeTool(true);
            // A checked event tool replaces the output's type and opens with defaults, because
            // null attributes are passed below. Without a tool, the output's current type and
            // attributes are reopened. A type with no dialog, such as a text event, leaves the
            // output as it is.
            string type = tool != null ? tool.Name : output.OutputType;
            ScenarioElement dialog = getScenarioElement(type);
            if (dialog != null && edit(dialog, tool != null ? null : output.OutputAttr))
                storeEvent(sender, output, type, dialog);
        }

        /// <summary>Stores the event that the dialog holds in the frame's output.</summary>
        internal void storeEvent(FrameIconComponent frame, MyCanvas output, string type, ScenarioElement dialog)
        {
            string attributes = dialog.getAttributes(), code = dialog.getAssociatedCode(), identification = dialog.getIdentification();
            // Both the new type and the old type go to the undo record, together with the old
            // attributes, code and text, before any of them are replaced.
            undoRedoManager.ChangedEvent(type, output.OutputType, frame.nativeID, output.outputField, output.OutputAttr, output.OutputCode, output.OutputText, attributes, code, identification);
            output.OutputType = type;
            output.OutputAttr = attributes;
            output.OutputCode = code;
            output.OutputText = identification;
            frame.RestoreText(output);
        }

        /// <summary>Adds a frame with the next free name, below the others, as a step that can be undone.</summary>
        internal FrameIconComponent addNewFrame()
        {
            string name = Params.resNoTranslate("INTERNALNAME_FRAME") + nindex;
            int count = panel2.Controls.Count;
            // The count covers every frame already in the panel, laying frames out in three
            // columns 220 pixels apart and rows 120 pixels apart. For example, with 4 frames the
            // new one goes to column 1, row 1: (240, 140) plus the scroll offset.
            FrameIconComponent frame = createFrame(name, 20 + 220 * (count % 3), 20 + 120 * (count / 3) + panel2.AutoScrollPosition.Y);
            // Renumbering after createFrame puts nindex above the name just used.
            setNindex();
            System.Drawing.Point at = getAbsPosition(frame.Location);
            // The undo step stores the unscrolled position, so it does not depend on the current
            // scroll.
            undoRedoManager.AddedFrame(name, at.X, at.Y);
            return frame;
        }

        private void newFrameButton_Click(object sender, EventArgs e)
        {
            addNewFrame();
        }

        /// <summary>Opens a legacy scenario (the same loader as the batch conversion).</summary>
        internal bool openScenario(string file)
        {
            string comment;
            bool opened = createDiagramFromFile(Path.GetFileName(file), Path.GetDirectoryName(file), out comment);
            // The scenario comment and the name label change only on success.
            if (opened)
            {
                scenarioComment = comment;
                scenarioNameLabel.Text = Path.GetFileName(file);
            }
            // The undo history is cleared whether or not the file opened.
            undoRedoManager.clearStack();
            panel2.Invalidate();
            return opened;
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    openScenario(dialog.FileName);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "Scenario text (*.tcl)|*.tcl" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    File.WriteAllText(dialog.FileName, createStringFromDiagram());
                    DisplayStatus(Params.resTranslate("Saved") + " " + dialog.FileName);
                }
            }
        }

        /// <summary>The diagram as a unified scenario, converted as the batch conversion (convertMode=UNIFIED autoConvert=true) converts it.</summary>
        public string ExportUnifiedFormat()
        {
            bool convertMode = ConvertToUnifiedFormat, autoConvert = AutoConvert;
            // Both flags are forced on while the unified text is built. The finally block puts
            // back the caller's settings even if the conversion throws.
            ConvertToUnifiedFormat = AutoConvert = true;
            try
            {
                return CreateUnifiedFormatFromDiagram();
            }
            finally
            {
                ConvertToUnifiedFormat = convertMode;
                AutoConvert = autoConvert;
            }
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "Unified scenario (*.scx)|*.scx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Program.Pack receives the unified text together with the chosen file name.
                    Program.Pack(ExportUnifiedFormat(), dialog.FileName);
                    DisplayStatus(Params.resTranslate("Exported") + " " + dialog.FileName);
                }
            }
        }
    }
}
