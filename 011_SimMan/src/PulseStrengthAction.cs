/*
 * Edits a scenario action that sets pulse strengths: one pulse popup in the SimBaby layout, or
 * five (central, left and right radial, left and right pedal) in the SimMan layout, chosen through
 * RuntimeModeController at construction. Each popup holds a state number: 0, 1 and 2 are normal,
 * weak and absent, 3 is no change, and 4 is the "strong" word that can arrive from a file.
 * UnPackAttributes parses a semicolon-separated word string into those states, and getAttributes
 * builds the same string back. getIdentification builds a translated summary, and
 * writeToUnifiedFormat adds one response per changed pulse to a response group. setAttributes
 * snapshots the string so that onCancel can restore it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using OpenSaveLibrary;
using Zalrevel.ScenarioFileLib;

namespace SimMan
{
    /// <summary>
    /// Summary description for PulseStrengthAction.
    /// </summary>
    public class PulseStrengthAction : SimMan.ScenarioElement
    {
        /// <summary>
        /// Shown only in the SimMan layout; doSimBabyLayout hides it and moves the SimBaby image to
        /// its location.
        /// </summary>
        private PictureBox SimManBodyImage;
        private PictureBox SimBabyBodyImage;
        /// <summary>
        /// The single pulse popup of the SimBaby layout. Its state is read and written only on the
        /// paths where IsSimManMode() is false.
        /// </summary>
        private ButtonMultiStatePopup PulStrength;
        private System.ComponentModel.IContainer components = null;
        private ButtonMultiStatePopup RightRadBraPulse;
        private ButtonMultiStatePopup CentralPulse;
        private ButtonMultiStatePopup LPedPulse;
        private ButtonMultiStatePopup RPedPulse;

        /// <summary>
        /// Resource keys passed to Params.resTranslate; the keys themselves are never shown to the
        /// user.
        /// </summary>
        private const string NORM_TEXT = "NormalText";
        private const string WEAK_TEXT = "WeakText";
        private const string ABSENT_TEXT = "AbsentText";

        private const string STANDARD_PULSE_TEXT = "StandardPulseText";
        private const string RIGHT_RADIAL_PULSE_TEXT = "RightRadBrachPulseText";
        private const string LEFT_RADIAL_PULSE_TEXT = "LeftRadBrachPulseText";
        private const string CENTRAL_PULSE_TEXT = "CentralPulseText";
        private const string LEFT_PEDAL_PULSE_TEXT = "LeftPedalPulseText";
        private const string RIGHT_PEDAL_PULSE_TEXT = "RightPedalPulseText";    
    
        private ButtonMultiStatePopup LeftRadBraPulse;
        /// <summary>
        /// Holds only the popups visible in the current mode. initCustomComponents gives just these
        /// the four-state setup, so the hidden popups keep the designer values NumStates = 0 and
        /// State = 0.
        /// </summary>
        ArrayList Obstructions;

        //is only used for ALS, SIMJUNIOR and SIMMOM
        //0 = present, 1 = weak, 2 = absent 3 = no change
        private int carotid = 3;

        /// <summary>
        /// InitializeComponent must run first, because the later calls read and change the controls
        /// it creates.
        /// </summary>
        public PulseStrengthAction() : base()
        {
            InitializeComponent();
            AdjustLayout();
            initCustomComponents();
        }

        /** Clean up any resources being used. */
        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose releases the designer container; a finalizer call
            // (disposing false) leaves it alone.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs once after layout. It fills Obstructions for the mode, gives those popups their
        /// images, texts and states, and then hides the other mode's controls and resizes the form.
        /// </summary>
        void initCustomComponents()
        {
            // First translate the text
            this.Text = Params.resTranslate("PulseStrengthActionText"); // PulseStrength

            // Filled before the loop below, which configures only the popups in this list.
            Obstructions = new ArrayList();

            if (RuntimeModeController.IsSimManMode())
                Obstructions.AddRange(new ButtonMultiStatePopup[] { LeftRadBraPulse, RightRadBraPulse, CentralPulse, RPedPulse, LPedPulse });
            else
                Obstructions.AddRange(new ButtonMultiStatePopup[] { PulStrength });

            // (1) The ResourceManager instance, that retrieves the image:
            var rm = new ResourceManager("SimMan.skagerak_common_scenario_files.PulseButtonImages", System.Reflection.Assembly.GetExecutingAssembly());
            // The casts assume the resource objects are images; a missing name yields null and
            // leaves that button without an image.
            var absentIcon = (Image)rm.GetObject("absentPulseButtonImage");
            var weakIcon = (Image)rm.GetObject("weakPulseButtonImage");
            var strongIcon = (Image)rm.GetObject("strongPulseButtonImage");

            // Applied to all six popups, visible or not, so that the designer's fixed colour
            // matches the form.
            RightRadBraPulse.BackColor = BackColor;
            LeftRadBraPulse.BackColor = BackColor;
            CentralPulse.BackColor = BackColor;
            LPedPulse.BackColor = BackColor;
            RPedPulse.BackColor = BackColor;
            PulStrength.BackColor = BackColor;

            foreach (ButtonMultiStatePopup BMSP in Obstructions)
            {
                // These values replace the designer's TimerDelay 200 and ItemWidth 50 for the
                // mode's popups only.
                BMSP.TimerDelay = 500;
                BMSP.Behaviour = Behaviours.CLOSE_ON_SELECT;

                // Button indexes match the state numbers: 0 normal, 1 weak, 2 absent, 3 no change.
                // The same numbers are used by PulseToNumeric and writeToUnifiedFormat.
                BMSP.Buttons[0].ButtonImage = strongIcon;  // Normal
                BMSP.Buttons[1].ButtonImage = weakIcon;    // Weak
                BMSP.Buttons[2].ButtonImage = absentIcon;  // Absent
                BMSP.Buttons[3].BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);  // No Change

                BMSP.ButtonTexts[0] = Params.resTranslate(NORM_TEXT);
                BMSP.ButtonTexts[1] = Params.resTranslate(WEAK_TEXT);
                BMSP.ButtonTexts[2] = Params.resTranslate(ABSENT_TEXT);
                BMSP.ButtonTexts[3] = Params.resTranslate("noChange");

                // Four states make index 3 selectable, and starting at 3 means a new action
                // changes no pulse until the user picks one.
                BMSP.NumStates = 4;
                BMSP.State = 3;//no change
                BMSP.ItemWidth = 65;
            }

            // Layout changes come after the shared configuration, so the hidden popups are already
            // set up when they are hidden.
            if (RuntimeModeController.IsSimBabyMode())
            {
                RightRadBraPulse.Visible = false;
                LeftRadBraPulse.Visible = false;
                CentralPulse.Visible = false;
                RPedPulse.Visible = false;
                LPedPulse.Visible = false;

                doSimBabyLayout();
                // Forces a repaint, because the size and the visible controls have just changed.
                Invalidate();
                PulStrength.DescriptionText = Params.resTranslate(STANDARD_PULSE_TEXT); 
            }

            if (RuntimeModeController.IsSimManMode())
            {
                PulStrength.Visible = false;

                doSimManLayout();
                Invalidate();

                RightRadBraPulse.DescriptionText = Params.resTranslate(RIGHT_RADIAL_PULSE_TEXT);  
                LeftRadBraPulse.DescriptionText = Params.resTranslate(LEFT_RADIAL_PULSE_TEXT); 
                CentralPulse.DescriptionText = Params.resTranslate(CENTRAL_PULSE_TEXT); 
                RPedPulse.DescriptionText = Params.resTranslate(RIGHT_PEDAL_PULSE_TEXT); 
                LPedPulse.DescriptionText = Params.resTranslate(LEFT_PEDAL_PULSE_TEXT); 
            }
        }

        /// <summary>
        /// Widens the form to a fixed 498 and adds 64 to its designer height to make room for the
        /// five popups around the body image.
        /// </summary>
        void doSimManLayout()
        {
            Width = 498;
            Height += 64;

            ((Bitmap)SimManBodyImage.Image).MakeTransparent(((Bitmap)SimManBodyImage.Image).GetPixel(0, 0));
            SimBabyBodyImage.Visible = false;
        }
        /// <summary>
        /// Moves the baby image onto the man image's spot and shifts PulStrength by the same
        /// distance. For example, with the baby image at Left 300 and the man image at 100, the
        /// popup moves 200 pixels left and keeps its place relative to the body.
        /// </summary>
        void doSimBabyLayout()
        {
            Width = 490;
            PulStrength.Left -= SimBabyBodyImage.Left - SimManBodyImage.Left;

            SimBabyBodyImage.Location = SimManBodyImage.Location;

            ((Bitmap)SimBabyBodyImage.Image).MakeTransparent(((Bitmap)SimBabyBodyImage.Image).GetPixel(0, 0));
            SimManBodyImage.Visible = false;
        }

        /// <summary>
        /// Designer-generated setup. It creates the popups and images and places them in the
        /// inherited contentPanel, and the resource file supplies their sizes and positions.
        /// initCustomComponents overrides several of these values afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PulseStrengthAction));
            this.SimManBodyImage = new System.Windows.Forms.PictureBox();
            this.SimBabyBodyImage = new System.Windows.Forms.PictureBox();
            this.PulStrength = new OpenSaveLibrary.ButtonMultiStatePopup();
            this.RightRadBraPulse = new OpenSaveLibrary.ButtonMultiStatePopup();
            this.CentralPulse = new OpenSaveLibrary.ButtonMultiStatePopup();
            this.LPedPulse = new OpenSaveLibrary.ButtonMultiStatePopup();
            this.RPedPulse = new OpenSaveLibrary.ButtonMultiStatePopup();
            this.LeftRadBraPulse = new OpenSaveLibrary.ButtonMultiStatePopup();
            this.contentPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.performWhenPanel.SuspendLayout();
            this.grpPerformWhen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).BeginInit();
            this.OKCancelPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SimManBodyImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SimBabyBodyImage)).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.LeftRadBraPulse);
            this.contentPanel.Controls.Add(this.RPedPulse);
            this.contentPanel.Controls.Add(this.LPedPulse);
            this.contentPanel.Controls.Add(this.CentralPulse);
            this.contentPanel.Controls.Add(this.RightRadBraPulse);
            this.contentPanel.Controls.Add(this.PulStrength);
            this.contentPanel.Controls.Add(this.SimBabyBodyImage);
            this.contentPanel.Controls.Add(this.SimManBodyImage);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // secondUpDown
            // 
            resources.ApplyResources(this.secondUpDown, "secondUpDown");
            // 
            // minuteUpDown
            // 
            resources.ApplyResources(this.minuteUpDown, "minuteUpDown");
            // 
            // testButton
            // 
            resources.ApplyResources(this.testButton, "testButton");
            // 
            // OKCancelPanel
            // 
            resources.ApplyResources(this.OKCancelPanel, "OKCancelPanel");
            // 
            // theCancelButton
            // 
            resources.ApplyResources(this.theCancelButton, "theCancelButton");
            // 
            // SimManBodyImage
            // 
            resources.ApplyResources(this.SimManBodyImage, "SimManBodyImage");
            this.SimManBodyImage.Name = "SimManBodyImage";
            this.SimManBodyImage.TabStop = false;
            // 
            // SimBabyBodyImage
            // 
            resources.ApplyResources(this.SimBabyBodyImage, "SimBabyBodyImage");
            this.SimBabyBodyImage.Name = "SimBabyBodyImage";
            this.SimBabyBodyImage.TabStop = false;
            // 
            // PulStrength
            // 
            this.PulStrength.AllowToggle = true;
            this.PulStrength.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(220)))));
            this.PulStrength.Behaviour = OpenSaveLibrary.Behaviours.CLOSE_ON_SELECT;
            this.PulStrength.ButtonSize = new System.Drawing.Size(16, 16);
            this.PulStrength.CloseOnPopupSelect = true;
            this.PulStrength.DescriptionText = "";
            this.PulStrength.ItemWidth = 50;
            resources.ApplyResources(this.PulStrength, "PulStrength");
            this.PulStrength.Name = "PulStrength";
            this.PulStrength.NumStates = 0;
            this.PulStrength.State = 0;
            this.PulStrength.TimerDelay = 200;
            // 
            // RightRadBraPulse
            // 
            this.RightRadBraPulse.AllowToggle = true;
            this.RightRadBraPulse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(220)))));
            this.RightRadBraPulse.Behaviour = OpenSaveLibrary.Behaviours.CLOSE_ON_SELECT;
            this.RightRadBraPulse.ButtonSize = new System.Drawing.Size(16, 16);
            this.RightRadBraPulse.CloseOnPopupSelect = true;
            this.RightRadBraPulse.DescriptionText = "";
            this.RightRadBraPulse.ItemWidth = 50;
            resources.ApplyResources(this.RightRadBraPulse, "RightRadBraPulse");
            this.RightRadBraPulse.Name = "RightRadBraPulse";
            this.RightRadBraPulse.NumStates = 0;
            this.RightRadBraPulse.State = 0;
            this.RightRadBraPulse.TimerDelay = 200;
            // 
            // CentralPulse
            // 
            this.CentralPulse.AllowToggle = true;
            this.CentralPulse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(220)))));
            this.CentralPulse.Behaviour = OpenSaveLibrary.Behaviours.CLOSE_ON_SELECT;
            this.CentralPulse.ButtonSize = new System.Drawing.Size(16, 16);
            this.CentralPulse.CloseOnPopupSelect = true;
            this.CentralPulse.DescriptionText = "";
            this.CentralPulse.ItemWidth = 50;
            resources.ApplyResources(this.CentralPulse, "CentralPulse");
            this.CentralPulse.Name = "CentralPulse";
            this.CentralPulse.NumStates = 0;
            this.CentralPulse.State = 0;
            this.CentralPulse.TimerDelay = 200;
            // 
            // LPedPulse
            // 
            this.LPedPulse.AllowToggle = true;
            this.LPedPulse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(220)))));
            this.LPedPulse.Behaviour = OpenSaveLibrary.Behaviours.CLOSE_ON_SELECT;
            this.LPedPulse.ButtonSize = new System.Drawing.Size(16, 16);
            this.LPedPulse.CloseOnPopupSelect = true;
            this.LPedPulse.DescriptionText = "";
            this.LPedPulse.ItemWidth = 50;
            resources.ApplyResources(this.LPedPulse, "LPedPulse");
            this.LPedPulse.Name = "LPedPulse";
            this.LPedPulse.NumStates = 0;
            this.LPedPulse.State = 0;
            this.LPedPulse.TimerDelay = 200;
            // 
            // RPedPulse
            // 
            this.RPedPulse.AllowToggle = true;
            this.RPedPulse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(220)))));
            this.RPedPulse.Behaviour = OpenSaveLibrary.Behaviours.CLOSE_ON_SELECT;
            this.RPedPulse.ButtonSize = new System.Drawing.Size(16, 16);
            this.RPedPulse.CloseOnPopupSelect = true;
            this.RPedPulse.DescriptionText = "";
            this.RPedPulse.ItemWidth = 50;
            resources.ApplyResources(this.RPedPulse, "RPedPulse");
            this.RPedPulse.Name = "RPedPulse";
            this.RPedPulse.NumStates = 0;
            this.RPedPulse.State = 0;
            this.RPedPulse.TimerDelay = 200;
            // 
            // LeftRadBraPulse
            // 
            this.LeftRadBraPulse.AllowToggle = true;
            this.LeftRadBraPulse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(220)))));
            this.LeftRadBraPulse.Behaviour = OpenSaveLibrary.Behaviours.CLOSE_ON_SELECT;
            this.LeftRadBraPulse.ButtonSize = new System.Drawing.Size(16, 16);
            this.LeftRadBraPulse.CloseOnPopupSelect = true;
            this.LeftRadBraPulse.DescriptionText = "";
            this.LeftRadBraPulse.ItemWidth = 50;
            resources.ApplyResources(this.LeftRadBraPulse, "LeftRadBraPulse");
            this.LeftRadBraPulse.Name = "LeftRadBraPulse";
            this.LeftRadBraPulse.NumStates = 0;
            this.LeftRadBraPulse.State = 0;
            this.LeftRadBraPulse.TimerDelay = 200;
            // 
            // PulseStrengthAction
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "PulseStrengthAction";
            this.contentPanel.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.performWhenPanel.ResumeLayout(false);
            this.grpPerformWhen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).EndInit();
            this.OKCancelPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SimManBodyImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SimBabyBodyImage)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Tells the base class that this element is not an event type.
        /// </summary>
        public override bool isEventType()
        {
            return false;			
        }

        /// <summary>
        /// Restores the states saved by setAttributes. Without that snapshot, a cancel would leave
        /// the user's unsaved popup choices in place.
        /// </summary>
        protected override void onCancel()
        {
            UnPackAttributes(theCancelAttributes);
        }

        public override void onExit()
        {
            base.onExit();
        }

        /// <summary>
        /// Lower-case wrapper that calls the framework's parameterless Dispose, which ends up in
        /// the Dispose(bool) override above.
        /// </summary>
        public void dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Must be called before editing starts, because theCancelAttributes is what onCancel
        /// unpacks.
        /// </summary>
        public override void setAttributes()
        {
            // Store current attributes
            theCancelAttributes = getAttributes();
        }

        /// <summary>
        /// Only the first token is used; the "-" placeholders that getSimBabyAttributes appends are
        /// never read back.
        /// </summary>
        private void unPackSimBabyAttributes(string attributes)
        {
            SupportClass.Tokenizer theTokenizer = new SupportClass.Tokenizer(attributes, ";");
            String currentToken = "";

            if (theTokenizer.HasMoreTokens())
            {
                currentToken = theTokenizer.NextToken();
                // An unknown or "-" token gives 3, so a missing value shows as no change rather
                // than raising an error.
                PulStrength.State = PulseToNumeric(currentToken);
            }
        }

        /// <summary>
        /// Tokens are read in the fixed order central, left radial, left pedal, right pedal, right
        /// radial, matching getSimManAttributes. A shorter string leaves the remaining popups at
        /// their current state.
        /// </summary>
        private void unPackSimManAttributes(string attributes)
        {
            SupportClass.Tokenizer theTokenizer = new SupportClass.Tokenizer(attributes, ";");
            String currentToken = "";

            // The first token is always central. Under VITALSIM a raw number is also accepted, and
            // then the rest of the string is ignored.
            if (theTokenizer.HasMoreTokens())
            {
                currentToken = theTokenizer.NextToken();

                if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.VITALSIM)
                {
                    // A token that is not an integer, such as "good" or "-", is read as a pulse
                    // word. No exception is raised.
                    try
                    {
                        CentralPulse.State = int.Parse(currentToken);
                        return;
                    }
                    catch (Exception)
                    {
                        CentralPulse.State = PulseToNumeric(currentToken);
                    }
                }
                else
                {
                    CentralPulse.State = PulseToNumeric(currentToken);
                }
            }

            if (theTokenizer.HasMoreTokens())
            {
                currentToken = theTokenizer.NextToken();
                // Example: "weak;good;-;-;-" sets central to 1, left radial to 0, and the last
                // three to 3.
                LeftRadBraPulse.State = PulseToNumeric(currentToken);
            }

            if (theTokenizer.HasMoreTokens())
            {
                currentToken = theTokenizer.NextToken();
                LPedPulse.State = PulseToNumeric(currentToken);
            }

            if (theTokenizer.HasMoreTokens())
            {
                currentToken = theTokenizer.NextToken();
                RPedPulse.State = PulseToNumeric(currentToken);
            }


            if (theTokenizer.HasMoreTokens())
            {
                currentToken = theTokenizer.NextToken();
                RightRadBraPulse.State = PulseToNumeric(currentToken);
            }

            // Carotid
            if ((RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.ALS) ||
                (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMJUNIOR) ||
                (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMMOM))
            {
                // A sixth token, if present, sets the carotid field only in these three modes; in
                // any other mode it is ignored.
                if (theTokenizer.HasMoreTokens())
                {
                    currentToken = theTokenizer.NextToken();
                    // An unrecognised carotid word gives 3, which writeToUnifiedFormat treats as
                    // nothing to write.
                    carotid = PulseToNumeric(currentToken);
                }
            }
        }

        /// <summary>
        /// Picks the parser by mode. The string format depends on the mode, so data written in one
        /// mode is read by the other mode's parser.
        /// </summary>
        public override void UnPackAttributes(string attributes)
        {
            if (attributes == null)
            {
	            // Turns a missing value into an empty string so that the tokenizer is never built
	            // from null.
	            attributes = "";
            }

            if (RuntimeModeController.IsSimManMode())
                unPackSimManAttributes(attributes);
            else
                unPackSimBabyAttributes(attributes);
        }

        /// <summary>
        /// Starts from the translated action name and adds a "§  "-separated entry for each popup
        /// whose state is not 3. Example: with only the left radial weak, the result is the
        /// translated action name, then "§  ", then the left radial label, ": " and the weak text.
        /// </summary>
        private string getSimManIdentification()
        {
            var noPulseChanged = true;
            var ident = Params.resTranslate("PulseStrengthActionText");

            if (LeftRadBraPulse.State != 3/*no change*/)
            {
                noPulseChanged = false;
                ident += "§  " + getPulseValueName(LEFT_RADIAL_PULSE_TEXT, LeftRadBraPulse.State);
            }

            if (RightRadBraPulse.State != 3/*no change*/)
            {
                noPulseChanged = false;
                ident += "§  " + getPulseValueName(RIGHT_RADIAL_PULSE_TEXT, RightRadBraPulse.State);
            }

            if (CentralPulse.State != 3/*no change*/)
            {
                noPulseChanged = false;
                ident += "§  " + getPulseValueName(CENTRAL_PULSE_TEXT, CentralPulse.State);
            }

            if (LPedPulse.State != 3/*no change*/)
            {
                noPulseChanged = false;
                ident += "§  " + getPulseValueName(LEFT_PEDAL_PULSE_TEXT, LPedPulse.State);
            }

            if (RPedPulse.State != 3/*no change*/)
            {
                noPulseChanged = false;
                ident += "§  " + getPulseValueName(RIGHT_PEDAL_PULSE_TEXT, RPedPulse.State);
            }

            // An empty string tells the caller that no pulse is changed, rather than returning the
            // bare action name.
            return noPulseChanged ? "" : ident;
        }
        private string getSimBabyIdentification()
        {
            // No change gives an empty identification, like the SimMan case with no pulse changed.
            if (PulStrength.State == 3/*no change*/) return "";//void row

            return Params.resTranslate("PulseStrengthActionText") + getPulseValueName("", PulStrength.State);
        }
        public override string getIdentification()
        {
            if (RuntimeModeController.IsSimManMode())
                return getSimManIdentification();
            else
                return getSimBabyIdentification();
        }

        /// <summary>
        /// Joins the five states in the order unPackSimManAttributes reads them. With every popup
        /// at 3 the result is "-;-;-;-;-".
        /// </summary>
        private string getSimManAttributes()
        {
            int leftPedal = LPedPulse.State;
            int rightPedal = RPedPulse.State;

            return NumericToPulse(CentralPulse.State) + ";" + NumericToPulse(LeftRadBraPulse.State) + ";" + NumericToPulse(leftPedal) + ";" + NumericToPulse(rightPedal) + ";" + NumericToPulse(RightRadBraPulse.State);
        }

        private string getSimBabyAttributes()
        {
            // Pads the one real value with three "-" fields. For a weak pulse this gives
            // "weak;-;-;-".
            return NumericToPulse(PulStrength.State) + ";-;-;-";
        }

        /// <summary>
        /// The same string serves as the saved attribute data and as the cancel snapshot taken in
        /// setAttributes.
        /// </summary>
        public override string getAttributes()
        {
            if (RuntimeModeController.IsSimManMode())
                return getSimManAttributes();
            else
                return getSimBabyAttributes();
        }

        /// <summary>
        /// Adds one response to the group for each pulse that is not at 3. The SimBaby branch
        /// returns early. The SimMan pulses then follow, each filtered by running mode and by
        /// ScenEdit.Get().Was3GScenario.
        /// </summary>
        public override void writeToUnifiedFormat(Zalrevel.ScenarioFileLib.ResponseGroupType responseGroup)
        {
            // SimBaby
            if (RuntimeModeController.IsSimBabyMode() && PulStrength.State != 3) //3= no change
            {
                // Obtained only when the SimBaby pulse has a value, so a no-change state adds
                // nothing to the group.
                SingleValueResponseType unifiedSingleValueResponse = Unified.getSingleValueResponse(responseGroup);
                string valAsString = "";

                //SimBaby needs different with Pulse response
                if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMBABY)
                {
                    // Runs when the running mode is exactly SIMBABY: the state goes out as a pulse
                    // word under the central pulse id.
                    if (PulStrength.State == 0)//0=norm
                    {
                        valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.STRONG);
                    }
                    if (PulStrength.State == 1)//1=Weak
                    {
                        valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WEAK);
                    }
                    if (PulStrength.State == 2)//2=absent
                    {
                        valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NONE);
                    }

                    // 154 = CentralPulse
                    unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CentralPulse);

                }
                else
                {
                    // Runs in other modes that IsSimBabyMode() accepts: the state becomes a
                    // true/false value under the standard pulse id. Only absent (2) gives true;
                    // normal and weak both give false.
                    if (PulStrength.State == 0)//0=norm
                    {
                        valAsString = Unified.toUnifiedString(false);
                    }
                    if (PulStrength.State == 1)//1=Weak
                    {
                        valAsString = Unified.toUnifiedString(false);
                    }
                    if (PulStrength.State == 2)//2=absent
                    {
                        valAsString = Unified.toUnifiedString(true);
                    }

                    // 152 = StandardPulse
                    unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.StandardPulse);
                }

                unifiedSingleValueResponse.NewValue = valAsString;
                return;
            }

            // A SimBaby pulse left unchanged writes nothing; the SimMan pulses below are not its own.
            if (RuntimeModeController.IsSimBabyMode())
                return;

            //for SimJunior
            if (CentralPulse.State != 3)//no change
            {
                // Shared by both writes below. A state outside 0 to 2 leaves it as the empty
                // string.
                string valAsString = "";
                if (CentralPulse.State == 0)
                {
                    valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.STRONG);
                }

                if (CentralPulse.State == 1)
                {
                    valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WEAK);
                }

                if (CentralPulse.State == 2)
                {
                    valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NONE);
                }

                // VitalSim
                if ((RuntimeModeController.GetRunningMode() != RuntimeModeController.RuntimeMode.VITALSIM) && (RuntimeModeController.GetRunningMode() != RuntimeModeController.RuntimeMode.SIMBABY))
                {
                    // 154 = CentralPulse
                    SingleValueResponseType unifiedSingleValueResponse = Unified.getSingleValueResponse(responseGroup);
                    // Covers every mode except VITALSIM and SIMBABY.
                    unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CentralPulse);
                    unifiedSingleValueResponse.NewValue = valAsString;
                }
                else if ((RuntimeModeController.GetRunningMode() != RuntimeModeController.RuntimeMode.VITALSIM) || ScenEdit.Get().Was3GScenario)
                {
                    // SimBaby
                    if (RuntimeModeController.GetRunningMode() != RuntimeModeController.RuntimeMode.SIMBABY && RuntimeModeController.GetRunningMode() != RuntimeModeController.RuntimeMode.SIMNEWB)//SimNewb
                    {
                        // 154 = CentralPulse
                        SingleValueResponseType unifiedSingleValueResponse = Unified.getSingleValueResponse(responseGroup);
                        // Traced through both conditions, this write happens only in VITALSIM when
                        // Was3GScenario is true; a plain VITALSIM scenario writes no central
                        // pulse.
                        unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CentralPulse);
                        unifiedSingleValueResponse.NewValue = valAsString;
                    }
                }
            }

            // SimMan 3G
            if (LeftRadBraPulse.State != 3)//no change
            {
                // State 4, the "strong" file word, maps to UNSET here, while 0 maps to STRONG.
                string valAsString = "";
                if (LeftRadBraPulse.State == 4)
                {
                    valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.UNSET);
                }

                if (LeftRadBraPulse.State == 0)
                {
                    valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.STRONG);
                }

                if (LeftRadBraPulse.State == 1)
                {
                    valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WEAK);
                }

                if (LeftRadBraPulse.State == 2)
                {
                    valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NONE);
                }

                // 166: LeftRadialPulse(3)
                SingleValueResponseType unifiedSingleValueResponse = Unified.getSingleValueResponse(responseGroup);
                // The left radial value is written in every mode that reaches this point.
                unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.LeftRadialPulse);
                unifiedSingleValueResponse.NewValue = valAsString;

                // A 3G scenario also gets the same value under the second left radial id, so it
                // carries two responses for one pulse.
                if (ScenEdit.Get().Was3GScenario == true)
                {
                    // 170: LeftRadialPulse(4)
                    SingleValueResponseType unifiedSingleValueResponse4 = Unified.getSingleValueResponse(responseGroup);
                    unifiedSingleValueResponse4.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.LeftRadialPulse4);
                    unifiedSingleValueResponse4.NewValue = valAsString;
                }
            }

            // LPedPulse
            if (LPedPulse.State != 3)//no change
            {
                // 158 = LPedalPulse;
                SingleValueResponseType unifiedSingleValueResponse = Unified.getSingleValueResponse(responseGroup);
                // The id is set before the value, and only states 0 to 2 assign a value here.
                unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.LeftPedalPulse);

                if (LPedPulse.State == 0)
                {
                    unifiedSingleValueResponse.NewValue = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.STRONG);
                }

                if (LPedPulse.State == 1)
                {
                    unifiedSingleValueResponse.NewValue = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WEAK);
                }

                if (LPedPulse.State == 2)
                {
                    unifiedSingleValueResponse.NewValue = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NONE);
                }
            }

            // RPedPulse
            if (RPedPulse.State != 3)//no change
            {
                // 156 = RPedalPulse;
                SingleValueResponseType unifiedSingleValueResponse = Unified.getSingleValueResponse(responseGroup);
                // Mirrors the left pedal block, under the right pedal id.
                unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.RightPedalPulse);

                if (RPedPulse.State == 0)//0 = strong
                {
                    unifiedSingleValueResponse.NewValue = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.STRONG);
                }

                if (RPedPulse.State == 1)//1 = weak
                {
                    unifiedSingleValueResponse.NewValue = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WEAK);
                }

                if (RPedPulse.State == 2)//2 = absent
                {
                    unifiedSingleValueResponse.NewValue = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NONE);
                }
            }

            // 3G only properties from from here
            if ((RuntimeModeController.GetRunningMode() != RuntimeModeController.RuntimeMode.ALS) && (RuntimeModeController.GetRunningMode() != RuntimeModeController.RuntimeMode.SIMJUNIOR))
            {
                // Right radial is skipped in ALS and SIMJUNIOR, and in VITALSIM unless
                // Was3GScenario is true.
                if ((RuntimeModeController.GetRunningMode() != RuntimeModeController.RuntimeMode.VITALSIM) || ScenEdit.Get().Was3GScenario)
                {
                    // RightRadialPulse
                    if (RightRadBraPulse.State != 3)//no change
                    {
                        string valAsString = "";
                        if (RightRadBraPulse.State == 4)
                        {
                            valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.UNSET);
                        }

                        if (RightRadBraPulse.State == 0)
                        {
                            valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.STRONG);
                        }

                        if (RightRadBraPulse.State == 1)
                        {
                            valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WEAK);
                        }

                        if (RightRadBraPulse.State == 2)
                        {
                            valAsString = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NONE);
                        }

                        // Unlike left radial, only one response is written here, and Was3GScenario
                        // chooses which of the two right radial ids it uses.
                        if (ScenEdit.Get().Was3GScenario == false)
                        {
                            SingleValueResponseType unifiedSingleValueResponse = Unified.getSingleValueResponse(responseGroup);
                            unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.RightRadialPulse);
                            unifiedSingleValueResponse.NewValue = valAsString;
                        }
                        else
                        {
                            SingleValueResponseType unifiedSingleValueResponse = Unified.getSingleValueResponse(responseGroup);
                            unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.RightRadialPulse4);
                            unifiedSingleValueResponse.NewValue = valAsString;
                        }
                    }
                }
            }

            //CAROTID
            if (carotid != 3)//no change
            {
                // Carotid stays 3 unless unPackSimManAttributes read a sixth token in ALS,
                // SIMJUNIOR or SIMMOM, so other modes never reach this write.
                string strTemp = "";
                if (carotid == 4)
                {
                    strTemp = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.UNSET);
                }
                if (carotid == 0)
                {
                    strTemp = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.STRONG);
                }
                if (carotid == 1)
                {
                    strTemp = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WEAK);
                }
                if (carotid == 2)
                {
                    strTemp = Unified.toUnifiedString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NONE);
                }

                // 154 = CentralPulse
                SingleValueResponseType unifiedSingleValueResponse = Unified.getSingleValueResponse(responseGroup);
                // The carotid value uses the same central pulse id as the central popup above.
                unifiedSingleValueResponse.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CentralPulse);
                unifiedSingleValueResponse.NewValue = strTemp;
            }
        }

        /// <summary>
        /// Converts a pulse value as string to the internal value
        /// </summary>
        /// <param name="_abstractState">state of the pulse</param>
        /// <returns>the internal number of the pulse</returns>
        private int PulseToNumeric(string _abstractState)
        {
            // Maps the attribute words to state numbers. Any other text, including "-" and the
            // empty string, gives the no-change value.
            switch (_abstractState)
            {
                case "good": return (int)PulseValue.NORMAL;//0
                case "weak": return (int)PulseValue.WEAK;//1
                case "no": return (int)PulseValue.ABSENT;//2
                case "strong": return (int)PulseValue.STRONG;//4
                default: return (int)PulseValue.NO_CHANGE; //3
            }
        }

        /// <summary>
        /// Converts the internal numeric value of the pulse to a string value
        /// </summary>
        /// <param name="_numericValue">the internal number of the pulse</param>
        /// <returns>the state of the pulse as string</returns>
        private string NumericToPulse(int _numericValue)
        {
            // The inverse of PulseToNumeric. Every unlisted number, including no change (3),
            // becomes "-", which PulseToNumeric reads back as 3.
            switch (_numericValue)
            {
                case (int)PulseValue.NORMAL: return "good";
                case (int)PulseValue.WEAK: return "weak";
                case (int)PulseValue.ABSENT: return "no";
                case (int)PulseValue.STRONG: return "strong";
                default: return "-";
            }
        }

        /// <summary>
        /// Converts the pulse value to it's connected string value
        /// </summary>
        /// <param name="_pulseName">name of the pulse value</param>
        /// <param name="_numericValue">internal value of the pulse state</param>
        /// <returns>the human readable state of the pulse value</returns>
        public string getPulseValueName(string _pulseName, int _numericValue)
        {
            // The label is translated first and followed by ": ". Only normal, weak and absent
            // return text; any other state, including no change and strong, returns an empty
            // string without the label.
            string pulseName = Params.resTranslate(_pulseName) + ": "; // added colon after pulse name to get a nicer output
            switch (_numericValue)
            {
                case (int)PulseValue.NORMAL:
                    return pulseName + Params.resTranslate(NORM_TEXT);
                case (int)PulseValue.WEAK:
                    return pulseName + Params.resTranslate(WEAK_TEXT);
                case (int)PulseValue.ABSENT:
                    return pulseName + Params.resTranslate(ABSENT_TEXT);
                default: return "";
            }
        }
    }
}
