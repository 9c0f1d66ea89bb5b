/*
 * A dialog on top of ScenarioElement where a scenario author chooses which vital signs an action
 * changes and enters their new values, one spin box or selector per value, each with a Change
 * flag. The constructor builds the controls, collapses most group boxes, sets defaults, units and
 * ranges for the running mode, temperature unit and ICP unit, and then translates the captions.
 * UnPackAttributes reads a semicolon-separated string into the controls, and getAttributes writes
 * the same 26 fields back in the same order, with '-' for an unchanged value and scaled integers
 * for most numbers. writeToUnifiedFormat adds one response per changed value to a response group,
 * getAssociatedCode builds a command string, and getIdentification builds a readable summary, all
 * from the same controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using SimMan.skagerak_common_scenario_files;

namespace SimMan
{
	/// <summary>
	/// Makes it possible to make changes of the vital signs
	/// </summary>
	public class VitalSignsAction : ScenarioElement
	{
		/// <summary>
		/// Container released in Dispose when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Spin boxes from here on hold one vital sign each; every method below reads CurrentValue
		/// only when the box's Change flag is true, and a false flag means no change, written as
		/// '-' in the attribute string.
		/// </summary>
		private MySpinBoxControl.MySpinBoxControl SPO2;
		private MySpinBoxControl.MySpinBoxControl Temp;
		private MySpinBoxControl.MySpinBoxControl PTemp;
		private MySpinBoxControl.MySpinBoxControl CO;
		private MySpinBoxControl.MySpinBoxControl CVP;
		private MySpinBoxControl.MySpinBoxControl FIO2;
		private MySpinBoxControl.MySpinBoxControl ETO2;
		private MySpinBoxControl.MySpinBoxControl FIN2O;
		private MySpinBoxControl.MySpinBoxControl ETN2O;
		private MySpinBoxControl.MySpinBoxControl FIAnaest;
		private MySpinBoxControl.MySpinBoxControl ETAnaest;
		private MySpinBoxControl.MySpinBoxControl TOF;
		private MySpinBoxControl.MySpinBoxControl TOFPercent;
		private MySpinBoxControl.MySpinBoxControl PAWP;
		private MySpinBoxControl.MySpinBoxControl PAPSys;
		private MySpinBoxControl.MySpinBoxControl PAPDia;
		private MySpinBoxControl.MySpinBoxControl CO2;
		/// <summary>
		/// Collapsible boxes group related spin boxes; UnPackAttributes expands the box of any
		/// value it loads, and collapsing or expanding one reruns AdjustLayout.
		/// </summary>
		private Indigo.CollapsibleGroupBox SpO2GroupBox;
		private Indigo.CollapsibleGroupBox CO2GroupBox;
		/// <summary>
		/// Plain group boxes nested inside the collapsible ones; the translation loop over
		/// contentPanel visits only its direct children, so TranslateGUIStrings sets these captions
		/// explicitly.
		/// </summary>
		private System.Windows.Forms.GroupBox CO2FlatLineGroupBox;
		private System.Windows.Forms.GroupBox WaveFormSlopeGroupBox;
		private Indigo.CollapsibleGroupBox PAPGroupBox;
		private System.Windows.Forms.GroupBox PAPFlatLineGroupBox;
		private Indigo.CollapsibleGroupBox CVPGroupBox;
		private System.Windows.Forms.GroupBox CVPFlatLineGroupBox;
		private Indigo.CollapsibleGroupBox COGroupBox;
		private Indigo.CollapsibleGroupBox BloodGroupBox;
		private Indigo.CollapsibleGroupBox O2GroupBox;
		private Indigo.CollapsibleGroupBox N2OGroupBox;
		private Indigo.CollapsibleGroupBox AGTGroupBox;
		private Indigo.CollapsibleGroupBox TOFGroupBox;
		/// <summary>
		/// Flatline selectors hold NO_CHANGE, FLATLINE or NO_FLATLINE; NO_CHANGE is written as '-'
		/// and produces no response or summary entry.
		/// </summary>
		private SimMan.skagerak_common_scenario_files.FlatlineControl CVPFlatLineControl;
		private SimMan.skagerak_common_scenario_files.FlatlineControl PAPFlatLineControl;
		/// <summary>
		/// Holds an expiration and an inspiration slope behind a single change flag, so both slopes
		/// are written together or both are '-'.
		/// </summary>
		private SimMan.skagerak_common_scenario_files.WaveFormSlopeControl waveFormSlopeControl1;
		private SimMan.skagerak_common_scenario_files.FlatlineControl CO2FlatLineControl;
		private MySpinBoxControl.MySpinBoxControl pH;
		private Indigo.CollapsibleGroupBox PHGroupBox;
		/// <summary>
		/// Cyanosis threshold in percent, placed in the SpO2 box and stored after the slopes in the
		/// attribute string.
		/// </summary>
		private MySpinBoxControl.MySpinBoxControl CyanosisLimit;
		private Indigo.CollapsibleGroupBox ICPGroupBox;
		private MySpinBoxControl.MySpinBoxControl ICP;
		/// <summary>
		/// en-US culture used when parsing slope values, so a '.' decimal point is read the same
		/// way whatever the machine culture is.
		/// </summary>
		IFormatProvider format = new CultureInfo("en-US", true);

		/// <summary>
		/// Filled in the constructor with nineteen spin boxes in a fixed order.
		/// </summary>
		private MySpinBoxControl.MySpinBoxControl[] theUpDowns;
		/// <summary>
		/// Designer range 0 to 15; it is read from attributes only when the scenario's
		/// code-generation major version is 4 or higher.
		/// </summary>
		private MySpinBoxControl.MySpinBoxControl PTC;

		public VitalSignsAction()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Collapses eight boxes and leaves SpO2, CO2, PAP and Blood as the designer set them.
			CollapseGroupBoxes();

			// Runs after the collapse so the height calculation works on the collapsed boxes.
			AdjustLayout();

			InitializeCustomComponents();
			TranslateGUIStrings();

			// CyanosisLimit and pH are not part of this array.
			theUpDowns = new MySpinBoxControl.MySpinBoxControl[]{SPO2,CO2,Temp,PTemp,CO,CVP,FIO2,
			                                                       	ETO2,FIN2O,ETN2O,FIAnaest,ETAnaest,TOF,TOFPercent,PAWP,PAPSys,PAPDia,ICP,PTC};

			// Collapse handlers are attached only after all controls are configured.
			InitializeEventHandlers();
		}

		/// <summary>
		/// Sets plain defaults first, then lets SimMan mode, the Fahrenheit setting, CO2Helper and
		/// the ICP unit override them; later assignments win, so the order of these blocks decides
		/// the final values.
		/// </summary>
		private void InitializeCustomComponents()
		{
			SPO2.DefaultValue = 98;

			// This default is replaced by CO2Helper.DefaultValue further down.
			CO2.DefaultValue = 34;

			// Celsius default; the Fahrenheit block below replaces range, step and default for
			// both temperature boxes.
			Temp.DefaultValue = 37.2M;

			PTemp.DefaultValue = 36.1M;

			CO.DefaultValue = (decimal) 1.6;
			CVP.DefaultValue = 6; // 6 mmHg

			FIO2.DefaultValue = 21; // 21%
			ETO2.DefaultValue = 16; // 16%

			FIN2O.DefaultValue = 0;
			ETN2O.DefaultValue = 0;

			FIAnaest.DefaultValue = 0;
			ETAnaest.DefaultValue = 0;

			TOF.DefaultValue = 4;
			TOFPercent.DefaultValue = 100;

			PAWP.DefaultValue = 9;
			PAPSys.DefaultValue = 15;
			PAPDia.DefaultValue = 5;

			pH.DefaultValue = (decimal)7.4;
			// Must be set before the ICP conversion below, which divides this default by the
			// conversion factor.
			ICP.DefaultValue = 14; // 14 mmHg
			PTC.DefaultValue = 15; // 15

			// In SimMan mode cardiac output and PAP defaults are raised; other modes keep 1.6, 15
			// and 5.
			if (RuntimeModeController.IsSimManMode())
			{
				CO.DefaultValue = 5.6M;
				PAPSys.DefaultValue = 25; // 25 mmHg
				PAPDia.DefaultValue = 10; // 10 mmHg
			}

			// Fahrenheit switches both temperature boxes to a 70 to 110 range with 0.2 steps; the
			// attribute string and the outputs stay in Celsius through conversions in
			// UnPackAttributes, getAttributes, writeToUnifiedFormat and getAssociatedCode.
			if (Params.TempInFahrenheit)
			{
				Temp.UnitLabel = Params.resTranslate("degreeFahrenheitText");
				PTemp.UnitLabel = Params.resTranslate("degreeFahrenheitText");

				Temp.Maximum = 110;
				Temp.Minimum = 70;
				Temp.Step =  (decimal) 0.2;
				Temp.DefaultValue = 99M;

				PTemp.Maximum = 110;
				PTemp.Minimum = 70;
				PTemp.Step =  (decimal) 0.2;
				PTemp.DefaultValue = 97M;
			}

			// Unit, range, default, step and precision all come from CO2Helper, replacing the
			// designer's 0 to 150 mmHg range and the default of 34 set above.
			CO2.UnitLabel = CO2Helper.CO2UnitText; // CO2
			CO2.Minimum = CO2Helper.Minimum;
			CO2.Maximum = CO2Helper.Maximum;
			CO2.DefaultValue = CO2Helper.DefaultValue;
			CO2.Step = CO2Helper.Step;
			CO2.DecimalPlaces = CO2Helper.DecimalPlaces;

			OKButton.Text = Params.resTranslate("labelOkText");
			theCancelButton.Text = Params.resTranslate("labelCancelText");
			Text = Params.resTranslate("titleVitalSignsText");
			ICP.UnitLabel = Params.resTranslate(Params.ICPUnit);
			// The designer range 5 to 95 and the default of 14 are in the stored unit; dividing by
			// ICPConversionFactor turns them into the displayed unit, and every writer multiplies
			// by the same factor on the way out.
			ICP.Minimum = (decimal) (((double) ICP.Minimum) / Params.ICPConversionFactor);
			ICP.Maximum = (decimal) (((double)ICP.Maximum) / Params.ICPConversionFactor);
			ICP.DefaultValue =  (decimal) (((double) ICP.DefaultValue) / Params.ICPConversionFactor);
			// Threshold preset of 80 percent.
			CyanosisLimit.DefaultValue = 80;
		}

		private void CollapseGroupBoxes()
		{
			// Collapse group boxes
			CVPGroupBox.IsCollapsed=true;
			COGroupBox.IsCollapsed=true;
			O2GroupBox.IsCollapsed=true;
			N2OGroupBox.IsCollapsed=true;
			AGTGroupBox.IsCollapsed=true;
			TOFGroupBox.IsCollapsed=true;
			PHGroupBox.IsCollapsed=true;
			ICPGroupBox.IsCollapsed = true;
		}


		/// <summary>
		/// Replaces designer texts with translations from Params.resTranslate, using the designer
		/// text itself as the lookup key for spin box labels and group box titles.
		/// </summary>
		private void TranslateGUIStrings()
		{
			Text = Params.resTranslate("titleVitalSignsText");

			// Every spin box gets the same check and no-change captions.
			string myStr =  Params.resTranslate("changeText");
			SPO2.CheckText = myStr;
			CO2.CheckText = myStr;
			Temp.CheckText = myStr;
			PTemp.CheckText = myStr;
			CO.CheckText = myStr;
			CVP.CheckText = myStr;
			FIO2.CheckText = myStr;
			ETO2.CheckText = myStr;
			FIN2O.CheckText = myStr;
			ETN2O.CheckText = myStr;
			FIAnaest.CheckText = myStr;
			ETAnaest.CheckText = myStr;
			TOF.CheckText = myStr;
			TOFPercent.CheckText = myStr;
			PAWP.CheckText = myStr;
			PAPSys.CheckText = myStr;
			PAPDia.CheckText = myStr;
			pH.CheckText = myStr;
			ICP.CheckText = myStr;
			PTC.CheckText = myStr;
			CyanosisLimit.CheckText = myStr;

			myStr = Params.resTranslate("NochangeTxt");
			SPO2.NoChangeText = myStr;
			CO2.NoChangeText = myStr;
			Temp.NoChangeText = myStr;
			PTemp.NoChangeText = myStr;
			CO.NoChangeText = myStr;
			CVP.NoChangeText = myStr;
			FIO2.NoChangeText = myStr;
			ETO2.NoChangeText = myStr;
			FIN2O.NoChangeText = myStr;
			ETN2O.NoChangeText = myStr;
			FIAnaest.NoChangeText = myStr;
			ETAnaest.NoChangeText = myStr;
			TOF.NoChangeText = myStr;
			TOFPercent.NoChangeText = myStr;
			PAWP.NoChangeText = myStr;
			PAPSys.NoChangeText = myStr;
			PAPDia.NoChangeText = myStr;
			pH.NoChangeText = myStr;
			ICP.NoChangeText = myStr;
			PTC.NoChangeText = myStr;
			CyanosisLimit.NoChangeText = myStr;

			// Labels in this array are looked up by their current designer text.
			MySpinBoxControl.MySpinBoxControl[] theControls = new MySpinBoxControl.MySpinBoxControl[]
				{SPO2,CO2,Temp,PTemp,CO,CVP,FIO2,ETO2,FIO2,ETO2,FIAnaest,ETAnaest,TOF,PAWP,PAPSys,PAPDia,
				 pH,ICP,PTC,CyanosisLimit};

			foreach (MySpinBoxControl.MySpinBoxControl msbc in theControls)
			{
				if (msbc != null)
				{
					// A trailing colon is stripped before the lookup and added back after, so
					// "SpO2:" is looked up as "SpO2" and shown with its colon.
					if (msbc.TextLabel.EndsWith(":"))
					{
						msbc.TextLabel = Params.resTranslate(msbc.TextLabel.Substring(0,msbc.TextLabel.Length-1))+ ":";
					} // end if .. endswith :
					else
					{
						msbc.TextLabel = Params.resTranslate(msbc.TextLabel);
					}
				} // end if (msbc != null)
			} // end foreach (MySpinBoxControl msbc in theControls)

			// Group boxes
			foreach (Control theControl in contentPanel.Controls)
			{
				// Children that are not GroupBox instances are skipped.
				GroupBox gb = theControl as GroupBox;
				if (gb != null)
				{
					if (gb.Text.EndsWith(":"))
					{
						gb.Text = Params.resTranslate(gb.Text.Substring(0,gb.Text.Length-1))+ ":";
					} // end if .. endswith :
					else
					{
						gb.Text = Params.resTranslate(gb.Text);
					}
				} // end if (gb)
			} // end foreach (Control theControl in contentPanel.Controls)

			OKButton.Text = Params.resTranslate("labelOkText");
			theCancelButton.Text = Params.resTranslate("labelCancelText");

			// The three nested flatline boxes share one caption.
			myStr = Params.resTranslate("FlatlineonpatientmonitorTxt");
			CO2FlatLineGroupBox.Text = myStr;
			PAPFlatLineGroupBox.Text = myStr;
			CVPFlatLineGroupBox.Text = myStr;

			WaveFormSlopeGroupBox.Text = Params.resTranslate("WaveformslopeTxt");

			// Set after the loop, so these resource keys replace whatever the loop's lookup
			// produced for these five labels.
			PAPSys.TextLabel = Params.resTranslate("PAPSysText");
			PAPDia.TextLabel = Params.resTranslate("PAPDiaText");
			Temp.TextLabel = Params.resTranslate("tempText");
			PTemp.TextLabel = Params.resTranslate("PTempText");
			CyanosisLimit.TextLabel = Params.resTranslate("CyanosisLimitText");
		} // end  private void TranslateGUIStrings()


		/// <summary>
		/// All twelve collapsible boxes share one handler, so collapsing or expanding any of them
		/// recalculates the dialog size.
		/// </summary>
		private void InitializeEventHandlers()
		{
			SpO2GroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			CO2GroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			PAPGroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			CVPGroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			COGroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			BloodGroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			O2GroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			N2OGroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			AGTGroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			TOFGroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			PHGroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
			ICPGroupBox.CollapseBoxClickedEvent +=
				new Indigo.CollapsibleGroupBox.CollapseBoxClickedEventHandler(SpO2GroupBox_CollapseBoxClickedEvent);
		}

		/// <summary>
		/// Handles collapse clicks from every collapsible box, not only SpO2; the layout is
		/// recalculated before focus moves to the clicked box.
		/// </summary>
		private void SpO2GroupBox_CollapseBoxClickedEvent(object sender)
		{
			AdjustLayout();
			((Control) sender).Focus();
		}


		/// <summary>
		/// Calls the base layout first, then moves the form near the top on short screens and
		/// shrinks the client area to the content height when scrolling is enabled.
		/// </summary>
		protected override void AdjustLayout()
		{
			base.AdjustLayout ();

			// On a screen 800 pixels high or less the form is moved to y = 4, keeping its x
			// position.
			if (Screen.FromControl(this).Bounds.Height <= 800)
			{
				this.Location = new Point(Location.X,4);
			}

			// Starts from the current client height, which the steps below can only reduce.
			int currentHeight = base.ClientSize.Height;

			// Add AutoScroll option - to make it possible to scroll the panel if it has valid size
			if (contentPanel.AutoScrollMinSize.Height > 0)
			{
				// Scrolling turns on only when the client area is taller than the content's
				// minimum scroll height: a client of 900 with a minimum of 700 turns it on, a
				// client of 600 with a minimum of 700 leaves it off.
				if (currentHeight > contentPanel.AutoScrollMinSize.Height)
				{
					contentPanel.AutoScroll = true;
				} // end if ..
				else
				{
					contentPanel.AutoScroll = false;
				}
			} // end if (contentPanel.AutoScrollMinSize.Height > 0)
			else
			{
				// A minimum height of zero leaves scrolling off.
				contentPanel.AutoScroll = false;
			}

			// With scrolling on, the client height is clamped to the content height, so 900
			// becomes 700 in the example above; with scrolling off the height stays as it is.
			if (contentPanel.AutoScroll)
			{
				if (currentHeight > contentPanel.AutoScrollMinSize.Height)
				{
					currentHeight = contentPanel.AutoScrollMinSize.Height;
				}
			}

			base.ClientSize = new Size(base.ClientSize.Width, currentHeight);
		} // end AdjustLayout

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates and nests every control and applies designer values and resources; the TextLabel
		/// strings set here are the lookup keys that TranslateGUIStrings later translates.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VitalSignsAction));
			this.ICPGroupBox = new Indigo.CollapsibleGroupBox();
			this.ICP = new MySpinBoxControl.MySpinBoxControl();
			this.PHGroupBox = new Indigo.CollapsibleGroupBox();
			this.pH = new MySpinBoxControl.MySpinBoxControl();
			this.TOFGroupBox = new Indigo.CollapsibleGroupBox();
			this.PTC = new MySpinBoxControl.MySpinBoxControl();
			this.TOFPercent = new MySpinBoxControl.MySpinBoxControl();
			this.TOF = new MySpinBoxControl.MySpinBoxControl();
			this.AGTGroupBox = new Indigo.CollapsibleGroupBox();
			this.FIAnaest = new MySpinBoxControl.MySpinBoxControl();
			this.ETAnaest = new MySpinBoxControl.MySpinBoxControl();
			this.N2OGroupBox = new Indigo.CollapsibleGroupBox();
			this.FIN2O = new MySpinBoxControl.MySpinBoxControl();
			this.ETN2O = new MySpinBoxControl.MySpinBoxControl();
			this.O2GroupBox = new Indigo.CollapsibleGroupBox();
			this.FIO2 = new MySpinBoxControl.MySpinBoxControl();
			this.ETO2 = new MySpinBoxControl.MySpinBoxControl();
			this.BloodGroupBox = new Indigo.CollapsibleGroupBox();
			this.PTemp = new MySpinBoxControl.MySpinBoxControl();
			this.Temp = new MySpinBoxControl.MySpinBoxControl();
			this.COGroupBox = new Indigo.CollapsibleGroupBox();
			this.CO = new MySpinBoxControl.MySpinBoxControl();
			this.CVPGroupBox = new Indigo.CollapsibleGroupBox();
			this.CVPFlatLineGroupBox = new System.Windows.Forms.GroupBox();
			this.CVPFlatLineControl = new SimMan.skagerak_common_scenario_files.FlatlineControl();
			this.CVP = new MySpinBoxControl.MySpinBoxControl();
			this.PAPGroupBox = new Indigo.CollapsibleGroupBox();
			this.PAPFlatLineGroupBox = new System.Windows.Forms.GroupBox();
			this.PAPFlatLineControl = new SimMan.skagerak_common_scenario_files.FlatlineControl();
			this.PAPSys = new MySpinBoxControl.MySpinBoxControl();
			this.PAWP = new MySpinBoxControl.MySpinBoxControl();
			this.PAPDia = new MySpinBoxControl.MySpinBoxControl();
			this.CO2GroupBox = new Indigo.CollapsibleGroupBox();
			this.WaveFormSlopeGroupBox = new System.Windows.Forms.GroupBox();
			this.waveFormSlopeControl1 = new SimMan.skagerak_common_scenario_files.WaveFormSlopeControl();
			this.CO2FlatLineGroupBox = new System.Windows.Forms.GroupBox();
			this.CO2FlatLineControl = new SimMan.skagerak_common_scenario_files.FlatlineControl();
			this.CO2 = new MySpinBoxControl.MySpinBoxControl();
			this.SpO2GroupBox = new Indigo.CollapsibleGroupBox();
			this.SPO2 = new MySpinBoxControl.MySpinBoxControl();
			this.CyanosisLimit = new MySpinBoxControl.MySpinBoxControl();
			this.contentPanel.SuspendLayout();
			this.bottomPanel.SuspendLayout();
			this.performWhenPanel.SuspendLayout();
			this.grpPerformWhen.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).BeginInit();
			this.OKCancelPanel.SuspendLayout();
			this.ICPGroupBox.SuspendLayout();
			this.PHGroupBox.SuspendLayout();
			this.TOFGroupBox.SuspendLayout();
			this.AGTGroupBox.SuspendLayout();
			this.N2OGroupBox.SuspendLayout();
			this.O2GroupBox.SuspendLayout();
			this.BloodGroupBox.SuspendLayout();
			this.COGroupBox.SuspendLayout();
			this.CVPGroupBox.SuspendLayout();
			this.CVPFlatLineGroupBox.SuspendLayout();
			this.PAPGroupBox.SuspendLayout();
			this.PAPFlatLineGroupBox.SuspendLayout();
			this.CO2GroupBox.SuspendLayout();
			this.WaveFormSlopeGroupBox.SuspendLayout();
			this.CO2FlatLineGroupBox.SuspendLayout();
			this.SpO2GroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// contentPanel
			// 
			resources.ApplyResources(this.contentPanel, "contentPanel");
			this.contentPanel.Controls.Add(this.ICPGroupBox);
			this.contentPanel.Controls.Add(this.PHGroupBox);
			this.contentPanel.Controls.Add(this.TOFGroupBox);
			this.contentPanel.Controls.Add(this.AGTGroupBox);
			this.contentPanel.Controls.Add(this.N2OGroupBox);
			this.contentPanel.Controls.Add(this.O2GroupBox);
			this.contentPanel.Controls.Add(this.COGroupBox);
			this.contentPanel.Controls.Add(this.CVPGroupBox);
			this.contentPanel.Controls.Add(this.BloodGroupBox);
			this.contentPanel.Controls.Add(this.PAPGroupBox);
			this.contentPanel.Controls.Add(this.CO2GroupBox);
			this.contentPanel.Controls.Add(this.SpO2GroupBox);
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
			// OKButton
			// 
			resources.ApplyResources(this.OKButton, "OKButton");
			// 
			// theCancelButton
			// 
			resources.ApplyResources(this.theCancelButton, "theCancelButton");
			// 
			// ICPGroupBox
			// 
			this.ICPGroupBox.Controls.Add(this.ICP);
			resources.ApplyResources(this.ICPGroupBox, "ICPGroupBox");
			this.ICPGroupBox.Name = "ICPGroupBox";
			this.ICPGroupBox.TabStop = false;
			// 
			// ICP
			// 
			this.ICP.Change = false;
			this.ICP.CheckText = "Change";
			this.ICP.CurrentValue = new decimal(new int[] {
			14,
			0,
			0,
			0});
			this.ICP.DecimalPlaces = 0;
			this.ICP.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.ICP.Delimiter = '.';
			resources.ApplyResources(this.ICP, "ICP");
			this.ICP.Maximum = new decimal(new int[] {
			95,
			0,
			0,
			0});
			this.ICP.Minimum = new decimal(new int[] {
			5,
			0,
			0,
			0});
			this.ICP.Name = "ICP";
			this.ICP.NoChangeText = "No Change";
			this.ICP.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.ICP.TextLabel = "ICP:";
			this.ICP.UnitLabel = "mmHg";
			// 
			// PHGroupBox
			// 
			this.PHGroupBox.Controls.Add(this.pH);
			resources.ApplyResources(this.PHGroupBox, "PHGroupBox");
			this.PHGroupBox.Name = "PHGroupBox";
			this.PHGroupBox.TabStop = false;
			// 
			// pH
			// 
			this.pH.Change = false;
			this.pH.CheckText = "Change";
			this.pH.CurrentValue = new decimal(new int[] {
			74,
			0,
			0,
			65536});
			this.pH.DecimalPlaces = 2;
			this.pH.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.pH.Delimiter = '.';
			resources.ApplyResources(this.pH, "pH");
			this.pH.Maximum = new decimal(new int[] {
			78,
			0,
			0,
			65536});
			this.pH.Minimum = new decimal(new int[] {
			68,
			0,
			0,
			65536});
			this.pH.Name = "pH";
			this.pH.NoChangeText = "No Change";
			this.pH.Step = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.pH.TextLabel = "pH:";
			this.pH.UnitLabel = "";
			// 
			// TOFGroupBox
			// 
			this.TOFGroupBox.Controls.Add(this.PTC);
			this.TOFGroupBox.Controls.Add(this.TOFPercent);
			this.TOFGroupBox.Controls.Add(this.TOF);
			resources.ApplyResources(this.TOFGroupBox, "TOFGroupBox");
			this.TOFGroupBox.Name = "TOFGroupBox";
			this.TOFGroupBox.TabStop = false;
			// 
			// PTC
			// 
			this.PTC.Change = false;
			this.PTC.CheckText = "Change";
			this.PTC.CurrentValue = new decimal(new int[] {
			15,
			0,
			0,
			0});
			this.PTC.DecimalPlaces = 0;
			this.PTC.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PTC.Delimiter = '.';
			resources.ApplyResources(this.PTC, "PTC");
			this.PTC.Maximum = new decimal(new int[] {
			15,
			0,
			0,
			0});
			this.PTC.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PTC.Name = "PTC";
			this.PTC.NoChangeText = "No Change";
			this.PTC.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.PTC.TextLabel = "PTC:";
			this.PTC.UnitLabel = "";
			// 
			// TOFPercent
			// 
			this.TOFPercent.Change = false;
			this.TOFPercent.CheckText = "Change";
			this.TOFPercent.CurrentValue = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.TOFPercent.DecimalPlaces = 0;
			this.TOFPercent.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.TOFPercent.Delimiter = '.';
			resources.ApplyResources(this.TOFPercent, "TOFPercent");
			this.TOFPercent.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.TOFPercent.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.TOFPercent.Name = "TOFPercent";
			this.TOFPercent.NoChangeText = "No Change";
			this.TOFPercent.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.TOFPercent.TextLabel = "TOF %:";
			this.TOFPercent.UnitLabel = "";
			// 
			// TOF
			// 
			this.TOF.Change = false;
			this.TOF.CheckText = "Change";
			this.TOF.CurrentValue = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.TOF.DecimalPlaces = 0;
			this.TOF.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.TOF.Delimiter = '.';
			resources.ApplyResources(this.TOF, "TOF");
			this.TOF.Maximum = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.TOF.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.TOF.Name = "TOF";
			this.TOF.NoChangeText = "No Change";
			this.TOF.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.TOF.TextLabel = "TOF:";
			this.TOF.UnitLabel = "";
			// 
			// AGTGroupBox
			// 
			this.AGTGroupBox.Controls.Add(this.FIAnaest);
			this.AGTGroupBox.Controls.Add(this.ETAnaest);
			resources.ApplyResources(this.AGTGroupBox, "AGTGroupBox");
			this.AGTGroupBox.Name = "AGTGroupBox";
			this.AGTGroupBox.TabStop = false;
			// 
			// FIAnaest
			// 
			this.FIAnaest.Change = false;
			this.FIAnaest.CheckText = "Change";
			this.FIAnaest.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.FIAnaest.DecimalPlaces = 1;
			this.FIAnaest.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.FIAnaest.Delimiter = '.';
			resources.ApplyResources(this.FIAnaest, "FIAnaest");
			this.FIAnaest.Maximum = new decimal(new int[] {
			20,
			0,
			0,
			0});
			this.FIAnaest.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.FIAnaest.Name = "FIAnaest";
			this.FIAnaest.NoChangeText = "No Change";
			this.FIAnaest.Step = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.FIAnaest.TextLabel = "inAGT:";
			this.FIAnaest.UnitLabel = "%";
			// 
			// ETAnaest
			// 
			this.ETAnaest.Change = false;
			this.ETAnaest.CheckText = "Change";
			this.ETAnaest.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.ETAnaest.DecimalPlaces = 1;
			this.ETAnaest.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.ETAnaest.Delimiter = '.';
			resources.ApplyResources(this.ETAnaest, "ETAnaest");
			this.ETAnaest.Maximum = new decimal(new int[] {
			20,
			0,
			0,
			0});
			this.ETAnaest.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.ETAnaest.Name = "ETAnaest";
			this.ETAnaest.NoChangeText = "No Change";
			this.ETAnaest.Step = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.ETAnaest.TextLabel = "etAGT:";
			this.ETAnaest.UnitLabel = "%";
			// 
			// N2OGroupBox
			// 
			this.N2OGroupBox.Controls.Add(this.FIN2O);
			this.N2OGroupBox.Controls.Add(this.ETN2O);
			resources.ApplyResources(this.N2OGroupBox, "N2OGroupBox");
			this.N2OGroupBox.Name = "N2OGroupBox";
			this.N2OGroupBox.TabStop = false;
			// 
			// FIN2O
			// 
			this.FIN2O.Change = false;
			this.FIN2O.CheckText = "Change";
			this.FIN2O.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.FIN2O.DecimalPlaces = 0;
			this.FIN2O.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.FIN2O.Delimiter = '.';
			resources.ApplyResources(this.FIN2O, "FIN2O");
			this.FIN2O.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.FIN2O.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.FIN2O.Name = "FIN2O";
			this.FIN2O.NoChangeText = "No Change";
			this.FIN2O.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.FIN2O.TextLabel = "inN2O:";
			this.FIN2O.UnitLabel = "%";
			// 
			// ETN2O
			// 
			this.ETN2O.Change = false;
			this.ETN2O.CheckText = "Change";
			this.ETN2O.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.ETN2O.DecimalPlaces = 0;
			this.ETN2O.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.ETN2O.Delimiter = '.';
			resources.ApplyResources(this.ETN2O, "ETN2O");
			this.ETN2O.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.ETN2O.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.ETN2O.Name = "ETN2O";
			this.ETN2O.NoChangeText = "No Change";
			this.ETN2O.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.ETN2O.TextLabel = "etN2O:";
			this.ETN2O.UnitLabel = "%";
			// 
			// O2GroupBox
			// 
			this.O2GroupBox.Controls.Add(this.FIO2);
			this.O2GroupBox.Controls.Add(this.ETO2);
			resources.ApplyResources(this.O2GroupBox, "O2GroupBox");
			this.O2GroupBox.Name = "O2GroupBox";
			this.O2GroupBox.TabStop = false;
			// 
			// FIO2
			// 
			this.FIO2.Change = false;
			this.FIO2.CheckText = "Change";
			this.FIO2.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.FIO2.DecimalPlaces = 0;
			this.FIO2.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.FIO2.Delimiter = '.';
			resources.ApplyResources(this.FIO2, "FIO2");
			this.FIO2.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.FIO2.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.FIO2.Name = "FIO2";
			this.FIO2.NoChangeText = "No Change";
			this.FIO2.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.FIO2.TextLabel = "inO2:";
			this.FIO2.UnitLabel = "%";
			// 
			// ETO2
			// 
			this.ETO2.Change = false;
			this.ETO2.CheckText = "Change";
			this.ETO2.CurrentValue = new decimal(new int[] {
			16,
			0,
			0,
			0});
			this.ETO2.DecimalPlaces = 0;
			this.ETO2.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.ETO2.Delimiter = '.';
			resources.ApplyResources(this.ETO2, "ETO2");
			this.ETO2.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.ETO2.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.ETO2.Name = "ETO2";
			this.ETO2.NoChangeText = "No Change";
			this.ETO2.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.ETO2.TextLabel = "etO2:";
			this.ETO2.UnitLabel = "%";
			// 
			// BloodGroupBox
			// 
			this.BloodGroupBox.Controls.Add(this.PTemp);
			this.BloodGroupBox.Controls.Add(this.Temp);
			resources.ApplyResources(this.BloodGroupBox, "BloodGroupBox");
			this.BloodGroupBox.Name = "BloodGroupBox";
			this.BloodGroupBox.TabStop = false;
			// 
			// PTemp
			// 
			this.PTemp.Change = false;
			this.PTemp.CheckText = "Change";
			this.PTemp.CurrentValue = new decimal(new int[] {
			20,
			0,
			0,
			0});
			this.PTemp.DecimalPlaces = 1;
			this.PTemp.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PTemp.Delimiter = '.';
			resources.ApplyResources(this.PTemp, "PTemp");
			this.PTemp.Maximum = new decimal(new int[] {
			45,
			0,
			0,
			0});
			this.PTemp.Minimum = new decimal(new int[] {
			20,
			0,
			0,
			0});
			this.PTemp.Name = "PTemp";
			this.PTemp.NoChangeText = "No Change";
			this.PTemp.Step = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.PTemp.TextLabel = "Tperi:";
			this.PTemp.UnitLabel = "°C";
			this.PTemp.Validated += new System.EventHandler(this.PTemp_Validated);
			// 
			// Temp
			// 
			this.Temp.Change = false;
			this.Temp.CheckText = "Change";
			this.Temp.CurrentValue = new decimal(new int[] {
			372,
			0,
			0,
			65536});
			this.Temp.DecimalPlaces = 1;
			this.Temp.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.Temp.Delimiter = '.';
			resources.ApplyResources(this.Temp, "Temp");
			this.Temp.Maximum = new decimal(new int[] {
			45,
			0,
			0,
			0});
			this.Temp.Minimum = new decimal(new int[] {
			20,
			0,
			0,
			0});
			this.Temp.Name = "Temp";
			this.Temp.NoChangeText = "No Change";
			this.Temp.Step = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.Temp.TextLabel = "Tblood:";
			this.Temp.UnitLabel = "°C";
			this.Temp.Validated += new System.EventHandler(this.Temp_Validated);
			// 
			// COGroupBox
			// 
			this.COGroupBox.Controls.Add(this.CO);
			resources.ApplyResources(this.COGroupBox, "COGroupBox");
			this.COGroupBox.Name = "COGroupBox";
			this.COGroupBox.TabStop = false;
			// 
			// CO
			// 
			this.CO.Change = false;
			this.CO.CheckText = "Change";
			this.CO.CurrentValue = new decimal(new int[] {
			55,
			0,
			0,
			65536});
			this.CO.DecimalPlaces = 1;
			this.CO.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.CO.Delimiter = '.';
			resources.ApplyResources(this.CO, "CO");
			this.CO.Maximum = new decimal(new int[] {
			12,
			0,
			0,
			0});
			this.CO.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.CO.Name = "CO";
			this.CO.NoChangeText = "No Change";
			this.CO.Step = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.CO.TextLabel = "C.O.:";
			this.CO.UnitLabel = "l/min";
			// 
			// CVPGroupBox
			// 
			this.CVPGroupBox.Controls.Add(this.CVPFlatLineGroupBox);
			this.CVPGroupBox.Controls.Add(this.CVP);
			resources.ApplyResources(this.CVPGroupBox, "CVPGroupBox");
			this.CVPGroupBox.Name = "CVPGroupBox";
			this.CVPGroupBox.TabStop = false;
			// 
			// CVPFlatLineGroupBox
			// 
			this.CVPFlatLineGroupBox.Controls.Add(this.CVPFlatLineControl);
			resources.ApplyResources(this.CVPFlatLineGroupBox, "CVPFlatLineGroupBox");
			this.CVPFlatLineGroupBox.Name = "CVPFlatLineGroupBox";
			this.CVPFlatLineGroupBox.TabStop = false;
			// 
			// CVPFlatLineControl
			// 
			resources.ApplyResources(this.CVPFlatLineControl, "CVPFlatLineControl");
			this.CVPFlatLineControl.Name = "CVPFlatLineControl";
			// 
			// CVP
			// 
			this.CVP.Change = false;
			this.CVP.CheckText = "Change";
			this.CVP.CurrentValue = new decimal(new int[] {
			60,
			0,
			0,
			65536});
			this.CVP.DecimalPlaces = 1;
			this.CVP.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.CVP.Delimiter = '.';
			resources.ApplyResources(this.CVP, "CVP");
			this.CVP.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.CVP.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.CVP.Name = "CVP";
			this.CVP.NoChangeText = "No Change";
			this.CVP.Step = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.CVP.TextLabel = "CVP:";
			this.CVP.UnitLabel = "mmHg";
			// 
			// PAPGroupBox
			// 
			this.PAPGroupBox.Controls.Add(this.PAPFlatLineGroupBox);
			this.PAPGroupBox.Controls.Add(this.PAPSys);
			this.PAPGroupBox.Controls.Add(this.PAWP);
			this.PAPGroupBox.Controls.Add(this.PAPDia);
			resources.ApplyResources(this.PAPGroupBox, "PAPGroupBox");
			this.PAPGroupBox.Name = "PAPGroupBox";
			this.PAPGroupBox.TabStop = false;
			// 
			// PAPFlatLineGroupBox
			// 
			this.PAPFlatLineGroupBox.Controls.Add(this.PAPFlatLineControl);
			resources.ApplyResources(this.PAPFlatLineGroupBox, "PAPFlatLineGroupBox");
			this.PAPFlatLineGroupBox.Name = "PAPFlatLineGroupBox";
			this.PAPFlatLineGroupBox.TabStop = false;
			// 
			// PAPFlatLineControl
			// 
			resources.ApplyResources(this.PAPFlatLineControl, "PAPFlatLineControl");
			this.PAPFlatLineControl.Name = "PAPFlatLineControl";
			// 
			// PAPSys
			// 
			this.PAPSys.Change = false;
			this.PAPSys.CheckText = "Change";
			this.PAPSys.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PAPSys.DecimalPlaces = 0;
			this.PAPSys.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PAPSys.Delimiter = '.';
			resources.ApplyResources(this.PAPSys, "PAPSys");
			this.PAPSys.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.PAPSys.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PAPSys.Name = "PAPSys";
			this.PAPSys.NoChangeText = "No Change";
			this.PAPSys.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.PAPSys.TextLabel = "PAP Sys:";
			this.PAPSys.UnitLabel = "mmHg";
			// 
			// PAWP
			// 
			this.PAWP.Change = false;
			this.PAWP.CheckText = "Change";
			this.PAWP.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PAWP.DecimalPlaces = 0;
			this.PAWP.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PAWP.Delimiter = '.';
			resources.ApplyResources(this.PAWP, "PAWP");
			this.PAWP.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.PAWP.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PAWP.Name = "PAWP";
			this.PAWP.NoChangeText = "No Change";
			this.PAWP.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.PAWP.TextLabel = "WP:";
			this.PAWP.UnitLabel = "mmHg";
			// 
			// PAPDia
			// 
			this.PAPDia.Change = false;
			this.PAPDia.CheckText = "Change";
			this.PAPDia.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PAPDia.DecimalPlaces = 0;
			this.PAPDia.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PAPDia.Delimiter = '.';
			resources.ApplyResources(this.PAPDia, "PAPDia");
			this.PAPDia.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.PAPDia.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.PAPDia.Name = "PAPDia";
			this.PAPDia.NoChangeText = "No Change";
			this.PAPDia.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.PAPDia.TextLabel = "PAP Dia:";
			this.PAPDia.UnitLabel = "mmHg";
			// 
			// CO2GroupBox
			// 
			this.CO2GroupBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(220)));
			this.CO2GroupBox.Controls.Add(this.WaveFormSlopeGroupBox);
			this.CO2GroupBox.Controls.Add(this.CO2FlatLineGroupBox);
			this.CO2GroupBox.Controls.Add(this.CO2);
			resources.ApplyResources(this.CO2GroupBox, "CO2GroupBox");
			this.CO2GroupBox.Name = "CO2GroupBox";
			this.CO2GroupBox.TabStop = false;
			// 
			// WaveFormSlopeGroupBox
			// 
			this.WaveFormSlopeGroupBox.Controls.Add(this.waveFormSlopeControl1);
			resources.ApplyResources(this.WaveFormSlopeGroupBox, "WaveFormSlopeGroupBox");
			this.WaveFormSlopeGroupBox.Name = "WaveFormSlopeGroupBox";
			this.WaveFormSlopeGroupBox.TabStop = false;
			// 
			// waveFormSlopeControl1
			// 
			resources.ApplyResources(this.waveFormSlopeControl1, "waveFormSlopeControl1");
			this.waveFormSlopeControl1.Name = "waveFormSlopeControl1";
			// 
			// CO2FlatLineGroupBox
			// 
			this.CO2FlatLineGroupBox.Controls.Add(this.CO2FlatLineControl);
			resources.ApplyResources(this.CO2FlatLineGroupBox, "CO2FlatLineGroupBox");
			this.CO2FlatLineGroupBox.Name = "CO2FlatLineGroupBox";
			this.CO2FlatLineGroupBox.TabStop = false;
			// 
			// CO2FlatLineControl
			// 
			resources.ApplyResources(this.CO2FlatLineControl, "CO2FlatLineControl");
			this.CO2FlatLineControl.Name = "CO2FlatLineControl";
			// 
			// CO2
			// 
			this.CO2.Change = false;
			this.CO2.CheckText = "Change";
			this.CO2.CurrentValue = new decimal(new int[] {
			340,
			0,
			0,
			65536});
			this.CO2.DecimalPlaces = 0;
			this.CO2.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.CO2.Delimiter = '.';
			resources.ApplyResources(this.CO2, "CO2");
			this.CO2.Maximum = new decimal(new int[] {
			150,
			0,
			0,
			0});
			this.CO2.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.CO2.Name = "CO2";
			this.CO2.NoChangeText = "No Change";
			this.CO2.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.CO2.TextLabel = "etCO2:";
			this.CO2.UnitLabel = "mmHg";
			// 
			// SpO2GroupBox
			// 
			this.SpO2GroupBox.Controls.Add(this.SPO2);
			this.SpO2GroupBox.Controls.Add(this.CyanosisLimit);
			resources.ApplyResources(this.SpO2GroupBox, "SpO2GroupBox");
			this.SpO2GroupBox.Name = "SpO2GroupBox";
			this.SpO2GroupBox.TabStop = false;
			// 
			// SPO2
			// 
			this.SPO2.Change = false;
			this.SPO2.CheckText = "Change";
			this.SPO2.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.SPO2.DecimalPlaces = 0;
			this.SPO2.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.SPO2.Delimiter = '.';
			resources.ApplyResources(this.SPO2, "SPO2");
			this.SPO2.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.SPO2.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.SPO2.Name = "SPO2";
			this.SPO2.NoChangeText = "No Change";
			this.SPO2.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.SPO2.TextLabel = "SpO2:";
			this.SPO2.UnitLabel = "%";
			// 
			// CyanosisLimit
			// 
			this.CyanosisLimit.Change = false;
			this.CyanosisLimit.CheckText = "Change";
			this.CyanosisLimit.CurrentValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.CyanosisLimit.DecimalPlaces = 0;
			this.CyanosisLimit.DefaultValue = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.CyanosisLimit.Delimiter = '.';
			resources.ApplyResources(this.CyanosisLimit, "CyanosisLimit");
			this.CyanosisLimit.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.CyanosisLimit.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.CyanosisLimit.Name = "CyanosisLimit";
			this.CyanosisLimit.NoChangeText = "No Change";
			this.CyanosisLimit.Step = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.CyanosisLimit.TextLabel = "Cyanosis threshold:";
			this.CyanosisLimit.UnitLabel = "%";
			// 
			// VitalSignsAction
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "VitalSignsAction";
			this.Load += new System.EventHandler(this.VitalSignsAction_Load);
			this.Shown += new System.EventHandler(this.VitalSignsAction_Shown);
			this.contentPanel.ResumeLayout(false);
			this.bottomPanel.ResumeLayout(false);
			this.performWhenPanel.ResumeLayout(false);
			this.grpPerformWhen.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).EndInit();
			this.OKCancelPanel.ResumeLayout(false);
			this.ICPGroupBox.ResumeLayout(false);
			this.PHGroupBox.ResumeLayout(false);
			this.TOFGroupBox.ResumeLayout(false);
			this.AGTGroupBox.ResumeLayout(false);
			this.N2OGroupBox.ResumeLayout(false);
			this.O2GroupBox.ResumeLayout(false);
			this.BloodGroupBox.ResumeLayout(false);
			this.COGroupBox.ResumeLayout(false);
			this.CVPGroupBox.ResumeLayout(false);
			this.CVPFlatLineGroupBox.ResumeLayout(false);
			this.PAPGroupBox.ResumeLayout(false);
			this.PAPFlatLineGroupBox.ResumeLayout(false);
			this.CO2GroupBox.ResumeLayout(false);
			this.WaveFormSlopeGroupBox.ResumeLayout(false);
			this.CO2FlatLineGroupBox.ResumeLayout(false);
			this.SpO2GroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Returns false since this is not a eventtype element
		/// </summary>
		public override bool isEventType()
		{
			return false;
		} // end public bool isEventType()

		/// <summary>
		/// Read all attributes from a string and stores them locally
		/// </summary>
		/// <param name="attributes">The attributes that should be read</param>
		public override void UnPackAttributes(string attributes)
		{
			// The version string of the loaded scenario decides which trailing fields are read.
			string csdosVersion = ScenEdit.Get().getLoadedScenarioCodeGenVersionString();

			// An empty or '#'-prefixed version is replaced by the current generator version for
			// the running mode.
			if (csdosVersion=="" || csdosVersion.StartsWith("#"))
			{
				csdosVersion = RuntimeModeController.IsSimBabyMode() ? TCLCodeGenerator.CurrentCodeGenVersion_SimBaby : TCLCodeGenerator.CurrentCodeGenVersion_SimMan;
			}

			// csdosMinor stays 0 unless a real version string is parsed below.
			int csdosMajor = 0;
			int csdosMinor = 0;
			// The fallback major version is the first character of the current generator version
			// for SimMan mode, or for the other mode.
			if (RuntimeModeController.IsSimManMode())
			{
				csdosMajor = int.Parse(TCLCodeGenerator.CurrentCodeGenVersion_SimMan.Substring(0,1));
			}
			else
			{
				csdosMajor = int.Parse(TCLCodeGenerator.CurrentCodeGenVersion_SimBaby.Substring(0,1));
			}

			// Any version other than "NoVersion" must have a digit at index 0 and at index 2:
			// "3.7" gives major 3 and minor 7, while a shorter or non-digit string makes Substring
			// or int.Parse throw.
			if (!csdosVersion.Equals("NoVersion"))
			{
				csdosMajor = int.Parse(csdosVersion.Substring(0,1));
				csdosMinor = int.Parse(csdosVersion.Substring(2,1));
			}

			// Fields are ';'-separated in the order getAttributes writes them; each field is
			// guarded by HasMoreTokens, so a shorter string leaves the remaining controls
			// unchanged.
			SupportClass.Tokenizer parser = new SupportClass.Tokenizer(attributes, ";");
			string token="";

			if(parser.HasMoreTokens()) // SpO2
			{
				token=parser.NextToken();

				// '-' clears the Change flag; any other token must parse as an integer, and
				// loading it also expands the owning group box.
				if(token.Equals("-"))
				{
					SPO2.Change = false;
				}
				else
				{
					SPO2.Change = true;
					SPO2.CurrentValue = Int32.Parse(token);

					SpO2GroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // CO2
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					CO2.Change = false;
				}
				else
				{
					// The stored number goes through CO2Helper.storageToPresentation, is divided
					// by 100 (the decimal 1000 with scale 1) and rounded to one decimal;
					// getAttributes converts back and multiplies by the same 100.
					CO2.Change = true;

					// Read unit from parser
					decimal valueFromPar = decimal.Parse(token);

					// Convert value from storage metric, to presentation metric
					valueFromPar = CO2Helper.storageToPresentation(valueFromPar);

					// From [mmHg/10] to [mmHg]
					valueFromPar = (decimal) (valueFromPar / new decimal(1000,0,0,false,1));

					// Handle one decimal only
					CO2.CurrentValue = decimal.Round(valueFromPar,1);

					CO2GroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // Temp
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					Temp.Change = false;
				}
				else
				{
					Temp.Change = true;

					// [°C * 100] to [°C]
					decimal valueFromPar = decimal.Parse(token);
					// Stored as hundredths of a degree Celsius: "3720" becomes 37.2, or in
					// Fahrenheit 37.2 × 9 / 5 + 32 = 98.96, rounded to 99.0.
					valueFromPar = (decimal) (valueFromPar/100);

					if (Params.TempInFahrenheit)
					{
						valueFromPar = (valueFromPar * new decimal(9) / new decimal(5) + new decimal(32));
						valueFromPar = Math.Round(valueFromPar,1);
					}

					Temp.CurrentValue = valueFromPar;

					BloodGroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // PTemp
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					PTemp.Change = false;
				}
				else
				{
					PTemp.Change = true;

					// [°C * 100] to [°C]
					decimal valueFromPar = decimal.Parse(token);
					// Same scaling as Tblood: "3610" becomes 36.1, or 96.98 rounded to 97.0 in
					// Fahrenheit.
					valueFromPar = (decimal) (valueFromPar/100);

					if (Params.TempInFahrenheit)
					{
						valueFromPar = (valueFromPar * new decimal(9) / new decimal(5) + new decimal(32));
						valueFromPar = Math.Round(valueFromPar,1);
					}

					PTemp.CurrentValue = valueFromPar;

					BloodGroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // CO
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					CO.Change = false;
				}
				else
				{
					CO.Change = true;

					// [l/min * 100] to [l/min]
					decimal valueFromPar = decimal.Parse(token);
					// Hundredths of l/min: "560" becomes 5.6.
					valueFromPar = (decimal) (valueFromPar/100);

					CO.CurrentValue = valueFromPar;

					COGroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // CVP
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					CVP.Change = false;
				}
				else
				{
					CVP.Change = true;

					// [mmHg * 100] to [mmHg]
					decimal valueFromPar = decimal.Parse(token);
					// Hundredths of mmHg: "600" becomes 6.0.
					valueFromPar = (decimal) (valueFromPar/100);

					CVP.CurrentValue = valueFromPar;

					CVPGroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // FIO2
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					FIO2.Change = false;
				}
				else
				{
					FIO2.Change = true;
					// Gas fractions are stored as plain integers in percent.
					FIO2.CurrentValue = Int32.Parse(token);

					O2GroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // ETO2
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					ETO2.Change = false;
				}
				else
				{
					ETO2.Change = true;
					ETO2.CurrentValue = Int32.Parse(token);

					O2GroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // FIN2O
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					FIN2O.Change = false;
				}
				else
				{
					FIN2O.Change = true;
					FIN2O.CurrentValue = Int32.Parse(token);

					N2OGroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // ETN2O
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					ETN2O.Change = false;
				}
				else
				{
					ETN2O.Change = true;
					ETN2O.CurrentValue = Int32.Parse(token);

					N2OGroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // FIAnest
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					FIAnaest.Change = false;
				}
				else
				{
					FIAnaest.Change = true;
					// Stored as percent × 100, so "150" becomes 1.5; the division runs in double
					// before the cast to decimal.
					FIAnaest.CurrentValue = (decimal) (Int32.Parse(token)/100.0);

					AGTGroupBox.IsCollapsed = false;
				}
			}
			if(parser.HasMoreTokens()) // ETAnest
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					ETAnaest.Change = false;
				}
				else
				{
					ETAnaest.Change = true;
					ETAnaest.CurrentValue = (decimal) (Int32.Parse(token)/100.0);

					AGTGroupBox.IsCollapsed = false;
				}
			}
			if(parser.HasMoreTokens()) // TOF
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					TOF.Change = false;
				}
				else
				{
					// TOF and TOF % are plain integers, within the designer ranges 0 to 4 and 0 to
					// 100.
					TOF.Change = true;
					TOF.CurrentValue = Int32.Parse(token);

					TOFGroupBox.IsCollapsed = false;
				}
			}
			if(parser.HasMoreTokens()) // TOF Percent
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					TOFPercent.Change = false;
				}
				else
				{
					TOFPercent.Change = true;
					TOFPercent.CurrentValue = Int32.Parse(token);

					TOFGroupBox.IsCollapsed = false;
				}
			}
			// Pulmonary pressures arrive as systolic, wedge, diastolic, the same order
			// getAttributes writes.
			if(parser.HasMoreTokens()) // PAP Sys
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					PAPSys.Change = false;
				}
				else
				{
					PAPSys.Change = true;
					PAPSys.CurrentValue = Int32.Parse(token);

					PAPGroupBox.IsCollapsed = false;
				}
			}
			if(parser.HasMoreTokens()) // PAWP
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					PAWP.Change = false;
				}
				else
				{
					PAWP.Change = true;
					decimal valueFromFile = Int32.Parse(token);
					PAWP.CurrentValue = valueFromFile;

					PAPGroupBox.IsCollapsed = false;
				}
			}
			if(parser.HasMoreTokens()) // PAP Dia
			{
				token=parser.NextToken();

				if(token.Equals("-"))
				{
					PAPDia.Change = false;
				}
				else
				{
					PAPDia.Change = true;
					PAPDia.CurrentValue = Int32.Parse(token);

					PAPGroupBox.IsCollapsed = false;
				}
			}
			if(parser.HasMoreTokens()) // CO2 Flatline
			{
				// A flatline number is cast straight to FlatLineID, the inverse of the integer
				// cast in getAttributes.
				token=parser.NextLine();

				if(token.Equals("-"))
				{
					CO2FlatLineControl.SetFlatLine(SimMan.skagerak_common_scenario_files.FlatlineControl.FlatLineID.NO_CHANGE);
				}
				else
				{
					CO2FlatLineControl.SetFlatLine((SimMan.skagerak_common_scenario_files.FlatlineControl.FlatLineID) ((int) Int32.Parse(token)));

					CO2GroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // PAP Flatline
			{
				token=parser.NextLine();

				if(token.Equals("-"))
				{
					PAPFlatLineControl.SetFlatLine(SimMan.skagerak_common_scenario_files.FlatlineControl.FlatLineID.NO_CHANGE);
				}
				else
				{
					PAPFlatLineControl.SetFlatLine((SimMan.skagerak_common_scenario_files.FlatlineControl.FlatLineID) ((int) Int32.Parse(token)));

					PAPGroupBox.IsCollapsed=false;
				}
			}
			if(parser.HasMoreTokens()) // CVP Flatline
			{
				token=parser.NextLine();

				if(token.Equals("-"))
				{
					CVPFlatLineControl.SetFlatLine(SimMan.skagerak_common_scenario_files.FlatlineControl.FlatLineID.NO_CHANGE);
				}
				else
				{
					CVPFlatLineControl.SetFlatLine((SimMan.skagerak_common_scenario_files.FlatlineControl.FlatLineID) ((int) Int32.Parse(token)));

					CVPGroupBox.IsCollapsed=false;
				}
			}
			// Slopes are decimals written with '.'; '-' in either field clears the shared change
			// flag, so a '-' in the inspiration field also clears a flag set by the expiration
			// field.
			if(parser.HasMoreTokens()) // Expiration slope
			{
				token=parser.NextLine();

				if(token.Equals("-"))
				{
					waveFormSlopeControl1.SetChange(false);
				}
				else
				{
					waveFormSlopeControl1.SetChange(true);
					CO2GroupBox.IsCollapsed=false;

					try
					{
						// The '.' is swapped for the en-US separator and parsed with the en-US
						// culture, so the result does not depend on the machine culture.
						CultureInfo cultureInfo = (CultureInfo) format;
						waveFormSlopeControl1.SetExpiration(
							decimal.Parse(token.Replace(".",cultureInfo.NumberFormat.NumberDecimalSeparator), format));
					}
					catch (Exception e)
					{
						// A parse failure only shows a message box; the change flag set above
						// stays on and the slope keeps its earlier value.
						MessageBox.Show("Error when drawing slopes" + System.Environment.NewLine + token + System.Environment.NewLine + e.Message,"Error");
					}
				}
			}
			if(parser.HasMoreTokens()) // Inspiration slope
			{
				token=parser.NextLine();

				if(token.Equals("-"))
				{
					waveFormSlopeControl1.SetChange(false);
				}
				else
				{
					waveFormSlopeControl1.SetChange(true);
					CO2GroupBox.IsCollapsed=false;

					try
					{
						CultureInfo cultureInfo = (CultureInfo) format;
						waveFormSlopeControl1.SetInspiration(
							decimal.Parse(token.Replace(".",cultureInfo.NumberFormat.NumberDecimalSeparator), format));
					}
					catch (Exception e)
					{
						MessageBox.Show("Error when drawing slopes" + System.Environment.NewLine + token + System.Environment.NewLine + e.Message,"Error");
					}
				}
			}

			// Below version 4 only 3.7 carries extra fields, the cyanosis limit and ICP; version 4
			// and above also carry pH and PTC. "3.5" returns here, "3.7" reads two more fields and
			// "4.0" reads four.
			if (csdosMajor < 4)
			{
				if (csdosMajor != 3 || csdosMinor != 7)
				{
					return;
				}
				// CSDOS 3.7 only has the two first parameters present.

				if(parser.HasMoreTokens()) // CyanosisLimit
				{
					token=parser.NextToken();

					if(token.Equals("-"))
					{
						CyanosisLimit.Change = false;
					}
					else
					{
						CyanosisLimit.Change = true;
						CyanosisLimit.CurrentValue = Int32.Parse(token);

						SpO2GroupBox.IsCollapsed=false;
					}
				} // end if(parser.HasMoreTokens()) // CyanosisLimit

				if(parser.HasMoreTokens()) // ICP
				{
					token=parser.NextToken();

					if(token.Equals("-"))
					{
						ICP.Change = false;
					}
					else
					{
						ICP.Change = true;

						// The stored ICP integer is divided by ICPConversionFactor to give the
						// displayed unit, the reverse of the multiplication in getAttributes.
						decimal valueFromPar = (decimal) (Int32.Parse(token) / Params.ICPConversionFactor);

						ICP.CurrentValue = valueFromPar;

						ICPGroupBox.IsCollapsed=false;
					}
				} // end if(parser.HasMoreTokens()) // ICP

			} // end if (csdos < 4)
			else
			{
				if(parser.HasMoreTokens()) // CyanosisLimit
				{
					token=parser.NextToken();

					if(token.Equals("-"))
					{
						CyanosisLimit.Change = false;
					}
					else
					{
						CyanosisLimit.Change = true;
						CyanosisLimit.CurrentValue = Int32.Parse(token);

						SpO2GroupBox.IsCollapsed=false;
					}
				} // end if(parser.HasMoreTokens()) // CyanosisLimit

				if(parser.HasMoreTokens()) // ICP
				{
					token=parser.NextToken();

					if(token.Equals("-"))
					{
						ICP.Change = false;
					}
					else
					{
						ICP.Change = true;

						decimal valueFromPar = (decimal) (Int32.Parse(token) / Params.ICPConversionFactor);

						ICP.CurrentValue = valueFromPar;

						ICPGroupBox.IsCollapsed=false;
					}
				} // end if(parser.HasMoreTokens()) // ICP

				if(parser.HasMoreTokens()) // pH
				{
					token=parser.NextLine();

					if(token.Equals("-"))
					{
						pH.Change = false;
					}
					else
					{
						// Stored as pH × 100, so "740" becomes 7.4.
						pH.Change = true;

						// [pH*100] to [pH];
						decimal valueFromPar = (decimal) (Int32.Parse(token) / 100D);

						pH.CurrentValue = valueFromPar;

						PHGroupBox.IsCollapsed=false;
					}
				} // end if(parser.HasMoreTokens()) // pH

				if(parser.HasMoreTokens()) // PTC
				{
					token=parser.NextToken();

					if(token.Equals("-"))
					{
						PTC.Change = false;
					}
					else
					{
						PTC.Change = true;

						// PTC is a plain integer count and expands the TOF box.
						decimal valueFromPar = Int32.Parse(token);
						PTC.CurrentValue = valueFromPar;

						TOFGroupBox.IsCollapsed=false;
					}
				} // end if(parser.HasMoreTokens()) // PTC
			} // end if (csdos < 4) ELSE
		} // end public override void UnPackAttributes(string attributes)

		/// <summary>
		/// Store the current attributes to the cancel buffer
		/// </summary>
		public override void setAttributes()
		{
			// Snapshot of the current control state in attribute form, kept in the inherited
			// theCancelAttributes.
			theCancelAttributes=getAttributes();
		} // end public override void setAttributes

		/// <summary>
		/// Return a string with the attributes for this action
		/// </summary>
		public override string getAttributes()
		{
			// Builds exactly 26 fields, each ending in ';', in the order UnPackAttributes reads
			// them; with nothing changed the result is "-;" repeated 26 times.
			string valueFromSave = "";

			// SpO2 and the cyanosis limit are written as decimals, without the integer cast used
			// for most other fields.
			if (SPO2.Change)
				valueFromSave+= SPO2.CurrentValue+";";
			else
				valueFromSave+= "-;";

			// Save values in storage metric
			if (CO2.Change)
			{
				string storageFormat = "";
				// Converted back to the storage metric, multiplied by 100 and truncated by the int
				// cast.
				storageFormat = ((int) (CO2Helper.presentationToStorage(CO2.CurrentValue) * new decimal(1000,0,0,false,1)))+"";
				valueFromSave += storageFormat+";";
			}
			else
				valueFromSave+= "-;";

			if (Temp.Change)
			{
				string storageFormat = "";
				// Temperature is handled in double here, unlike the decimal arithmetic in
				// getAssociatedCode.
				double valueToSave = (double) Temp.CurrentValue;
				// Fahrenheit goes back to Celsius before scaling: 99.0 gives 37.222..., times 100
				// is 3722.2, truncated to 3722.
				if (Params.TempInFahrenheit)
				{
					valueToSave = (valueToSave - 32) * 5.0 / 9.0;
				}
				valueToSave = valueToSave * 100.0;
				storageFormat = ((int) valueToSave) + "";
				valueFromSave += storageFormat+";";
			}
			else
				valueFromSave+= "-;";

			if (PTemp.Change)
			{
				string storageFormat = "";
				double valueToSave = (double) PTemp.CurrentValue;
				if (Params.TempInFahrenheit)
				{
					valueToSave = (valueToSave - 32) * 5.0 / 9.0;
				}
				valueToSave = valueToSave * 100.0;
				storageFormat = ((int) valueToSave) + "";
				valueFromSave += storageFormat+";";
			}
			else
				valueFromSave+= "-;";

			// Truncated after scaling: 5.6 l/min is written as 560.
			if (CO.Change)
				valueFromSave += (int)(CO.CurrentValue * 100) + ";"; //From l/min to l/min * 100
			else
				valueFromSave+= "-;";

			if (CVP.Change)
				valueFromSave += (int)(CVP.CurrentValue * 100) + ";"; //From mmHg to mmHg * 100;
			else
				valueFromSave+= "-;";

			if (FIO2.Change)
				valueFromSave+= (int) FIO2.CurrentValue+";";
			else
				valueFromSave+= "-;";

			if (ETO2.Change)
				valueFromSave+= (int) ETO2.CurrentValue+";";
			else
				valueFromSave+= "-;";

			if (FIN2O.Change)
				valueFromSave+= (int) FIN2O.CurrentValue+";";
			else
				valueFromSave+= "-;";

			if (ETN2O.Change)
				valueFromSave+= (int) ETN2O.CurrentValue+";";
			else
				valueFromSave+= "-;";

			// 1.5 percent is written as 150.
			if (FIAnaest.Change)
				valueFromSave += (int) (FIAnaest.CurrentValue*100) + ";"; // From [%] to [%*100]
			else
				valueFromSave += "-;";

			if (ETAnaest.Change)
				valueFromSave += (int) (ETAnaest.CurrentValue*100) + ";"; // From [%] to [%*100]
			else
				valueFromSave += "-;";

			// TOF, TOF %, PAP and wedge values are written as truncated integers.
			if (TOF.Change)
				valueFromSave += (int) TOF.CurrentValue+";";
			else
				valueFromSave+= "-;";

			if (TOFPercent.Change)
				valueFromSave += (int) TOFPercent.CurrentValue+";";
			else
				valueFromSave+= "-;";

			if (PAPSys.Change)
				valueFromSave+= (int) PAPSys.CurrentValue+";";
			else
				valueFromSave+= "-;";

			if (PAWP.Change)
				valueFromSave+= (int) PAWP.CurrentValue+";";
			else
				valueFromSave+= "-;";

			if (PAPDia.Change)
				valueFromSave+= (int) PAPDia.CurrentValue+";";
			else
				valueFromSave+= "-;";

			// For Flatlines we write -; if no change, else write selection id.
			if (CO2FlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.NO_CHANGE)
				valueFromSave+= "-;";
			else
				valueFromSave+= (int) CO2FlatLineControl.GetFlatLine() + ";";

			// Flatline fields hold the integer value of the FlatLineID that UnPackAttributes casts
			// back.
			if (PAPFlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.NO_CHANGE)
				valueFromSave+= "-;";
			else
				valueFromSave+= (int) PAPFlatLineControl.GetFlatLine() + ";";

			if (CVPFlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.NO_CHANGE)
				valueFromSave+= "-;";
			else
				valueFromSave+= (int) CVPFlatLineControl.GetFlatLine() + ";";

			// Waveform

			if (waveFormSlopeControl1.GetChange())
			{
				// Any ',' produced under a comma-decimal culture is replaced by '.', matching the
				// en-US parse on load.
				valueFromSave += waveFormSlopeControl1.GetExpiration().ToString().Replace(",",".") + ";";
			}
			else
				valueFromSave+= "-;";

			// Uses the same flag as the expiration field, so both slopes are written or both are
			// '-'.
			if (waveFormSlopeControl1.GetChange())
			{
				valueFromSave += waveFormSlopeControl1.GetInspiration().ToString().Replace(",",".") + ";";
			}
			else
				valueFromSave+= "-;";

			if (CyanosisLimit.Change)
				valueFromSave+= CyanosisLimit.CurrentValue+";";
			else
				valueFromSave+= "-;";

			// Multiplied back into the stored unit and truncated to an integer.
			if (ICP.Change)
				valueFromSave+= (int) (((double) ICP.CurrentValue)*Params.ICPConversionFactor)+";";
			else
				valueFromSave+= "-;";

			// The two last parameters
			if (pH.Change)
				valueFromSave+= (int) (pH.CurrentValue*100)+";";
			else
				valueFromSave+= "-;";

			if (PTC.Change)
				valueFromSave+= (int) PTC.CurrentValue+";";
			else
				valueFromSave+= "-;";

			return valueFromSave;
		} // end public override string getAttributes()

		/// <summary>
		/// Write vital signs to the scenario
		/// </summary>
		public override void writeToUnifiedFormat(Zalrevel.ScenarioFileLib.ResponseGroupType responseGroup)
		{
			// Each changed value gets its own SingleValueResponse from
			// Unified.getSingleValueResponse, with an Id from AllResponsesEnum and a NewValue
			// string; unchanged values add nothing.
			if (SPO2.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType spo2 = Unified.getSingleValueResponse(responseGroup);
				spo2.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.SpO2);
				spo2.NewValue = Unified.toUnifiedString((int) SPO2.CurrentValue);
			}

			if (CO2.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType etCO2 = Unified.getSingleValueResponse(responseGroup);
				etCO2.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.EtCO2);
				// Converted to the storage metric and truncated to an integer, without the factor
				// 100 used in getAttributes.
				etCO2.NewValue = Unified.toUnifiedString((int) CO2Helper.presentationToStorage(CO2.CurrentValue));
			}

			if (Temp.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType tempStype = Unified.getSingleValueResponse(responseGroup);
				tempStype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.Temperature);
				// Written in Celsius as a double, so 99.0 °F is written as about 37.22.
				double valueFromGui = (double) Temp.CurrentValue;
				if (Params.TempInFahrenheit)
				{
					valueFromGui = (valueFromGui - 32) * 5.0 / 9.0;
				}
				tempStype.NewValue = Unified.toUnifiedString(valueFromGui);
			}

			if (PTemp.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType pTempStype = Unified.getSingleValueResponse(responseGroup);
				pTempStype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.PTemperature);
				double valueFromGui = (double) PTemp.CurrentValue;
				if (Params.TempInFahrenheit)
				{
					valueFromGui = (valueFromGui - 32) * 5.0 / 9.0;
				}
				pTempStype.NewValue = Unified.toUnifiedString(valueFromGui);
			}

			if (CO.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType cOStype = Unified.getSingleValueResponse(responseGroup);
				cOStype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CardiaOutput);
				// Cardiac output and CVP are written unscaled as doubles in their displayed units.
				cOStype.NewValue = Unified.toUnifiedString((double) CO.CurrentValue);
			}

			if (CVP.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType cVPstype = Unified.getSingleValueResponse(responseGroup);
				cVPstype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CVP);
				cVPstype.NewValue = Unified.toUnifiedString((double) CVP.CurrentValue);
			}

			if (FIO2.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType fiO2Stype = Unified.getSingleValueResponse(responseGroup);
				fiO2Stype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.FiO2);
				fiO2Stype.NewValue = Unified.toUnifiedString((int) FIO2.CurrentValue);
			}

			if (ETO2.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType etO2Stype = Unified.getSingleValueResponse(responseGroup);
				etO2Stype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.EtO2);
				etO2Stype.NewValue = Unified.toUnifiedString((int) ETO2.CurrentValue);
			}

			if (FIN2O.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType fiN2OStype = Unified.getSingleValueResponse(responseGroup);
				fiN2OStype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.FiN2O);
				fiN2OStype.NewValue = Unified.toUnifiedString((int) FIN2O.CurrentValue);
			}

			if (ETN2O.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType etN2OStype = Unified.getSingleValueResponse(responseGroup);
				etN2OStype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.EtN2O);
				etN2OStype.NewValue = Unified.toUnifiedString((int) ETN2O.CurrentValue);
			}

			if (FIAnaest.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType fiAnestStype = Unified.getSingleValueResponse(responseGroup);
				fiAnestStype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.FiAGT);
				// Anaesthetic fractions are written as percent doubles, for example 1.5.
				fiAnestStype.NewValue = Unified.toUnifiedString((double) FIAnaest.CurrentValue);
			}

			if (ETAnaest.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType etAnestStype = Unified.getSingleValueResponse(responseGroup);
				etAnestStype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.EtAGT);
				// Like FiAGT, the EtAGT value is written in percent.
				etAnestStype.NewValue = Unified.toUnifiedString((double) ETAnaest.CurrentValue);
			}

			if (TOF.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType tO4Stype = Unified.getSingleValueResponse(responseGroup);
				tO4Stype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.TOF);
				tO4Stype.NewValue = Unified.toUnifiedString((int) TOF.CurrentValue);
			}

			if (TOFPercent.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType tO4FRStype = Unified.getSingleValueResponse(responseGroup);
				tO4FRStype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.TOF4R);
				tO4FRStype.NewValue = Unified.toUnifiedString((int) TOFPercent.CurrentValue);
			}

			if (PAPSys.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType tissueO2Stype = Unified.getSingleValueResponse(responseGroup);
				tissueO2Stype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.PAPSys);
				tissueO2Stype.NewValue = Unified.toUnifiedString((int) PAPSys.CurrentValue);
			}

			if (PAWP.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType PAWPstype = Unified.getSingleValueResponse(responseGroup);
				PAWPstype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.PAWP);
				PAWPstype.NewValue = Unified.toUnifiedString((int) PAWP.CurrentValue);
			}

			if (PAPDia.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType PAPDiastype = Unified.getSingleValueResponse(responseGroup);
				PAPDiastype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.PAPDia);
				PAPDiastype.NewValue = Unified.toUnifiedString((int) PAPDia.CurrentValue);
			}

			// Only FLATLINE and NO_FLATLINE set NewValue, as true and false; any other ID leaves
			// the added response without a value.
			if (CO2FlatLineControl.GetFlatLine() != FlatlineControl.FlatLineID.NO_CHANGE)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType CO2flatlinestype = Unified.getSingleValueResponse(responseGroup);
				CO2flatlinestype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CO2flatline);
				if (CO2FlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.FLATLINE)
				{
					CO2flatlinestype.NewValue = Unified.toUnifiedString(true);
				}
				else if (CO2FlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.NO_FLATLINE)
				{
					CO2flatlinestype.NewValue = Unified.toUnifiedString(false);
				}
			}

			if (PAPFlatLineControl.GetFlatLine() != FlatlineControl.FlatLineID.NO_CHANGE)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType PAPflatlinestype = Unified.getSingleValueResponse(responseGroup);
				PAPflatlinestype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.PAPflatline);
				if (PAPFlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.FLATLINE)
				{
					PAPflatlinestype.NewValue = Unified.toUnifiedString(true);
				}
				else if (PAPFlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.NO_FLATLINE)
				{
					PAPflatlinestype.NewValue = Unified.toUnifiedString(false);
				}
			}

			if (CVPFlatLineControl.GetFlatLine() != FlatlineControl.FlatLineID.NO_CHANGE)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType CVPflatlinestype = Unified.getSingleValueResponse(responseGroup);
				CVPflatlinestype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CVPflatline);
				if (CVPFlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.FLATLINE)
				{
					CVPflatlinestype.NewValue = Unified.toUnifiedString(true);
				}
				else if (CVPFlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.NO_FLATLINE)
				{
					CVPflatlinestype.NewValue = Unified.toUnifiedString(false);
				}
			}

			if (waveFormSlopeControl1.GetChange())
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType CO2WaveExptype = Unified.getSingleValueResponse(responseGroup);
				CO2WaveExptype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CO2WaveExp);

				// Slopes are bucketed: up to 0.25 gives 4, above 0.25 up to 0.75 gives 50, and
				// above 0.75 gives 100, so 0.5 gives 50.
				if (waveFormSlopeControl1.GetExpiration() <= new decimal(25,0,0,false,2))
				{
					CO2WaveExptype.NewValue = Unified.toUnifiedString(4);
				}
				else if (waveFormSlopeControl1.GetExpiration() <= new decimal(75,0,0,false,2))
				{
					CO2WaveExptype.NewValue = Unified.toUnifiedString(50);
				}
				else
				{
					CO2WaveExptype.NewValue = Unified.toUnifiedString(100);
				}
			}

			if (waveFormSlopeControl1.GetChange())
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType CO2WaveInstype = Unified.getSingleValueResponse(responseGroup);
				CO2WaveInstype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.CO2WaveIns);

				if (waveFormSlopeControl1.GetInspiration() <= new decimal(25,0,0,false,2))
				{
					CO2WaveInstype.NewValue = Unified.toUnifiedString(4);
				}
				else if (waveFormSlopeControl1.GetInspiration() <= new decimal(75,0,0,false,2))
				{
					CO2WaveInstype.NewValue = Unified.toUnifiedString(50);
				}
				else
				{
					CO2WaveInstype.NewValue = Unified.toUnifiedString(100);
				}
			}

			// Three cases pick the written threshold: SimBaby mode adds 8, a Was3GScenario
			// scenario adds 7, otherwise the raw value is used, and both offsets are capped at
			// 100. A limit of 80 gives 88, 87 or 80; a limit of 95 gives 100, 100 or 95.
			if (CyanosisLimit.Change)
			{
				if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMBABY)
				{
					// Responses or SingleValueResponses may be null, in which case the scan is
					// skipped.
					if (responseGroup.Responses != null && responseGroup.Responses.SingleValueResponses != null)
					{
					  foreach (Zalrevel.ScenarioFileLib.SingleValueResponseType sv in responseGroup.Responses.SingleValueResponses.SingleValueResponseCol)
					  {
						if (sv.Id == Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.SimBaby_CyanosisLimitSet))
						{
						  // Only the first response with this Id is considered; it is set to the
						  // limit plus 8 unless its value is the unified string for 0, and the
						  // loop stops either way.
						  if (sv.NewValue != Unified.toUnifiedString(0))
						  {
							// Our standard offset is 8.
							int cyanosisLimitPlus8 = Math.Min(((int)CyanosisLimit.CurrentValue) + 8, 100);
							sv.NewValue = Unified.toUnifiedString(cyanosisLimitPlus8);
						  }
						  break;
						}
					  } // end foreach (Zalrevel.ScenarioFileLib.SingleValueResponseType sv in responseGroup.Responses.SingleValueResponses.SingleValueResponseCol)
					}

					// A new response is added after the scan whether or not an existing one was
					// found.
					Zalrevel.ScenarioFileLib.SingleValueResponseType cyanosis = Unified.getSingleValueResponse(responseGroup);
					cyanosis.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.SimBaby_CyanosisLimitSet);
					// Our standard offset is 8.
					int cyanosisLimitPlus8a = Math.Min(((int)CyanosisLimit.CurrentValue) + 8, 100);
					cyanosis.NewValue = Unified.toUnifiedString(cyanosisLimitPlus8a);
				} // end if (RuntimeModeController.GetRunningMode() == RuntimeModeController.RuntimeMode.SIMBABY)
				else if (ScenEdit.Get().Was3GScenario)
				{
					Zalrevel.ScenarioFileLib.SingleValueResponseType cyanosis = Unified.getSingleValueResponse(responseGroup);
					cyanosis.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.SimBaby_CyanosisLimitSet);
					// The 3G case adds 7 instead of 8, with the same cap of 100.
					int Limit = Math.Min(((int)CyanosisLimit.CurrentValue) + 7, 100);
					cyanosis.NewValue = Unified.toUnifiedString(Limit);
				}
				else
				{
					Zalrevel.ScenarioFileLib.SingleValueResponseType cyanosis = Unified.getSingleValueResponse(responseGroup);
					cyanosis.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.SimBaby_CyanosisLimitSet);
					cyanosis.NewValue = Unified.toUnifiedString((int) CyanosisLimit.CurrentValue);
				} // end if ScenEdit.Get().Was3GScenario
			} // end  if (CyanosisLimit.Change)

			if (ICP.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType ICPstype = Unified.getSingleValueResponse(responseGroup);
				ICPstype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ICP);
				// ICP is converted back to the stored unit and truncated.
				ICPstype.NewValue = Unified.toUnifiedString((int) (((double) ICP.CurrentValue)*Params.ICPConversionFactor));
			}

			if (pH.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType PHstype = Unified.getSingleValueResponse(responseGroup);
				PHstype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.pH);
				// pH is written as a double such as 7.4, not scaled by 100 as in getAttributes.
				PHstype.NewValue = Unified.toUnifiedString((double) pH.CurrentValue);
			}

			if (PTC.Change)
			{
				Zalrevel.ScenarioFileLib.SingleValueResponseType PTCstype = Unified.getSingleValueResponse(responseGroup);
				PTCstype.Id = Unified.toUnifiedResponseId(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.PTC);
				PTCstype.NewValue = Unified.toUnifiedString((int) PTC.CurrentValue);
			}
		} // end public override void writeToUnifiedFormat(Zalrevel.ScenarioFileLib.ResponseGroupType responseGroup)

		/// <summary>
		/// Return the code this action is associated with
		/// </summary>
		public override string getAssociatedCode()
		{
			// In SimMan mode SpO2, CO2, both temperatures, CO and CVP use "SendMonitorControl
			// $NAME value", with every value but SpO2 scaled by 100; in other modes they use
			// "SendGuiTrendParameter $NAME value $OFF $OFF" with a decimal rounded to three
			// places.
			string retvalue = "SendMonitorControl ";
			string monitorTrend = "SendGuiTrendParameter ";
			// Segments after SpO2 are prefixed with "; ", so when SpO2 is unchanged the string
			// begins with "; ".
			string m = "";

			if (SPO2.Change)
			{
				// SpO2 is sent unscaled in both forms.
				if (RuntimeModeController.IsSimManMode())
				{
					m+=(retvalue+"$SPO2 "+SPO2.CurrentValue);
				}
				else
				{
					string tcldoSaveValue = SPO2.CurrentValue+"";
					m+=(monitorTrend+"$SPO2 "+tcldoSaveValue + " $OFF $OFF");
				}
			}

			if (CO2.Change)
			{
				string tcldoSaveValue = "";
				decimal dValueFromGUI = CO2Helper.presentationToStorage(CO2.CurrentValue);
				// Two forms are prepared: the decimal rounded to three places with '.' as
				// separator, and the value times 100 truncated by decimal.ToInt32.
				string tcldoSaveValueD = decimal.Round(dValueFromGUI,3).ToString().Replace(",",".");
				tcldoSaveValue = decimal.ToInt32(decimal.Multiply(dValueFromGUI,new decimal(100)))+"";

				if (RuntimeModeController.IsSimManMode())
				{
					m+="; "+retvalue+"$CO2 "+tcldoSaveValue;
				}
				else
				{
					m+="; "+monitorTrend+"$CO2 " + tcldoSaveValueD + " $OFF $OFF";
				}
			}

			if (Temp.Change)
			{
				string tcldoSaveValue = "";
				string tcldoSaveValueD = "";
				decimal dValueFromGUI = Temp.CurrentValue;

				if (Params.TempInFahrenheit)
				{
					// Fahrenheit back to Celsius in decimal arithmetic: 99.0 gives 37.2222...,
					// sent as "37.222", or in SimMan mode as 3722 after the factor 100 and
					// truncation.
					dValueFromGUI = ((dValueFromGUI - new decimal(32)) * new decimal(5)) / new decimal(9);
				}

				// decimal.Round keeps the existing scale, so 37.2 is sent as "37.2", not "37.200".
				tcldoSaveValueD = decimal.Round(dValueFromGUI,3).ToString().Replace(",",".");
				dValueFromGUI = decimal.Multiply(dValueFromGUI,new decimal(100));
				tcldoSaveValue = decimal.ToInt32(dValueFromGUI)+"";

				if (RuntimeModeController.IsSimManMode())
				{
					m+="; "+retvalue+"$TEMP "+tcldoSaveValue;
				}
				else
				{
					m+="; "+monitorTrend+"$TEMP "+ tcldoSaveValueD + " $OFF $OFF";
				}
			}

			if (PTemp.Change)
			{
				string tcldoSaveValue = "";
				string tcldoSaveValueD = "";
				decimal dValueFromGUI = PTemp.CurrentValue;

				if (Params.TempInFahrenheit)
				{
					dValueFromGUI = ((dValueFromGUI - new decimal(32)) * new decimal(5)) / new decimal(9);
				}

				tcldoSaveValueD = decimal.Round(dValueFromGUI,3).ToString().Replace(",",".");
				dValueFromGUI = decimal.Multiply(dValueFromGUI,new decimal(100));
				tcldoSaveValue = decimal.ToInt32(dValueFromGUI)+"";

				if (RuntimeModeController.IsSimManMode())
				{
					m+="; "+retvalue+"$PTEMP "+tcldoSaveValue;
				}
				else
				{
					m+="; "+monitorTrend+"$PTEMP "+ tcldoSaveValueD + " $OFF $OFF";
				}
			}

			if (CO.Change)
			{
				string tcldoSaveValue  ="";
				decimal dValueFromGUI  =CO.CurrentValue;
				// CO and CVP follow the CO2 pattern: 5.6 l/min becomes "5.6" or 560.
				string tcldoSaveValueD = decimal.Round(dValueFromGUI,3).ToString().Replace(",",".");
				tcldoSaveValue = decimal.ToInt32(decimal.Multiply(dValueFromGUI,new decimal(100)))+"";

				if (RuntimeModeController.IsSimManMode())
				{
					m+="; "+retvalue+"$CO "+tcldoSaveValue;
				}
				else
				{
					m+="; "+monitorTrend+"$CO "+ tcldoSaveValueD + " $OFF $OFF";
				}
			}

			if (CVP.Change)
			{
				string tcldoSaveValue  ="";
				decimal dValueFromGUI  =CVP.CurrentValue;
				string tcldoSaveValueD = decimal.Round(dValueFromGUI,3).ToString().Replace(",",".");
				tcldoSaveValue = decimal.ToInt32(decimal.Multiply(dValueFromGUI,new decimal(100)))+"";

				if (RuntimeModeController.IsSimManMode())
				{
					m+="; "+retvalue+"$CVP "+tcldoSaveValue;
				}
				else
				{
					m+="; "+monitorTrend+"$CVP "+ tcldoSaveValueD + " $OFF $OFF";
				}
			}

			if (FIO2.Change)
			{
				string tcldoSaveValue = "";
				// Gas and anaesthetic values are always sent with SendMonitorControl as percent
				// times 100, so an FiO2 of 21 becomes 2100.
				tcldoSaveValue = decimal.ToInt32(decimal.Multiply(FIO2.CurrentValue,new decimal(100)))+"";
				m+="; "+retvalue+"$FIO2 "+tcldoSaveValue;
			}

			if (ETO2.Change)
			{
				string tcldoSaveValue = "";
				tcldoSaveValue = decimal.ToInt32(decimal.Multiply(ETO2.CurrentValue,new decimal(100)))+"";
				m+="; "+retvalue+"$ETO2 "+tcldoSaveValue;
			}

			if (FIN2O.Change)
			{
				string tcldoSaveValue = "";
				tcldoSaveValue = decimal.ToInt32(decimal.Multiply(FIN2O.CurrentValue,new decimal(100)))+"";
				m+="; "+retvalue+"$FIN2O "+tcldoSaveValue;
			}

			if (ETN2O.Change)
			{
				string tcldoSaveValue = "";
				tcldoSaveValue = decimal.ToInt32(decimal.Multiply(ETN2O.CurrentValue,new decimal(100)))+"";
				m+="; "+retvalue+"$ETN2O "+tcldoSaveValue;
			}

			if (FIAnaest.Change)
			{
				string tcldoSaveValue = "";
				tcldoSaveValue = decimal.ToInt32(decimal.Multiply(FIAnaest.CurrentValue,new decimal(100)))+"";
				m+="; "+retvalue+"$FIANES "+tcldoSaveValue;
			}

			if (ETAnaest.Change)
			{
				string tcldoSaveValue = "";
				tcldoSaveValue = decimal.ToInt32(decimal.Multiply(ETAnaest.CurrentValue,new decimal(100)))+"";
				m+="; "+retvalue+"$ETANES "+tcldoSaveValue;
			}

			// TOF, TOF % and PTC are sent as their raw current values.
			if (TOF.Change)
				m+="; "+retvalue+"$TO4 "+TOF.CurrentValue;

			if (TOFPercent.Change)
				m+="; "+retvalue+"$TO4FR "+TOFPercent.CurrentValue;

			// ICP is converted back from the displayed unit with ICPConversionFactor.
			if (ICP.Change)
				m+="; "+retvalue+"$ICP "+(int) (((double) ICP.CurrentValue)*Params.ICPConversionFactor);

			if (PTC.Change)
				m+="; "+retvalue+"$PTC "+PTC.CurrentValue;

			// Pulmonary pressures, flatlines, slopes, the cyanosis limit and pH add no text to
			// this string.
			return m;
		} // end public override string getAssociatedCode()

		/// <summary>
		/// Get the identification string(!)
		/// Shows the changed vital signs
		/// </summary>
		public override string getIdentification()
		{
			// Starts with the translated title and '§ ', then adds "label = value unit" for each
			// changed value, each entry followed by " § ".
			string rV=Params.resTranslate("titleVitalSignsText")+"§ ";

			if (SPO2.Change)
			{
				rV+=Params.resTranslate("SpO2Text") + " = "+decimal.Round(SPO2.CurrentValue,0)+" %";
				rV+=" § ";
			}

			if (CyanosisLimit.Change)
			{
				rV+=Params.resTranslate("CyanosisLimitText") + " = ";
				if (CyanosisLimit.Change)
				{
					rV+=CyanosisLimit.CurrentValue+" %";
				}
				else
				{
					rV+="-";
				}
				rV+=" § ";
			}

			if (CO2.Change)
			{
				// CO2 is rounded to the box's own DecimalPlaces and shown with the unit label from
				// CO2Helper.
				rV+=Params.resTranslate("etCO2Text") + " = "+decimal.Round(CO2.CurrentValue,CO2.DecimalPlaces)+" "+CO2.UnitLabel+" § ";
			}

			if (CO2FlatLineControl.GetFlatLine() != FlatlineControl.FlatLineID.NO_CHANGE)
			{
				rV+=Params.resTranslate("CO2Text") + " " +
					(CO2FlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.FLATLINE ?
					Params.resTranslate("FlatlineTxt") : Params.resTranslate("NoflatlineTxt"));
				rV+=" § ";
			}

			if (waveFormSlopeControl1.GetChange())
			{
				// Slopes are shown as one minus the stored value, so an expiration of 0.25 is
				// shown as 0.75.
				rV+=Params.resTranslate("CO2WaveformText") + " = (" + (decimal.One - waveFormSlopeControl1.GetExpiration())+
					"),(" + (decimal.One - waveFormSlopeControl1.GetInspiration()) + ") § ";
			}

			if (Temp.Change)
			{
				// Temperatures, CO and CVP are rounded to one decimal and carry their unit label,
				// which is the Fahrenheit label in Fahrenheit mode.
				rV+=Params.resTranslate("tempText") + " = "+decimal.Round(Temp.CurrentValue,1)+" "+Temp.UnitLabel+" § ";
			}

			if (PTemp.Change)
			{
				rV+=Params.resTranslate("PTempText") + " = "+decimal.Round(PTemp.CurrentValue,1)+" "+PTemp.UnitLabel+" § ";
			}

			if (CO.Change)
			{
				rV+=Params.resTranslate("COText") + " = "+decimal.Round(CO.CurrentValue,1)+" "+CO.UnitLabel+" § ";
			}

			if (CVP.Change)
			{
				rV+=Params.resTranslate("CVPText") + " = "+decimal.Round(CVP.CurrentValue,1)+" "+CVP.UnitLabel+" § ";
			}

			if (CVPFlatLineControl.GetFlatLine() != FlatlineControl.FlatLineID.NO_CHANGE)
			{
				rV+=Params.resTranslate("CVPText") + " " +
					(CVPFlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.FLATLINE ?
					Params.resTranslate("FlatlineTxt") : Params.resTranslate("NoflatlineTxt"));
				rV+=" § ";
			}

			if (PAPSys.Change)
			{
				rV+=Params.resTranslate("PAPSysText") + " = "+decimal.Round(PAPSys.CurrentValue,0)+" "+PAPSys.UnitLabel+" § ";
			}

			if (PAPDia.Change)
			{
				rV+=Params.resTranslate("PAPDiaText") + " = "+decimal.Round(PAPDia.CurrentValue,0)+" "+PAPDia.UnitLabel+" § ";
			}

			if (PAWP.Change)
			{
				rV+=Params.resTranslate("PAWPText") + " = "+decimal.Round(PAWP.CurrentValue,0)+" "+PAWP.UnitLabel+" § ";
			}

			if (PAPFlatLineControl.GetFlatLine() != FlatlineControl.FlatLineID.NO_CHANGE)
			{
				rV+=Params.resTranslate("PAPText") + " " +
					(PAPFlatLineControl.GetFlatLine() == FlatlineControl.FlatLineID.FLATLINE ?
					Params.resTranslate("FlatlineTxt") : Params.resTranslate("NoflatlineTxt"));
				rV+=" § ";
			}

			if (FIO2.Change)
			{
				rV+=Params.resTranslate("FiO2Text") + " = "+decimal.Round(FIO2.CurrentValue,2) +" "+FIO2.UnitLabel+" § ";
			}

			if (ETO2.Change)
			{
				rV+=Params.resTranslate("ETO2Text") + " = "+decimal.Round(ETO2.CurrentValue,2)+" "+ETO2.UnitLabel+" § ";
			}

			if (FIN2O.Change)
			{
				rV+=Params.resTranslate("FiN2OText") + " = "+decimal.Round(FIN2O.CurrentValue,2)+" "+FIN2O.UnitLabel+" § ";
			}

			if (ETN2O.Change)
			{
				rV+=Params.resTranslate("ETN2OText") + " = "+decimal.Round(ETN2O.CurrentValue,2)+" "+ETN2O.UnitLabel+" § ";
			}

			if (FIAnaest.Change)
			{
				rV+=Params.resTranslate("FiAnestText") + " = "+decimal.Round(FIAnaest.CurrentValue,2)+" "+FIAnaest.UnitLabel+" § ";
			}

			if (ETAnaest.Change)
			{
				rV+=Params.resTranslate("ETAnestText") + " = "+decimal.Round(ETAnaest.CurrentValue,2)+" "+ETAnaest.UnitLabel+" § ";
			}

			if (TOF.Change)
			{
				rV+=Params.resTranslate("TO4Text") + " = "+decimal.Round(TOF.CurrentValue,0)+" "+TOF.UnitLabel+" § ";
			}

			if (TOFPercent.Change)
			{
				rV+=Params.resTranslate("TO4FRText") + " = "+decimal.Round(TOFPercent.CurrentValue,0)+" "+TOFPercent.UnitLabel+" § ";
			}

			if (ICP.Change)
			{
				rV+=Params.resTranslate("ICPText") + " = "+decimal.Round(ICP.CurrentValue,1) + " "+ICP.UnitLabel+" § ";
			}

			if (pH.Change)
			{
				rV+=Params.resTranslate("pHText") + " = "+decimal.Round(pH.CurrentValue,2)+" § ";
			}

			if (PTC.Change)
			{
				rV+=Params.resTranslate("PTCText") + " = "+decimal.Round(PTC.CurrentValue,0)+" "+PTC.UnitLabel+" § ";
			}

			// If nothing was added, the bare title is dropped and an empty string is returned.
			if (rV.Equals(Params.resTranslate("titleVitalSignsText")+"§ "))
			{
				rV="";
			}
			else
			{
				// Removes the trailing " § " (three characters) after the last entry.
				rV=rV.Substring(0,rV.Length-3);
			}

			return rV;
		} // end public override string getIdentification()

		/// <summary>
		/// What to do when the user clicks the Cancel button
		/// </summary>
		protected override void onCancel()
		{

		} // end protected override void onCancel()

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		} // end protected override void Dispose(bool disposing)

		/// <summary>
		/// Wired in InitializeComponent to Temp's Validated event; PTemp has its own handler, and
		/// both call the same check.
		/// </summary>
		private void Temp_Validated(object sender, System.EventArgs e)
		{
			checkTbloodTperiRelation();
		} // end private void Temp_Validated(object sender, System.EventArgs e)

		private void PTemp_Validated(object sender, System.EventArgs e)
		{
			checkTbloodTperiRelation();
		} // end private void PTemp_Validated(object sender, System.EventArgs e)

		private void checkTbloodTperiRelation()
		{
		} // end private void checkTbloodTperiRelation()

		private void VitalSignsAction_Load(object sender, System.EventArgs e)
		{
			// Layout runs again on Load, in addition to the call in the constructor.
			AdjustLayout();
		} // end private void VitalSignsAction_Load(object sender, System.EventArgs e)

		private void VitalSignsAction_Shown(object sender, System.EventArgs e)
		{
			// The SpO2 box gets focus when the form is first shown.
			SPO2.Focus();
		}
	} // End of class VitalSignsAction
} // End of namespace SimMan
