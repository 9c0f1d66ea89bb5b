/*
 * Provides a scenario dialog element where the user picks auscultation sounds and optional volumes
 * for the right lung, left lung, heart and, in SimMan mode, the bowel, with arrows drawn from each
 * selector to a torso image. The constructor fills the combo boxes in a fixed order, and
 * sound_ID_Convert turns each list position into a device sound ID. The same conversion runs in
 * reverse when a saved string is loaded. getAttributes writes an eight-field semicolon string, and
 * UnPackAttributes reads it back into the controls or, for unified-format and VitalSim strings,
 * into NonPresetResponses, which writeToUnifiedFormat later copies out. getAssociatedCode and
 * getIdentification render the current control state as manikin commands and export text, while
 * setAttributes and onCancel restore the dialog by reparsing a snapshot string.
 */
namespace SimMan {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using System.Data;
    using System.Text;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Xml.Serialization;
    using System.Drawing.Drawing2D;
    using Zalrevel.ScenarioFileLib;     
    using ZalrevelWidgets;

    /// <summary>
    /// Apart from NonPresetResponses, all editing state lives in the combo boxes, checkboxes and
    /// sliders, and every serializer below reads those controls directly. Any change to a list or
    /// control must therefore be mirrored in fillComboBoxes, sound_ID_Convert, getAttributes,
    /// UnPackAttributes and getAssociatedCode together.
    /// </summary>
    public class SoundAction : ScenarioElement{

       #region membervariables
        /// <summary>
        /// Unified-format responses produced while parsing; only the unified branch of
        /// UnPackAttributes and UnPackAttributesVS fill it, and nothing here shows it in the
        /// controls. Each parse appends to the list rather than replacing it, and
        /// writeToUnifiedFormat passes every entry on.
        /// </summary>
        private List<SingleValueResponseType> NonPresetResponses = new List<SingleValueResponseType>();

        #endregion membervariables

        #region Constructor
        /// <summary>
        /// The order of these calls matters: InitializeComponent creates the controls that the
        /// handler, layout and tooltip steps then reference, and the picture-box sizes read further
        /// down only hold after it has applied the designer resources.
        /// </summary>
        public SoundAction(){
            InitializeComponent();
            InitializeEventHandlers();
            AdjustLayout();
            InitializeToolTip();
      
            // The torso bitmaps come from the same resource keys the designer uses for the two
            // picture boxes. GetObject returns null for an absent key, and the Bitmap cast and
            // GetPixel call below would then throw, so both keys must exist in the resources.
            System.Resources.ResourceManager rm = new ResourceManager(typeof(SoundAction));
            SimManImage = (Image)(rm.GetObject("simmanPictureBox.Image"));
            SimBabyImage = (Image)(rm.GetObject("simbabyPictureBox.Image"));

            // currentPictureBox only supplies the rectangle in which OnContentPanelPaint draws
            // TorsoImage. The mode test here, in fillComboBoxes, in calculateArrowEndPoints and in
            // the handlers must agree, or the arrows will point into the wrong image.
            if (RuntimeModeController.IsSimManMode()) {
                currentPictureBox = simmanPictureBox;
                TorsoImage = SimManImage;
            } else {
                currentPictureBox = simbabyPictureBox;
                TorsoImage = SimBabyImage;
            }


            //make back ground color transparent because we do not draw the entire rectangle
            System.Drawing.Color ImageBackColor;
            // The top-left pixel is taken as the background colour, and every pixel of that colour
            // becomes transparent, so torso pixels that match the corner colour vanish as well.
            // This lets the panel show through when the image is drawn without its rectangle.
            ImageBackColor = ((System.Drawing.Bitmap)TorsoImage).GetPixel(0, 0);
                ((System.Drawing.Bitmap)TorsoImage).MakeTransparent(ImageBackColor);

                // InitializeComponent loads designer item lists from resources, and they are
                // cleared here so that fillComboBoxes is the only source of items. Without this,
                // the designer entries would come first and shift every index, and the index
                // arithmetic in the getters and sound_ID_Convert would pick different sounds.
                Bowel.Items.Clear();
                LLung.Items.Clear();
                RLung.Items.Clear();
                Heart.Items.Clear();

                // In SimBaby mode the bowel controls are hidden and never filled. The form grows
                // by the width difference between the two picture boxes, and the left-lung
                // controls move right by the same amount so they stay beside the wider image. For
                // example, boxes 300 and 240 pixels wide widen the form by 60 and move each
                // left-lung control 60 pixels right.
                if (RuntimeModeController.IsSimBabyMode()) {
                    Bowel.Visible = false;
                    BowelLabel.Visible = false;
                    BowelTrackBar.Visible = false;
                    this.Width += (simbabyPictureBox.Width - simmanPictureBox.Width);
                        LLung.Location = new Point(LLung.Location.X + (simbabyPictureBox.Width - simmanPictureBox.Width), LLung.Location.Y);
                        LLungLabel.Location = new Point(LLungLabel.Location.X + (simbabyPictureBox.Width - simmanPictureBox.Width), LLungLabel.Location.Y);
                        LLungTrackBar.Location = new Point(LLungTrackBar.Location.X + (simbabyPictureBox.Width - simmanPictureBox.Width), LLungTrackBar.Location.Y);
                }

                    // Neither picture box is ever shown. They keep their designer bounds so that
                    // calculateArrowEndPoints and OnContentPanelPaint can use them as layout
                    // rectangles, while the image itself is painted directly onto contentPanel.
                    simmanPictureBox.Visible = false;
                    simbabyPictureBox.Visible = false;

                    // Arrow endpoints are computed once, from the picture-box bounds as they stand
                    // now, so a later move of a picture box leaves the arrows aimed at the old
                    // spot. fillComboBoxes must come after the Items.Clear calls above.
                    calculateArrowEndPoints();
                    fillComboBoxes();

                    // Captions come from Params.resTranslate, so they follow the selected language
                    // rather than the designer resource text.
                    this.Text = Params.resTranslate("titleSoundText");
                OKButton.Text = Params.resTranslate("labelOkText");
                theCancelButton.Text = Params.resTranslate("labelCancelText");

                // sliders - change location of sliders to accomodate larger window size
                LLungTrackBar.Left = 410;
                    LLungTrackBar.Top = 60;
                    LLungTrackBar.Width = 26;
                    LLungTrackBar.Height = 102;
                // Right-lung and heart sliders sit in a column at x 170, and left-lung and bowel
                // sliders at x 410; rows start at top 60 and 256, and each slider is 26 by 102.
                // Because these assignments run after the mode-specific shifts above, they decide
                // the final slider placement in every mode.
                RLungTrackBar.Left = 170;
                RLungTrackBar.Top = 60;
                RLungTrackBar.Width = 26;
                RLungTrackBar.Height = 102;
                BowelTrackBar.Left = 410;
                    BowelTrackBar.Top = 256;
                    BowelTrackBar.Width = 26;
                    BowelTrackBar.Height = 102;
                HeartTrackBar.Left = 170;
                HeartTrackBar.Top = 256;
                HeartTrackBar.Width = 26;
                HeartTrackBar.Height = 102;

                // Update makes the form repaint its invalidated regions immediately, picking up
                // the caption and layout changes made above.
                this.Update();
        }
        #endregion Constructor


        /*
         * Method:fillComboBoxes
         * determines correct sound options based on Capability
         */
        private void fillComboBoxes() {
                // Every list begins with No Change at index 0 and Normal at index 1. The getters,
                // getAttributes and getAssociatedCode subtract one from a nonzero index before
                // calling sound_ID_Convert, so an item's position in these arrays is its key into
                // the conversion table; inserting or reordering an entry changes the saved IDs of
                // every entry after it. In SimMan mode the lung lists give IDs 0 to 7, matching
                // the eight-entry simman table, and the bowel list gives 0 to 13, matching
                // simman_gui.
                if (RuntimeModeController.IsSimManMode()) {
                    this.Bowel.Items.AddRange(new object[] {
                        Params.resTranslate("NoChangeText"), 
						Params.resTranslate("NormalText"), 
						Params.resTranslate("Normal Bowel 20 Year Old"), 
						Params.resTranslate("Normal Bowel 60 Year Old"), 
						Params.resTranslate("Borborygmus"), 
						Params.resTranslate("Crohns Disease"),
						Params.resTranslate("Diarrhea"), 
						Params.resTranslate("Hyperactive"), 
						Params.resTranslate("Hyperactive Bowel 16 Year Old"),
                        Params.resTranslate("Hypoactive"),
                        Params.resTranslate("Hypoactive Bowel Codeine"), 
						Params.resTranslate("Hypoactive Bowel Postop"), 
						Params.resTranslate("Hypoactive Bowel Preop"), 
						Params.resTranslate("Irritable Bowel Syndrome"), 
						Params.resTranslate("Ulcerative Colitis")
					});
                    // In SimMan mode, heart positions map through the eight-entry simbaby table.
                    // For example, Aortic Stenosis at index 2 becomes ID 1, simbaby[1] is 5, and
                    // getAttributes stores 6, which heartIndexToUnifiedEnum reads back as
                    // AorticStenosis.
                    this.Heart.Items.AddRange(new object[] {
                        Params.resTranslate("NoChangeText"),
						Params.resTranslate("NormalText"), 
						Params.resTranslate("Aortic Stenosis"),
						Params.resTranslate("Austin Flint Murmur"),
						Params.resTranslate("Friction Rub"),
						Params.resTranslate("Mitral Valve Prolapse"),
						Params.resTranslate("Systolic Murmur"),
						Params.resTranslate("Diastolic Murmur"),
                        Params.resTranslate("OS70Text")
					});
                    // The two lung lists are identical because channels 21 and 22 share the simman
                    // table. Pleural Rub at index 4 becomes ID 3, simman[3] is 6, and the stored
                    // value 7 is PleuralRub in lungIndexToUnifiedEnum.
                    this.LLung.Items.AddRange(new object[] {
                        Params.resTranslate("NoChangeText"), 
						Params.resTranslate("NormalText"), 
						Params.resTranslate("Crackles"), 
						Params.resTranslate("Gurgling Rhonchi"), 
						Params.resTranslate("Pleural Rub"), 
						Params.resTranslate("Pneumonia"), 
						Params.resTranslate("Rhonchi"),
                        Params.resTranslate("Stridor"), 
						Params.resTranslate("Wheezes")
					});
                    this.RLung.Items.AddRange(new object[] {Params.resTranslate("NoChangeText"), 
						Params.resTranslate("NormalText"), 
						Params.resTranslate("Crackles"), 
						Params.resTranslate("Gurgling Rhonchi"), 
						Params.resTranslate("Pleural Rub"), 
						Params.resTranslate("Pneumonia"), 
						Params.resTranslate("Rhonchi"),
                        Params.resTranslate("Stridor"), 
						Params.resTranslate("Wheezes")
					});
                } else {
                    // Outside SimMan mode the lung lists have seven entries, giving IDs 0 to 5 to
                    // match the six-entry simbaby_gui table. Rhonchi at index 2 becomes ID 1,
                    // simbaby_gui[1] is 7, and the stored value 8 is Rhonchi in
                    // lungIndexToUnifiedEnum. Bowel is left empty in this branch.
                    this.RLung.Items.AddRange(new object[] {
						Params.resTranslate("NoChangeText"), 
						Params.resTranslate("NormalText"), 
						Params.resTranslate("Rhonchi"),
                        Params.resTranslate("Stridor"),
						Params.resTranslate("Wheezes"),
						Params.resTranslate("Coarse Crackles"),
						Params.resTranslate("Fine Crackles") });
                    
                    this.LLung.Items.AddRange(new object[] {
						Params.resTranslate("NoChangeText"), 
						Params.resTranslate("NormalText"),
						Params.resTranslate("Rhonchi"),
                        Params.resTranslate("Stridor"),
						Params.resTranslate("Wheezes"),
						Params.resTranslate("Coarse Crackles"),
						Params.resTranslate("Fine Crackles") });

                    // These heart IDs 0 to 5 map through newbaby, whose larger entries give stored
                    // numbers 13 to 16. Early Systolic Murmur at index 2 becomes ID 1, newbaby[1]
                    // is 13, and it is stored as 14, which heartIndexToUnifiedEnum reads as
                    // EarlySystolicMurmur.
                    this.Heart.Items.AddRange(new object[] {
						Params.resTranslate("NoChangeText"),
						Params.resTranslate("NormalText"),
						Params.resTranslate("Early Systolic Murmur"),
						Params.resTranslate("Holosystolic Murmur"),
						Params.resTranslate("Diastolic Murmur"),
						Params.resTranslate("Continuous Murmur"),
                        Params.resTranslate("Gallop")});
                   
                }
                LLung.SelectedIndex = 0;  // index of "No Change" option
                    RLung.SelectedIndex = 0;  //default to "No Change"
                    Heart.SelectedIndex = 0;  //default to "No Change"
                    // Bowel is set only in SimMan mode because its list is empty otherwise, and
                    // setting SelectedIndex to 0 on an empty ComboBox throws
                    // ArgumentOutOfRangeException.
                    if (RuntimeModeController.IsSimManMode()) {
                        Bowel.SelectedIndex = 0;  //default to "No Change"
                    }
        }

        /*
         * Method: calculateArrowEndPoints()
         */
        private void calculateArrowEndPoints() {
            // Each endpoint is a fixed fraction of the picture box, measured from its top-left
            // corner, with the product truncated by the int cast. For a box at Left 100 and Top 50
            // that is 200 wide and 300 tall, rlung_x2 is 100 + 60 = 160 and rlung_y2 is 50 + 150 =
            // 200. The matching start points are taken from the combo boxes at paint time.
            if (RuntimeModeController.IsSimManMode()) {
                rlung_x2 = simmanPictureBox.Left + (int)(0.30 * simmanPictureBox.Width);
                        rlung_y2 = simmanPictureBox.Top + (int)(0.50 * simmanPictureBox.Height);
                        llung_x2 = simmanPictureBox.Left + (int)(0.70 * simmanPictureBox.Width);
                        llung_y2 = simmanPictureBox.Top + (int)(0.50 * simmanPictureBox.Height);
                        bowel_x2 = simmanPictureBox.Left + (int)(0.64 * simmanPictureBox.Width);
                        bowel_y2 = simmanPictureBox.Top + (int)(0.73 * simmanPictureBox.Height);
                        heart_x2 = simmanPictureBox.Left + (int)(0.5 * simmanPictureBox.Width);
                        heart_y2 = simmanPictureBox.Top + (int)(0.53 * simmanPictureBox.Height);
            } else {
                // The SimBaby image uses its own fractions: both lung endpoints share a height of
                // 0.45, and they sit nearer the centre line, at 0.45 and 0.6 of the width, than
                // the SimMan ones.
                rlung_x2 = simbabyPictureBox.Left + (int)(0.45 * simbabyPictureBox.Width);
                        rlung_y2 = simbabyPictureBox.Top + (int)(0.45 * simbabyPictureBox.Height);
                        llung_x2 = simbabyPictureBox.Left + (int)(0.6 * simbabyPictureBox.Width);
                        llung_y2 = simbabyPictureBox.Top + (int)(0.45 * simbabyPictureBox.Height);
                        bowel_x2 = simbabyPictureBox.Left + (int)(0.7 * simbabyPictureBox.Width);
                        bowel_y2 = simbabyPictureBox.Top + (int)(0.75 * simbabyPictureBox.Height);
                        heart_x2 = simbabyPictureBox.Left + (int)(0.53 * simbabyPictureBox.Width);
                        heart_y2 = simbabyPictureBox.Top + (int)(0.5 * simbabyPictureBox.Height);
            }
        }

        /// <summary>
        /// Required by .net
        /// </summary>
        private void InitializeComponent() {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundAction));
                    this.simmanPictureBox = new System.Windows.Forms.PictureBox();
                    this.Heart = new System.Windows.Forms.ComboBox();
                    this.LLung = new System.Windows.Forms.ComboBox();
                    this.RLung = new System.Windows.Forms.ComboBox();
                    this.Bowel = new System.Windows.Forms.ComboBox();
                    this.HeartLabel = new System.Windows.Forms.Label();
                    this.BowelLabel = new System.Windows.Forms.Label();
                    this.LLungLabel = new System.Windows.Forms.Label();
                    this.RLungLabel = new System.Windows.Forms.Label();
                    this.changeRLVol = new System.Windows.Forms.CheckBox();
                    this.changeHVol = new System.Windows.Forms.CheckBox();
                    this.changeLLVol = new System.Windows.Forms.CheckBox();
                    this.changeBVol = new System.Windows.Forms.CheckBox();
                    this.RLungTrackBar = new ZalrevelWidgets.SAPSslider();
                    this.HeartTrackBar = new ZalrevelWidgets.SAPSslider();
                    this.BowelTrackBar = new ZalrevelWidgets.SAPSslider();
                    this.simbabyPictureBox = new System.Windows.Forms.PictureBox();
                    this.LLungTrackBar = new ZalrevelWidgets.SAPSslider();
                    this.contentPanel.SuspendLayout();
                    this.bottomPanel.SuspendLayout();
                    this.performWhenPanel.SuspendLayout();
                    this.grpPerformWhen.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).BeginInit();
                    ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).BeginInit();
                    this.OKCancelPanel.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.simmanPictureBox)).BeginInit();
                    ((System.ComponentModel.ISupportInitialize)(this.simbabyPictureBox)).BeginInit();
                    this.SuspendLayout();
                    this.contentPanel.Controls.Add(this.LLungTrackBar);
                    this.contentPanel.Controls.Add(this.BowelTrackBar);
                    this.contentPanel.Controls.Add(this.HeartTrackBar);
                    this.contentPanel.Controls.Add(this.RLungTrackBar);
                    this.contentPanel.Controls.Add(this.changeBVol);
                    this.contentPanel.Controls.Add(this.changeLLVol);
                    this.contentPanel.Controls.Add(this.changeHVol);
                    this.contentPanel.Controls.Add(this.changeRLVol);
                    this.contentPanel.Controls.Add(this.simmanPictureBox);
                    this.contentPanel.Controls.Add(this.Heart);
                    this.contentPanel.Controls.Add(this.Bowel);
                    this.contentPanel.Controls.Add(this.RLung);
                    this.contentPanel.Controls.Add(this.LLung);
                    this.contentPanel.Controls.Add(this.HeartLabel);
                    this.contentPanel.Controls.Add(this.BowelLabel);
                    this.contentPanel.Controls.Add(this.RLungLabel);
                    this.contentPanel.Controls.Add(this.LLungLabel);
                    this.contentPanel.Controls.Add(this.simbabyPictureBox);
                resources.ApplyResources(this.contentPanel, "contentPanel");
                resources.ApplyResources(this.bottomPanel, "bottomPanel");
                resources.ApplyResources(this.performWhenPanel, "performWhenPanel");
                resources.ApplyResources(this.grpPerformWhen, "grpPerformWhen");
                resources.ApplyResources(this.occursButton, "occursButton");
                resources.ApplyResources(this.notOccursButton, "notOccursButton");
                resources.ApplyResources(this.neverOccursButton, "neverOccursButton");
                resources.ApplyResources(this.secondUpDown, "secondUpDown");
                resources.ApplyResources(this.minuteUpDown, "minuteUpDown");
                resources.ApplyResources(this.secondLabel, "secondLabel");
                resources.ApplyResources(this.minuteLabel, "minuteLabel");
                resources.ApplyResources(this.testButton, "testButton");
                resources.ApplyResources(this.OKCancelPanel, "OKCancelPanel");
                resources.ApplyResources(this.OKButton, "OKButton");
                resources.ApplyResources(this.theCancelButton, "theCancelButton");
                resources.ApplyResources(this.simmanPictureBox, "simmanPictureBox");
                this.simmanPictureBox.Name = "simmanPictureBox";
                this.simmanPictureBox.TabStop = false;
                this.Heart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                resources.ApplyResources(this.Heart, "Heart");
                this.Heart.Items.AddRange(new object[] {
            resources.GetString("Heart.Items"),
            resources.GetString("Heart.Items1"),
            resources.GetString("Heart.Items2"),
            resources.GetString("Heart.Items3"),
            resources.GetString("Heart.Items4"),
            resources.GetString("Heart.Items5"),
            resources.GetString("Heart.Items6")});
                this.Heart.Name = "Heart";
                this.LLung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                resources.ApplyResources(this.LLung, "LLung");
                this.LLung.Items.AddRange(new object[] {
            resources.GetString("LLung.Items"),
            resources.GetString("LLung.Items1"),
            resources.GetString("LLung.Items2"),
            resources.GetString("LLung.Items3"),
            resources.GetString("LLung.Items4"),
            resources.GetString("LLung.Items5"),
            resources.GetString("LLung.Items6"),
            resources.GetString("LLung.Items7")});
                this.LLung.Name = "LLung";
                this.RLung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                resources.ApplyResources(this.RLung, "RLung");
                this.RLung.Items.AddRange(new object[] {
            resources.GetString("RLung.Items"),
            resources.GetString("RLung.Items1"),
            resources.GetString("RLung.Items2"),
            resources.GetString("RLung.Items3"),
            resources.GetString("RLung.Items4"),
            resources.GetString("RLung.Items5"),
            resources.GetString("RLung.Items6"),
            resources.GetString("RLung.Items7")});
                this.RLung.Name = "RLung";
                this.Bowel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                resources.ApplyResources(this.Bowel, "Bowel");
                this.Bowel.Items.AddRange(new object[] {
            resources.GetString("Bowel.Items"),
            resources.GetString("Bowel.Items1"),
            resources.GetString("Bowel.Items2"),
            resources.GetString("Bowel.Items3"),
            resources.GetString("Bowel.Items4"),
            resources.GetString("Bowel.Items5"),
            resources.GetString("Bowel.Items6"),
            resources.GetString("Bowel.Items7"),
            resources.GetString("Bowel.Items8"),
            resources.GetString("Bowel.Items9"),
            resources.GetString("Bowel.Items10"),
            resources.GetString("Bowel.Items11"),
            resources.GetString("Bowel.Items12"),
            resources.GetString("Bowel.Items13"),
            resources.GetString("Bowel.Items14")});
                this.Bowel.Name = "Bowel";

                resources.ApplyResources(this.HeartLabel, "HeartLabel");
                this.HeartLabel.Name = "HeartLabel";

                resources.ApplyResources(this.BowelLabel, "BowelLabel");
                this.BowelLabel.Name = "BowelLabel";

                resources.ApplyResources(this.LLungLabel, "LLungLabel");
                this.LLungLabel.Name = "LLungLabel";

                resources.ApplyResources(this.RLungLabel, "RLungLabel");
                    this.RLungLabel.Name = "RLungLabel";

                    resources.ApplyResources(this.changeRLVol, "changeRLVol");
                    this.changeRLVol.Name = "changeRLVol";

                    resources.ApplyResources(this.changeHVol, "changeHVol");
                    this.changeHVol.Name = "changeHVol";

                    resources.ApplyResources(this.changeLLVol, "changeLLVol");
                    this.changeLLVol.Name = "changeLLVol";

                    resources.ApplyResources(this.changeBVol, "changeBVol");
                    this.changeBVol.Name = "changeBVol";
                    this.RLungTrackBar.BackColor = System.Drawing.Color.Transparent;
                    this.RLungTrackBar.BarPenColor = System.Drawing.Color.Black;
                    this.RLungTrackBar.DisplayIncreaseDecrease = false;
                    this.RLungTrackBar.DisplayPlusMinusLabels = true;
                    this.RLungTrackBar.DisplayReversedThumb = false;
                    this.RLungTrackBar.LargeChange = ((uint)(1u));
                    resources.ApplyResources(this.RLungTrackBar, "RLungTrackBar");
                    this.RLungTrackBar.Maximum = 9;
                    this.RLungTrackBar.MouseEffects = false;
                    this.RLungTrackBar.Name = "RLungTrackBar";
                    this.RLungTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
                    this.RLungTrackBar.SliderBarExtension = 0;
                    this.RLungTrackBar.SmallChange = ((uint)(1u));
                    this.RLungTrackBar.ThumbPenColor = System.Drawing.Color.Black;
                    this.RLungTrackBar.ThumbSize = 10;
                    this.RLungTrackBar.Value = 5;
                    this.HeartTrackBar.BackColor = System.Drawing.Color.Transparent;
                    this.HeartTrackBar.BarPenColor = System.Drawing.Color.Black;
                    this.HeartTrackBar.DisplayIncreaseDecrease = false;
                    this.HeartTrackBar.DisplayPlusMinusLabels = true;
                    this.HeartTrackBar.DisplayReversedThumb = false;
                    this.HeartTrackBar.LargeChange = ((uint)(1u));
                    resources.ApplyResources(this.HeartTrackBar, "HeartTrackBar");
                    this.HeartTrackBar.Maximum = 9;
                    this.HeartTrackBar.MouseEffects = false;
                    this.HeartTrackBar.Name = "HeartTrackBar";
                    this.HeartTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
                    this.HeartTrackBar.SliderBarExtension = 0;
                    this.HeartTrackBar.SmallChange = ((uint)(1u));
                    this.HeartTrackBar.ThumbPenColor = System.Drawing.Color.Black;
                    this.HeartTrackBar.ThumbSize = 10;
                    this.HeartTrackBar.Value = 9;
                    this.BowelTrackBar.BackColor = System.Drawing.Color.Transparent;
                    this.BowelTrackBar.BarPenColor = System.Drawing.Color.Black;
                    this.BowelTrackBar.DisplayIncreaseDecrease = false;
                    this.BowelTrackBar.DisplayPlusMinusLabels = true;
                    this.BowelTrackBar.DisplayReversedThumb = false;
                    this.BowelTrackBar.LargeChange = ((uint)(1u));
                    resources.ApplyResources(this.BowelTrackBar, "BowelTrackBar");
                    this.BowelTrackBar.Maximum = 9;
                    this.BowelTrackBar.MouseEffects = false;
                    this.BowelTrackBar.Name = "BowelTrackBar";
                    this.BowelTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
                    this.BowelTrackBar.SliderBarExtension = 0;
                    this.BowelTrackBar.SmallChange = ((uint)(1u));
                    this.BowelTrackBar.ThumbPenColor = System.Drawing.Color.Black;
                    this.BowelTrackBar.ThumbSize = 10;
                    this.BowelTrackBar.Value = 5;
                    resources.ApplyResources(this.simbabyPictureBox, "simbabyPictureBox");
                    this.simbabyPictureBox.Name = "simbabyPictureBox";
                    this.simbabyPictureBox.TabStop = false;
                    this.LLungTrackBar.BackColor = System.Drawing.Color.Transparent;
                    this.LLungTrackBar.BarPenColor = System.Drawing.Color.Black;
                    this.LLungTrackBar.DisplayIncreaseDecrease = false;
                    this.LLungTrackBar.DisplayPlusMinusLabels = true;
                    this.LLungTrackBar.DisplayReversedThumb = false;
                    this.LLungTrackBar.LargeChange = ((uint)(5u));
                    resources.ApplyResources(this.LLungTrackBar, "LLungTrackBar");
                    this.LLungTrackBar.MouseEffects = false;
                    this.LLungTrackBar.Name = "LLungTrackBar";
                    this.LLungTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
                    this.LLungTrackBar.SliderBarExtension = 0;
                    this.LLungTrackBar.SmallChange = ((uint)(1u));
                    this.LLungTrackBar.ThumbPenColor = System.Drawing.Color.Black;
                    this.LLungTrackBar.ThumbSize = 10;
                    resources.ApplyResources(this, "$this");
                    this.Name = "SoundAction";
                    this.contentPanel.ResumeLayout(false);
                    this.bottomPanel.ResumeLayout(false);
                    this.performWhenPanel.ResumeLayout(false);
                    this.grpPerformWhen.ResumeLayout(false);
                    ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).EndInit();
                    ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).EndInit();
                    this.OKCancelPanel.ResumeLayout(false);
                    ((System.ComponentModel.ISupportInitialize)(this.simmanPictureBox)).EndInit();
                    ((System.ComponentModel.ISupportInitialize)(this.simbabyPictureBox)).EndInit();
                    this.ResumeLayout(false);

            }


        /// <summary>
        /// All sliders share OnTrackBarChange, which tells them apart by sender. The bowel slider
        /// is wired only in SimMan mode, so in other modes moving it would neither tick changeBVol
        /// nor update its label. The contentPanel Paint handler draws the torso and arrows.
        /// </summary>
        private void InitializeEventHandlers() {
                this.RLungTrackBar.ValueChanged += new System.Windows.Forms.ScrollEventHandler(this.OnTrackBarChange);
                this.LLungTrackBar.ValueChanged += new System.Windows.Forms.ScrollEventHandler(this.OnTrackBarChange);
                this.HeartTrackBar.ValueChanged += new System.Windows.Forms.ScrollEventHandler(this.OnTrackBarChange);
                if (RuntimeModeController.IsSimManMode()) {
                    this.BowelTrackBar.ValueChanged += new System.Windows.Forms.ScrollEventHandler(this.OnTrackBarChange);
                }
                this.contentPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnContentPanelPaint);
        }

        /// <summary>
        /// Delay in milliseconds before a tooltip appears, as ToolTip.InitialDelay defines it.
        /// </summary>
        private const int INITIALDELAY = 500;
        private void InitializeToolTip() {
                // Tooltips for the bowel controls are assigned in every mode; in SimBaby mode
                // those controls are hidden, so their text never shows.
                ToolTip toolTip = new ToolTip();
                toolTip.InitialDelay = INITIALDELAY;
                // Set up the ToolTip text for the ComboBoxes and Trackbars based on the current language selected.
                toolTip.SetToolTip(this.RLung, Params.resTranslate("rightLungSoundText"));
                toolTip.SetToolTip(this.RLungTrackBar, Params.resTranslate("rightLungVolumeText"));
                toolTip.SetToolTip(this.LLung, Params.resTranslate("leftLungSoundText"));
                toolTip.SetToolTip(this.LLungTrackBar, Params.resTranslate("leftLungVolumeText"));
                toolTip.SetToolTip(this.Heart, Params.resTranslate("heartSoundText"));
                toolTip.SetToolTip(this.HeartTrackBar, Params.resTranslate("heartVolumeText"));
                toolTip.SetToolTip(this.Bowel, Params.resTranslate("bowelSoundText"));
                toolTip.SetToolTip(this.BowelTrackBar, Params.resTranslate("bowelVolumeText"));
        }


        #region Java to .NET Methods

        /// <summary>
        /// Translates between a zero-based position in a sound list (the combo index minus one for
        /// No Change) and a device sound ID. With GuiToMankin true it indexes a table; with false
        /// it searches the same table for soundID and returns the matching position. Channels 21
        /// and 22, which the callers use for the right and left lung, share one table, while 23 is
        /// the heart and 24 the bowel. Any other channel, or channel 24 outside SimMan mode,
        /// returns soundID unchanged.
        /// </summary>
        public int sound_ID_Convert(int channelNum, int soundID, bool GuiToMankin) {
            //convert sound Id's
            int len_simman, len_simman_gui, len_simbaby, len_simbaby_gui;
            int i;
            // Each table is indexed by list position and holds a device ID. In SimMan mode, simman
            // serves the lungs, simbaby the heart and simman_gui the bowel; otherwise simbaby_gui
            // serves the lungs and newbaby the heart. Only the channel 23 reverse fallback reads
            // newbaby_gui.
            int[] simman = { 0, 1, 2, 6, 3, 7, 4, 5 };
            int[] simbaby = { 0, 5, 6, 3, 4, 1, 2, 7 };
            int[] simman_gui = { 0, 4, 5, 3, 6, 7, 2, 8, 1, 9, 10, 11, 12, 13 };
            int[] simbaby_gui = { 0, 7, 4, 5, 1, 8 };
            int[] newbaby = { 0, 13, 12, 2, 15, 14 };
            int[] newbaby_gui = { 0, 12, 0, 0, 0, 12, 2, 0, 13, 14, 14, 12 };

            // len_simman bounds the channel 23 reverse search and len_simbaby the channel 21/22
            // search. In SimMan mode they take the lengths of simbaby and simman (8 each), the
            // tables those searches read; otherwise they take newbaby and simbaby_gui (6 each).
            // len_simman_gui is 0 outside SimMan mode, but channel 24 is not handled there anyway.
            if (RuntimeModeController.IsSimManMode()) {
                len_simman = simbaby.Length;
                    len_simbaby = simman.Length;
                    len_simman_gui = simman_gui.Length;
            } else {
                len_simman = newbaby.Length;
                    len_simbaby = simbaby_gui.Length;
                    len_simman_gui = 0;
            }

            // A forward lookup past the end of a table throws IndexOutOfRangeException. The catch
            // below swallows it and the method returns soundID unchanged, so in SimMan mode a
            // heart ID of 8 comes back as 8.
            try {

                if (channelNum == 21 || channelNum == 22) {
                    // Forward example in SimMan mode: list position 3 gives simman[3] = 6.
                    if (GuiToMankin) {
                        if (RuntimeModeController.IsSimManMode()) {
                            return simman[soundID];
                        } else {
                            return simbaby_gui[soundID];
                        }
                    }

                    //reverse convert
                    for (i = 0; i < len_simbaby; i++) {
                        if (RuntimeModeController.IsSimManMode() && simman[i] == soundID) {
                            return i;
                        }
                        if (RuntimeModeController.IsSimBabyMode() && simbaby_gui[i] == soundID) {
                            return i;

                        }
                    }
                } else if (channelNum == 23) {
                    // Forward heart lookup: SimMan mode uses simbaby, where position 5 gives 1;
                    // otherwise newbaby is used, where position 2 gives 12.
                    if (GuiToMankin) {
                        if (RuntimeModeController.IsSimManMode()) {
                            return simbaby[soundID];
                        } else {
                            return newbaby[soundID];
                        }
                    }

                    //reverse convert
                    for (i = 0; i < len_simman; i++) {
                        if (RuntimeModeController.IsSimManMode() && simbaby[i] == soundID) {
                            return i;
                        }

                        if (RuntimeModeController.IsSimBabyMode() && newbaby[i] == soundID) {
                            return i;
                        }

                        if (i == len_simman - 1) {
                            return sound_ID_Convert(23, newbaby_gui[soundID], false);
                        }
                    }
                } else if (channelNum == 24 && RuntimeModeController.IsSimManMode()) {
                    // Bowel conversion exists only in SimMan mode. Forward example: Normal Bowel
                    // 20 Year Old at list index 2 is position 1, simman_gui[1] is 4, and the
                    // stored value 5 is NormalAge20 in bowelIndexToUnifiedEnum.
                    if (GuiToMankin) {
                        return simman_gui[soundID];
                    }

                    //reverse convert
                    for (i = 0; i < len_simman_gui; i++) {
                        if (simman_gui[i] == soundID) {
                            return i;
                        }
                    }

                }
            } catch (Exception ex) {
                // The exception text is built and discarded, so any failure inside the lookups
                // falls through to returning soundID as given.
                ex.ToString();
            }
            return soundID;
        }

        #endregion



        // Getter methods for audio file IDs

        public int getLeftLungId() {
            int format_ID = LLung.SelectedIndex;
            // Returns -1 both for No Change (index 0) and for no selection (index -1). Otherwise
            // it returns the converted ID plus one, the same number getAttributes writes for this
            // field, for example 7 for Pleural Rub in SimMan mode.
            if (format_ID > 0) {
                format_ID = sound_ID_Convert(22, format_ID - 1, true) + 1;
            } else {
                return -1;
            }
            return format_ID;
        }

        public int getRightLungId() {
            int format_ID = RLung.SelectedIndex;
            if (format_ID > 0) {
                // Uses channel 21, the channel getAssociatedCode sends for the right lung; the
                // result rules match getLeftLungId.
                format_ID = sound_ID_Convert(21, format_ID - 1, true) + 1;
            } else {
                return -1;
            }
            return format_ID;
        }

        public int getHeartId() {
            int format_ID = Heart.SelectedIndex;
            if (format_ID > 0) {
                // The heart goes through channel 23; in SimMan mode, Systolic Murmur at index 6
                // becomes ID 5, simbaby[5] is 1, and the method returns 2.
                format_ID = sound_ID_Convert(23, format_ID - 1, true) + 1;
            } else {
                return -1;
            }
            return format_ID;
        }

        public int getBowelId() {
            int format_ID = Bowel.SelectedIndex;
            // Outside SimMan mode Bowel has no items, so SelectedIndex is -1 and this returns -1.
            if (format_ID > 0) {
                format_ID = sound_ID_Convert(24, format_ID - 1, true) + 1;
            } else {
                return -1;
            }
            return format_ID;
        }

        // Getter methods for audio file volume
        public int getLeftLungVol() {
            // -1 means the volume is left unchanged. The checkbox is ticked automatically whenever
            // the slider moves or a numeric volume is loaded, so an untouched slider still yields
            // -1.
            if (this.changeLLVol.Checked) {
                return this.LLungTrackBar.Value;
            } else {
                return -1;
            }
        }

        public int getRightLungVol() {
            if (this.changeRLVol.Checked) {
                return this.RLungTrackBar.Value;
            } else {
                return -1;
            }
        }

        public int getHeartVol() {
            if (this.changeHVol.Checked) {
                return this.HeartTrackBar.Value;
            } else {
                return -1;
            }
        }

        public int getBowelVol() {
            // Outside SimMan mode the bowel slider has no handler and the legacy parser skips
            // bowel volume, so this returns -1 unless changeBVol is ticked directly.
            if (this.changeBVol.Checked) {
                return this.BowelTrackBar.Value;
            } else {
                return -1;
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
                // Only forwards to the base class; the torso and arrows are drawn by
                // OnContentPanelPaint on contentPanel instead.
                base.OnPaint(e);
        }

        protected void OnContentPanelPaint(System.Object sender, PaintEventArgs e) {
            // All drawing is skipped while TorsoImage is null.
            if (TorsoImage != null) {
                Graphics graphics = e.Graphics;
                Pen colD2 = new Pen(Color.Blue, 2);
                    colD2.EndCap = LineCap.Round;

                    // Both picture boxes are children of contentPanel, so currentPictureBox.Bounds
                    // is already in the coordinates of the panel Graphics used here; the image is
                    // scaled into that rectangle.
                    graphics.DrawImage(TorsoImage, this.currentPictureBox.Bounds);

                    // Each arrow starts at the mid-height of the selector edge nearest the image:
                    // the right edge for RLung and Heart, and the left edge for LLung and Bowel.
                    // It ends at the point fixed in calculateArrowEndPoints, where the round end
                    // cap is drawn.
                    graphics.DrawLine(colD2, this.RLung.Right, this.RLung.Top + (this.RLung.Height / 2), this.rlung_x2, this.rlung_y2);
                    graphics.DrawLine(colD2, this.LLung.Left, this.LLung.Top + (this.LLung.Height / 2), this.llung_x2, this.llung_y2);
                    // The bowel arrow is drawn only in SimMan mode, matching the bowel controls
                    // hidden in the other mode.
                    if (RuntimeModeController.IsSimManMode()) {
                        graphics.DrawLine(colD2, this.Bowel.Left, this.Bowel.Top + (this.Bowel.Height / 2), this.bowel_x2, this.bowel_y2);
                    }
                    graphics.DrawLine(colD2, this.Heart.Right, this.Heart.Top + (this.Heart.Height / 2), this.heart_x2, this.heart_y2);
                    colD2.Dispose();
            }
        }

        protected void OnTrackBarChange(System.Object sender, ScrollEventArgs args) {
                // Moving a slider replaces its site label's caption with the numeric value and
                // ticks the matching volume checkbox. The new volume is then included by
                // getAttributes, getAssociatedCode and getIdentification without a separate click.
                // The bowel branch also requires SimMan mode.
                if (sender == RLungTrackBar) {
                    this.RLungLabel.Text = this.RLungTrackBar.Value.ToString();
                    this.changeRLVol.Checked = true;

                } else if (sender == LLungTrackBar) {
                    this.LLungLabel.Text = this.LLungTrackBar.Value.ToString();
                    this.changeLLVol.Checked = true;

                } else if (sender == HeartTrackBar) {
                    this.HeartLabel.Text = this.HeartTrackBar.Value.ToString();
                    this.changeHVol.Checked = true;

                } else if (RuntimeModeController.IsSimManMode() && sender == BowelTrackBar)
                {
                    System.Console.WriteLine("change from BowelTrackBar");
                    this.BowelLabel.Text = this.BowelTrackBar.Value.ToString();
                    this.changeBVol.Checked = true;
                }
        }


        public override bool isEventType() {
            return false;
        }
        
		#region Dispose
		/**
        * Cleans up any resources being used.
		*/
        protected override void Dispose(bool disposing) {
                if(disposing) {
                    if(components != null) {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
        }
        #endregion

        /*
        * Method: unPackAttributes
        * Parses the attribute string and fills in the fields of the dialog
        */
        public override void UnPackAttributes(String attributes) {
            // Fields are read in the order getAttributes writes them: left lung, right lung, heart
            // and bowel, then the four volumes in the same site order. VitalSim strings go to
            // their own reader and never reach the controls. Each field is read only if a token
            // remains, so a short string leaves later controls or responses untouched.
            if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.VITALSIM) {
                    UnPackAttributesVS(attributes);
                    return;
            }
            SupportClass.Tokenizer stretok = new SupportClass.Tokenizer(attributes, ";");
            string tok = "";

            try {
                // Unified conversion leaves the dialog controls as they are and only turns each
                // stored value into a response in NonPresetResponses. A value of 0 (No Change) or
                // below produces no response.
                if (ScenEdit.CurrentInstance.ConvertToUnifiedFormat) { // Unified Format
                                                                       //responses
                    SingleValueResponseType response;
                    
                    // The left-lung and right-lung blocks are identical apart from the response ID
                    // they produce.
                    if (stretok.HasMoreTokens()) { //left lung
                        tok = stretok.NextToken();
                        int id = Int32.Parse(tok);
                        // fix deleted NewBaby sound
                        if (((RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMBABY) && (id == 4))) {
                            id = 2;
                        }
                        // The stored number is read with the table for the running mode: first
                        // SIMNEWB, then ALS, SIMJUNIOR or SIMMOM, then the default table. A number
                        // the chosen table does not know gives Undefined and is dropped, for
                        // example 9 under alsLungIndexToUnifiedEnum.
                        if (id > 0) {
                            Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum lungSound;
                            if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMNEWB) {
                                lungSound = simNewBLungIndexToUnifiedEnum(id);
                            } else {
                                if ((RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.ALS) || (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMJUNIOR) || (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMMOM)) {
                                    lungSound = alsLungIndexToUnifiedEnum(id);
                                } else {
                                    lungSound = lungIndexToUnifiedEnum(id);
                                }
                            }

                            if (lungSound != Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Undefined) {
                                response = new SingleValueResponseType();
                                response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_LeftChestResult);
                                response.NewValue = Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnumToString(lungSound);
                                NonPresetResponses.Add(response);
                            }
                        }
                    }

                    if (stretok.HasMoreTokens()) { //right lung
                        tok = stretok.NextToken();
                        int id = Int32.Parse(tok);
                        // fix deleted NewBaby sound
                        if (((RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMBABY) && (id == 4))) {
                            id = 2;
                        }
                        if (id > 0) {
                            Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum lungSound;
                            if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMNEWB) {
                                lungSound = simNewBLungIndexToUnifiedEnum(id);
                            } else {
                                if ((RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.ALS) || (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMJUNIOR) || (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMMOM)) {
                                    lungSound = alsLungIndexToUnifiedEnum(id);
                                } else {
                                    lungSound = lungIndexToUnifiedEnum(id);
                                }
                            }
                            
                            if (lungSound != Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Undefined) {
                                response = new SingleValueResponseType();
                                response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_RightChestResult);
                                response.NewValue = Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnumToString(lungSound);
                                NonPresetResponses.Add(response);
                            }
                        }
                    }

                    if (stretok.HasMoreTokens()) { //heart
                        tok = stretok.NextToken();
                        int id = Int32.Parse(tok);
                        if (id > 0) {
                            Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum heartSound;
                            // The heart uses a different mode grouping than the lungs: SIMJUNIOR
                            // has its own table, while ALS and SIMMOM share
                            // alsHeartIndexToUnifiedEnum.
                            if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMNEWB) {
                                heartSound = simNewBHeartIndexToUnifiedEnum(id);
                            } else {
                                if ((RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.ALS) || (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMMOM)) {
                                    heartSound = alsHeartIndexToUnifiedEnum(id);
                                } else {
                                    if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMJUNIOR) {
                                        heartSound = simJuniorHeartIndexToUnifiedEnum(id);
                                    } else {
                                        heartSound = heartIndexToUnifiedEnum(id);
                                    }
                                }
                            }
                                                      
                            if (heartSound != Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Undefined) {
                                response = new SingleValueResponseType();
                                response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_HeartResult);
                                response.NewValue = Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnumToString(heartSound);
                                NonPresetResponses.Add(response);
                            }
                        }
                    }

                    if (stretok.HasMoreTokens()) { //bowel
                        tok = stretok.NextToken();
                        // The bowel token is read before the mode check so that the volume fields
                        // after it stay in position. Outside SimMan mode its value is ignored.
                        if (RuntimeModeController.IsSimManMode()) {
                            int id = Int32.Parse(tok);
                            if (id > 0) {
                                Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum bowelSound;
                                // Bowel grouping: ALS and SIMJUNIOR share a four-entry table,
                                // SIMMOM adds HypoactiveMom as 5, and other modes use the full
                                // fourteen-entry table.
                                if ((RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.ALS) || (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMJUNIOR)) {
                                    bowelSound = alsBowelIndexToUnifiedEnum(id);
                                } else {
                                    if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMMOM) {
                                        bowelSound = simMomBowelIndexToUnifiedEnum(id);
                                    } else {
                                        bowelSound = bowelIndexToUnifiedEnum(id);
                                    }
                                }
                                
                                if (bowelSound != Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Undefined) {
                                    response = new SingleValueResponseType();
                                    response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_BowelResult);
                                    response.NewValue = Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnumToString(bowelSound);
                                    NonPresetResponses.Add(response);
                                }
                            }
                        }
                    }

                    if (stretok.HasMoreTokens()) { //llvol
                        tok = stretok.NextToken();
                        // '-' is the marker getAttributes writes for an unchanged volume. Any
                        // other token must be an integer, which volumeToUnifiedFormat converts. A
                        // non-numeric token throws FormatException, which ends the parse and keeps
                        // the responses added so far.
                        if (!tok.Equals("-")) {
                            response = new SingleValueResponseType();
                            response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_LeftChestVolume);
                            response.NewValue = Unified.volumeToUnifiedFormat(Int32.Parse(tok));
                            NonPresetResponses.Add(response);
                        }
                    }

                    if (stretok.HasMoreTokens()) { //rlvol
                        tok = stretok.NextToken();
                        if (!tok.Equals("-")) {
                            response = new SingleValueResponseType();
                            response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_RightChestVolume);
                            response.NewValue = Unified.volumeToUnifiedFormat(Int32.Parse(tok));
                            NonPresetResponses.Add(response);
                        }
                    }

                    if (stretok.HasMoreTokens()) { //heartvol
                        tok = stretok.NextToken();
                        if (!tok.Equals("-")) {
                            response = new SingleValueResponseType();
                            response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_HeartVolume);
                            response.NewValue = Unified.volumeToUnifiedFormat(Int32.Parse(tok));
                            NonPresetResponses.Add(response);
                        }
                    }

                    if (stretok.HasMoreTokens()) { //bowelvol
                        tok = stretok.NextToken();
                        // As with the bowel sound, this token is consumed in every mode but used
                        // only in SimMan mode.
                        if (RuntimeModeController.IsSimManMode()) {
                            if (!tok.Equals("-")) {
                                response = new SingleValueResponseType();
                                response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_BowelVolume);
                                response.NewValue = Unified.volumeToUnifiedFormat(Int32.Parse(tok));
                                NonPresetResponses.Add(response);
                            }
                        }
                    }

                } else { // legacy sces format
                    // The legacy branch reverses getAttributes: subtract one, search the table,
                    // then add one back for No Change. In SimMan mode a stored 7 on the left lung
                    // becomes ID 6, which simman holds at position 3, so index 4 (Pleural Rub) is
                    // selected. A stored 0 selects No Change directly.
                    if (stretok.HasMoreTokens()) { //left lung
                        tok = stretok.NextToken();
                        int val = Int32.Parse(tok);
                        // fix deleted NewBaby sound
                        if ((RuntimeModeController.IsSimBabyMode() && (val == 4))) {
                            val = 2;
                        }
                        if (val > 0) {
                            val = sound_ID_Convert(22, val - 1, false) + 1;
                        }
                        // A value the search cannot place may exceed the list length. ComboBox
                        // then throws ArgumentOutOfRangeException, which is logged and replaced by
                        // No Change, so the remaining fields still load.
                        try {
                            this.LLung.SelectedIndex = val;
                        } catch (System.ArgumentOutOfRangeException ex) {
                            Params.log(System.DateTime.Now.ToString() + " (SoundAction.cs) UnpackAttributes(string): Attribute Format Failure loading SoundAction. Message Received is: " + ex.Message);
                            this.LLung.SelectedIndex = 0;
                        }
                    }

                    if (stretok.HasMoreTokens()) { //right lung
                        tok = stretok.NextToken();
                        int val = Int32.Parse(tok);
                        // fix deleted NewBaby sound
                        if ((RuntimeModeController.IsSimBabyMode() && (val == 4))) {
                            val = 2;
                        }
                        if (val > 0) {
                            val = sound_ID_Convert(21, val - 1, false) + 1;
                        }
                        try {
                            this.RLung.SelectedIndex = val;
                        } catch (System.ArgumentOutOfRangeException ex) {
                            Params.log(System.DateTime.Now.ToString() + " (SoundAction.cs) UnpackAttributes(string): Attribute Format Failure loading SoundAction. Message Received is: " + ex.Message);
                            this.RLung.SelectedIndex = 0;
                        }
                    }

                    if (stretok.HasMoreTokens()) { //heart
                        tok = stretok.NextToken();
                        int val = Int32.Parse(tok);
                        if (val > 0) {
                            val = sound_ID_Convert(23, val - 1, false) + 1;
                        }
                        try {
                            this.Heart.SelectedIndex = val;
                        } catch (System.ArgumentOutOfRangeException ex) {
                            Params.log(System.DateTime.Now.ToString() + " (SoundAction.cs) UnpackAttributes(string): Attribute Format Failure loading SoundAction. Message Received is: " + ex.Message);
                            this.Heart.SelectedIndex = 0;
                        }
                    }

                    if (stretok.HasMoreTokens()) { //bowel
                        tok = stretok.NextToken();
                        if (RuntimeModeController.IsSimManMode()) {
                            int val = Int32.Parse(tok);
                            if (val > 0) {
                                val = sound_ID_Convert(24, val - 1, false) + 1;
                            }
                            try {
                                this.Bowel.SelectedIndex = val;
                            } catch (System.ArgumentOutOfRangeException ex) {
                                Params.log(System.DateTime.Now.ToString() + " (SoundAction.cs) UnpackAttributes(string): Attribute Format Failure loading SoundAction. Message Received is: " + ex.Message);
                                this.Bowel.SelectedIndex = 0;
                            }
                        }
                    }

                    // Loading a number ticks the checkbox and mirrors the value into the label,
                    // just as OnTrackBarChange does, so a reloaded dialog matches its saved state.
                    // '-' only unticks the box and leaves the slider where it was.
                    if (stretok.HasMoreTokens()) { //llvol
                        tok = stretok.NextToken();
                        if (tok.Equals("-")) {
                            this.changeLLVol.Checked = false;
                        } else {
                            this.changeLLVol.Checked = true;
                            this.LLungTrackBar.Value = Int32.Parse(tok);
                            this.LLungLabel.Text = this.LLungTrackBar.Value.ToString();
                        }
                    }

                    if (stretok.HasMoreTokens()) { //rlvol
                        tok = stretok.NextToken();
                        if (tok.Equals("-")) {
                            this.changeRLVol.Checked = false;
                        } else {
                            this.changeRLVol.Checked = true;
                            this.RLungTrackBar.Value = Int32.Parse(tok);
                            this.RLungLabel.Text = this.RLungTrackBar.Value.ToString();
                        }
                    }

                    if (stretok.HasMoreTokens()) { //heartvol
                        tok = stretok.NextToken();
                        if (tok.Equals("-")) {
                            this.changeHVol.Checked = false;
                        } else {
                            this.changeHVol.Checked = true;
                            this.HeartTrackBar.Value = Int32.Parse(tok);
                            this.HeartLabel.Text = this.HeartTrackBar.Value.ToString();
                        }
                    }

                    if (stretok.HasMoreTokens()) { //bowelvol
                        tok = stretok.NextToken();
                        if (RuntimeModeController.IsSimManMode()) {
                            if (tok.Equals("-")) {
                                this.changeBVol.Checked = false;
                            } else {
                                this.changeBVol.Checked = true;
                                this.BowelTrackBar.Value = Int32.Parse(tok);
                                this.BowelLabel.Text = this.BowelTrackBar.Value.ToString();
                            }
                        }
                    }
                }
            } catch (System.FormatException ex) {
                    ex.ToString();
            }
        }

        /*
        * Method: setAttributes
        * Records the state of attributes when the dialog is first run 
        * to be used later on in the event that a user hits cancel.
        */
        public override void setAttributes() {
            // The snapshot is the same string getAttributes produces. onCancel restores the dialog
            // by reparsing it through UnPackAttributes, which picks its branch from the running
            // mode and format.
            theCancelAttributes = getAttributes();
        }

        /*
        * Method: getAttributes
        * Retrieves the attributes from the controls on the dialog window
        *	 for storage in the .sces file
        */
        public override String getAttributes() {
                // Builds eight fields, each followed by ';', including the last. With Pleural Rub
                // on the left lung, nothing else changed in SimMan mode and only the left volume
                // ticked at 5, the result is '7;0;0;0;5;-;-;-;'.
                string attr = "";
                int conv;

                conv = LLung.SelectedIndex;
                // Indexes of 0 or below are written unconverted, so No Change stores 0 and an
                // empty selection stores -1. Unified parsing emits no response for either value.
                if (conv > 0) {
                    conv = sound_ID_Convert(22, conv - 1, true) + 1;
                }
                attr = attr + conv + ";";

                conv = RLung.SelectedIndex;
                if (conv > 0) {
                    conv = sound_ID_Convert(21, conv - 1, true) + 1;
                }
                attr = attr + conv + ";";

                conv = Heart.SelectedIndex;
                if (conv > 0) {
                    conv = sound_ID_Convert(23, conv - 1, true) + 1;
                }
                attr = attr + conv + ";";

                // Outside SimMan mode the bowel fields are always '0;' and '-;', so the string
                // keeps eight fields in every mode.
                if (RuntimeModeController.IsSimManMode()) {
                    conv = Bowel.SelectedIndex;
                    if (conv > 0) {
                        conv = sound_ID_Convert(24, conv - 1, true) + 1;
                    }
                    attr = attr + conv + ";";
                } else {
                    attr = attr + "0;";
                }
                if (changeLLVol.Checked) {
                    attr = attr + LLungTrackBar.Value + ";";
                } else {
                    attr = attr + "-;";
                }

                if (changeRLVol.Checked) {
                    attr = attr + RLungTrackBar.Value + ";";
                } else {
                    attr = attr + "-;";
                }

                if (changeHVol.Checked) {
                    attr = attr + HeartTrackBar.Value + ";";
                } else {
                    attr = attr + "-;";
                }

                if (RuntimeModeController.IsSimManMode()) {
                    if (changeBVol.Checked) {
                        attr = attr + BowelTrackBar.Value + ";";
                    } else {
                        attr = attr + "-;";
                    }
                } else {
                    attr = attr + "-;";
                }
                return attr;
        }

        /// <summary>
        /// Reads stored lung values produced by both the SimMan and SimBaby lung lists. For
        /// example, SimBaby Fine Crackles at index 6 becomes ID 5, simbaby_gui[5] is 8, and the
        /// stored value 9 is FineCrackles here. Values outside 1 to 9 give Undefined.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum lungIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Crackles;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.GurglingRhonchi;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Pneumonia;
                    case 5:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Stridor;
                    case 6:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Wheezes;
                    case 7:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.PleuralRub;
                    case 8:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Rhonchi;
                    case 9:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.FineCrackles;
                    default:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Undefined;
            }
        }

        /// <summary>
        /// SIMNEWB reading of the stored numbers. Here 3 is FineCrackles, whereas the default table
        /// gives GurglingRhonchi, so a string must be read with the table of the mode it came from.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum simNewBLungIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Crackles;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.FineCrackles;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Pneumonia;
                    case 5:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Rhonchi;
                    case 6:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Stridor;
                    case 7:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Wheezes;
                default:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Undefined;
            }
        }

        /// <summary>
        /// Shared by ALS, SIMJUNIOR and SIMMOM. It has eight values, so 9 gives Undefined and no
        /// response.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum alsLungIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Crackles;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.FineCrackles;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.PleuralRub;
                    case 5:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Pneumonia;
                    case 6:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Rhonchi;
                    case 7:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Stridor;
                    case 8:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Wheezes;
                    default:
                        return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Undefined;
            }
        }

        /// <summary>
        /// Values 1 to 8 match the SimMan heart list through the simbaby table, and 13 to 16 match
        /// the other heart list through newbaby; 9 to 12 give Undefined. For example, Gallop at
        /// index 6 becomes ID 5, newbaby[5] is 14, and the stored value 15 is Gallop here.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum heartIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.SystolicMurmur;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.DiastolicMurmur;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.FrictionRub;
                    case 5:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.MitralValveProlapse;
                    case 6:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AorticStenosis;
                    case 7:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AustinFlintMurmur;
                    case 8:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.OS70;
                    case 13:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.HolosystolicMurmur;                    
                    case 14:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.EarlySystolicMurmur;
                    case 15:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Gallop;
                    case 16:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.ContinuousMurmur;
                default:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Undefined;
            }
        }

        /// <summary>
        /// SIMNEWB heart values 1 to 8, several of them sounds the default table lacks, such as
        /// MidsystolicClick at 5.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum simNewBHeartIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AorticStenosis;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.SystolicMurmur;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AustinFlintMurmur;
                    case 5:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.MidsystolicClick;
                    case 6:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.PericardialFrictionRub;
                    case 7:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Pregnancy;
                    case 8:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.PresystolicMurmur;
                default:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Undefined;
            }
        }

        /// <summary>
        /// Used for ALS and SIMMOM. It covers the same eight sounds as the default table's values 1
        /// to 8 in a different order, so 2 is AorticStenosis here but SystolicMurmur there.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum alsHeartIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AorticStenosis;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AustinFlintMurmur;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.FrictionRub;
                    case 5:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.MitralValveProlapse;
                    case 6:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.SystolicMurmur;
                    case 7:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.DiastolicMurmur;
                    case 8:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.OS70;
                default:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Undefined;
            }
        }

        /// <summary>
        /// The SIMJUNIOR heart values match the SIMNEWB table for 1 to 7 except that 3 and 4 are
        /// swapped, and there is no 8.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum simJuniorHeartIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AorticStenosis;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AustinFlintMurmur;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.SystolicMurmur;
                    case 5:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.MidsystolicClick;
                    case 6:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.PericardialFrictionRub;
                    case 7:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Pregnancy;
                default:
                        return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Undefined;
            }
        }

        /// <summary>
        /// Default bowel values match the SimMan bowel list through simman_gui. For example,
        /// Hyperactive at index 7 becomes ID 6, simman_gui[6] is 2, and the stored value 3 is
        /// Hyperactive here.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum bowelIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hypoactive;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hyperactive;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Borborygmus;
                    case 5:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.NormalAge20;
                    case 6:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.NormalAge60;
                    case 7:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.CrohnsDisease;
                    case 8:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Diarrhea;
                    case 9:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HyperactiveAge16;
                    case 10:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactiveCodeine;
                    case 11:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactivePostop;
                    case 12:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactivePreop;
                    case 13:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.IrritableBowelSyndrome;
                    case 14:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.UlcerativeColitis;
                default:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Undefined;
            }
        }

        /// <summary>
        /// ALS and SIMJUNIOR recognise only four bowel values; 5 and above give Undefined.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum alsBowelIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hyperactive;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Borborygmus;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hypoactive;
                default:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Undefined;
            }
        }
        /// <summary>
        /// SIMMOM extends the four ALS values with HypoactiveMom at 5.
        /// </summary>
        private Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum simMomBowelIndexToUnifiedEnum(int index) {
            switch (index) {
                    case 1:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Normal;
                    case 2:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hyperactive;
                    case 3:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Borborygmus;
                    case 4:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hypoactive;
                    case 5:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactiveMom;
                default:
                        return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Undefined;
            }
        }

        #region Convert to Unified Format Methods

        /*
        * Method: writeToUnifiedFormat
        * Writes attributes into unified format.
        */
        public override void writeToUnifiedFormat(ResponseGroupType responseGroup) {
            //responses
            if (this.NonPresetResponses.Count > 0) {
                // The response containers are created only when there is something to add, so an
                // element with no responses leaves responseGroup untouched. Each call appends
                // every stored response to whatever the group already holds.
                if (responseGroup.Responses == null) {
                    responseGroup.Responses = new ResponsesType();
                }

                if (responseGroup.Responses.SingleValueResponses == null) {
                    responseGroup.Responses.SingleValueResponses = new SingleValueResponsesType();
                }

                foreach (SingleValueResponseType response in this.NonPresetResponses) {
                    responseGroup.Responses.SingleValueResponses.SingleValueResponseCol.Add(response);
                }
            }
        }


        /*
        * Method: getAssociatedCode
        * Gets the manikin code associated with this element
        */
        public override String getAssociatedCode() {
            // Emits one SendSoundSelect per changed site and one SendSetSoundVolume per ticked
            // volume, joined by ';'. Unlike getAttributes, the converted ID is sent without the
            // +1, so Pleural Rub on the left lung in SimMan mode becomes 'SendSoundSelect 22 6'.
            // Only the left-lung part lacks a leading ';', so when the left lung is No Change the
            // result starts with ';', and when nothing is changed it is empty.
            string conv;
            string code = "";
            int convertedId;

            convertedId = LLung.SelectedIndex;
            if (convertedId > 0) {
                convertedId = sound_ID_Convert(22, convertedId - 1, true);
                conv = "SendSoundSelect " + 22 + " " + convertedId;
                code = conv;
            }

            convertedId = RLung.SelectedIndex;
            if (convertedId > 0) {
                convertedId = sound_ID_Convert(21, convertedId - 1, true);
                conv = ";SendSoundSelect " + 21 + " " + convertedId;
                code = code + conv;
            }

            convertedId = Heart.SelectedIndex;
            if (convertedId > 0) {
                convertedId = sound_ID_Convert(23, convertedId - 1, true);
                conv = ";SendSoundSelect " + 23 + " " + convertedId;
                code = code + conv;
            }

            // Bowel commands are produced only in SimMan mode, matching the bowel controls hidden
            // elsewhere.
            if (RuntimeModeController.IsSimManMode()) {
                convertedId = Bowel.SelectedIndex;
                if (convertedId > 0) {
                    convertedId = sound_ID_Convert(24, convertedId - 1, true);
                    conv = ";SendSoundSelect " + 24 + " " + convertedId;
                    code = code + conv;
                }
            }

            // Volumes are sent as the raw slider value, on the same channel numbers as the sound
            // selects.
            if (this.changeLLVol.Checked) {
                conv = ";SendSetSoundVolume " + 22 + " " + this.LLungTrackBar.Value;
                code = code + conv;
            }

            if (this.changeRLVol.Checked) {
                conv = ";SendSetSoundVolume " + 21 + " " + this.RLungTrackBar.Value;
                code = code + conv;
            }

            if (this.changeHVol.Checked) {
                conv = ";SendSetSoundVolume " + 23 + " " + this.HeartTrackBar.Value;
                code = code + conv;
            }

            if (RuntimeModeController.IsSimManMode()) {
                if (this.changeBVol.Checked) {
                    conv = ";SendSetSoundVolume " + 24 + " " + this.BowelTrackBar.Value;
                    code = code + conv;
                }
            }
            return code;
        }

        /*
        * Method: getIdentification
        * Gets the action name (used in export file)
        */
        public override String getIdentification() {
            // Produces the export text: the translated action title, then one '§'-terminated line
            // for each site that has a sound other than index 0 or a ticked volume. A line shows
            // the selected item's display text and, if ticked, the volume. For example, a left
            // lung at Crackles with volume 5 adds '  ', the left-lung label, ': Crackles   ', the
            // volume label and ': 5§'.
            string result = Params.resTranslate("auscultationSoundsActionText") + "§";
            // oldResult lets the end of the method detect that no site line was added, and return
            // an empty string instead of the bare title.
            string oldResult = result;
            int id;
            bool vol;

            id = this.LLung.SelectedIndex;
            vol = this.changeLLVol.Checked;
            if (id != 0 || vol == true) {
                result = result + "  " + Params.resTranslate("leftLungActionText") + ": ";
                if (id != 0) {
                    result = result + this.LLung.SelectedItem;
                }
                if (vol == true) {
                    result = result + "   " + Params.resTranslate("VolumeActionText") + ": " + this.LLungTrackBar.Value;
                }
                result = result + "§";
            }

            id = this.RLung.SelectedIndex;
            vol = this.changeRLVol.Checked;
            if (id != 0 || vol == true) {
                result = result + "  " + Params.resTranslate("rightLungActionText") + ": ";
                if (id != 0) {
                    result = result + this.RLung.SelectedItem;
                }
                if (vol == true) {
                    result = result + "   " + Params.resTranslate("VolumeActionText") + ": " + this.RLungTrackBar.Value;
                }
                result = result + "§";
            }

            id = this.Heart.SelectedIndex;
            vol = this.changeHVol.Checked;
            if (id != 0 || vol == true) {
                result = result + "  " + Params.resTranslate("heartActionText") + ": ";
                if (id != 0) {
                    result = result + this.Heart.SelectedItem;
                }
                if (vol == true) {
                    result = result + "   " + Params.resTranslate("VolumeActionText") + ": " + this.HeartTrackBar.Value;
                }
                result = result + "§";
            }

            if (RuntimeModeController.IsSimManMode()) {
                id = this.Bowel.SelectedIndex;
                vol = this.changeBVol.Checked;
                if (id != 0 || vol == true) {
                    result = result + "  " + Params.resTranslate("bowelActionText") + ": ";
                    if (id != 0) {
                        result = result + this.Bowel.SelectedItem;
                    }
                    if (vol == true) {
                        result = result + "   " + Params.resTranslate("VolumeActionText") + ": " + this.BowelTrackBar.Value;
                    }
                    result = result + "§";
                }
            }

            if (result.Equals(oldResult)) {
                result = "";
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Cancel restores the dialog by reparsing the string captured by setAttributes.
        /// </summary>
        protected override void onCancel() {
            UnPackAttributes(this.theCancelAttributes);
        }

        public override void onExit() {
            base.onExit();
        }

        /*
        * Method: UnPackAttributesVS
        * Parses a VitalSim attribute string into unified format responses
        */
        public void UnPackAttributesVS(String attributes) {
            // VitalSim strings follow the same field order but may begin with an 'NS' marker. With
            // the marker, '-' in a sound field means no sound: the lungs become Absent, while the
            // heart and bowel get no response at all. An Absent result is written as Normal plus a
            // volume-0 response for that site, and the site's silent flag makes the later volume
            // field for that site be ignored, so the zero is not replaced.
            SupportClass.Tokenizer stretok = new SupportClass.Tokenizer(attributes, ";");
            string tok = String.Empty;
            bool noSoundFormat = false;
            bool leftLungSilent = false;
            bool rightLungSilent = false;
            bool heartSilent = false;

            try {
                if (stretok.HasMoreTokens()) { //left lung
                    tok = stretok.NextToken();
                    // The left-lung value is the token after 'NS'; the marker is only recognised
                    // in this first position.
                    if (tok.Equals("NS")) {
                        noSoundFormat = true;
                        tok = stretok.NextToken();
                    }
                    Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum lungSound;
                    if (noSoundFormat) {
                        if (tok.Equals("-")) {
                            lungSound = Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Absent;
                        } else {
                            lungSound = Unified.getLungChoiceFromSoundId(Int32.Parse(tok));
                        }
                    } else {
                        lungSound = Unified.getLungChoiceFromSoundId(Int32.Parse(tok));
                    }
                    if (lungSound != Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Undefined) {
                        SingleValueResponseType response = new SingleValueResponseType();
                        response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_LeftChestResult);
                        if (lungSound == Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Absent) {
                            lungSound = Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Normal;
                            leftLungSilent = true;
                        }
                        response.NewValue = Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnumToString(lungSound);
                        NonPresetResponses.Add(response);
                        if (leftLungSilent) {
                            response = new SingleValueResponseType();
                            response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_LeftChestVolume);
                            // Volume 0 is how a silent site is expressed, since its unified sound
                            // result has been set to Normal.
                            response.NewValue = Unified.volumeToUnifiedFormat(0);
                            NonPresetResponses.Add(response);
                        }
                    }
                } else {
                    // An empty string produces no responses.
                    return;
                }

                if (stretok.HasMoreTokens()) { //right lung
                    tok = stretok.NextToken();
                    // The right lung starts as Absent, so in the 'NS' format a '-' silences it.
                    // The heart below starts as Undefined instead and is then skipped.
                    Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum lungSound = Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Absent;
                    if (noSoundFormat) {
                        if (!tok.Equals("-")) {
                            lungSound = Unified.getLungChoiceFromSoundId(Int32.Parse(tok));
                        }
                    } else {
                        lungSound = Unified.getLungChoiceFromSoundId(Int32.Parse(tok));
                    }
                    if (lungSound != Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Undefined) {
                        SingleValueResponseType response = new SingleValueResponseType();
                        if (lungSound == Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Absent) {
                            lungSound = Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Normal;
                            rightLungSilent = true;
                        }
                        response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_RightChestResult);
                        response.NewValue = Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnumToString(lungSound);
                        NonPresetResponses.Add(response);
                        if (rightLungSilent) {
                            response = new SingleValueResponseType();
                            response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_RightChestVolume);
                            response.NewValue = Unified.volumeToUnifiedFormat(0);
                            NonPresetResponses.Add(response);
                        }
                    }
                }

                if (stretok.HasMoreTokens()) { //heart
                    tok = stretok.NextToken();
                    Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum heartSound = Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Undefined;
                    if (noSoundFormat) {
                        if (!tok.Equals("-")) {
                            heartSound = Unified.getHeartChoiceFromSoundId(Int32.Parse(tok));
                        }
                    } else {
                        heartSound = Unified.getHeartChoiceFromSoundId(Int32.Parse(tok));
                    }
                    if (heartSound != Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Undefined) {
                        SingleValueResponseType response = new SingleValueResponseType();
                        // The heart is silenced only when getHeartChoiceFromSoundId itself returns
                        // Absent for the number given.
                        if (heartSound == Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Absent) {
                            heartSound = Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Normal;
                            heartSilent = true;
                        }
                        response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_HeartResult);
                        response.NewValue = Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnumToString(heartSound);
                        NonPresetResponses.Add(response);
                        if (heartSilent) {
                            response = new SingleValueResponseType();
                            response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_HeartVolume);
                            response.NewValue = Unified.volumeToUnifiedFormat(0);
                            NonPresetResponses.Add(response);
                        }
                    }
                }

                // In RASIM mode the bowel token is not read at all, so the token after the heart
                // field is taken as the left-lung volume.
                if (Unified.vitalSimMode != Unified.VitalSimMode.RASIM && stretok.HasMoreTokens()) { //bowel
                    tok = stretok.NextToken();
                    Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum bowelSound = Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Undefined;
                    if (noSoundFormat) {
                        if (!tok.Equals("-")) {
                            bowelSound = Unified.getBowelChoiceFromSoundId(Int32.Parse(tok));
                        }
                    } else {
                        bowelSound = Unified.getBowelChoiceFromSoundId(Int32.Parse(tok));
                    }
                    if (bowelSound != Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Undefined) {
                        SingleValueResponseType response = new SingleValueResponseType();
                        response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_BowelResult);
                        response.NewValue = Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnumToString(bowelSound);
                        NonPresetResponses.Add(response);
                    }
                }

                if (stretok.HasMoreTokens()) { //llvol
                    tok = stretok.NextToken();
                    // Skipped for a silenced left lung, so the volume-0 response added earlier
                    // stays the only volume for that site.
                    if (!leftLungSilent && !tok.Equals("-")) {
                        SingleValueResponseType response = new SingleValueResponseType();
                        response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_LeftChestVolume);
                        response.NewValue = Unified.volumeToUnifiedFormat(Int32.Parse(tok));
                        NonPresetResponses.Add(response);
                    }
                }

                if (stretok.HasMoreTokens()) { //rlvol
                    tok = stretok.NextToken();
                    if (!rightLungSilent && !tok.Equals("-")) {
                        SingleValueResponseType response = new SingleValueResponseType();
                        response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_RightChestVolume);
                        response.NewValue = Unified.volumeToUnifiedFormat(Int32.Parse(tok));
                        NonPresetResponses.Add(response);
                    }
                }

                if (stretok.HasMoreTokens()) { //heartvol
                    tok = stretok.NextToken();
                    if (!heartSilent && !tok.Equals("-")) {
                        SingleValueResponseType response = new SingleValueResponseType();
                        response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_HeartVolume);
                        response.NewValue = Unified.volumeToUnifiedFormat(Int32.Parse(tok));
                        NonPresetResponses.Add(response);
                    }
                }

                if (stretok.HasMoreTokens()) { //bowelvol
                    tok = stretok.NextToken();
                    // Bowel volume has no silent flag or RASIM check and is read whenever a token
                    // remains.
                    if (!tok.Equals("-")) {
                        SingleValueResponseType response = new SingleValueResponseType();
                        response.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.AuscultationAction_BowelVolume);
                        response.NewValue = Unified.volumeToUnifiedFormat(Int32.Parse(tok));
                        NonPresetResponses.Add(response);
                    }
                }
            } catch (Exception ex) {
                // Any exception, including a malformed number, is logged and ends parsing;
                // responses added before it remain in NonPresetResponses.
                Unified.log(Unified.LogCategoryEnum.Conversion, "UnpackAttributes() " + ex);
            }
        }

       #region MemberVariables

        // Java to .NET UI conversion
        private ComboBox RLung;
        /// <summary>
        /// The site labels start with designer captions, but OnTrackBarChange and the legacy parser
        /// overwrite them with the slider value, so they double as volume readouts.
        /// </summary>
        private Label HeartLabel;
        private Label BowelLabel;
        private Label LLungLabel;
        private Label RLungLabel;
        private ComboBox Heart;
        private ComboBox LLung;
        private ComboBox Bowel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// A ticked box means the slider value is saved and sent; an unticked box writes '-' to the
        /// attribute string and makes the volume getters return -1.
        /// </summary>
        private System.Windows.Forms.CheckBox changeRLVol;
        private System.Windows.Forms.CheckBox changeHVol;
        private System.Windows.Forms.CheckBox changeLLVol;
        private System.Windows.Forms.CheckBox changeBVol;
        /// <summary>
        /// Vertical sliders placed by the constructor; their Value is the volume that is saved and
        /// sent.
        /// </summary>
        private SAPSslider RLungTrackBar;
        private SAPSslider HeartTrackBar;
        private SAPSslider BowelTrackBar;
        private PictureBox simmanPictureBox;
        private PictureBox simbabyPictureBox;
        /// <summary>
        /// Points at one of the two hidden picture boxes; only its Bounds are used, as the area
        /// where TorsoImage is painted.
        /// </summary>
        private PictureBox currentPictureBox;

        /// <summary>
        /// Both images are loaded, but only TorsoImage, one of the two, has its background made
        /// transparent and is painted.
        /// </summary>
        Image SimManImage;
        Image SimBabyImage;
        Image TorsoImage;

        // for arrow drawing
        private int rlung_x2;
        /// <summary>
        /// Arrow endpoint coordinates in contentPanel space, computed once in
        /// calculateArrowEndPoints and read on every paint.
        /// </summary>
        private int rlung_y2;
        private int llung_x2;
        private int llung_y2;
        private int bowel_x2;
        private int bowel_y2;
        private int heart_x2;
        private SAPSslider LLungTrackBar;
        private int heart_y2;
        #endregion MemberVariables
    }
}
