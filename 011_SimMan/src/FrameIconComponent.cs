using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zalrevel.ScenarioFileLib;

namespace SimMan
{
    /// <summary>
    /// A frame of the scenario diagram: a title, the actions performed on entering the frame, and
    /// the output fields (numbered from 1) through which events lead to other frames.
    ///
    /// Saved diagram text (ScenEdit.createStringFromDiagram; one record a line, fields separated by
    /// TAB; in text fields '\' is written "\\", TAB "\t", LF "\n" and CR "\r"; an empty field is null):
    /// <code>
    /// #BeginSavedDiagram
    /// #FrameIconComponents
    /// #FrameIconComponent  name  x  y          (position in the design area, unscrolled)
    /// Title  display title
    /// Size  width  height
    /// Action  class name  identification  associated code  attributes        (one per action, in order)
    /// Output  number  type  attributes  code  text  comment  comment output text   (one per output field)
    /// #EndFrame
    /// ... more frames ...
    /// #EndFrameIconComponents
    /// #Connections
    /// source name  destination name  output field of the source  Label|Line
    /// #EndConnections
    /// #EndSavedDiagram
    /// </code>
    /// An output's type is the class name of its event dialog (e.g. CPREvent); any other type is a
    /// text event whose name is the output's text. Optional sections "#PatientType" (next line
    /// "#&lt;number&gt;") and "#CustomEvents" ("#&lt;name&gt;" lines up to "#EndCustomEvents") may
    /// stand between the frames and the connections.
    /// </summary>
    public class FrameIconComponent : BaseFrameIconComponent
    {
        private const int OUTPUT_HEIGHT = 16;

        public event ScenEdit.EventsClickedHandler EventsClicked;
        public event ScenEdit.ActionsClickedHandler ActionsClicked;

        /// <summary>The actions (ActionListObject) in the order they are performed.</summary>
        public ArrayList actionList = new ArrayList();
        /// <summary>The output fields, in field order.</summary>
        public List<MyCanvas> outputEvents = new List<MyCanvas>();

        private readonly ScenEdit app;
        private readonly Label titleLabel = new Label();
        private readonly Label actionsLabel = new Label();
        private int outputCounter;
        private bool selected;

        /// <summary>A new frame with the three default output fields.</summary>
        public FrameIconComponent(string name, ScenEdit app, Panel designArea) : this(name, app, designArea, null)
        {
        }

        /// <summary>
        /// A frame read from the diagram text: st stands after the frame's first line and is left
        /// after its "#EndFrame" line.
        /// </summary>
        public FrameIconComponent(string name, ScenEdit app, Panel designArea, SupportClass.Tokenizer st)
        {
            nativeID = name;
            this.app = app;
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = Color.WhiteSmoke;
            Width = 160;
            titleLabel.Dock = DockStyle.Top;
            titleLabel.Height = 18;
            titleLabel.Font = new Font(Font, FontStyle.Bold);
            titleLabel.BackColor = Color.LightSteelBlue;
            actionsLabel.Click += delegate { if (ActionsClicked != null) ActionsClicked(this); };
            Controls.Add(actionsLabel);
            Controls.Add(titleLabel);
            SetDisplayTitle(name);

            if (st == null)
            {
                for (int i = 0; i < 3; i++)
                {
                    addOutput();
                }
            }
            else
            {
                string[] f;
                while ((f = st.NextToken().TrimEnd('\r').Split('\t'))[0] != "#EndFrame")
                {
                    switch (f[0])
                    {
                        case "Title":
                            SetDisplayTitle(Field(f, 1) ?? "");
                            break;
                        case "Size":
                            Size = new Size(int.Parse(f[1]), int.Parse(f[2]));
                            break;
                        case "Action":
                            actionList.Add(new ActionListObject(Field(f, 1), Field(f, 2), Field(f, 3), Field(f, 4)));
                            break;
                        case "Output":
                            addOutput();
                            MyCanvas mc = outputEvents[outputEvents.Count - 1];
                            mc.outputField = int.Parse(f[1]);
                            mc.OutputType = Field(f, 2);
                            mc.OutputAttr = Field(f, 3);
                            mc.OutputCode = Field(f, 4);
                            mc.OutputText = Field(f, 5);
                            mc.Comment = Field(f, 6);
                            mc.CommentOutputText = Field(f, 7);
                            break;
                    }
                }
            }
            CallCalculateBoxSizeAndRedrawActions();
        }

        private static string Escape(string s)
        {
            return s == null ? "" : s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        /// <summary>The unescaped field i, or null when it is empty or missing.</summary>
        private static string Field(string[] f, int i)
        {
            if (i >= f.Length || f[i].Length == 0)
            {
                return null;
            }
            StringBuilder b = new StringBuilder();
            for (int k = 0; k < f[i].Length; k++)
            {
                char c = f[i][k];
                if (c == '\\' && k + 1 < f[i].Length)
                {
                    c = f[i][++k];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                titleLabel.BackColor = value ? SystemColors.Highlight : Color.LightSteelBlue;
            }
        }

        public string GetDisplayTitle()
        {
            return titleLabel.Text;
        }

        public void SetDisplayTitle(string title)
        {
            app.removeNameMapping(titleLabel.Text);
            titleLabel.Text = title;
            app.addNameMapping(title, nativeID);
        }

        public MyCanvas getCanvasFromPartNum(int field)
        {
            return outputEvents.Find(mc => mc.outputField == field);
        }

        /// <summary>Appends an output field.</summary>
        public void addOutput()
        {
            insertCanvas(outputEvents.Count, new MyCanvas(++outputCounter));
        }

        private void insertCanvas(int index, MyCanvas mc)
        {
            mc.Click += delegate { if (EventsClicked != null) EventsClicked(this, mc); };
            outputEvents.Insert(index, mc);
            Controls.Add(mc);
            CallCalculateBoxSizeAndRedrawActions();
        }

        public void decOutputCounter()
        {
            outputCounter--;
        }

        /// <summary>Inserts an empty output field with the given number; the later fields and their connections move up one.</summary>
        public void insertOutputField(int field)
        {
            foreach (MyCanvas mc in outputEvents)
            {
                if (mc.outputField >= field)
                {
                    mc.outputField++;
                }
            }
            foreach (Connection c in app.theConnections)
            {
                if (c.sourceComponent == this && c.StartArea >= field)
                {
                    c.StartArea++;
                }
            }
            outputCounter++;
            insertCanvas(Math.Min(Math.Max(field - 1, 0), outputEvents.Count), new MyCanvas(field));
        }

        /// <summary>After output field pcode was removed, the connections from later fields move down one.</summary>
        public void updateConnectionsOutputRemoved(int pcode)
        {
            foreach (Connection c in app.theConnections)
            {
                if (c.sourceComponent == this && c.StartArea > pcode)
                {
                    c.StartArea--;
                }
            }
        }

        /// <summary>After output field pcode was removed, the later fields are renumbered down one.</summary>
        public void updateOutputFieldsRemoved(int pcode)
        {
            foreach (MyCanvas mc in outputEvents)
            {
                if (mc.outputField > pcode)
                {
                    mc.outputField--;
                }
            }
        }

        /// <summary>Shows the field's event and comment again after they were set.</summary>
        public void RestoreText(MyCanvas mc)
        {
            mc.Invalidate();
        }

        public void setSize(Size size)
        {
            Size = size;
            CallCalculateBoxSizeAndRedrawActions();
        }

        public void translate(Point offset)
        {
            Location = new Point(Left + offset.X, Top + offset.Y);
            app.drawAllConnections();
        }

        /// <summary>Lists the actions under the title and stacks the output fields below them; the height follows.</summary>
        public void CallCalculateBoxSizeAndRedrawActions()
        {
            StringBuilder text = new StringBuilder();
            foreach (ActionListObject alo in actionList)
            {
                text.AppendLine(alo.Identification ?? alo.Name);
            }
            actionsLabel.Text = text.ToString().TrimEnd();
            int width = ClientSize.Width;
            actionsLabel.SetBounds(0, titleLabel.Height, width, Math.Max(OUTPUT_HEIGHT, TextRenderer.MeasureText(actionsLabel.Text, actionsLabel.Font).Height + 4));
            int y = actionsLabel.Bottom;
            foreach (MyCanvas mc in outputEvents)
            {
                mc.SetBounds(0, y, width, OUTPUT_HEIGHT);
                y += OUTPUT_HEIGHT;
            }
            ClientSize = new Size(width, y);
            Invalidate(true);
            app.drawAllConnections();
        }

        /// <summary>
        /// Adds to the execution element the responses of the actions (through each action's dialog)
        /// and, for each output field with an event and a connection, an exit: the event's condition
        /// (through the event's dialog, or, for a text event, the condition of its name) and the
        /// storage id of the connected frame, which is added to referredFromOthers.
        /// </summary>
        public override ExecutionElementType ToUnifiedFormat(Dictionary<string, uint> native2numeric, Dictionary<int, MyCanvas> canvasMap, HashSet<uint> referredFromOthers)
        {
            ExecutionElementType element = base.ToUnifiedFormat(native2numeric, canvasMap, referredFromOthers);
            element.EntryResponse = new ResponseGroupType();
            foreach (ActionListObject alo in actionList)
            {
                using (ScenarioElement action = ScenEdit.getScenarioElement(alo.Name))
                {
                    if (action == null)
                    {
                        Unified.log(Unified.LogCategoryEnum.Conversion, "Action not converted: " + alo.Name + " in " + nativeID);
                        continue;
                    }
                    action.UnPackAttributes(alo.Attributes);
                    action.writeToUnifiedFormat(element.EntryResponse);
                }
            }
            foreach (MyCanvas mc in outputEvents)
            {
                if (mc.OutputType == null)
                {
                    continue;
                }
                foreach (Connection c in app.theConnections)
                {
                    if (c.sourceComponent != this || c.StartArea != mc.outputField)
                    {
                        continue;
                    }
                    canvasMap[mc.outputField] = mc;
                    ExitType exit = new ExitType();
                    exit.Conditions = new ConditionsType();
                    using (ScenarioElement ev = ScenEdit.getScenarioElement(mc.OutputType))
                    {
                        if (ev != null)
                        {
                            ev.UnPackAttributes(mc.OutputAttr);
                            ev.writeToUnifiedFormat(exit.Conditions);
                        }
                        else
                        {
                            IConditionType condition;
                            exit.Conditions.ConditionCol.Add(Unified.getConditionFromTag(mc.OutputText, false, out condition));
                        }
                    }
                    exit.TargetStorageId = native2numeric[c.destComponent.nativeID] + 1;
                    referredFromOthers.Add(exit.TargetStorageId);
                    element.ExitCol.Add(exit);
                }
            }
            return element;
        }

        /// <summary>The frame's lines of the diagram text (see the format above).</summary>
        public override string ToString()
        {
            Point at = app.getAbsPosition(Location);
            StringBuilder s = new StringBuilder();
            s.Append("#FrameIconComponent\t" + nativeID + "\t" + at.X + "\t" + at.Y + "\n");
            s.Append("Title\t" + Escape(GetDisplayTitle()) + "\n");
            s.Append("Size\t" + Width + "\t" + Height + "\n");
            foreach (ActionListObject alo in actionList)
            {
                s.Append("Action\t" + Escape(alo.Name) + "\t" + Escape(alo.Identification) + "\t" + Escape(alo.AssociatedCode) + "\t" + Escape(alo.Attributes) + "\n");
            }
            foreach (MyCanvas mc in outputEvents)
            {
                s.Append("Output\t" + mc.outputField + "\t" + Escape(mc.OutputType) + "\t" + Escape(mc.OutputAttr) + "\t" + Escape(mc.OutputCode) + "\t"
                    + Escape(mc.OutputText) + "\t" + Escape(mc.Comment) + "\t" + Escape(mc.CommentOutputText) + "\n");
            }
            return s.Append("#EndFrame\n").ToString();
        }
    }
}
