/*
 * Declares the scenario enumerations and, for each one, three static helpers. A ToString switch
 * gives the text written for a value, a FromString switch collapses whitespace and maps that text
 * back, and a Names method runs every distinct value through ToString. The three are kept in step
 * by hand: a member without a case makes ToString and Names throw LtInvalidValueException, and its
 * text cannot be parsed. AllResponsesEnum and DoseAdjustEnum also declare alias members that share
 * values with earlier members, which is why the switches name only the first member of each value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiquidTechnologies.Runtime.Net40;

namespace Zalrevel.ScenarioFileLib
{
	/// <summary>
	/// The scenario schema's enumerations and their text conversions. Every nested enum has a
	/// static <Name>Names() (ManikinCapabilitiesModel finds them by reflection). Response ids are
	/// written in full ("Zalrevel.Response.X"); each response also has a member named after its id
	/// without the dots, which is how ManikinCapabilitiesModel indexes the capability data.
	/// </summary>
	public class Enumerations
	{
		/// <summary>
		/// The first 84 members take implicit values 0 to 83 in declaration order. Every later
		/// member is an alias assigned from one of them, so the enum has 160 names but only 84
		/// values.
		/// </summary>
		public enum AllResponsesEnum
		{
			/// <summary>
			/// Inserting a member anywhere in this first block shifts the value of every member
			/// after it. The aliases below follow automatically because they are defined by name,
			/// but any value kept elsewhere as an integer would then point at a different response.
			/// </summary>
			ZalrevelResponseVfib_DependentOn_Ventricular_Fibrillation,
			ZalrevelResponsePeripheralArtery_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseLungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponsePerformingCPR_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseDPAMS_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseLowPower_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseShoulderStruck_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseForceFeedback_Stroke_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseStatic_ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseINTUBATION_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseStatic_ForceFeedback_LungSounds_DependentOn_Pulmonary_Ventilation,
			ZalrevelResponseStomachDistention_DependentOn_STOMACH_DISTENTION,
			ZalrevelResponseStomachDistention_DependentOn_StomachDistention,
			ZalrevelResponseBleedingArm_Dependent_on_ARTERIAL_BLEEDING,
			ZalrevelResponseBleedingArm_Dependent_on_BleedingState,
			ZalrevelResponseBleedingLeg_Dependent_on_ARTERIAL_BLEEDING,
			ZalrevelResponseBleedingLeg_Dependent_on_BleedingState,
			ZalrevelResponsePNEUMOTHORAX_RIGHT,
			ZalrevelResponsePneumoThorax_DependentOn_PneumoThorax_RIGHT,
			ZalrevelResponsePNEUMOTHORAX_LEFT,
			ZalrevelResponsePneumoThorax_DependentOn_PneumoThorax_LEFT,
			ZalrevelResponseLungSounds_LowVolume_DependentOn_Pneumothorax,
			ZalrevelResponseLungSounds_HighVolume_DependentOn_Pneumothorax,
			ZalrevelResponseLungSounds,
			ZalrevelResponseBLOOD_PRESSURE_CUFF_CALIBRATION,
			ZalrevelResponseSFLATLINE,
			ZalrevelResponsePULSE_QUALITY_VS,
			ZalrevelResponsePULSE_QUALITY,
			ZalrevelResponseCentralPulse,
			ZalrevelResponseStandardPulse,
			ZalrevelResponseLeftRadialPulse,
			ZalrevelResponseLeftRadialPulse4,
			ZalrevelResponseLeftPedalPulse,
			ZalrevelResponseRightPedalPulse,
			ZalrevelResponseRightRadialPulse,
			ZalrevelResponseRightRadialPulse4,
			ZalrevelResponsePAPSys,
			ZalrevelResponsePAPDia,
			ZalrevelResponseCO2flatline,
			ZalrevelResponsePAPflatline,
			ZalrevelResponseCVPflatline,
			ZalrevelResponseCO2WaveExp,
			ZalrevelResponseCO2WaveIns,
			ZalrevelResponseBloodPressureSystolic_mmHg,
			ZalrevelResponseBloodPressureDiastolic_mmHg,
			ZalrevelResponseBloodPressureKorotkoffVolume,
			ZalrevelResponseBloodPressureAuscultationGap,
			ZalrevelResponseSpO2Value_Percent,
			ZalrevelResponseetCO2Value_mmHg,
			ZalrevelResponseTempTBlood_Celcius,
			ZalrevelResponseTempTPeri_Celcius,
			ZalrevelResponseCardiacOutputValue_LiterPerMinute,
			ZalrevelResponseCVPValue_mmHg,
			ZalrevelResponseO2inO2_Percent,
			ZalrevelResponseO2etO2_Percent,
			ZalrevelResponseN2OinN2O_Percent,
			ZalrevelResponseN2OetN2O_Percent,
			ZalrevelResponseAGTinAGT_Percent,
			ZalrevelResponseAGTetAGT_Percent,
			ZalrevelResponseTOFCount,
			ZalrevelResponseTOFPercent,
			ZalrevelResponsePAPWedge_mmHg,
			ZalrevelResponseICP_mmHg,
			ZalrevelResponsepH,
			ZalrevelResponsePTC,
			ZalrevelResponseSpO2CyanosisThreshold_Percent,
			ZalrevelResponseAuscultationLungLeftWhole,
			ZalrevelResponseAuscultationLungRightWhole,
			ZalrevelResponseAuscultationHeartWhole,
			ZalrevelResponseAuscultationBowelWhole,
			ZalrevelResponseAuscultationLungLeftWholeVolume_Percent,
			ZalrevelResponseAuscultationLungRightWholeVolume_Percent,
			ZalrevelResponseAuscultationHeartWholeVolume_Percent,
			ZalrevelResponseAuscultationBowelWholeVolume_Percent,
			ZalrevelResponseConvulsionsType,
			/// <summary>
			/// The eight members from here to the end of this block have no short alias below, so
			/// they can be named only by their long form.
			/// </summary>
			ZalrevelResponseEcgHeartRate_bpm,
			ZalrevelResponseEcgVfibAmplitude_Percent,
			ZalrevelResponseEyesPupilSize_mm,
			ZalrevelResponseBleedingUpperPortIsVenous,
			ZalrevelResponseBleedingLowerPortIsVenous,
			ZalrevelResponseFontanelleIsFull,
			ZalrevelResponseAirwayLungResistanceLeft_Percent,
			ZalrevelResponseConvulsions_Enabled,
			/// <summary>
			/// Each alias equals a primary member, so casting, comparing or switching treats the
			/// two names as one value: Vfib_DependentOn_Ventricular_Fibrillation ==
			/// ZalrevelResponseVfib_DependentOn_Ventricular_Fibrillation is true, and both give the
			/// same text.
			/// </summary>
			Vfib_DependentOn_Ventricular_Fibrillation = ZalrevelResponseVfib_DependentOn_Ventricular_Fibrillation,
			PeripheralArtery_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponsePeripheralArtery_LungSounds_DependentOn_Pulmonary_Ventilation,
			LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponseLungSounds_DependentOn_Pulmonary_Ventilation,
			PerformingCPR_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponsePerformingCPR_LungSounds_DependentOn_Pulmonary_Ventilation,
			DPAMS_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponseDPAMS_LungSounds_DependentOn_Pulmonary_Ventilation,
			LowPower_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponseLowPower_LungSounds_DependentOn_Pulmonary_Ventilation,
			ShoulderStruck_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponseShoulderStruck_LungSounds_DependentOn_Pulmonary_Ventilation,
			ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponseForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation,
			ForceFeedback_Stroke_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponseForceFeedback_Stroke_LungSounds_DependentOn_Pulmonary_Ventilation,
			Static_ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponseStatic_ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation,
			INTUBATION_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponseINTUBATION_LungSounds_DependentOn_Pulmonary_Ventilation,
			Static_ForceFeedback_LungSounds_DependentOn_Pulmonary_Ventilation = ZalrevelResponseStatic_ForceFeedback_LungSounds_DependentOn_Pulmonary_Ventilation,
			StomachDistention_DependentOn_STOMACH_DISTENTION = ZalrevelResponseStomachDistention_DependentOn_STOMACH_DISTENTION,
			StomachDistention_DependentOn_StomachDistention = ZalrevelResponseStomachDistention_DependentOn_StomachDistention,
			BleedingArm_Dependent_on_ARTERIAL_BLEEDING = ZalrevelResponseBleedingArm_Dependent_on_ARTERIAL_BLEEDING,
			BleedingArm_Dependent_on_BleedingState = ZalrevelResponseBleedingArm_Dependent_on_BleedingState,
			BleedingLeg_Dependent_on_ARTERIAL_BLEEDING = ZalrevelResponseBleedingLeg_Dependent_on_ARTERIAL_BLEEDING,
			BleedingLeg_Dependent_on_BleedingState = ZalrevelResponseBleedingLeg_Dependent_on_BleedingState,
			PNEUMOTHORAX_RIGHT = ZalrevelResponsePNEUMOTHORAX_RIGHT,
			PneumoThorax_DependentOn_PneumoThorax_RIGHT = ZalrevelResponsePneumoThorax_DependentOn_PneumoThorax_RIGHT,
			PNEUMOTHORAX_LEFT = ZalrevelResponsePNEUMOTHORAX_LEFT,
			PneumoThorax_DependentOn_PneumoThorax_LEFT = ZalrevelResponsePneumoThorax_DependentOn_PneumoThorax_LEFT,
			LungSounds_LowVolume_DependentOn_Pneumothorax = ZalrevelResponseLungSounds_LowVolume_DependentOn_Pneumothorax,
			LungSounds_HighVolume_DependentOn_Pneumothorax = ZalrevelResponseLungSounds_HighVolume_DependentOn_Pneumothorax,
			LungSounds = ZalrevelResponseLungSounds,
			BLOOD_PRESSURE_CUFF_CALIBRATION = ZalrevelResponseBLOOD_PRESSURE_CUFF_CALIBRATION,
			SFLATLINE = ZalrevelResponseSFLATLINE,
			PULSE_QUALITY_VS = ZalrevelResponsePULSE_QUALITY_VS,
			PULSE_QUALITY = ZalrevelResponsePULSE_QUALITY,
			CentralPulse = ZalrevelResponseCentralPulse,
			StandardPulse = ZalrevelResponseStandardPulse,
			LeftRadialPulse = ZalrevelResponseLeftRadialPulse,
			LeftRadialPulse4 = ZalrevelResponseLeftRadialPulse4,
			LeftPedalPulse = ZalrevelResponseLeftPedalPulse,
			RightPedalPulse = ZalrevelResponseRightPedalPulse,
			RightRadialPulse = ZalrevelResponseRightRadialPulse,
			RightRadialPulse4 = ZalrevelResponseRightRadialPulse4,
			PAPSys = ZalrevelResponsePAPSys,
			PAPDia = ZalrevelResponsePAPDia,
			CO2flatline = ZalrevelResponseCO2flatline,
			PAPflatline = ZalrevelResponsePAPflatline,
			CVPflatline = ZalrevelResponseCVPflatline,
			CO2WaveExp = ZalrevelResponseCO2WaveExp,
			CO2WaveIns = ZalrevelResponseCO2WaveIns,
			/// <summary>
			/// From here several aliases do not match the text of their response: FSYSTP, FDIATP,
			/// FKRTLO and FAUSGA stand for the four blood-pressure members, and TOF and TOF4R for
			/// the two TOF members. Only the primary names follow the id with its dots removed.
			/// </summary>
			FSYSTP = ZalrevelResponseBloodPressureSystolic_mmHg,
			FDIATP = ZalrevelResponseBloodPressureDiastolic_mmHg,
			FKRTLO = ZalrevelResponseBloodPressureKorotkoffVolume,
			FAUSGA = ZalrevelResponseBloodPressureAuscultationGap,
			SpO2 = ZalrevelResponseSpO2Value_Percent,
			EtCO2 = ZalrevelResponseetCO2Value_mmHg,
			Temperature = ZalrevelResponseTempTBlood_Celcius,
			PTemperature = ZalrevelResponseTempTPeri_Celcius,
			CardiaOutput = ZalrevelResponseCardiacOutputValue_LiterPerMinute,
			CVP = ZalrevelResponseCVPValue_mmHg,
			FiO2 = ZalrevelResponseO2inO2_Percent,
			EtO2 = ZalrevelResponseO2etO2_Percent,
			FiN2O = ZalrevelResponseN2OinN2O_Percent,
			EtN2O = ZalrevelResponseN2OetN2O_Percent,
			FiAGT = ZalrevelResponseAGTinAGT_Percent,
			EtAGT = ZalrevelResponseAGTetAGT_Percent,
			TOF = ZalrevelResponseTOFCount,
			TOF4R = ZalrevelResponseTOFPercent,
			PAWP = ZalrevelResponsePAPWedge_mmHg,
			ICP = ZalrevelResponseICP_mmHg,
			pH = ZalrevelResponsepH,
			PTC = ZalrevelResponsePTC,
			SimBaby_CyanosisLimitSet = ZalrevelResponseSpO2CyanosisThreshold_Percent,
			AuscultationAction_LeftChestResult = ZalrevelResponseAuscultationLungLeftWhole,
			AuscultationAction_RightChestResult = ZalrevelResponseAuscultationLungRightWhole,
			AuscultationAction_HeartResult = ZalrevelResponseAuscultationHeartWhole,
			AuscultationAction_BowelResult = ZalrevelResponseAuscultationBowelWhole,
			AuscultationAction_LeftChestVolume = ZalrevelResponseAuscultationLungLeftWholeVolume_Percent,
			AuscultationAction_RightChestVolume = ZalrevelResponseAuscultationLungRightWholeVolume_Percent,
			AuscultationAction_HeartVolume = ZalrevelResponseAuscultationHeartWholeVolume_Percent,
			AuscultationAction_BowelVolume = ZalrevelResponseAuscultationBowelWholeVolume_Percent,
			/// <summary>
			/// Convulsions aliases the member whose id ends in Convulsions.Type. It is a different
			/// value from ZalrevelResponseConvulsions_Enabled, which has no alias.
			/// </summary>
			Convulsions = ZalrevelResponseConvulsionsType,
		}
		/// <summary>
		/// Every remaining enum starts at 0 with no explicit values, and apart from
		/// DoseAdjustEnum's aliases each member is written under its own name. A field of any of
		/// these types that is never assigned holds the first member; for this enum that is
		/// NORMAL_BREATH_SOUNDS. NORMAL_BREATH_SOUNDS, NORMAL_LUNG_SOUNDS and Normal are three
		/// separate values, 0, 1 and 2.
		/// </summary>
		public enum LungSoundEnum {NORMAL_BREATH_SOUNDS, NORMAL_LUNG_SOUNDS, Normal, Crackles, GurglingRhonchi, Pneumonia, Stridor, Wheezes, PleuralRub, Rhonchi, FineCrackles, Undefined, Absent}
		/// <summary>
		/// Eighteen members, values 0 to 17, with Undefined and Absent at the end as ordinary
		/// values rather than defaults.
		/// </summary>
		public enum HeartSoundEnum {Normal, SystolicMurmur, DiastolicMurmur, FrictionRub, MitralValveProlapse, AorticStenosis, AustinFlintMurmur, OS70, HolosystolicMurmur, EarlySystolicMurmur, Gallop, ContinuousMurmur, MidsystolicClick, PericardialFrictionRub, Pregnancy, PresystolicMurmur, Undefined, Absent}
		/// <summary>
		/// Sixteen members. Unlike LungSoundEnum and HeartSoundEnum, this enum has no Absent
		/// member.
		/// </summary>
		public enum BowelSoundEnum {Normal, Hypoactive, Hyperactive, Borborygmus, NormalAge20, NormalAge60, CrohnsDisease, Diarrhea, HyperactiveAge16, HypoactiveCodeine, HypoactivePostop, HypoactivePreop, IrritableBowelSyndrome, UlcerativeColitis, HypoactiveMom, Undefined}
		/// <summary>
		/// UNSET is an ordinary member with value 3, not the default; an unassigned PulseEnum field
		/// holds STRONG.
		/// </summary>
		public enum PulseEnum {STRONG, WEAK, NONE, UNSET, NPL, WPL, NOR}
		public enum ConvulsionTypeEnum {None, TonicClonic, Tonic}
		public enum AgeUnitEnum {Years, Months, Weeks, Days, Hours, Minutes}
		public enum WeightUnitEnum {Kilograms, Pounds}
		public enum HeightUnitEnum {Centimeters, Inches}
		/// <summary>
		/// An unassigned SexEnum field holds Female, value 0.
		/// </summary>
		public enum SexEnum {Female, Male}
		/// <summary>
		/// TimeoutEnum, TimeoutOperatorEnum, VariableTypeEnum and SetTypeEnum each have one member
		/// with value 0, so their default is also their only named value.
		/// </summary>
		public enum TimeoutEnum {Accumulated}
		public enum TimeoutOperatorEnum {GreaterThan}
		public enum VariableTypeEnum {Timer}
		public enum StomachDistentionEnum {NONE, INFLATING}
		public enum BleedingTypeEnum {NO_BLEEDING, BLEEDING}
		/// <summary>
		/// NORMAL is value 0 and therefore the default.
		/// </summary>
		public enum PneumothoraxEnum {NORMAL, RIGHT, LEFT}
		public enum SetTypeEnum {SET}
		/// <summary>
		/// The four DoseAdjustEnum_ members alias the first four, so there are 8 names but only
		/// values 0 to 3: DoseAdjustEnum_DoseFirst is DividendValue, DoseAdjustEnum_WeightFirst is
		/// DivisorValue, DoseAdjustEnum_Dose is DividendUnit and DoseAdjustEnum_DoseRate is
		/// DivisorUnit.
		/// </summary>
		public enum DoseAdjustEnum {DividendValue, DivisorValue, DividendUnit, DivisorUnit, DoseAdjustEnum_DoseFirst = DividendValue, DoseAdjustEnum_WeightFirst = DivisorValue, DoseAdjustEnum_Dose = DividendUnit, DoseAdjustEnum_DoseRate = DivisorUnit}

		/// <summary>
		/// Shared by every Names method below to get the list of values to convert.
		/// </summary>
		public static class EnumHelper
		{
			/// <summary>
			/// The enum's values in declaration order, each once: a member that names the value of an
			/// earlier member adds nothing.
			/// </summary>
			public static object[] GetValues(Type enumType)
			{
				// A type that is not an enum raises ArgumentException naming it; a null type fails
				// earlier, with NullReferenceException, when IsEnum is read.
				if (enumType.IsEnum == false)
					throw new ArgumentException("Type '" + enumType.Name + "' is not an enum.");

				// IsLiteral keeps the named constants and drops the instance field that holds an
				// enum's underlying value. GetValue ignores its argument for a static field, and
				// Distinct compares the boxed values. Trace: DoseAdjustEnum has 8 literal fields
				// but values 0, 1, 2, 3, so four objects come back; AllResponsesEnum gives 84 from
				// 160.
				return enumType.GetFields().Where(fi => fi.IsLiteral).Select(fi => fi.GetValue(enumType)).Distinct().ToArray();
			}
		}

		/// <summary>
		/// Returns the dotted id for a value. An alias argument gives the same text as its primary
		/// member: FSYSTP and ZalrevelResponseBloodPressureSystolic_mmHg both return the id ending
		/// in BloodPressure.Systolic_mmHg.
		/// </summary>
		public static string AllResponsesEnumToString(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum enumValue)
		{
			// Cases name only primary members because C# rejects two case labels with the same
			// constant value; an alias cannot have a case of its own and needs none.
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseVfib_DependentOn_Ventricular_Fibrillation:
					return "Zalrevel.Response.Vfib_DependentOn_Ventricular_Fibrillation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePeripheralArtery_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.PeripheralArtery_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePerformingCPR_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.PerformingCPR_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseDPAMS_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.DPAMS_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLowPower_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.LowPower_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseShoulderStruck_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.ShoulderStruck_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseForceFeedback_Stroke_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.ForceFeedback_Stroke_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStatic_ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.Static_ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseINTUBATION_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.INTUBATION_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStatic_ForceFeedback_LungSounds_DependentOn_Pulmonary_Ventilation:
					return "Zalrevel.Response.Static_ForceFeedback_LungSounds_DependentOn_Pulmonary_Ventilation";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStomachDistention_DependentOn_STOMACH_DISTENTION:
					return "Zalrevel.Response.StomachDistention_DependentOn_STOMACH_DISTENTION";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStomachDistention_DependentOn_StomachDistention:
					return "Zalrevel.Response.StomachDistention_DependentOn_StomachDistention";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingArm_Dependent_on_ARTERIAL_BLEEDING:
					return "Zalrevel.Response.BleedingArm_Dependent_on_ARTERIAL_BLEEDING";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingArm_Dependent_on_BleedingState:
					return "Zalrevel.Response.BleedingArm_Dependent_on_BleedingState";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingLeg_Dependent_on_ARTERIAL_BLEEDING:
					return "Zalrevel.Response.BleedingLeg_Dependent_on_ARTERIAL_BLEEDING";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingLeg_Dependent_on_BleedingState:
					return "Zalrevel.Response.BleedingLeg_Dependent_on_BleedingState";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePNEUMOTHORAX_RIGHT:
					return "Zalrevel.Response.PNEUMOTHORAX_RIGHT";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePneumoThorax_DependentOn_PneumoThorax_RIGHT:
					return "Zalrevel.Response.PneumoThorax_DependentOn_PneumoThorax_RIGHT";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePNEUMOTHORAX_LEFT:
					return "Zalrevel.Response.PNEUMOTHORAX_LEFT";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePneumoThorax_DependentOn_PneumoThorax_LEFT:
					return "Zalrevel.Response.PneumoThorax_DependentOn_PneumoThorax_LEFT";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLungSounds_LowVolume_DependentOn_Pneumothorax:
					return "Zalrevel.Response.LungSounds_LowVolume_DependentOn_Pneumothorax";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLungSounds_HighVolume_DependentOn_Pneumothorax:
					return "Zalrevel.Response.LungSounds_HighVolume_DependentOn_Pneumothorax";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLungSounds:
					return "Zalrevel.Response.LungSounds";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBLOOD_PRESSURE_CUFF_CALIBRATION:
					return "Zalrevel.Response.BLOOD_PRESSURE_CUFF_CALIBRATION";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseSFLATLINE:
					return "Zalrevel.Response.SFLATLINE";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePULSE_QUALITY_VS:
					return "Zalrevel.Response.PULSE_QUALITY_VS";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePULSE_QUALITY:
					return "Zalrevel.Response.PULSE_QUALITY";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCentralPulse:
					return "Zalrevel.Response.CentralPulse";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStandardPulse:
					return "Zalrevel.Response.StandardPulse";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLeftRadialPulse:
					return "Zalrevel.Response.LeftRadialPulse";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLeftRadialPulse4:
					return "Zalrevel.Response.LeftRadialPulse4";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLeftPedalPulse:
					return "Zalrevel.Response.LeftPedalPulse";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseRightPedalPulse:
					return "Zalrevel.Response.RightPedalPulse";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseRightRadialPulse:
					return "Zalrevel.Response.RightRadialPulse";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseRightRadialPulse4:
					return "Zalrevel.Response.RightRadialPulse4";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePAPSys:
					return "Zalrevel.Response.PAPSys";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePAPDia:
					return "Zalrevel.Response.PAPDia";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCO2flatline:
					return "Zalrevel.Response.CO2flatline";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePAPflatline:
					return "Zalrevel.Response.PAPflatline";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCVPflatline:
					return "Zalrevel.Response.CVPflatline";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCO2WaveExp:
					return "Zalrevel.Response.CO2WaveExp";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCO2WaveIns:
					return "Zalrevel.Response.CO2WaveIns";
				// From here the ids carry extra dots between groups, such as
				// BloodPressure.Systolic_mmHg or Auscultation.LungLeft.Whole, while others such as
				// ICP_mmHg and pH do not. The number of dots varies, so an id cannot be rebuilt
				// from a member name; the mapping lives only in this switch and the matching one
				// in AllResponsesEnumFromString.
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBloodPressureSystolic_mmHg:
					return "Zalrevel.Response.BloodPressure.Systolic_mmHg";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBloodPressureDiastolic_mmHg:
					return "Zalrevel.Response.BloodPressure.Diastolic_mmHg";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBloodPressureKorotkoffVolume:
					return "Zalrevel.Response.BloodPressure.KorotkoffVolume";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBloodPressureAuscultationGap:
					return "Zalrevel.Response.BloodPressure.AuscultationGap";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseSpO2Value_Percent:
					return "Zalrevel.Response.SpO2.Value_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseetCO2Value_mmHg:
					return "Zalrevel.Response.etCO2.Value_mmHg";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseTempTBlood_Celcius:
					return "Zalrevel.Response.Temp.TBlood_Celcius";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseTempTPeri_Celcius:
					return "Zalrevel.Response.Temp.TPeri_Celcius";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCardiacOutputValue_LiterPerMinute:
					return "Zalrevel.Response.CardiacOutput.Value_LiterPerMinute";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCVPValue_mmHg:
					return "Zalrevel.Response.CVP.Value_mmHg";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseO2inO2_Percent:
					return "Zalrevel.Response.O2.inO2_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseO2etO2_Percent:
					return "Zalrevel.Response.O2.etO2_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseN2OinN2O_Percent:
					return "Zalrevel.Response.N2O.inN2O_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseN2OetN2O_Percent:
					return "Zalrevel.Response.N2O.etN2O_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAGTinAGT_Percent:
					return "Zalrevel.Response.AGT.inAGT_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAGTetAGT_Percent:
					return "Zalrevel.Response.AGT.etAGT_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseTOFCount:
					return "Zalrevel.Response.TOF.Count";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseTOFPercent:
					return "Zalrevel.Response.TOF.Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePAPWedge_mmHg:
					return "Zalrevel.Response.PAP.Wedge_mmHg";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseICP_mmHg:
					return "Zalrevel.Response.ICP_mmHg";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsepH:
					return "Zalrevel.Response.pH";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePTC:
					return "Zalrevel.Response.PTC";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseSpO2CyanosisThreshold_Percent:
					return "Zalrevel.Response.SpO2.CyanosisThreshold_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationLungLeftWhole:
					return "Zalrevel.Response.Auscultation.LungLeft.Whole";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationLungRightWhole:
					return "Zalrevel.Response.Auscultation.LungRight.Whole";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationHeartWhole:
					return "Zalrevel.Response.Auscultation.Heart.Whole";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationBowelWhole:
					return "Zalrevel.Response.Auscultation.Bowel.Whole";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationLungLeftWholeVolume_Percent:
					return "Zalrevel.Response.Auscultation.LungLeft.WholeVolume_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationLungRightWholeVolume_Percent:
					return "Zalrevel.Response.Auscultation.LungRight.WholeVolume_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationHeartWholeVolume_Percent:
					return "Zalrevel.Response.Auscultation.Heart.WholeVolume_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationBowelWholeVolume_Percent:
					return "Zalrevel.Response.Auscultation.Bowel.WholeVolume_Percent";
				// Convulsions.Type here and Convulsions_Enabled further down differ by a dot
				// against an underscore and map to different values.
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseConvulsionsType:
					return "Zalrevel.Response.Convulsions.Type";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseEcgHeartRate_bpm:
					return "Zalrevel.Response.Ecg.HeartRate_bpm";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseEcgVfibAmplitude_Percent:
					return "Zalrevel.Response.Ecg.VfibAmplitude_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseEyesPupilSize_mm:
					return "Zalrevel.Response.Eyes.PupilSize_mm";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingUpperPortIsVenous:
					return "Zalrevel.Response.BleedingUpperPortIsVenous";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingLowerPortIsVenous:
					return "Zalrevel.Response.BleedingLowerPortIsVenous";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseFontanelleIsFull:
					return "Zalrevel.Response.Fontanelle.IsFull";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAirwayLungResistanceLeft_Percent:
					return "Zalrevel.Response.Airway.LungResistanceLeft_Percent";
				case Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseConvulsions_Enabled:
					return "Zalrevel.Response.Convulsions_Enabled";
			}

			// Reached only for a value with no named member, such as (AllResponsesEnum)84. For
			// such a value ToString yields the number itself, so the message ends in [84].
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of AllResponsesEnumToString, accepting only the dotted ids. Member names given
		/// as text, such as FSYSTP or ZalrevelResponseLungSounds, match no case and throw. The
		/// value returned is always a primary member, which compares equal to its alias.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum AllResponsesEnumFromString(string enumValue)
		{
			// The text is collapsed by WhitespaceUtils.Collapse before matching, so whitespace is
			// normalised first. After that the match is exact and case-sensitive, as C# string
			// switches are; an id ending in .PH instead of .pH throws.
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "Zalrevel.Response.Vfib_DependentOn_Ventricular_Fibrillation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseVfib_DependentOn_Ventricular_Fibrillation;
				case "Zalrevel.Response.PeripheralArtery_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePeripheralArtery_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.PerformingCPR_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePerformingCPR_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.DPAMS_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseDPAMS_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.LowPower_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLowPower_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.ShoulderStruck_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseShoulderStruck_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.ForceFeedback_Stroke_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseForceFeedback_Stroke_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.Static_ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStatic_ForceFeedback_FPU_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.INTUBATION_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseINTUBATION_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.Static_ForceFeedback_LungSounds_DependentOn_Pulmonary_Ventilation":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStatic_ForceFeedback_LungSounds_DependentOn_Pulmonary_Ventilation;
				case "Zalrevel.Response.StomachDistention_DependentOn_STOMACH_DISTENTION":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStomachDistention_DependentOn_STOMACH_DISTENTION;
				case "Zalrevel.Response.StomachDistention_DependentOn_StomachDistention":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStomachDistention_DependentOn_StomachDistention;
				case "Zalrevel.Response.BleedingArm_Dependent_on_ARTERIAL_BLEEDING":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingArm_Dependent_on_ARTERIAL_BLEEDING;
				case "Zalrevel.Response.BleedingArm_Dependent_on_BleedingState":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingArm_Dependent_on_BleedingState;
				case "Zalrevel.Response.BleedingLeg_Dependent_on_ARTERIAL_BLEEDING":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingLeg_Dependent_on_ARTERIAL_BLEEDING;
				case "Zalrevel.Response.BleedingLeg_Dependent_on_BleedingState":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingLeg_Dependent_on_BleedingState;
				case "Zalrevel.Response.PNEUMOTHORAX_RIGHT":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePNEUMOTHORAX_RIGHT;
				case "Zalrevel.Response.PneumoThorax_DependentOn_PneumoThorax_RIGHT":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePneumoThorax_DependentOn_PneumoThorax_RIGHT;
				case "Zalrevel.Response.PNEUMOTHORAX_LEFT":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePNEUMOTHORAX_LEFT;
				case "Zalrevel.Response.PneumoThorax_DependentOn_PneumoThorax_LEFT":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePneumoThorax_DependentOn_PneumoThorax_LEFT;
				case "Zalrevel.Response.LungSounds_LowVolume_DependentOn_Pneumothorax":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLungSounds_LowVolume_DependentOn_Pneumothorax;
				case "Zalrevel.Response.LungSounds_HighVolume_DependentOn_Pneumothorax":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLungSounds_HighVolume_DependentOn_Pneumothorax;
				case "Zalrevel.Response.LungSounds":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLungSounds;
				case "Zalrevel.Response.BLOOD_PRESSURE_CUFF_CALIBRATION":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBLOOD_PRESSURE_CUFF_CALIBRATION;
				case "Zalrevel.Response.SFLATLINE":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseSFLATLINE;
				case "Zalrevel.Response.PULSE_QUALITY_VS":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePULSE_QUALITY_VS;
				case "Zalrevel.Response.PULSE_QUALITY":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePULSE_QUALITY;
				case "Zalrevel.Response.CentralPulse":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCentralPulse;
				case "Zalrevel.Response.StandardPulse":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseStandardPulse;
				case "Zalrevel.Response.LeftRadialPulse":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLeftRadialPulse;
				case "Zalrevel.Response.LeftRadialPulse4":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLeftRadialPulse4;
				case "Zalrevel.Response.LeftPedalPulse":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseLeftPedalPulse;
				case "Zalrevel.Response.RightPedalPulse":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseRightPedalPulse;
				case "Zalrevel.Response.RightRadialPulse":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseRightRadialPulse;
				case "Zalrevel.Response.RightRadialPulse4":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseRightRadialPulse4;
				case "Zalrevel.Response.PAPSys":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePAPSys;
				case "Zalrevel.Response.PAPDia":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePAPDia;
				case "Zalrevel.Response.CO2flatline":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCO2flatline;
				case "Zalrevel.Response.PAPflatline":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePAPflatline;
				case "Zalrevel.Response.CVPflatline":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCVPflatline;
				case "Zalrevel.Response.CO2WaveExp":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCO2WaveExp;
				case "Zalrevel.Response.CO2WaveIns":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCO2WaveIns;
				case "Zalrevel.Response.BloodPressure.Systolic_mmHg":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBloodPressureSystolic_mmHg;
				case "Zalrevel.Response.BloodPressure.Diastolic_mmHg":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBloodPressureDiastolic_mmHg;
				case "Zalrevel.Response.BloodPressure.KorotkoffVolume":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBloodPressureKorotkoffVolume;
				case "Zalrevel.Response.BloodPressure.AuscultationGap":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBloodPressureAuscultationGap;
				case "Zalrevel.Response.SpO2.Value_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseSpO2Value_Percent;
				case "Zalrevel.Response.etCO2.Value_mmHg":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseetCO2Value_mmHg;
				case "Zalrevel.Response.Temp.TBlood_Celcius":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseTempTBlood_Celcius;
				case "Zalrevel.Response.Temp.TPeri_Celcius":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseTempTPeri_Celcius;
				case "Zalrevel.Response.CardiacOutput.Value_LiterPerMinute":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCardiacOutputValue_LiterPerMinute;
				case "Zalrevel.Response.CVP.Value_mmHg":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseCVPValue_mmHg;
				case "Zalrevel.Response.O2.inO2_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseO2inO2_Percent;
				case "Zalrevel.Response.O2.etO2_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseO2etO2_Percent;
				case "Zalrevel.Response.N2O.inN2O_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseN2OinN2O_Percent;
				case "Zalrevel.Response.N2O.etN2O_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseN2OetN2O_Percent;
				case "Zalrevel.Response.AGT.inAGT_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAGTinAGT_Percent;
				case "Zalrevel.Response.AGT.etAGT_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAGTetAGT_Percent;
				case "Zalrevel.Response.TOF.Count":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseTOFCount;
				case "Zalrevel.Response.TOF.Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseTOFPercent;
				case "Zalrevel.Response.PAP.Wedge_mmHg":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePAPWedge_mmHg;
				case "Zalrevel.Response.ICP_mmHg":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseICP_mmHg;
				case "Zalrevel.Response.pH":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsepH;
				case "Zalrevel.Response.PTC":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponsePTC;
				case "Zalrevel.Response.SpO2.CyanosisThreshold_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseSpO2CyanosisThreshold_Percent;
				case "Zalrevel.Response.Auscultation.LungLeft.Whole":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationLungLeftWhole;
				case "Zalrevel.Response.Auscultation.LungRight.Whole":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationLungRightWhole;
				case "Zalrevel.Response.Auscultation.Heart.Whole":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationHeartWhole;
				case "Zalrevel.Response.Auscultation.Bowel.Whole":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationBowelWhole;
				case "Zalrevel.Response.Auscultation.LungLeft.WholeVolume_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationLungLeftWholeVolume_Percent;
				case "Zalrevel.Response.Auscultation.LungRight.WholeVolume_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationLungRightWholeVolume_Percent;
				case "Zalrevel.Response.Auscultation.Heart.WholeVolume_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationHeartWholeVolume_Percent;
				case "Zalrevel.Response.Auscultation.Bowel.WholeVolume_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAuscultationBowelWholeVolume_Percent;
				case "Zalrevel.Response.Convulsions.Type":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseConvulsionsType;
				case "Zalrevel.Response.Ecg.HeartRate_bpm":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseEcgHeartRate_bpm;
				case "Zalrevel.Response.Ecg.VfibAmplitude_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseEcgVfibAmplitude_Percent;
				case "Zalrevel.Response.Eyes.PupilSize_mm":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseEyesPupilSize_mm;
				case "Zalrevel.Response.BleedingUpperPortIsVenous":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingUpperPortIsVenous;
				case "Zalrevel.Response.BleedingLowerPortIsVenous":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseBleedingLowerPortIsVenous;
				case "Zalrevel.Response.Fontanelle.IsFull":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseFontanelleIsFull;
				case "Zalrevel.Response.Airway.LungResistanceLeft_Percent":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseAirwayLungResistanceLeft_Percent;
				case "Zalrevel.Response.Convulsions_Enabled":
					return Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum.ZalrevelResponseConvulsions_Enabled;
			}

			// The message shows the text as passed in, not the collapsed form that was compared.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Gives the 84 dotted ids in the order of the primary members. Every entry parses back to
		/// its value with AllResponsesEnumFromString.
		/// </summary>
		public static List<string> AllResponsesEnumNames()
		{
			List<string> returnList = new List<string>();

			// GetValues has already removed the aliases. Without that, the 76 alias fields would
			// add 76 duplicate ids to the list, one for each alias.
			foreach (Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.AllResponsesEnum)))
				returnList.Add(AllResponsesEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Each case returns the member name unchanged, so the written text equals the identifier.
		/// A member renamed in the enum needs a new string here, or files already written keep the
		/// old text.
		/// </summary>
		public static string LungSoundEnumToString(Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum enumValue)
		{
			switch (enumValue)
			{
				// These three members are separate values that all read as a normal sound; each
				// has its own text, and none is converted to another.
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.NORMAL_BREATH_SOUNDS:
					return "NORMAL_BREATH_SOUNDS";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.NORMAL_LUNG_SOUNDS:
					return "NORMAL_LUNG_SOUNDS";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Normal:
					return "Normal";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Crackles:
					return "Crackles";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.GurglingRhonchi:
					return "GurglingRhonchi";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Pneumonia:
					return "Pneumonia";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Stridor:
					return "Stridor";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Wheezes:
					return "Wheezes";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.PleuralRub:
					return "PleuralRub";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Rhonchi:
					return "Rhonchi";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.FineCrackles:
					return "FineCrackles";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Undefined:
					return "Undefined";
				case Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Absent:
					return "Absent";
			}

			// Reached only for a cast integer outside 0 to 12, such as (LungSoundEnum)13.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of LungSoundEnumToString. The text "Normal" is also accepted by
		/// HeartSoundEnumFromString and BowelSoundEnumFromString, so the caller's choice of method,
		/// not the text, decides which enum results.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum LungSoundEnumFromString(string enumValue)
		{
			// Whitespace is collapsed first, then the match is exact and case-sensitive, so
			// "NORMAL" or "normal" throws here even though "Normal" is accepted.
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "NORMAL_BREATH_SOUNDS":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.NORMAL_BREATH_SOUNDS;
				case "NORMAL_LUNG_SOUNDS":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.NORMAL_LUNG_SOUNDS;
				case "Normal":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Normal;
				case "Crackles":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Crackles;
				case "GurglingRhonchi":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.GurglingRhonchi;
				case "Pneumonia":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Pneumonia;
				case "Stridor":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Stridor;
				case "Wheezes":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Wheezes;
				case "PleuralRub":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.PleuralRub;
				case "Rhonchi":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Rhonchi;
				case "FineCrackles":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.FineCrackles;
				case "Undefined":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Undefined;
				case "Absent":
					return Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum.Absent;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns 13 strings, one per member in declaration order, each accepted back by
		/// LungSoundEnumFromString.
		/// </summary>
		public static List<string> LungSoundEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.LungSoundEnum)))
				returnList.Add(LungSoundEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Eighteen cases, one per member, each returning the member name as written.
		/// </summary>
		public static string HeartSoundEnumToString(Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Normal:
					return "Normal";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.SystolicMurmur:
					return "SystolicMurmur";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.DiastolicMurmur:
					return "DiastolicMurmur";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.FrictionRub:
					return "FrictionRub";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.MitralValveProlapse:
					return "MitralValveProlapse";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AorticStenosis:
					return "AorticStenosis";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AustinFlintMurmur:
					return "AustinFlintMurmur";
				// The text is the member name exactly as it stands, digits included.
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.OS70:
					return "OS70";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.HolosystolicMurmur:
					return "HolosystolicMurmur";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.EarlySystolicMurmur:
					return "EarlySystolicMurmur";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Gallop:
					return "Gallop";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.ContinuousMurmur:
					return "ContinuousMurmur";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.MidsystolicClick:
					return "MidsystolicClick";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.PericardialFrictionRub:
					return "PericardialFrictionRub";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Pregnancy:
					return "Pregnancy";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.PresystolicMurmur:
					return "PresystolicMurmur";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Undefined:
					return "Undefined";
				case Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Absent:
					return "Absent";
			}

			// Reached only for a cast integer outside 0 to 17.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of HeartSoundEnumToString. Both "Undefined" and "Absent" are accepted and map to
		/// two different values.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum HeartSoundEnumFromString(string enumValue)
		{
			// Collapsed, then matched exactly and case-sensitively against the 18 names.
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "Normal":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Normal;
				case "SystolicMurmur":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.SystolicMurmur;
				case "DiastolicMurmur":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.DiastolicMurmur;
				case "FrictionRub":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.FrictionRub;
				case "MitralValveProlapse":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.MitralValveProlapse;
				case "AorticStenosis":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AorticStenosis;
				case "AustinFlintMurmur":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.AustinFlintMurmur;
				case "OS70":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.OS70;
				case "HolosystolicMurmur":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.HolosystolicMurmur;
				case "EarlySystolicMurmur":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.EarlySystolicMurmur;
				case "Gallop":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Gallop;
				case "ContinuousMurmur":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.ContinuousMurmur;
				case "MidsystolicClick":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.MidsystolicClick;
				case "PericardialFrictionRub":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.PericardialFrictionRub;
				case "Pregnancy":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Pregnancy;
				case "PresystolicMurmur":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.PresystolicMurmur;
				case "Undefined":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Undefined;
				case "Absent":
					return Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum.Absent;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns 18 strings in declaration order; the first, "Normal", is also the text of the
		/// default value.
		/// </summary>
		public static List<string> HeartSoundEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.HeartSoundEnum)))
				returnList.Add(HeartSoundEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Sixteen cases, one per member. There is no Absent here, unlike the lung and heart sound
		/// enums.
		/// </summary>
		public static string BowelSoundEnumToString(Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Normal:
					return "Normal";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hypoactive:
					return "Hypoactive";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hyperactive:
					return "Hyperactive";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Borborygmus:
					return "Borborygmus";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.NormalAge20:
					return "NormalAge20";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.NormalAge60:
					return "NormalAge60";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.CrohnsDisease:
					return "CrohnsDisease";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Diarrhea:
					return "Diarrhea";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HyperactiveAge16:
					return "HyperactiveAge16";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactiveCodeine:
					return "HypoactiveCodeine";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactivePostop:
					return "HypoactivePostop";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactivePreop:
					return "HypoactivePreop";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.IrritableBowelSyndrome:
					return "IrritableBowelSyndrome";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.UlcerativeColitis:
					return "UlcerativeColitis";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactiveMom:
					return "HypoactiveMom";
				case Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Undefined:
					return "Undefined";
			}

			// Reached only for a cast integer outside 0 to 15, such as (BowelSoundEnum)16.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of BowelSoundEnumToString. "Absent", which the lung and heart sound parsers
		/// accept, throws here because BowelSoundEnum has no such member.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum BowelSoundEnumFromString(string enumValue)
		{
			// Collapsed, then matched exactly; names that differ only in case, such as
			// "hypoactive", throw.
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "Normal":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Normal;
				case "Hypoactive":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hypoactive;
				case "Hyperactive":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Hyperactive;
				case "Borborygmus":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Borborygmus;
				case "NormalAge20":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.NormalAge20;
				case "NormalAge60":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.NormalAge60;
				case "CrohnsDisease":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.CrohnsDisease;
				case "Diarrhea":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Diarrhea;
				case "HyperactiveAge16":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HyperactiveAge16;
				case "HypoactiveCodeine":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactiveCodeine;
				case "HypoactivePostop":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactivePostop;
				case "HypoactivePreop":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactivePreop;
				case "IrritableBowelSyndrome":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.IrritableBowelSyndrome;
				case "UlcerativeColitis":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.UlcerativeColitis;
				case "HypoactiveMom":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.HypoactiveMom;
				case "Undefined":
					return Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum.Undefined;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns 16 strings in declaration order, starting with "Normal" and ending with
		/// "Undefined".
		/// </summary>
		public static List<string> BowelSoundEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.BowelSoundEnum)))
				returnList.Add(BowelSoundEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Seven cases, all upper-case texts equal to the member names.
		/// </summary>
		public static string PulseEnumToString(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.STRONG:
					return "STRONG";
				case Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WEAK:
					return "WEAK";
				case Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NONE:
					return "NONE";
				// UNSET is written as its own text like any other member; nothing here treats it
				// as a missing value.
				case Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.UNSET:
					return "UNSET";
				case Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NPL:
					return "NPL";
				case Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WPL:
					return "WPL";
				case Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NOR:
					return "NOR";
			}

			// Reached only for a cast integer outside 0 to 6.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.PulseEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of PulseEnumToString. The text "NONE" is shared with StomachDistentionEnum, so
		/// the method called decides which enum the text becomes.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.PulseEnum PulseEnumFromString(string enumValue)
		{
			// Collapsed, then matched exactly and case-sensitively; "Strong" throws, only "STRONG"
			// is accepted.
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "STRONG":
					return Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.STRONG;
				case "WEAK":
					return Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WEAK;
				case "NONE":
					return Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NONE;
				case "UNSET":
					return Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.UNSET;
				case "NPL":
					return Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NPL;
				case "WPL":
					return Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.WPL;
				case "NOR":
					return Zalrevel.ScenarioFileLib.Enumerations.PulseEnum.NOR;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.PulseEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns 7 strings, from "STRONG" to "NOR" in declaration order.
		/// </summary>
		public static List<string> PulseEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.PulseEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.PulseEnum)))
				returnList.Add(PulseEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Three cases. The texts are mixed-case, so "None" here and "NONE" in PulseEnum and
		/// StomachDistentionEnum are different strings.
		/// </summary>
		public static string ConvulsionTypeEnumToString(Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum.None:
					return "None";
				case Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum.TonicClonic:
					return "TonicClonic";
				case Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum.Tonic:
					return "Tonic";
			}

			// Reached only for a cast integer outside 0 to 2.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of ConvulsionTypeEnumToString. "NONE" in upper case throws here because the
		/// comparison is case-sensitive.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum ConvulsionTypeEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "None":
					return Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum.None;
				case "TonicClonic":
					return Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum.TonicClonic;
				case "Tonic":
					return Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum.Tonic;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns ["None", "TonicClonic", "Tonic"] in that order.
		/// </summary>
		public static List<string> ConvulsionTypeEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.ConvulsionTypeEnum)))
				returnList.Add(ConvulsionTypeEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Six cases, from Years to Minutes; the text equals the member name.
		/// </summary>
		public static string AgeUnitEnumToString(Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Years:
					return "Years";
				case Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Months:
					return "Months";
				case Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Weeks:
					return "Weeks";
				case Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Days:
					return "Days";
				case Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Hours:
					return "Hours";
				case Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Minutes:
					return "Minutes";
			}

			// Reached only for a cast integer outside 0 to 5.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of AgeUnitEnumToString. Only the plural forms exist, so "Year" or "years"
		/// throws.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum AgeUnitEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "Years":
					return Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Years;
				case "Months":
					return Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Months;
				case "Weeks":
					return Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Weeks;
				case "Days":
					return Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Days;
				case "Hours":
					return Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Hours;
				case "Minutes":
					return Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum.Minutes;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns the six unit names in declaration order, Years first, which is also the default
		/// value.
		/// </summary>
		public static List<string> AgeUnitEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.AgeUnitEnum)))
				returnList.Add(AgeUnitEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Two cases, Kilograms and Pounds, written as their member names.
		/// </summary>
		public static string WeightUnitEnumToString(Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum.Kilograms:
					return "Kilograms";
				case Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum.Pounds:
					return "Pounds";
			}

			// Reached only for a cast integer other than 0 or 1.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of WeightUnitEnumToString. Abbreviations such as "kg" match no case and throw.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum WeightUnitEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "Kilograms":
					return Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum.Kilograms;
				case "Pounds":
					return Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum.Pounds;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns ["Kilograms", "Pounds"].
		/// </summary>
		public static List<string> WeightUnitEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.WeightUnitEnum)))
				returnList.Add(WeightUnitEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Two cases, Centimeters and Inches, written as their member names.
		/// </summary>
		public static string HeightUnitEnumToString(Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum.Centimeters:
					return "Centimeters";
				case Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum.Inches:
					return "Inches";
			}

			// Reached only for a cast integer other than 0 or 1.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of HeightUnitEnumToString; text is collapsed, then matched exactly, so "cm"
		/// throws.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum HeightUnitEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "Centimeters":
					return Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum.Centimeters;
				case "Inches":
					return Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum.Inches;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns ["Centimeters", "Inches"].
		/// </summary>
		public static List<string> HeightUnitEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.HeightUnitEnum)))
				returnList.Add(HeightUnitEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Two cases, Female (value 0) and Male (value 1).
		/// </summary>
		public static string SexEnumToString(Zalrevel.ScenarioFileLib.Enumerations.SexEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.SexEnum.Female:
					return "Female";
				case Zalrevel.ScenarioFileLib.Enumerations.SexEnum.Male:
					return "Male";
			}

			// Reached only for a cast integer other than 0 or 1.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.SexEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of SexEnumToString; only "Female" and "Male" in that exact case are accepted.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.SexEnum SexEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "Female":
					return Zalrevel.ScenarioFileLib.Enumerations.SexEnum.Female;
				case "Male":
					return Zalrevel.ScenarioFileLib.Enumerations.SexEnum.Male;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.SexEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns ["Female", "Male"].
		/// </summary>
		public static List<string> SexEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.SexEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.SexEnum)))
				returnList.Add(SexEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// The single case covers value 0, so every defined TimeoutEnum value gives "Accumulated".
		/// </summary>
		public static string TimeoutEnumToString(Zalrevel.ScenarioFileLib.Enumerations.TimeoutEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.TimeoutEnum.Accumulated:
					return "Accumulated";
			}

			// Reached for any cast integer other than 0.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.TimeoutEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Only "Accumulated", after collapsing, is accepted; every other text throws.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.TimeoutEnum TimeoutEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "Accumulated":
					return Zalrevel.ScenarioFileLib.Enumerations.TimeoutEnum.Accumulated;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.TimeoutEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Always a one-element list, ["Accumulated"].
		/// </summary>
		public static List<string> TimeoutEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.TimeoutEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.TimeoutEnum)))
				returnList.Add(TimeoutEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// The single case covers value 0, so every defined value gives "GreaterThan".
		/// </summary>
		public static string TimeoutOperatorEnumToString(Zalrevel.ScenarioFileLib.Enumerations.TimeoutOperatorEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.TimeoutOperatorEnum.GreaterThan:
					return "GreaterThan";
			}

			// Reached for any cast integer other than 0.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.TimeoutOperatorEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Only "GreaterThan" is accepted. Other operator texts throw, since the enum has no other
		/// members.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.TimeoutOperatorEnum TimeoutOperatorEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "GreaterThan":
					return Zalrevel.ScenarioFileLib.Enumerations.TimeoutOperatorEnum.GreaterThan;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.TimeoutOperatorEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Always a one-element list, ["GreaterThan"].
		/// </summary>
		public static List<string> TimeoutOperatorEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.TimeoutOperatorEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.TimeoutOperatorEnum)))
				returnList.Add(TimeoutOperatorEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// The single case covers value 0, so every defined value gives "Timer".
		/// </summary>
		public static string VariableTypeEnumToString(Zalrevel.ScenarioFileLib.Enumerations.VariableTypeEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.VariableTypeEnum.Timer:
					return "Timer";
			}

			// Reached for any cast integer other than 0.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.VariableTypeEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Only "Timer" is accepted; "timer" or any other text throws.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.VariableTypeEnum VariableTypeEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "Timer":
					return Zalrevel.ScenarioFileLib.Enumerations.VariableTypeEnum.Timer;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.VariableTypeEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Always a one-element list, ["Timer"].
		/// </summary>
		public static List<string> VariableTypeEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.VariableTypeEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.VariableTypeEnum)))
				returnList.Add(VariableTypeEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Two cases, NONE (value 0, the default) and INFLATING.
		/// </summary>
		public static string StomachDistentionEnumToString(Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum.NONE:
					return "NONE";
				case Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum.INFLATING:
					return "INFLATING";
			}

			// Reached only for a cast integer other than 0 or 1.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of StomachDistentionEnumToString. "NONE" is the same text PulseEnumFromString
		/// accepts, so the text alone does not show which enum it came from.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum StomachDistentionEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "NONE":
					return Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum.NONE;
				case "INFLATING":
					return Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum.INFLATING;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns ["NONE", "INFLATING"].
		/// </summary>
		public static List<string> StomachDistentionEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.StomachDistentionEnum)))
				returnList.Add(StomachDistentionEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Two cases, NO_BLEEDING (value 0, the default) and BLEEDING.
		/// </summary>
		public static string BleedingTypeEnumToString(Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum.NO_BLEEDING:
					return "NO_BLEEDING";
				case Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum.BLEEDING:
					return "BLEEDING";
			}

			// Reached only for a cast integer other than 0 or 1.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of BleedingTypeEnumToString; the underscore in "NO_BLEEDING" must be present,
		/// and the match is case-sensitive.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum BleedingTypeEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "NO_BLEEDING":
					return Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum.NO_BLEEDING;
				case "BLEEDING":
					return Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum.BLEEDING;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns ["NO_BLEEDING", "BLEEDING"].
		/// </summary>
		public static List<string> BleedingTypeEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.BleedingTypeEnum)))
				returnList.Add(BleedingTypeEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Three cases, NORMAL, RIGHT and LEFT. NORMAL is value 0, so it is also what an unassigned
		/// field holds.
		/// </summary>
		public static string PneumothoraxEnumToString(Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum.NORMAL:
					return "NORMAL";
				case Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum.RIGHT:
					return "RIGHT";
				case Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum.LEFT:
					return "LEFT";
			}

			// Reached only for a cast integer outside 0 to 2.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Inverse of PneumothoraxEnumToString. "NORMAL" is accepted here, while
		/// LungSoundEnumFromString accepts only "NORMAL_BREATH_SOUNDS", "NORMAL_LUNG_SOUNDS" or
		/// "Normal".
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum PneumothoraxEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "NORMAL":
					return Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum.NORMAL;
				case "RIGHT":
					return Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum.RIGHT;
				case "LEFT":
					return Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum.LEFT;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns ["NORMAL", "RIGHT", "LEFT"].
		/// </summary>
		public static List<string> PneumothoraxEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.PneumothoraxEnum)))
				returnList.Add(PneumothoraxEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// The single case covers value 0, so every defined value gives "SET".
		/// </summary>
		public static string SetTypeEnumToString(Zalrevel.ScenarioFileLib.Enumerations.SetTypeEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.SetTypeEnum.SET:
					return "SET";
			}

			// Reached for any cast integer other than 0.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.SetTypeEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Only "SET" in upper case is accepted; "Set" throws.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.SetTypeEnum SetTypeEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "SET":
					return Zalrevel.ScenarioFileLib.Enumerations.SetTypeEnum.SET;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.SetTypeEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Always a one-element list, ["SET"].
		/// </summary>
		public static List<string> SetTypeEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.SetTypeEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.SetTypeEnum)))
				returnList.Add(SetTypeEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Cases name the four base members only, since each alias shares a value with one of them.
		/// DoseAdjustEnum_Dose is value 2, so it is written as "DividendUnit".
		/// </summary>
		public static string DoseAdjustEnumToString(Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DividendValue:
					return "DividendValue";
				case Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DivisorValue:
					return "DivisorValue";
				case Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DividendUnit:
					return "DividendUnit";
				case Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DivisorUnit:
					return "DivisorUnit";
			}

			// Reached only for a cast integer outside 0 to 3; none of the four aliases reaches it.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Accepts only the four base names. Text such as "DoseAdjustEnum_Dose" throws even though
		/// that member exists, and "DividendUnit" returns a value equal to DoseAdjustEnum_Dose.
		/// </summary>
		public static Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum DoseAdjustEnumFromString(string enumValue)
		{
			switch (WhitespaceUtils.Collapse(enumValue))
			{
				case "DividendValue":
					return Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DividendValue;
				case "DivisorValue":
					return Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DivisorValue;
				case "DividendUnit":
					return Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DividendUnit;
				case "DivisorUnit":
					return Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DivisorUnit;
			}

			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum [" + enumValue + "]");
		}

		/// <summary>
		/// GetValues finds 8 literal fields but 4 distinct values, so this returns four strings:
		/// DividendValue, DivisorValue, DividendUnit, DivisorUnit. Without that dedup each text
		/// would appear twice.
		/// </summary>
		public static List<string> DoseAdjustEnumNames()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum enumValue in Zalrevel.ScenarioFileLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum)))
				returnList.Add(DoseAdjustEnumToString(enumValue));

			return returnList;
		}
	}
}
