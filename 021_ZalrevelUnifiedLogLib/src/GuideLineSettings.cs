using System;

namespace Zalrevel.UnifiedLogLib
{
	/// <summary>
	/// Represents a class that will serialize / deserialize to / from the UnifiedLog format.
	/// </summary>
	/// <note>
	/// Class Name      : GuideLineSettings
	/// Target Namespace: 
	/// Element Group   : All
	/// Abstract        : false
	/// </note>
	[LiquidTechnologies.Runtime.Net40.XmlObjectInfoAttribute(LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementGroupType.All,
		LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, "GuideLineSettings", "",
		true, false, LiquidTechnologies.Runtime.Net40.Conversions.ConversionType.type_none, null, false )]
	public class GuideLineSettings : XmlCommonBase
	{
		///
		///<summary>Default constructor</summary>
		///
		public GuideLineSettings()
		{
			// The element name is stored before Init runs; Clone reuses it, so a copy keeps the
			// same root element name.
			this._elementName = "GuideLineSettings";
			Init();
		}
		///
		///<summary>Overloaded constructor</summary>
		///<param name="elementName">Explicit XML root element name</param>
		///
		public GuideLineSettings(string elementName)
		{
			// Any name passed here becomes the root element name for this instance and for every
			// copy Clone makes of it.
			this._elementName = elementName;
			Init();
		}
		protected override void Init()
		{
			// Init runs from both constructors, so every new instance starts with the same member
			// layout whichever element name it was given.
			Registration.iRegistrationIndicator = 0;
			// Members whose properties carry ElementInfoAllClsMnd attributes get a child object
			// here, each named after its own element, so a new instance already holds one object
			// per mandatory element.
			this.m_GuidelinesID = new GuidelinesID("GuidelinesID");
			this.m_UsingDefaultValues = new UsingDefaultValues("UsingDefaultValues");
			this.m_UseAbsoluteDepth = new UseAbsoluteDepth("UseAbsoluteDepth");
			this.m_IsOfficial = new IsOfficial("IsOfficial");
			this.m_CompressionDetectDepth = new CompressionDetectDepth("CompressionDetectDepth");
			this.m_CompressionDetectForce = new CompressionDetectForce("CompressionDetectForce");
			this.m_CompressionDepthMin = new CompressionDepthMin("CompressionDepthMin");
			this.m_CompressionDepthMax = new CompressionDepthMax("CompressionDepthMax");
			this.m_CompressionAcceptableReleaseDepth = new CompressionAcceptableReleaseDepth("CompressionAcceptableReleaseDepth");
			this.m_CompressionAcceptableReleaseForce = new CompressionAcceptableReleaseForce("CompressionAcceptableReleaseForce");
			this.m_CompressionRateMin = new CompressionRateMin("CompressionRateMin");
			this.m_CompressionRateMax = new CompressionRateMax("CompressionRateMax");
			this.m_CompressionRateTarget = new CompressionRateTarget("CompressionRateTarget");
			this.m_CompressionInactivityLevel0TimeoutVentilationsOnly = new CompressionInactivityLevel0TimeoutVentilationsOnly("CompressionInactivityLevel0TimeoutVentilationsOnly");
			this.m_CompressionInactivityLevel0TimeoutCPR = new CompressionInactivityLevel0TimeoutCPR("CompressionInactivityLevel0TimeoutCPR");
			this.m_CompressionInactivityLevel1Timeout = new CompressionInactivityLevel1Timeout("CompressionInactivityLevel1Timeout");
			this.m_CompressionInactivityLevel2Timeout = new CompressionInactivityLevel2Timeout("CompressionInactivityLevel2Timeout");
			this.m_CompressionInactivityLevel3Timeout = new CompressionInactivityLevel3Timeout("CompressionInactivityLevel3Timeout");
			this.m_MinimumAcceptedFlowtimePercentageCompressionsOnly = new MinimumAcceptedFlowtimePercentageCompressionsOnly("MinimumAcceptedFlowtimePercentageCompressionsOnly");
			this.m_MinimumAcceptedFlowtimePercentageSingleRescuerCPR = new MinimumAcceptedFlowtimePercentageSingleRescuerCPR("MinimumAcceptedFlowtimePercentageSingleRescuerCPR");
			this.m_MinimumAcceptedFlowtimePercentageTwoRescuerCPR = new MinimumAcceptedFlowtimePercentageTwoRescuerCPR("MinimumAcceptedFlowtimePercentageTwoRescuerCPR");
			this.m_VentilationDetectVolume = new VentilationDetectVolume("VentilationDetectVolume");
			this.m_VentilationVolumeMin = new VentilationVolumeMin("VentilationVolumeMin");
			this.m_VentilationVolumeMax = new VentilationVolumeMax("VentilationVolumeMax");
			// The rate elements from here on carry ElementInfoAllClsOpt attributes and start as
			// null, so a fresh instance has no child object for them until a caller assigns one.
			this.m_VentilationRateMinDuringCPR = null;
			this.m_VentilationRateMaxDuringCPR = null;
			this.m_VentilationRateTargetDuringCPR = null;
			this.m_VentilationRateMinDuringTwoRescuerCPR = null;
			this.m_VentilationRateMaxDuringTwoRescuerCPR = null;
			this.m_VentilationRateTargetDuringTwoRescuerCPR = null;
			this.m_VentilationRateMinForVentilationsOnly = null;
			this.m_VentilationRateMaxForVentilationsOnly = null;
			this.m_VentilationRateTargetForVentilationsOnly = null;
			// The inflation time, inactivity and ratio elements return to the mandatory pattern
			// and get a child object here.
			this.m_VentilationInflationTimeMin = new VentilationInflationTimeMin("VentilationInflationTimeMin");
			this.m_VentilationInflationTimeMax = new VentilationInflationTimeMax("VentilationInflationTimeMax");
			this.m_VentilationInactivityTimeout = new VentilationInactivityTimeout("VentilationInactivityTimeout");
			this.m_CompressionsBetweenVentilations = new CompressionsBetweenVentilations("CompressionsBetweenVentilations");
			this.m_CompressionsBetweenVentilationsTwoRescuer = new CompressionsBetweenVentilationsTwoRescuer("CompressionsBetweenVentilationsTwoRescuer");
			this.m_VentilationsBetweenCompressions = new VentilationsBetweenCompressions("VentilationsBetweenCompressions");
			// The elements from here to the end of Init are marked optional by their property
			// attributes and start as null.
			this.m_UsingHandPosForScore = null;
			this.m_AedTimeFirstCompression = null;
			this.m_AedTimePads = null;
			this.m_AedTimeShock = null;
			this.m_AedEvaluationType = null;
			this.m_EvaluationType = null;
			this.m_NumPreVentilations = null;
			this.m_CompressionTooDeepIsValid = null;
		}
		#region ClassValidations
		#endregion
		/// <summary>
		/// Returns a copy of this instance, including copies of all members of this
		/// instance.
		/// </summary>
		/// <returns>
		/// A copy of this instance, including copies of all members of this
		/// instance.
		/// </returns>
		public override object Clone()
		{
			// The copy is built through the named constructor so it keeps this instance's element
			// name. Init then fills it with fresh default children, and the steps below replace
			// each one.
			GuideLineSettings local = new GuideLineSettings( this._elementName );
			// Each member is first set to null on the copy, so a null member on this instance
			// stays null on the copy instead of keeping the default child that Init created.
			local.m_GuidelinesID = null;
			if (this.m_GuidelinesID != null)
			{
				// Each child is copied through its own Clone, so changing a child of the copy
				// leaves this instance's child as it was.
				local.m_GuidelinesID = (GuidelinesID)this.m_GuidelinesID.Clone();
			}
			local.m_UsingDefaultValues = null;
			if (this.m_UsingDefaultValues != null)
			{
				local.m_UsingDefaultValues = (UsingDefaultValues)this.m_UsingDefaultValues.Clone();
			}
			local.m_UseAbsoluteDepth = null;
			if (this.m_UseAbsoluteDepth != null)
			{
				local.m_UseAbsoluteDepth = (UseAbsoluteDepth)this.m_UseAbsoluteDepth.Clone();
			}
			local.m_IsOfficial = null;
			if (this.m_IsOfficial != null)
			{
				local.m_IsOfficial = (IsOfficial)this.m_IsOfficial.Clone();
			}
			local.m_CompressionDetectDepth = null;
			if (this.m_CompressionDetectDepth != null)
			{
				local.m_CompressionDetectDepth = (CompressionDetectDepth)this.m_CompressionDetectDepth.Clone();
			}
			local.m_CompressionDetectForce = null;
			if (this.m_CompressionDetectForce != null)
			{
				local.m_CompressionDetectForce = (CompressionDetectForce)this.m_CompressionDetectForce.Clone();
			}
			local.m_CompressionDepthMin = null;
			if (this.m_CompressionDepthMin != null)
			{
				local.m_CompressionDepthMin = (CompressionDepthMin)this.m_CompressionDepthMin.Clone();
			}
			local.m_CompressionDepthMax = null;
			if (this.m_CompressionDepthMax != null)
			{
				local.m_CompressionDepthMax = (CompressionDepthMax)this.m_CompressionDepthMax.Clone();
			}
			local.m_CompressionAcceptableReleaseDepth = null;
			if (this.m_CompressionAcceptableReleaseDepth != null)
			{
				local.m_CompressionAcceptableReleaseDepth = (CompressionAcceptableReleaseDepth)this.m_CompressionAcceptableReleaseDepth.Clone();
			}
			local.m_CompressionAcceptableReleaseForce = null;
			if (this.m_CompressionAcceptableReleaseForce != null)
			{
				local.m_CompressionAcceptableReleaseForce = (CompressionAcceptableReleaseForce)this.m_CompressionAcceptableReleaseForce.Clone();
			}
			local.m_CompressionRateMin = null;
			if (this.m_CompressionRateMin != null)
			{
				local.m_CompressionRateMin = (CompressionRateMin)this.m_CompressionRateMin.Clone();
			}
			local.m_CompressionRateMax = null;
			if (this.m_CompressionRateMax != null)
			{
				local.m_CompressionRateMax = (CompressionRateMax)this.m_CompressionRateMax.Clone();
			}
			local.m_CompressionRateTarget = null;
			if (this.m_CompressionRateTarget != null)
			{
				local.m_CompressionRateTarget = (CompressionRateTarget)this.m_CompressionRateTarget.Clone();
			}
			local.m_CompressionInactivityLevel0TimeoutVentilationsOnly = null;
			if (this.m_CompressionInactivityLevel0TimeoutVentilationsOnly != null)
			{
				local.m_CompressionInactivityLevel0TimeoutVentilationsOnly = (CompressionInactivityLevel0TimeoutVentilationsOnly)this.m_CompressionInactivityLevel0TimeoutVentilationsOnly.Clone();
			}
			local.m_CompressionInactivityLevel0TimeoutCPR = null;
			if (this.m_CompressionInactivityLevel0TimeoutCPR != null)
			{
				local.m_CompressionInactivityLevel0TimeoutCPR = (CompressionInactivityLevel0TimeoutCPR)this.m_CompressionInactivityLevel0TimeoutCPR.Clone();
			}
			local.m_CompressionInactivityLevel1Timeout = null;
			if (this.m_CompressionInactivityLevel1Timeout != null)
			{
				local.m_CompressionInactivityLevel1Timeout = (CompressionInactivityLevel1Timeout)this.m_CompressionInactivityLevel1Timeout.Clone();
			}
			local.m_CompressionInactivityLevel2Timeout = null;
			if (this.m_CompressionInactivityLevel2Timeout != null)
			{
				local.m_CompressionInactivityLevel2Timeout = (CompressionInactivityLevel2Timeout)this.m_CompressionInactivityLevel2Timeout.Clone();
			}
			local.m_CompressionInactivityLevel3Timeout = null;
			if (this.m_CompressionInactivityLevel3Timeout != null)
			{
				local.m_CompressionInactivityLevel3Timeout = (CompressionInactivityLevel3Timeout)this.m_CompressionInactivityLevel3Timeout.Clone();
			}
			local.m_MinimumAcceptedFlowtimePercentageCompressionsOnly = null;
			if (this.m_MinimumAcceptedFlowtimePercentageCompressionsOnly != null)
			{
				local.m_MinimumAcceptedFlowtimePercentageCompressionsOnly = (MinimumAcceptedFlowtimePercentageCompressionsOnly)this.m_MinimumAcceptedFlowtimePercentageCompressionsOnly.Clone();
			}
			local.m_MinimumAcceptedFlowtimePercentageSingleRescuerCPR = null;
			if (this.m_MinimumAcceptedFlowtimePercentageSingleRescuerCPR != null)
			{
				local.m_MinimumAcceptedFlowtimePercentageSingleRescuerCPR = (MinimumAcceptedFlowtimePercentageSingleRescuerCPR)this.m_MinimumAcceptedFlowtimePercentageSingleRescuerCPR.Clone();
			}
			local.m_MinimumAcceptedFlowtimePercentageTwoRescuerCPR = null;
			if (this.m_MinimumAcceptedFlowtimePercentageTwoRescuerCPR != null)
			{
				local.m_MinimumAcceptedFlowtimePercentageTwoRescuerCPR = (MinimumAcceptedFlowtimePercentageTwoRescuerCPR)this.m_MinimumAcceptedFlowtimePercentageTwoRescuerCPR.Clone();
			}
			local.m_VentilationDetectVolume = null;
			if (this.m_VentilationDetectVolume != null)
			{
				local.m_VentilationDetectVolume = (VentilationDetectVolume)this.m_VentilationDetectVolume.Clone();
			}
			local.m_VentilationVolumeMin = null;
			if (this.m_VentilationVolumeMin != null)
			{
				local.m_VentilationVolumeMin = (VentilationVolumeMin)this.m_VentilationVolumeMin.Clone();
			}
			local.m_VentilationVolumeMax = null;
			if (this.m_VentilationVolumeMax != null)
			{
				local.m_VentilationVolumeMax = (VentilationVolumeMax)this.m_VentilationVolumeMax.Clone();
			}
			// Optional members follow the same pattern: a null stays null on the copy, and a
			// present value is copied through its own Clone.
			local.m_VentilationRateMinDuringCPR = null;
			if (this.m_VentilationRateMinDuringCPR != null)
			{
				local.m_VentilationRateMinDuringCPR = (VentilationRateMinDuringCPR)this.m_VentilationRateMinDuringCPR.Clone();
			}
			local.m_VentilationRateMaxDuringCPR = null;
			if (this.m_VentilationRateMaxDuringCPR != null)
			{
				local.m_VentilationRateMaxDuringCPR = (VentilationRateMaxDuringCPR)this.m_VentilationRateMaxDuringCPR.Clone();
			}
			local.m_VentilationRateTargetDuringCPR = null;
			if (this.m_VentilationRateTargetDuringCPR != null)
			{
				local.m_VentilationRateTargetDuringCPR = (VentilationRateTargetDuringCPR)this.m_VentilationRateTargetDuringCPR.Clone();
			}
			local.m_VentilationRateMinDuringTwoRescuerCPR = null;
			if (this.m_VentilationRateMinDuringTwoRescuerCPR != null)
			{
				local.m_VentilationRateMinDuringTwoRescuerCPR = (VentilationRateMinDuringTwoRescuerCPR)this.m_VentilationRateMinDuringTwoRescuerCPR.Clone();
			}
			local.m_VentilationRateMaxDuringTwoRescuerCPR = null;
			if (this.m_VentilationRateMaxDuringTwoRescuerCPR != null)
			{
				local.m_VentilationRateMaxDuringTwoRescuerCPR = (VentilationRateMaxDuringTwoRescuerCPR)this.m_VentilationRateMaxDuringTwoRescuerCPR.Clone();
			}
			local.m_VentilationRateTargetDuringTwoRescuerCPR = null;
			if (this.m_VentilationRateTargetDuringTwoRescuerCPR != null)
			{
				local.m_VentilationRateTargetDuringTwoRescuerCPR = (VentilationRateTargetDuringTwoRescuerCPR)this.m_VentilationRateTargetDuringTwoRescuerCPR.Clone();
			}
			local.m_VentilationRateMinForVentilationsOnly = null;
			if (this.m_VentilationRateMinForVentilationsOnly != null)
			{
				local.m_VentilationRateMinForVentilationsOnly = (VentilationRateMinForVentilationsOnly)this.m_VentilationRateMinForVentilationsOnly.Clone();
			}
			local.m_VentilationRateMaxForVentilationsOnly = null;
			if (this.m_VentilationRateMaxForVentilationsOnly != null)
			{
				local.m_VentilationRateMaxForVentilationsOnly = (VentilationRateMaxForVentilationsOnly)this.m_VentilationRateMaxForVentilationsOnly.Clone();
			}
			local.m_VentilationRateTargetForVentilationsOnly = null;
			if (this.m_VentilationRateTargetForVentilationsOnly != null)
			{
				local.m_VentilationRateTargetForVentilationsOnly = (VentilationRateTargetForVentilationsOnly)this.m_VentilationRateTargetForVentilationsOnly.Clone();
			}
			local.m_VentilationInflationTimeMin = null;
			if (this.m_VentilationInflationTimeMin != null)
			{
				local.m_VentilationInflationTimeMin = (VentilationInflationTimeMin)this.m_VentilationInflationTimeMin.Clone();
			}
			local.m_VentilationInflationTimeMax = null;
			if (this.m_VentilationInflationTimeMax != null)
			{
				local.m_VentilationInflationTimeMax = (VentilationInflationTimeMax)this.m_VentilationInflationTimeMax.Clone();
			}
			local.m_VentilationInactivityTimeout = null;
			if (this.m_VentilationInactivityTimeout != null)
			{
				local.m_VentilationInactivityTimeout = (VentilationInactivityTimeout)this.m_VentilationInactivityTimeout.Clone();
			}
			local.m_CompressionsBetweenVentilations = null;
			if (this.m_CompressionsBetweenVentilations != null)
			{
				local.m_CompressionsBetweenVentilations = (CompressionsBetweenVentilations)this.m_CompressionsBetweenVentilations.Clone();
			}
			local.m_CompressionsBetweenVentilationsTwoRescuer = null;
			if (this.m_CompressionsBetweenVentilationsTwoRescuer != null)
			{
				local.m_CompressionsBetweenVentilationsTwoRescuer = (CompressionsBetweenVentilationsTwoRescuer)this.m_CompressionsBetweenVentilationsTwoRescuer.Clone();
			}
			local.m_VentilationsBetweenCompressions = null;
			if (this.m_VentilationsBetweenCompressions != null)
			{
				local.m_VentilationsBetweenCompressions = (VentilationsBetweenCompressions)this.m_VentilationsBetweenCompressions.Clone();
			}
			local.m_UsingHandPosForScore = null;
			if (this.m_UsingHandPosForScore != null)
			{
				local.m_UsingHandPosForScore = (UsingHandPosForScore)this.m_UsingHandPosForScore.Clone();
			}
			local.m_AedTimeFirstCompression = null;
			if (this.m_AedTimeFirstCompression != null)
			{
				local.m_AedTimeFirstCompression = (AedTimeFirstCompression)this.m_AedTimeFirstCompression.Clone();
			}
			local.m_AedTimePads = null;
			if (this.m_AedTimePads != null)
			{
				local.m_AedTimePads = (AedTimePads)this.m_AedTimePads.Clone();
			}
			local.m_AedTimeShock = null;
			if (this.m_AedTimeShock != null)
			{
				local.m_AedTimeShock = (AedTimeShock)this.m_AedTimeShock.Clone();
			}
			local.m_AedEvaluationType = null;
			if (this.m_AedEvaluationType != null)
			{
				local.m_AedEvaluationType = (AedEvaluationType)this.m_AedEvaluationType.Clone();
			}
			local.m_EvaluationType = null;
			if (this.m_EvaluationType != null)
			{
				local.m_EvaluationType = (EvaluationType)this.m_EvaluationType.Clone();
			}
			local.m_NumPreVentilations = null;
			if (this.m_NumPreVentilations != null)
			{
				local.m_NumPreVentilations = (NumPreVentilations)this.m_NumPreVentilations.Clone();
			}
			local.m_CompressionTooDeepIsValid = null;
			if (this.m_CompressionTooDeepIsValid != null)
			{
				local.m_CompressionTooDeepIsValid = (CompressionTooDeepIsValid)this.m_CompressionTooDeepIsValid.Clone();
			}
			// The returned copy has the same members set to null as this instance and holds its
			// own copies of all the others.
			return local;
		}
		#region Private Members
		#region Member: GuidelinesID Type: Company_Standard_Types.GuidelinesID
		// The storage for the GuidelinesID property
		protected GuidelinesID m_GuidelinesID;
		#endregion
		#region Member: UsingDefaultValues Type: Company_Standard_Types.UsingDefaultValues
		// The storage for the UsingDefaultValues property
		protected UsingDefaultValues m_UsingDefaultValues;
		#endregion
		#region Member: UseAbsoluteDepth Type: Company_Standard_Types.UseAbsoluteDepth
		// The storage for the UseAbsoluteDepth property
		protected UseAbsoluteDepth m_UseAbsoluteDepth;
		#endregion
		#region Member: IsOfficial Type: Company_Standard_Types.IsOfficial
		// The storage for the IsOfficial property
		protected IsOfficial m_IsOfficial;
		#endregion
		#region Member: CompressionDetectDepth Type: Company_Standard_Types.CompressionDetectDepth
		// The storage for the CompressionDetectDepth property
		protected CompressionDetectDepth m_CompressionDetectDepth;
		#endregion
		#region Member: CompressionDetectForce Type: Company_Standard_Types.CompressionDetectForce
		// The storage for the CompressionDetectForce property
		protected CompressionDetectForce m_CompressionDetectForce;
		#endregion
		#region Member: CompressionDepthMin Type: Company_Standard_Types.CompressionDepthMin
		// The storage for the CompressionDepthMin property
		protected CompressionDepthMin m_CompressionDepthMin;
		#endregion
		#region Member: CompressionDepthMax Type: Company_Standard_Types.CompressionDepthMax
		// The storage for the CompressionDepthMax property
		protected CompressionDepthMax m_CompressionDepthMax;
		#endregion
		#region Member: CompressionAcceptableReleaseDepth Type: Company_Standard_Types.CompressionAcceptableReleaseDepth
		// The storage for the CompressionAcceptableReleaseDepth property
		protected CompressionAcceptableReleaseDepth m_CompressionAcceptableReleaseDepth;
		#endregion
		#region Member: CompressionAcceptableReleaseForce Type: Company_Standard_Types.CompressionAcceptableReleaseForce
		// The storage for the CompressionAcceptableReleaseForce property
		protected CompressionAcceptableReleaseForce m_CompressionAcceptableReleaseForce;
		#endregion
		#region Member: CompressionRateMin Type: Company_Standard_Types.CompressionRateMin
		// The storage for the CompressionRateMin property
		protected CompressionRateMin m_CompressionRateMin;
		#endregion
		#region Member: CompressionRateMax Type: Company_Standard_Types.CompressionRateMax
		// The storage for the CompressionRateMax property
		protected CompressionRateMax m_CompressionRateMax;
		#endregion
		#region Member: CompressionRateTarget Type: Company_Standard_Types.CompressionRateTarget
		// The storage for the CompressionRateTarget property
		protected CompressionRateTarget m_CompressionRateTarget;
		#endregion
		#region Member: CompressionInactivityLevel0TimeoutVentilationsOnly Type: Company_Standard_Types.CompressionInactivityLevel0TimeoutVentilationsOnly
		// The storage for the CompressionInactivityLevel0TimeoutVentilationsOnly property
		protected CompressionInactivityLevel0TimeoutVentilationsOnly m_CompressionInactivityLevel0TimeoutVentilationsOnly;
		#endregion
		#region Member: CompressionInactivityLevel0TimeoutCPR Type: Company_Standard_Types.CompressionInactivityLevel0TimeoutCPR
		// The storage for the CompressionInactivityLevel0TimeoutCPR property
		protected CompressionInactivityLevel0TimeoutCPR m_CompressionInactivityLevel0TimeoutCPR;
		#endregion
		#region Member: CompressionInactivityLevel1Timeout Type: Company_Standard_Types.CompressionInactivityLevel1Timeout
		// The storage for the CompressionInactivityLevel1Timeout property
		protected CompressionInactivityLevel1Timeout m_CompressionInactivityLevel1Timeout;
		#endregion
		#region Member: CompressionInactivityLevel2Timeout Type: Company_Standard_Types.CompressionInactivityLevel2Timeout
		// The storage for the CompressionInactivityLevel2Timeout property
		protected CompressionInactivityLevel2Timeout m_CompressionInactivityLevel2Timeout;
		#endregion
		#region Member: CompressionInactivityLevel3Timeout Type: Company_Standard_Types.CompressionInactivityLevel3Timeout
		// The storage for the CompressionInactivityLevel3Timeout property
		protected CompressionInactivityLevel3Timeout m_CompressionInactivityLevel3Timeout;
		#endregion
		#region Member: MinimumAcceptedFlowtimePercentageCompressionsOnly Type: Company_Standard_Types.MinimumAcceptedFlowtimePercentageCompressionsOnly
		// The storage for the MinimumAcceptedFlowtimePercentageCompressionsOnly property
		protected MinimumAcceptedFlowtimePercentageCompressionsOnly m_MinimumAcceptedFlowtimePercentageCompressionsOnly;
		#endregion
		#region Member: MinimumAcceptedFlowtimePercentageSingleRescuerCPR Type: Company_Standard_Types.MinimumAcceptedFlowtimePercentageSingleRescuerCPR
		// The storage for the MinimumAcceptedFlowtimePercentageSingleRescuerCPR property
		protected MinimumAcceptedFlowtimePercentageSingleRescuerCPR m_MinimumAcceptedFlowtimePercentageSingleRescuerCPR;
		#endregion
		#region Member: MinimumAcceptedFlowtimePercentageTwoRescuerCPR Type: Company_Standard_Types.MinimumAcceptedFlowtimePercentageTwoRescuerCPR
		// The storage for the MinimumAcceptedFlowtimePercentageTwoRescuerCPR property
		protected MinimumAcceptedFlowtimePercentageTwoRescuerCPR m_MinimumAcceptedFlowtimePercentageTwoRescuerCPR;
		#endregion
		#region Member: VentilationDetectVolume Type: Company_Standard_Types.VentilationDetectVolume
		// The storage for the VentilationDetectVolume property
		protected VentilationDetectVolume m_VentilationDetectVolume;
		#endregion
		#region Member: VentilationVolumeMin Type: Company_Standard_Types.VentilationVolumeMin
		// The storage for the VentilationVolumeMin property
		protected VentilationVolumeMin m_VentilationVolumeMin;
		#endregion
		#region Member: VentilationVolumeMax Type: Company_Standard_Types.VentilationVolumeMax
		// The storage for the VentilationVolumeMax property
		protected VentilationVolumeMax m_VentilationVolumeMax;
		#endregion
		#region Member: VentilationRateMinDuringCPR Type: Company_Standard_Types.VentilationRateMinDuringCPR
		// The storage for the VentilationRateMinDuringCPR property
		protected VentilationRateMinDuringCPR m_VentilationRateMinDuringCPR;
		#endregion
		#region Member: VentilationRateMaxDuringCPR Type: Company_Standard_Types.VentilationRateMaxDuringCPR
		// The storage for the VentilationRateMaxDuringCPR property
		protected VentilationRateMaxDuringCPR m_VentilationRateMaxDuringCPR;
		#endregion
		#region Member: VentilationRateTargetDuringCPR Type: Company_Standard_Types.VentilationRateTargetDuringCPR
		// The storage for the VentilationRateTargetDuringCPR property
		protected VentilationRateTargetDuringCPR m_VentilationRateTargetDuringCPR;
		#endregion
		#region Member: VentilationRateMinDuringTwoRescuerCPR Type: Company_Standard_Types.VentilationRateMinDuringTwoRescuerCPR
		// The storage for the VentilationRateMinDuringTwoRescuerCPR property
		protected VentilationRateMinDuringTwoRescuerCPR m_VentilationRateMinDuringTwoRescuerCPR;
		#endregion
		#region Member: VentilationRateMaxDuringTwoRescuerCPR Type: Company_Standard_Types.VentilationRateMaxDuringTwoRescuerCPR
		// The storage for the VentilationRateMaxDuringTwoRescuerCPR property
		protected VentilationRateMaxDuringTwoRescuerCPR m_VentilationRateMaxDuringTwoRescuerCPR;
		#endregion
		#region Member: VentilationRateTargetDuringTwoRescuerCPR Type: Company_Standard_Types.VentilationRateTargetDuringTwoRescuerCPR
		// The storage for the VentilationRateTargetDuringTwoRescuerCPR property
		protected VentilationRateTargetDuringTwoRescuerCPR m_VentilationRateTargetDuringTwoRescuerCPR;
		#endregion
		#region Member: VentilationRateMinForVentilationsOnly Type: Company_Standard_Types.VentilationRateMinForVentilationsOnly
		// The storage for the VentilationRateMinForVentilationsOnly property
		protected VentilationRateMinForVentilationsOnly m_VentilationRateMinForVentilationsOnly;
		#endregion
		#region Member: VentilationRateMaxForVentilationsOnly Type: Company_Standard_Types.VentilationRateMaxForVentilationsOnly
		// The storage for the VentilationRateMaxForVentilationsOnly property
		protected VentilationRateMaxForVentilationsOnly m_VentilationRateMaxForVentilationsOnly;
		#endregion
		#region Member: VentilationRateTargetForVentilationsOnly Type: Company_Standard_Types.VentilationRateTargetForVentilationsOnly
		// The storage for the VentilationRateTargetForVentilationsOnly property
		protected VentilationRateTargetForVentilationsOnly m_VentilationRateTargetForVentilationsOnly;
		#endregion
		#region Member: VentilationInflationTimeMin Type: Company_Standard_Types.VentilationInflationTimeMin
		// The storage for the VentilationInflationTimeMin property
		protected VentilationInflationTimeMin m_VentilationInflationTimeMin;
		#endregion
		#region Member: VentilationInflationTimeMax Type: Company_Standard_Types.VentilationInflationTimeMax
		// The storage for the VentilationInflationTimeMax property
		protected VentilationInflationTimeMax m_VentilationInflationTimeMax;
		#endregion
		#region Member: VentilationInactivityTimeout Type: Company_Standard_Types.VentilationInactivityTimeout
		// The storage for the VentilationInactivityTimeout property
		protected VentilationInactivityTimeout m_VentilationInactivityTimeout;
		#endregion
		#region Member: CompressionsBetweenVentilations Type: Company_Standard_Types.CompressionsBetweenVentilations
		// The storage for the CompressionsBetweenVentilations property
		protected CompressionsBetweenVentilations m_CompressionsBetweenVentilations;
		#endregion
		#region Member: CompressionsBetweenVentilationsTwoRescuer Type: Company_Standard_Types.CompressionsBetweenVentilationsTwoRescuer
		// The storage for the CompressionsBetweenVentilationsTwoRescuer property
		protected CompressionsBetweenVentilationsTwoRescuer m_CompressionsBetweenVentilationsTwoRescuer;
		#endregion
		#region Member: VentilationsBetweenCompressions Type: Company_Standard_Types.VentilationsBetweenCompressions
		// The storage for the VentilationsBetweenCompressions property
		protected VentilationsBetweenCompressions m_VentilationsBetweenCompressions;
		#endregion
		#region Member: UsingHandPosForScore Type: Company_Standard_Types.UsingHandPosForScore
		// The storage for the UsingHandPosForScore property
		protected UsingHandPosForScore m_UsingHandPosForScore;
		#endregion
		#region Member: AedTimeFirstCompression Type: Company_Standard_Types.AedTimeFirstCompression
		// The storage for the AedTimeFirstCompression property
		protected AedTimeFirstCompression m_AedTimeFirstCompression;
		#endregion
		#region Member: AedTimePads Type: Company_Standard_Types.AedTimePads
		// The storage for the AedTimePads property
		protected AedTimePads m_AedTimePads;
		#endregion
		#region Member: AedTimeShock Type: Company_Standard_Types.AedTimeShock
		// The storage for the AedTimeShock property
		protected AedTimeShock m_AedTimeShock;
		#endregion
		#region Member: AedEvaluationType Type: Company_Standard_Types.AedEvaluationType
		// The storage for the AedEvaluationType property
		protected AedEvaluationType m_AedEvaluationType;
		#endregion
		#region Member: EvaluationType Type: Company_Standard_Types.EvaluationType
		// The storage for the EvaluationType property
		protected EvaluationType m_EvaluationType;
		#endregion
		#region Member: NumPreVentilations Type: Company_Standard_Types.NumPreVentilations
		// The storage for the NumPreVentilations property
		protected NumPreVentilations m_NumPreVentilations;
		#endregion
		#region Member: CompressionTooDeepIsValid Type: Company_Standard_Types.CompressionTooDeepIsValid
		// The storage for the CompressionTooDeepIsValid property
		protected CompressionTooDeepIsValid m_CompressionTooDeepIsValid;
		#endregion
		#endregion
		#region Public members
		/// <summary>
		/// Target Namespace: 
		/// </summary>
		protected override string TargetNamespace
		{
			get
			{
				// An empty string means the elements of this class are written with no target
				// namespace.
				return "";
			}
		}
		#region ElementName: GuidelinesID
		/// <summary>
		/// Gets and sets the GuidelinesID property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : GuidelinesID
		/// Mapped Type     : Company_Standard_Types.GuidelinesID
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("GuidelinesID", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(GuidelinesID), false)]
		public GuidelinesID GuidelinesID
		{
			get
			{
				return this.m_GuidelinesID;
			}
			set
			{
				// Mandatory element: the value goes to Throw_IfPropertyIsNull before anything else
				// is done with it.
				this.Throw_IfPropertyIsNull(value, "GuidelinesID");
				if (value != null)
				{
					// The child is renamed to this property's element name, so an object built
					// with any other name is written here as GuidelinesID.
					this.SetElementName(value, "GuidelinesID");
				}
				// The child object itself is stored, not a copy, so later changes to it through
				// the caller's reference show up in this instance.
				this.m_GuidelinesID = value;
			}
		} // End of GuidelinesID
		#endregion
		#region ElementName: UsingDefaultValues
		/// <summary>
		/// Gets and sets the UsingDefaultValues property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : UsingDefaultValues
		/// Mapped Type     : Company_Standard_Types.UsingDefaultValues
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("UsingDefaultValues", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(UsingDefaultValues), false)]
		public UsingDefaultValues UsingDefaultValues
		{
			get
			{
				return this.m_UsingDefaultValues;
			}
			set
			{
				// Mandatory element: the value goes to Throw_IfPropertyIsNull before it is stored.
				this.Throw_IfPropertyIsNull(value, "UsingDefaultValues");
				if (value != null)
				{
					// Renaming the child keeps the element it writes in line with this property,
					// whatever name it was built with.
					this.SetElementName(value, "UsingDefaultValues");
				}
				this.m_UsingDefaultValues = value;
			}
		} // End of UsingDefaultValues
		#endregion
		#region ElementName: UseAbsoluteDepth
		/// <summary>
		/// Gets and sets the UseAbsoluteDepth property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : UseAbsoluteDepth
		/// Mapped Type     : Company_Standard_Types.UseAbsoluteDepth
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("UseAbsoluteDepth", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(UseAbsoluteDepth), false)]
		public UseAbsoluteDepth UseAbsoluteDepth
		{
			get
			{
				return this.m_UseAbsoluteDepth;
			}
			set
			{
				// Mandatory element: the value goes to Throw_IfPropertyIsNull before it is stored.
				this.Throw_IfPropertyIsNull(value, "UseAbsoluteDepth");
				if (value != null)
				{
					this.SetElementName(value, "UseAbsoluteDepth");
				}
				this.m_UseAbsoluteDepth = value;
			}
		} // End of UseAbsoluteDepth
		#endregion
		#region ElementName: IsOfficial
		/// <summary>
		/// Gets and sets the IsOfficial property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : IsOfficial
		/// Mapped Type     : Company_Standard_Types.IsOfficial
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("IsOfficial", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(IsOfficial), false)]
		public IsOfficial IsOfficial
		{
			get
			{
				return this.m_IsOfficial;
			}
			set
			{
				// Mandatory element: the value goes to Throw_IfPropertyIsNull before it is stored.
				this.Throw_IfPropertyIsNull(value, "IsOfficial");
				if (value != null)
				{
					this.SetElementName(value, "IsOfficial");
				}
				this.m_IsOfficial = value;
			}
		} // End of IsOfficial
		#endregion
		#region ElementName: CompressionDetectDepth
		/// <summary>
		/// Gets and sets the CompressionDetectDepth property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionDetectDepth
		/// Mapped Type     : Company_Standard_Types.CompressionDetectDepth
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionDetectDepth", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionDetectDepth), false)]
		public CompressionDetectDepth CompressionDetectDepth
		{
			get
			{
				return this.m_CompressionDetectDepth;
			}
			set
			{
				// Mandatory element: the value goes to Throw_IfPropertyIsNull before it is stored.
				this.Throw_IfPropertyIsNull(value, "CompressionDetectDepth");
				if (value != null)
				{
					this.SetElementName(value, "CompressionDetectDepth");
				}
				this.m_CompressionDetectDepth = value;
			}
		} // End of CompressionDetectDepth
		#endregion
		#region ElementName: CompressionDetectForce
		/// <summary>
		/// Gets and sets the CompressionDetectForce property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionDetectForce
		/// Mapped Type     : Company_Standard_Types.CompressionDetectForce
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionDetectForce", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionDetectForce), false)]
		public CompressionDetectForce CompressionDetectForce
		{
			get
			{
				return this.m_CompressionDetectForce;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionDetectForce");
				if (value != null)
				{
					this.SetElementName(value, "CompressionDetectForce");
				}
				this.m_CompressionDetectForce = value;
			}
		} // End of CompressionDetectForce
		#endregion
		#region ElementName: CompressionDepthMin
		/// <summary>
		/// Gets and sets the CompressionDepthMin property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionDepthMin
		/// Mapped Type     : Company_Standard_Types.CompressionDepthMin
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionDepthMin", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionDepthMin), false)]
		public CompressionDepthMin CompressionDepthMin
		{
			get
			{
				return this.m_CompressionDepthMin;
			}
			set
			{
				// Mandatory element: the value goes to Throw_IfPropertyIsNull before it is stored.
				// Nothing here checks that the minimum stays at or below CompressionDepthMax.
				this.Throw_IfPropertyIsNull(value, "CompressionDepthMin");
				if (value != null)
				{
					this.SetElementName(value, "CompressionDepthMin");
				}
				this.m_CompressionDepthMin = value;
			}
		} // End of CompressionDepthMin
		#endregion
		#region ElementName: CompressionDepthMax
		/// <summary>
		/// Gets and sets the CompressionDepthMax property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionDepthMax
		/// Mapped Type     : Company_Standard_Types.CompressionDepthMax
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionDepthMax", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionDepthMax), false)]
		public CompressionDepthMax CompressionDepthMax
		{
			get
			{
				return this.m_CompressionDepthMax;
			}
			set
			{
				// Nothing here compares this value with CompressionDepthMin; any ordering between
				// the two has to be kept by the caller.
				this.Throw_IfPropertyIsNull(value, "CompressionDepthMax");
				if (value != null)
				{
					this.SetElementName(value, "CompressionDepthMax");
				}
				this.m_CompressionDepthMax = value;
			}
		} // End of CompressionDepthMax
		#endregion
		#region ElementName: CompressionAcceptableReleaseDepth
		/// <summary>
		/// Gets and sets the CompressionAcceptableReleaseDepth property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionAcceptableReleaseDepth
		/// Mapped Type     : Company_Standard_Types.CompressionAcceptableReleaseDepth
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionAcceptableReleaseDepth", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionAcceptableReleaseDepth), false)]
		public CompressionAcceptableReleaseDepth CompressionAcceptableReleaseDepth
		{
			get
			{
				return this.m_CompressionAcceptableReleaseDepth;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionAcceptableReleaseDepth");
				if (value != null)
				{
					this.SetElementName(value, "CompressionAcceptableReleaseDepth");
				}
				this.m_CompressionAcceptableReleaseDepth = value;
			}
		} // End of CompressionAcceptableReleaseDepth
		#endregion
		#region ElementName: CompressionAcceptableReleaseForce
		/// <summary>
		/// Gets and sets the CompressionAcceptableReleaseForce property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionAcceptableReleaseForce
		/// Mapped Type     : Company_Standard_Types.CompressionAcceptableReleaseForce
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionAcceptableReleaseForce", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionAcceptableReleaseForce), false)]
		public CompressionAcceptableReleaseForce CompressionAcceptableReleaseForce
		{
			get
			{
				return this.m_CompressionAcceptableReleaseForce;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionAcceptableReleaseForce");
				if (value != null)
				{
					this.SetElementName(value, "CompressionAcceptableReleaseForce");
				}
				this.m_CompressionAcceptableReleaseForce = value;
			}
		} // End of CompressionAcceptableReleaseForce
		#endregion
		#region ElementName: CompressionRateMin
		/// <summary>
		/// Gets and sets the CompressionRateMin property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionRateMin
		/// Mapped Type     : Company_Standard_Types.CompressionRateMin
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionRateMin", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionRateMin), false)]
		public CompressionRateMin CompressionRateMin
		{
			get
			{
				return this.m_CompressionRateMin;
			}
			set
			{
				// Nothing here checks that CompressionRateMin, CompressionRateTarget and
				// CompressionRateMax are in order; each setter handles only its own value.
				this.Throw_IfPropertyIsNull(value, "CompressionRateMin");
				if (value != null)
				{
					this.SetElementName(value, "CompressionRateMin");
				}
				this.m_CompressionRateMin = value;
			}
		} // End of CompressionRateMin
		#endregion
		#region ElementName: CompressionRateMax
		/// <summary>
		/// Gets and sets the CompressionRateMax property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionRateMax
		/// Mapped Type     : Company_Standard_Types.CompressionRateMax
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionRateMax", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionRateMax), false)]
		public CompressionRateMax CompressionRateMax
		{
			get
			{
				return this.m_CompressionRateMax;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionRateMax");
				if (value != null)
				{
					this.SetElementName(value, "CompressionRateMax");
				}
				this.m_CompressionRateMax = value;
			}
		} // End of CompressionRateMax
		#endregion
		#region ElementName: CompressionRateTarget
		/// <summary>
		/// Gets and sets the CompressionRateTarget property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionRateTarget
		/// Mapped Type     : Company_Standard_Types.CompressionRateTarget
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionRateTarget", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionRateTarget), false)]
		public CompressionRateTarget CompressionRateTarget
		{
			get
			{
				return this.m_CompressionRateTarget;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionRateTarget");
				if (value != null)
				{
					this.SetElementName(value, "CompressionRateTarget");
				}
				this.m_CompressionRateTarget = value;
			}
		} // End of CompressionRateTarget
		#endregion
		#region ElementName: CompressionInactivityLevel0TimeoutVentilationsOnly
		/// <summary>
		/// Gets and sets the CompressionInactivityLevel0TimeoutVentilationsOnly property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionInactivityLevel0TimeoutVentilationsOnly
		/// Mapped Type     : Company_Standard_Types.CompressionInactivityLevel0TimeoutVentilationsOnly
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionInactivityLevel0TimeoutVentilationsOnly", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionInactivityLevel0TimeoutVentilationsOnly), false)]
		public CompressionInactivityLevel0TimeoutVentilationsOnly CompressionInactivityLevel0TimeoutVentilationsOnly
		{
			get
			{
				return this.m_CompressionInactivityLevel0TimeoutVentilationsOnly;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionInactivityLevel0TimeoutVentilationsOnly");
				if (value != null)
				{
					this.SetElementName(value, "CompressionInactivityLevel0TimeoutVentilationsOnly");
				}
				this.m_CompressionInactivityLevel0TimeoutVentilationsOnly = value;
			}
		} // End of CompressionInactivityLevel0TimeoutVentilationsOnly
		#endregion
		#region ElementName: CompressionInactivityLevel0TimeoutCPR
		/// <summary>
		/// Gets and sets the CompressionInactivityLevel0TimeoutCPR property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionInactivityLevel0TimeoutCPR
		/// Mapped Type     : Company_Standard_Types.CompressionInactivityLevel0TimeoutCPR
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionInactivityLevel0TimeoutCPR", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionInactivityLevel0TimeoutCPR), false)]
		public CompressionInactivityLevel0TimeoutCPR CompressionInactivityLevel0TimeoutCPR
		{
			get
			{
				return this.m_CompressionInactivityLevel0TimeoutCPR;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionInactivityLevel0TimeoutCPR");
				if (value != null)
				{
					this.SetElementName(value, "CompressionInactivityLevel0TimeoutCPR");
				}
				this.m_CompressionInactivityLevel0TimeoutCPR = value;
			}
		} // End of CompressionInactivityLevel0TimeoutCPR
		#endregion
		#region ElementName: CompressionInactivityLevel1Timeout
		/// <summary>
		/// Gets and sets the CompressionInactivityLevel1Timeout property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionInactivityLevel1Timeout
		/// Mapped Type     : Company_Standard_Types.CompressionInactivityLevel1Timeout
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionInactivityLevel1Timeout", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionInactivityLevel1Timeout), false)]
		public CompressionInactivityLevel1Timeout CompressionInactivityLevel1Timeout
		{
			get
			{
				return this.m_CompressionInactivityLevel1Timeout;
			}
			set
			{
				// Each inactivity level is stored on its own, and nothing here checks how the
				// levels relate to each other.
				this.Throw_IfPropertyIsNull(value, "CompressionInactivityLevel1Timeout");
				if (value != null)
				{
					this.SetElementName(value, "CompressionInactivityLevel1Timeout");
				}
				this.m_CompressionInactivityLevel1Timeout = value;
			}
		} // End of CompressionInactivityLevel1Timeout
		#endregion
		#region ElementName: CompressionInactivityLevel2Timeout
		/// <summary>
		/// Gets and sets the CompressionInactivityLevel2Timeout property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionInactivityLevel2Timeout
		/// Mapped Type     : Company_Standard_Types.CompressionInactivityLevel2Timeout
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionInactivityLevel2Timeout", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionInactivityLevel2Timeout), false)]
		public CompressionInactivityLevel2Timeout CompressionInactivityLevel2Timeout
		{
			get
			{
				return this.m_CompressionInactivityLevel2Timeout;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionInactivityLevel2Timeout");
				if (value != null)
				{
					this.SetElementName(value, "CompressionInactivityLevel2Timeout");
				}
				this.m_CompressionInactivityLevel2Timeout = value;
			}
		} // End of CompressionInactivityLevel2Timeout
		#endregion
		#region ElementName: CompressionInactivityLevel3Timeout
		/// <summary>
		/// Gets and sets the CompressionInactivityLevel3Timeout property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionInactivityLevel3Timeout
		/// Mapped Type     : Company_Standard_Types.CompressionInactivityLevel3Timeout
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionInactivityLevel3Timeout", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionInactivityLevel3Timeout), false)]
		public CompressionInactivityLevel3Timeout CompressionInactivityLevel3Timeout
		{
			get
			{
				return this.m_CompressionInactivityLevel3Timeout;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionInactivityLevel3Timeout");
				if (value != null)
				{
					this.SetElementName(value, "CompressionInactivityLevel3Timeout");
				}
				this.m_CompressionInactivityLevel3Timeout = value;
			}
		} // End of CompressionInactivityLevel3Timeout
		#endregion
		#region ElementName: MinimumAcceptedFlowtimePercentageCompressionsOnly
		/// <summary>
		/// Gets and sets the MinimumAcceptedFlowtimePercentageCompressionsOnly property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : MinimumAcceptedFlowtimePercentageCompressionsOnly
		/// Mapped Type     : Company_Standard_Types.MinimumAcceptedFlowtimePercentageCompressionsOnly
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("MinimumAcceptedFlowtimePercentageCompressionsOnly", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(MinimumAcceptedFlowtimePercentageCompressionsOnly), false)]
		public MinimumAcceptedFlowtimePercentageCompressionsOnly MinimumAcceptedFlowtimePercentageCompressionsOnly
		{
			get
			{
				return this.m_MinimumAcceptedFlowtimePercentageCompressionsOnly;
			}
			set
			{
				// No range check on the percentage is done here; the value is stored as it is
				// given.
				this.Throw_IfPropertyIsNull(value, "MinimumAcceptedFlowtimePercentageCompressionsOnly");
				if (value != null)
				{
					this.SetElementName(value, "MinimumAcceptedFlowtimePercentageCompressionsOnly");
				}
				this.m_MinimumAcceptedFlowtimePercentageCompressionsOnly = value;
			}
		} // End of MinimumAcceptedFlowtimePercentageCompressionsOnly
		#endregion
		#region ElementName: MinimumAcceptedFlowtimePercentageSingleRescuerCPR
		/// <summary>
		/// Gets and sets the MinimumAcceptedFlowtimePercentageSingleRescuerCPR property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : MinimumAcceptedFlowtimePercentageSingleRescuerCPR
		/// Mapped Type     : Company_Standard_Types.MinimumAcceptedFlowtimePercentageSingleRescuerCPR
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("MinimumAcceptedFlowtimePercentageSingleRescuerCPR", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(MinimumAcceptedFlowtimePercentageSingleRescuerCPR), false)]
		public MinimumAcceptedFlowtimePercentageSingleRescuerCPR MinimumAcceptedFlowtimePercentageSingleRescuerCPR
		{
			get
			{
				return this.m_MinimumAcceptedFlowtimePercentageSingleRescuerCPR;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "MinimumAcceptedFlowtimePercentageSingleRescuerCPR");
				if (value != null)
				{
					this.SetElementName(value, "MinimumAcceptedFlowtimePercentageSingleRescuerCPR");
				}
				this.m_MinimumAcceptedFlowtimePercentageSingleRescuerCPR = value;
			}
		} // End of MinimumAcceptedFlowtimePercentageSingleRescuerCPR
		#endregion
		#region ElementName: MinimumAcceptedFlowtimePercentageTwoRescuerCPR
		/// <summary>
		/// Gets and sets the MinimumAcceptedFlowtimePercentageTwoRescuerCPR property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : MinimumAcceptedFlowtimePercentageTwoRescuerCPR
		/// Mapped Type     : Company_Standard_Types.MinimumAcceptedFlowtimePercentageTwoRescuerCPR
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("MinimumAcceptedFlowtimePercentageTwoRescuerCPR", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(MinimumAcceptedFlowtimePercentageTwoRescuerCPR), false)]
		public MinimumAcceptedFlowtimePercentageTwoRescuerCPR MinimumAcceptedFlowtimePercentageTwoRescuerCPR
		{
			get
			{
				return this.m_MinimumAcceptedFlowtimePercentageTwoRescuerCPR;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "MinimumAcceptedFlowtimePercentageTwoRescuerCPR");
				if (value != null)
				{
					this.SetElementName(value, "MinimumAcceptedFlowtimePercentageTwoRescuerCPR");
				}
				this.m_MinimumAcceptedFlowtimePercentageTwoRescuerCPR = value;
			}
		} // End of MinimumAcceptedFlowtimePercentageTwoRescuerCPR
		#endregion
		#region ElementName: VentilationDetectVolume
		/// <summary>
		/// Gets and sets the VentilationDetectVolume property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationDetectVolume
		/// Mapped Type     : Company_Standard_Types.VentilationDetectVolume
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("VentilationDetectVolume", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationDetectVolume), false)]
		public VentilationDetectVolume VentilationDetectVolume
		{
			get
			{
				return this.m_VentilationDetectVolume;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "VentilationDetectVolume");
				if (value != null)
				{
					this.SetElementName(value, "VentilationDetectVolume");
				}
				this.m_VentilationDetectVolume = value;
			}
		} // End of VentilationDetectVolume
		#endregion
		#region ElementName: VentilationVolumeMin
		/// <summary>
		/// Gets and sets the VentilationVolumeMin property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationVolumeMin
		/// Mapped Type     : Company_Standard_Types.VentilationVolumeMin
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("VentilationVolumeMin", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationVolumeMin), false)]
		public VentilationVolumeMin VentilationVolumeMin
		{
			get
			{
				return this.m_VentilationVolumeMin;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "VentilationVolumeMin");
				if (value != null)
				{
					this.SetElementName(value, "VentilationVolumeMin");
				}
				this.m_VentilationVolumeMin = value;
			}
		} // End of VentilationVolumeMin
		#endregion
		#region ElementName: VentilationVolumeMax
		/// <summary>
		/// Gets and sets the VentilationVolumeMax property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationVolumeMax
		/// Mapped Type     : Company_Standard_Types.VentilationVolumeMax
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("VentilationVolumeMax", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationVolumeMax), false)]
		public VentilationVolumeMax VentilationVolumeMax
		{
			get
			{
				return this.m_VentilationVolumeMax;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "VentilationVolumeMax");
				if (value != null)
				{
					this.SetElementName(value, "VentilationVolumeMax");
				}
				this.m_VentilationVolumeMax = value;
			}
		} // End of VentilationVolumeMax
		#endregion
		#region ElementName: VentilationRateMinDuringCPR
		/// <summary>
		/// Gets and sets the VentilationRateMinDuringCPR property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationRateMinDuringCPR
		/// Mapped Type     : Company_Standard_Types.VentilationRateMinDuringCPR
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("VentilationRateMinDuringCPR", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationRateMinDuringCPR))]
		public VentilationRateMinDuringCPR VentilationRateMinDuringCPR
		{
			get
			{
				return this.m_VentilationRateMinDuringCPR;
			}
			set
			{
				// Optional element: setting null clears it, and the element is then left out when
				// the object is written.
				if (value == null)
				{
					this.m_VentilationRateMinDuringCPR = null;
				}
				else
				{
				 	// Only a value that is not null is renamed to this element, because the null
				 	// branch has no object to rename.
				 	this.SetElementName(value, "VentilationRateMinDuringCPR");
					// The caller's object is stored by reference, as with the mandatory elements.
					this.m_VentilationRateMinDuringCPR = value;
				}
			}
		} // End of VentilationRateMinDuringCPR
		#endregion
		#region ElementName: VentilationRateMaxDuringCPR
		/// <summary>
		/// Gets and sets the VentilationRateMaxDuringCPR property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationRateMaxDuringCPR
		/// Mapped Type     : Company_Standard_Types.VentilationRateMaxDuringCPR
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("VentilationRateMaxDuringCPR", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationRateMaxDuringCPR))]
		public VentilationRateMaxDuringCPR VentilationRateMaxDuringCPR
		{
			get
			{
				return this.m_VentilationRateMaxDuringCPR;
			}
			set
			{
				// Optional element: setting null clears it. Nothing here checks it against
				// VentilationRateMinDuringCPR.
				if (value == null)
				{
					this.m_VentilationRateMaxDuringCPR = null;
				}
				else
				{
				 	this.SetElementName(value, "VentilationRateMaxDuringCPR");
					this.m_VentilationRateMaxDuringCPR = value;
				}
			}
		} // End of VentilationRateMaxDuringCPR
		#endregion
		#region ElementName: VentilationRateTargetDuringCPR
		/// <summary>
		/// Gets and sets the VentilationRateTargetDuringCPR property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationRateTargetDuringCPR
		/// Mapped Type     : Company_Standard_Types.VentilationRateTargetDuringCPR
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("VentilationRateTargetDuringCPR", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationRateTargetDuringCPR))]
		public VentilationRateTargetDuringCPR VentilationRateTargetDuringCPR
		{
			get
			{
				return this.m_VentilationRateTargetDuringCPR;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_VentilationRateTargetDuringCPR = null;
				}
				else
				{
				 	this.SetElementName(value, "VentilationRateTargetDuringCPR");
					this.m_VentilationRateTargetDuringCPR = value;
				}
			}
		} // End of VentilationRateTargetDuringCPR
		#endregion
		#region ElementName: VentilationRateMinDuringTwoRescuerCPR
		/// <summary>
		/// Gets and sets the VentilationRateMinDuringTwoRescuerCPR property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationRateMinDuringTwoRescuerCPR
		/// Mapped Type     : Company_Standard_Types.VentilationRateMinDuringTwoRescuerCPR
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("VentilationRateMinDuringTwoRescuerCPR", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationRateMinDuringTwoRescuerCPR))]
		public VentilationRateMinDuringTwoRescuerCPR VentilationRateMinDuringTwoRescuerCPR
		{
			get
			{
				return this.m_VentilationRateMinDuringTwoRescuerCPR;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_VentilationRateMinDuringTwoRescuerCPR = null;
				}
				else
				{
				 	this.SetElementName(value, "VentilationRateMinDuringTwoRescuerCPR");
					this.m_VentilationRateMinDuringTwoRescuerCPR = value;
				}
			}
		} // End of VentilationRateMinDuringTwoRescuerCPR
		#endregion
		#region ElementName: VentilationRateMaxDuringTwoRescuerCPR
		/// <summary>
		/// Gets and sets the VentilationRateMaxDuringTwoRescuerCPR property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationRateMaxDuringTwoRescuerCPR
		/// Mapped Type     : Company_Standard_Types.VentilationRateMaxDuringTwoRescuerCPR
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("VentilationRateMaxDuringTwoRescuerCPR", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationRateMaxDuringTwoRescuerCPR))]
		public VentilationRateMaxDuringTwoRescuerCPR VentilationRateMaxDuringTwoRescuerCPR
		{
			get
			{
				return this.m_VentilationRateMaxDuringTwoRescuerCPR;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_VentilationRateMaxDuringTwoRescuerCPR = null;
				}
				else
				{
				 	this.SetElementName(value, "VentilationRateMaxDuringTwoRescuerCPR");
					this.m_VentilationRateMaxDuringTwoRescuerCPR = value;
				}
			}
		} // End of VentilationRateMaxDuringTwoRescuerCPR
		#endregion
		#region ElementName: VentilationRateTargetDuringTwoRescuerCPR
		/// <summary>
		/// Gets and sets the VentilationRateTargetDuringTwoRescuerCPR property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationRateTargetDuringTwoRescuerCPR
		/// Mapped Type     : Company_Standard_Types.VentilationRateTargetDuringTwoRescuerCPR
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("VentilationRateTargetDuringTwoRescuerCPR", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationRateTargetDuringTwoRescuerCPR))]
		public VentilationRateTargetDuringTwoRescuerCPR VentilationRateTargetDuringTwoRescuerCPR
		{
			get
			{
				return this.m_VentilationRateTargetDuringTwoRescuerCPR;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_VentilationRateTargetDuringTwoRescuerCPR = null;
				}
				else
				{
				 	this.SetElementName(value, "VentilationRateTargetDuringTwoRescuerCPR");
					this.m_VentilationRateTargetDuringTwoRescuerCPR = value;
				}
			}
		} // End of VentilationRateTargetDuringTwoRescuerCPR
		#endregion
		#region ElementName: VentilationRateMinForVentilationsOnly
		/// <summary>
		/// Gets and sets the VentilationRateMinForVentilationsOnly property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationRateMinForVentilationsOnly
		/// Mapped Type     : Company_Standard_Types.VentilationRateMinForVentilationsOnly
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("VentilationRateMinForVentilationsOnly", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationRateMinForVentilationsOnly))]
		public VentilationRateMinForVentilationsOnly VentilationRateMinForVentilationsOnly
		{
			get
			{
				return this.m_VentilationRateMinForVentilationsOnly;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_VentilationRateMinForVentilationsOnly = null;
				}
				else
				{
				 	this.SetElementName(value, "VentilationRateMinForVentilationsOnly");
					this.m_VentilationRateMinForVentilationsOnly = value;
				}
			}
		} // End of VentilationRateMinForVentilationsOnly
		#endregion
		#region ElementName: VentilationRateMaxForVentilationsOnly
		/// <summary>
		/// Gets and sets the VentilationRateMaxForVentilationsOnly property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationRateMaxForVentilationsOnly
		/// Mapped Type     : Company_Standard_Types.VentilationRateMaxForVentilationsOnly
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("VentilationRateMaxForVentilationsOnly", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationRateMaxForVentilationsOnly))]
		public VentilationRateMaxForVentilationsOnly VentilationRateMaxForVentilationsOnly
		{
			get
			{
				return this.m_VentilationRateMaxForVentilationsOnly;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_VentilationRateMaxForVentilationsOnly = null;
				}
				else
				{
				 	this.SetElementName(value, "VentilationRateMaxForVentilationsOnly");
					this.m_VentilationRateMaxForVentilationsOnly = value;
				}
			}
		} // End of VentilationRateMaxForVentilationsOnly
		#endregion
		#region ElementName: VentilationRateTargetForVentilationsOnly
		/// <summary>
		/// Gets and sets the VentilationRateTargetForVentilationsOnly property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationRateTargetForVentilationsOnly
		/// Mapped Type     : Company_Standard_Types.VentilationRateTargetForVentilationsOnly
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("VentilationRateTargetForVentilationsOnly", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationRateTargetForVentilationsOnly))]
		public VentilationRateTargetForVentilationsOnly VentilationRateTargetForVentilationsOnly
		{
			get
			{
				return this.m_VentilationRateTargetForVentilationsOnly;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_VentilationRateTargetForVentilationsOnly = null;
				}
				else
				{
				 	this.SetElementName(value, "VentilationRateTargetForVentilationsOnly");
					this.m_VentilationRateTargetForVentilationsOnly = value;
				}
			}
		} // End of VentilationRateTargetForVentilationsOnly
		#endregion
		#region ElementName: VentilationInflationTimeMin
		/// <summary>
		/// Gets and sets the VentilationInflationTimeMin property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationInflationTimeMin
		/// Mapped Type     : Company_Standard_Types.VentilationInflationTimeMin
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("VentilationInflationTimeMin", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationInflationTimeMin), false)]
		public VentilationInflationTimeMin VentilationInflationTimeMin
		{
			get
			{
				return this.m_VentilationInflationTimeMin;
			}
			set
			{
				// Mandatory again: unlike the rate elements just above, this value goes to
				// Throw_IfPropertyIsNull before it is stored.
				this.Throw_IfPropertyIsNull(value, "VentilationInflationTimeMin");
				if (value != null)
				{
					this.SetElementName(value, "VentilationInflationTimeMin");
				}
				this.m_VentilationInflationTimeMin = value;
			}
		} // End of VentilationInflationTimeMin
		#endregion
		#region ElementName: VentilationInflationTimeMax
		/// <summary>
		/// Gets and sets the VentilationInflationTimeMax property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationInflationTimeMax
		/// Mapped Type     : Company_Standard_Types.VentilationInflationTimeMax
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("VentilationInflationTimeMax", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationInflationTimeMax), false)]
		public VentilationInflationTimeMax VentilationInflationTimeMax
		{
			get
			{
				return this.m_VentilationInflationTimeMax;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "VentilationInflationTimeMax");
				if (value != null)
				{
					this.SetElementName(value, "VentilationInflationTimeMax");
				}
				this.m_VentilationInflationTimeMax = value;
			}
		} // End of VentilationInflationTimeMax
		#endregion
		#region ElementName: VentilationInactivityTimeout
		/// <summary>
		/// Gets and sets the VentilationInactivityTimeout property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationInactivityTimeout
		/// Mapped Type     : Company_Standard_Types.VentilationInactivityTimeout
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("VentilationInactivityTimeout", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationInactivityTimeout), false)]
		public VentilationInactivityTimeout VentilationInactivityTimeout
		{
			get
			{
				return this.m_VentilationInactivityTimeout;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "VentilationInactivityTimeout");
				if (value != null)
				{
					this.SetElementName(value, "VentilationInactivityTimeout");
				}
				this.m_VentilationInactivityTimeout = value;
			}
		} // End of VentilationInactivityTimeout
		#endregion
		#region ElementName: CompressionsBetweenVentilations
		/// <summary>
		/// Gets and sets the CompressionsBetweenVentilations property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionsBetweenVentilations
		/// Mapped Type     : Company_Standard_Types.CompressionsBetweenVentilations
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionsBetweenVentilations", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionsBetweenVentilations), false)]
		public CompressionsBetweenVentilations CompressionsBetweenVentilations
		{
			get
			{
				return this.m_CompressionsBetweenVentilations;
			}
			set
			{
				// Mandatory element: the value goes to Throw_IfPropertyIsNull before it is stored.
				this.Throw_IfPropertyIsNull(value, "CompressionsBetweenVentilations");
				if (value != null)
				{
					this.SetElementName(value, "CompressionsBetweenVentilations");
				}
				this.m_CompressionsBetweenVentilations = value;
			}
		} // End of CompressionsBetweenVentilations
		#endregion
		#region ElementName: CompressionsBetweenVentilationsTwoRescuer
		/// <summary>
		/// Gets and sets the CompressionsBetweenVentilationsTwoRescuer property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionsBetweenVentilationsTwoRescuer
		/// Mapped Type     : Company_Standard_Types.CompressionsBetweenVentilationsTwoRescuer
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("CompressionsBetweenVentilationsTwoRescuer", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionsBetweenVentilationsTwoRescuer), false)]
		public CompressionsBetweenVentilationsTwoRescuer CompressionsBetweenVentilationsTwoRescuer
		{
			get
			{
				return this.m_CompressionsBetweenVentilationsTwoRescuer;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "CompressionsBetweenVentilationsTwoRescuer");
				if (value != null)
				{
					this.SetElementName(value, "CompressionsBetweenVentilationsTwoRescuer");
				}
				this.m_CompressionsBetweenVentilationsTwoRescuer = value;
			}
		} // End of CompressionsBetweenVentilationsTwoRescuer
		#endregion
		#region ElementName: VentilationsBetweenCompressions
		/// <summary>
		/// Gets and sets the VentilationsBetweenCompressions property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : VentilationsBetweenCompressions
		/// Mapped Type     : Company_Standard_Types.VentilationsBetweenCompressions
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsMndAttribute("VentilationsBetweenCompressions", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(VentilationsBetweenCompressions), false)]
		public VentilationsBetweenCompressions VentilationsBetweenCompressions
		{
			get
			{
				return this.m_VentilationsBetweenCompressions;
			}
			set
			{
				this.Throw_IfPropertyIsNull(value, "VentilationsBetweenCompressions");
				if (value != null)
				{
					this.SetElementName(value, "VentilationsBetweenCompressions");
				}
				this.m_VentilationsBetweenCompressions = value;
			}
		} // End of VentilationsBetweenCompressions
		#endregion
		#region ElementName: UsingHandPosForScore
		/// <summary>
		/// Gets and sets the UsingHandPosForScore property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : UsingHandPosForScore
		/// Mapped Type     : Company_Standard_Types.UsingHandPosForScore
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("UsingHandPosForScore", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(UsingHandPosForScore))]
		public UsingHandPosForScore UsingHandPosForScore
		{
			get
			{
				return this.m_UsingHandPosForScore;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_UsingHandPosForScore = null;
				}
				else
				{
				 	this.SetElementName(value, "UsingHandPosForScore");
					this.m_UsingHandPosForScore = value;
				}
			}
		} // End of UsingHandPosForScore
		#endregion
		#region ElementName: AedTimeFirstCompression
		/// <summary>
		/// Gets and sets the AedTimeFirstCompression property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : AedTimeFirstCompression
		/// Mapped Type     : Company_Standard_Types.AedTimeFirstCompression
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("AedTimeFirstCompression", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(AedTimeFirstCompression))]
		public AedTimeFirstCompression AedTimeFirstCompression
		{
			get
			{
				return this.m_AedTimeFirstCompression;
			}
			set
			{
				// Optional element: setting null clears it. The three Aed timing elements are set
				// separately from each other.
				if (value == null)
				{
					this.m_AedTimeFirstCompression = null;
				}
				else
				{
				 	this.SetElementName(value, "AedTimeFirstCompression");
					this.m_AedTimeFirstCompression = value;
				}
			}
		} // End of AedTimeFirstCompression
		#endregion
		#region ElementName: AedTimePads
		/// <summary>
		/// Gets and sets the AedTimePads property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : AedTimePads
		/// Mapped Type     : Company_Standard_Types.AedTimePads
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("AedTimePads", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(AedTimePads))]
		public AedTimePads AedTimePads
		{
			get
			{
				return this.m_AedTimePads;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_AedTimePads = null;
				}
				else
				{
				 	this.SetElementName(value, "AedTimePads");
					this.m_AedTimePads = value;
				}
			}
		} // End of AedTimePads
		#endregion
		#region ElementName: AedTimeShock
		/// <summary>
		/// Gets and sets the AedTimeShock property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : AedTimeShock
		/// Mapped Type     : Company_Standard_Types.AedTimeShock
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("AedTimeShock", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(AedTimeShock))]
		public AedTimeShock AedTimeShock
		{
			get
			{
				return this.m_AedTimeShock;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_AedTimeShock = null;
				}
				else
				{
				 	this.SetElementName(value, "AedTimeShock");
					this.m_AedTimeShock = value;
				}
			}
		} // End of AedTimeShock
		#endregion
		#region ElementName: AedEvaluationType
		/// <summary>
		/// Gets and sets the AedEvaluationType property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : AedEvaluationType
		/// Mapped Type     : Company_Standard_Types.AedEvaluationType
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("AedEvaluationType", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(AedEvaluationType))]
		public AedEvaluationType AedEvaluationType
		{
			get
			{
				return this.m_AedEvaluationType;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_AedEvaluationType = null;
				}
				else
				{
				 	this.SetElementName(value, "AedEvaluationType");
					this.m_AedEvaluationType = value;
				}
			}
		} // End of AedEvaluationType
		#endregion
		#region ElementName: EvaluationType
		/// <summary>
		/// Gets and sets the EvaluationType property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : EvaluationType
		/// Mapped Type     : Company_Standard_Types.EvaluationType
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("EvaluationType", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(EvaluationType))]
		public EvaluationType EvaluationType
		{
			get
			{
				return this.m_EvaluationType;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_EvaluationType = null;
				}
				else
				{
				 	this.SetElementName(value, "EvaluationType");
					this.m_EvaluationType = value;
				}
			}
		} // End of EvaluationType
		#endregion
		#region ElementName: NumPreVentilations
		/// <summary>
		/// Gets and sets the NumPreVentilations property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : NumPreVentilations
		/// Mapped Type     : Company_Standard_Types.NumPreVentilations
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("NumPreVentilations", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(NumPreVentilations))]
		public NumPreVentilations NumPreVentilations
		{
			get
			{
				return this.m_NumPreVentilations;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_NumPreVentilations = null;
				}
				else
				{
				 	this.SetElementName(value, "NumPreVentilations");
					this.m_NumPreVentilations = value;
				}
			}
		} // End of NumPreVentilations
		#endregion
		#region ElementName: CompressionTooDeepIsValid
		/// <summary>
		/// Gets and sets the CompressionTooDeepIsValid property.
		/// Remarks:
		/// None.
		/// </summary>
		/// <note>
		/// Class Name      : CompressionTooDeepIsValid
		/// Mapped Type     : Company_Standard_Types.CompressionTooDeepIsValid
		/// Element Qualified Name   : 
		/// Element Form Default     : unqualified
		/// </note>
		[LiquidTechnologies.Runtime.Net40.ElementInfoAllClsOptAttribute("CompressionTooDeepIsValid", "", LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType.Element, typeof(CompressionTooDeepIsValid))]
		public CompressionTooDeepIsValid CompressionTooDeepIsValid
		{
			get
			{
				return this.m_CompressionTooDeepIsValid;
			}
			set
			{
				// Optional element: setting null clears it, and no other member is changed.
				if (value == null)
				{
					this.m_CompressionTooDeepIsValid = null;
				}
				else
				{
				 	this.SetElementName(value, "CompressionTooDeepIsValid");
					this.m_CompressionTooDeepIsValid = value;
				}
			}
		} // End of CompressionTooDeepIsValid
		#endregion
		#endregion
		#region XmlCommonBase Implementation
		public override string Namespace
		{
			get
			{
				// Returns the same empty namespace as TargetNamespace, so these elements are
				// written and read unqualified.
				return "";
			}
		}
		/// <summary>
		/// The base routines work on this object directly, because the class is its own
		/// XmlObjectBase.
		/// </summary>
		public override LiquidTechnologies.Runtime.Net40.XmlObjectBase GetBase() { return this; }
		#endregion
	} // GuideLineSettings

	
} // Namespace
