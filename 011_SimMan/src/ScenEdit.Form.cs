using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SimMan
{
    /// <summary>
    /// The main form's other half: the design area with the frames and connections, the state of
    /// the loaded scenario, the undo/redo buttons and the status line.
    /// </summary>
    public partial class ScenEdit
    {
        public delegate void EventsClickedHandler(FrameIconComponent sender, MyCanvas output);
        public delegate void ActionsClickedHandler(FrameIconComponent sender);

        /// <summary>The code-generator version of a scenario that carries none.</summary>
        public const string NoVersion = "NoVersion";

        /// <summary>The action and event dialogs, by class name.</summary>
        private static readonly Dictionary<string, Func<ScenarioElement>> scenarioElements = new Dictionary<string, Func<ScenarioElement>>
        {
            { "BPAction", () => new BPAction() },
            { "PulseStrengthAction", () => new PulseStrengthAction() },
            { "SoundAction", () => new SoundAction() },
            { "VitalSignsAction", () => new VitalSignsAction() },
            { "ConvulsionsAction", () => new ConvulsionsAction() },
            { "AirwayAction", () => new AirwayAction() },
            { "CPREvent", () => new CPREvent() },
        };

        private static ScenEdit instance;

        /// <summary>The connections (Connection) between the frames.</summary>
        public ArrayList theConnections = new ArrayList();
        public PatientDescription patientDescStruct;
        /// <summary>The names of the text events of the scenario.</summary>
        public List<string> usedTextEvents = new List<string>();
        public List<string> convertedHandlers = new List<string>();
        public bool ConversionOK = true;
        /// <summary>Strict legacy conversion; the initial legacy values go into the first frame.</summary>
        public bool AutoConvert;
        /// <summary>Converting without a user: no dialogs, no sounds.</summary>
        public bool batchMode;
        /// <summary>Converting to the unified scenario format.</summary>
        public bool ConvertToUnifiedFormat;
        public string monitorLayoutData = "";
        public string monitorLayoutDescription = "";
        public string scenarioComment;
        public ManikinEventMenu manikinEventMenu;
        /// <summary>Whether the diagram is laid out for the new user convention.</summary>
        public bool newUserConvLayOutMode;

        internal UndoRedoManager undoRedoManager;
        private string loadedScenarioCodeGenVersion = NoVersion;
        /// <summary>The number for the next frame's name.</summary>
        private int nindex;
        /// <summary>Frame display titles to frame names.</summary>
        private readonly Dictionary<string, string> nameMappings = new Dictionary<string, string>();

        public ScenEdit()
        {
            instance = this;
            InitializeComponent();
            createToolbox();
            undoRedoManager = new UndoRedoManager(this);
            loadFrame0();
        }

        public static ScenEdit Get()
        {
            return instance;
        }

        public static ScenEdit CurrentInstance
        {
            get { return instance; }
        }

        /// <summary>A new, hidden dialog of the given class, or null when the part has no such dialog (e.g. MediaAction, XRayAction, text events).</summary>
        public static ScenarioElement getScenarioElement(string className)
        {
            Func<ScenarioElement> create;
            return className != null && scenarioElements.TryGetValue(className, out create) ? create() : null;
        }

        public string getLoadedScenarioCodeGenVersionString()
        {
            return loadedScenarioCodeGenVersion;
        }

        public void setLoadedScenarioCodeGenVersionString(string version)
        {
            loadedScenarioCodeGenVersion = version;
        }

        public bool UndoItems
        {
            get { return undoButton.Enabled; }
            set { undoButton.Enabled = value; }
        }

        public bool RedoItems
        {
            get { return redoButton.Enabled; }
            set { redoButton.Enabled = value; }
        }

        public void setUndoTooltip(string text)
        {
            undoButton.ToolTipText = text;
        }

        public void setRedoTooltip(string text)
        {
            redoButton.ToolTipText = text;
        }

        private void undoButton_Click(object sender, EventArgs e)
        {
            undoRedoManager.undo();
        }

        private void redoButton_Click(object sender, EventArgs e)
        {
            undoRedoManager.redo();
        }

        public void DisplayStatus(string text)
        {
            statusLabel.Text = text;
        }

        public void sendTheBeep()
        {
            if (!batchMode)
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }


        /// <summary>
        /// Called after loading a scenario from an older version. The actions that refer to handlers
        /// are not in this part, so no frame refers to an old handler.
        /// </summary>
        public void convertOldHandlers()
        {
        }

        /// <summary>Adds the names of the text events used by the outputs to usedTextEvents.</summary>
        public void updateUserEvents()
        {
            foreach (FrameIconComponent f in panel2.Controls)
            {
                foreach (MyCanvas mc in f.outputEvents)
                {
                    if (mc.OutputType != null && !scenarioElements.ContainsKey(mc.OutputType) && mc.OutputText != null && !usedTextEvents.Contains(mc.OutputText))
                    {
                        usedTextEvents.Add(mc.OutputText);
                    }
                }
            }
        }

        public void sortTheArray(int[] array)
        {
            Array.Sort(array);
        }

        /// <summary>Removes all frames, connections and text events, and the undo history.</summary>
        public void deleteCurrentDiagram()
        {
            theConnections.Clear();
            while (panel2.Controls.Count > 0)
            {
                panel2.Controls[0].Dispose();
            }
            nameMappings.Clear();
            usedTextEvents.Clear();
            undoRedoManager.clearStack();
            nindex = 0;
            panel2.Invalidate();
        }

        /// <summary>Adds the start frame, Frame_0.</summary>
        public void loadFrame0()
        {
            createFrame(Params.resNoTranslate("INTERNALNAME_FRAME") + "0", 20, 20);
            setNindex();
        }

        /// <summary>Sets the number for the next frame's name above every frame number in use.</summary>
        public void setNindex()
        {
            nindex = 0;
            foreach (BaseFrameIconComponent f in panel2.Controls)
            {
                nindex = Math.Max(nindex, f.getFrameNumber() + 1);
            }
        }

        public void unselectFrameIcons()
        {
            foreach (FrameIconComponent f in panel2.Controls)
            {
                f.Selected = false;
            }
        }

        private void select(FrameIconComponent frame)
        {
            unselectFrameIcons();
            frame.Selected = true;
        }


        public void setFocusHandler(object sender, EventArgs e)
        {
            panel2.Focus();
        }

        /// <summary>The unscrolled position of a point of the design area.</summary>
        public Point getAbsPosition(Point p)
        {
            return new Point(p.X - panel2.AutoScrollPosition.X, p.Y - panel2.AutoScrollPosition.Y);
        }

        /// <summary>The design-area position of an unscrolled point.</summary>
        public Point getRelPosition(Point p)
        {
            return new Point(p.X + panel2.AutoScrollPosition.X, p.Y + panel2.AutoScrollPosition.Y);
        }

        internal void addNameMapping(string displayTitle, string frameName)
        {
            nameMappings[displayTitle] = frameName;
        }

        public void removeNameMapping(string displayTitle)
        {
            nameMappings.Remove(displayTitle);
        }

        public void addConnection(Connection connection)
        {
            theConnections.Add(connection);
            drawAllConnections();
        }

        public void drawAllConnections()
        {
            panel2.Invalidate();
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {
            foreach (Connection c in theConnections)
            {
                c.draw(e.Graphics);
            }
        }

        /// <summary>Marks each output field that a connection starts at.</summary>
        public void updateAllCanvasConnectionFlags()
        {
            foreach (FrameIconComponent f in panel2.Controls)
            {
                foreach (MyCanvas mc in f.outputEvents)
                {
                    bool connected = false;
                    foreach (Connection c in theConnections)
                    {
                        connected |= c.sourceComponent == f && c.StartArea == mc.outputField;
                    }
                    mc.Connected = connected;
                    mc.Invalidate();
                }
            }
            drawAllConnections();
        }

        /// <summary>
        /// Reads the "#Connections" section up to "#EndConnections" (see FrameIconComponent). With
        /// pasted frames, only the connections between them are made, by their names in the text.
        /// </summary>
        private void loadConnections(SupportClass.Tokenizer st)
        {
            loadConnections(st, null);
        }

        private void loadConnections(SupportClass.Tokenizer st, Dictionary<string, FrameIconComponent> pasted)
        {
            string[] f;
            while ((f = st.NextToken().TrimEnd('\r').Split('\t'))[0] != "#EndConnections")
            {
                FrameIconComponent src, dst;
                if (pasted == null)
                {
                    src = stringToFrameIconComponent(f[0]);
                    dst = stringToFrameIconComponent(f[1]);
                }
                else
                {
                    pasted.TryGetValue(f[0], out src);
                    pasted.TryGetValue(f[1], out dst);
                }
                if (src != null && dst != null)
                {
                    addConnection(new Connection(src, dst, int.Parse(f[2]), 1, f[3] == "Label"));
                }
            }
            updateAllCanvasConnectionFlags();
        }

        /// <summary>
        /// Adds the frames and connections of a diagram text ("#FrameIconComponents" and
        /// "#Connections" sections, see FrameIconComponent); a frame whose name is taken gets the
        /// next free frame name.
        /// </summary>
        public void pasteFromString(string text)
        {
            Dictionary<string, FrameIconComponent> pasted = new Dictionary<string, FrameIconComponent>();
            SupportClass.Tokenizer st = new SupportClass.Tokenizer(text, "\n");
            while (st.HasMoreTokens())
            {
                string t = st.NextToken().TrimEnd('\r');
                if (t.Equals("#FrameIconComponents"))
                {
                    while (!(t = st.NextToken().TrimEnd('\r')).Equals("#EndFrameIconComponents"))
                    {
                        string name = t.Split('\t')[1];
                        FrameIconComponent frame = loadFrameIconComponent(t, st);
                        if (stringToFrameIconComponent(name) != frame)
                        {
                            setNindex();
                            frame.nativeID = Params.resNoTranslate("INTERNALNAME_FRAME") + nindex;
                            addNameMapping(frame.GetDisplayTitle(), frame.nativeID);
                        }
                        pasted[name] = frame;
                        frame.BringToFront();
                    }
                }
                else if (t.Equals("#Connections"))
                {
                    loadConnections(st, pasted);
                }
            }
            setNindex();
        }
    }
}
