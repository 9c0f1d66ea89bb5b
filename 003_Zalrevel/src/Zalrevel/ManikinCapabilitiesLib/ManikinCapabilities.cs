/*
 * Defines the enum types and XML-bound data classes used to read and write a manikin capabilities
 * schema with the LiquidTechnologies Silverlight runtime. Enumerations holds four enums. Each enum
 * has a ToString/FromString pair of switches that map members to their schema spellings, plus a
 * Names method that gets the members through the reflection helper EnumHelper.GetValues and passes
 * each one through ToString. The four classes derive from XmlCommonBase and share one lifecycle: a
 * constructor records the element name and calls Init to build empty members, the attribute
 * setters normalize and check values before storing them, and Clone rebuilds a deep copy through
 * the element-name constructor. DependentSettingsGroupType contains DependentSettingsType
 * children, each of which holds a Settings child and ManikinSpecificSettingsType children;
 * EnumRangeType holds plain strings, and EventsType holds EventType children.
 */
using System;
using System.Collections.Generic ;
using System.Linq ;
using LiquidTechnologies.Runtime.Silverlight50 ;
using Zalrevel.ManikinCapabilities;

namespace Zalrevel.ManikinCapabilitiesLib 
{
// Factory class
#region FACTORY
#pragma warning disable 1591

	public static class ClassFactory
	{
	/// <summary>
	/// The static constructor has an empty body and ClassFactory declares no other members, so the
	/// class carries no state and runs nothing when it is first touched.
	/// </summary>
	static ClassFactory()
		{
		}
	}
#pragma warning restore 1591

#pragma warning restore 1591
#endregion
// End of Factory Class

#pragma warning disable 1591
// Enumeration helper functions
#region ENUMHELPER
	public static class Enumerations
	{
		/// <summary>
		/// ManikinNameEnumToString maps every member to a string identical to its identifier, and
		/// ManikinNameEnumFromString maps it back. Several members differ only in letter case, such
		/// as RASim and RASIM or SimJunior and SIMJUNIOR. They are separate values with separate
		/// strings, and because a C# string switch is case-sensitive, "RASim" parses to RASim while
		/// "RASIM" parses to RASIM. The members take implicit integer values from 0 in declaration
		/// order, so inserting one in the middle changes the integer of every member after it.
		/// </summary>
		public enum ManikinNameEnum {SimMan3G, SimMan3GTrauma, SimMan3GMystic, SimMan3GEssential, SimMan3GEssentialBleeding, SimMan, SimMomGroup, SimMomManualDelivery, SimMomAutomaticDelivery, SimJunior, SimBaby, SimNewB, ALS, SimManALS, MCKellyAdv, MCKellyBasic, MCKid, NursingAnne, NursingKelly, NursingKid, NursingBaby, PrematureAnne, RASim, RAAdvSkillTrainer, SoundsTrainer, BPTrainer, ECGTrainer, StandardizedPatient, TaskTrainer, UnknownManikin, None, All, MOM, MOM_LEGACY, SO_SIMPAD, SIM_BABY, SIM_JUNIOR, THREEG_INTUBATION, THREEG_INTUBATION_ARMS, THREEG_INTUBATION_LEGS, THREEG_INTUBATION_ARMS_LEGS, THREEG_JUNIOR, SM_3G, SM_NWB, SM_JR, SM_CLASSIC, SM_SB1, SM_NEWB_SIM, SM_MOM, SM_MCK_BASIC, SM_119_ALS, SM_121_ALS, SM_122_ALS, SM_125_ALS, SM_ALS_NEW, SIMJUNIOR_EHR, ZALREVEL_RASIM, FEMALE, MALE, CHILD, INFANT, RASIM, SIMJUNIOR, ALSSIM, MCK_BASIC, USA, SimMom, RABLS}
		/// <summary>
		/// PlatformNameEnum has the three PlatformTypeA members plus None, with implicit values
		/// SimSW = 0, SimSWFullStopauto = 1, VS2 = 2 and None = 3. SimSWFullStopauto stands for the
		/// schema string "SimSW.auto", which can't be a C# identifier because of the dot.
		/// </summary>
		public enum PlatformNameEnum {SimSW, SimSWFullStopauto, VS2, None}
		/// <summary>
		/// PlatformTypeA has the same first three members as PlatformNameEnum but no None.
		/// PlatformTypeAFromString("None") therefore throws, while
		/// PlatformNameEnumFromString("None") returns None.
		/// </summary>
		public enum PlatformTypeA {SimSW, SimSWFullStopauto, VS2}
		/// <summary>
		/// The trailing underscores on bool_, double_ and string_ avoid the C# keywords. Their
		/// schema strings are the capitalized "Bool", "Double" and "String", so for these three the
		/// identifier and the string form differ, while Integer and SomeEnum match their
		/// identifiers exactly.
		/// </summary>
		public enum ResponseTypeEnum {bool_, Integer, double_, string_, SomeEnum}

		/// <summary>
		/// The four Names methods below use this helper to list an enum's members without naming
		/// each one.
		/// </summary>
		public static class EnumHelper
		{
			/// <summary>
			/// Returns the value of every constant declared by enumType, boxed as objects, by
			/// reflecting over the type's public fields. Callers unbox the items in a foreach. For
			/// PlatformTypeA, the result is three objects for SimSW, SimSWFullStopauto and VS2.
			/// </summary>
			public static object[] GetValues(Type enumType)
			{
				// A non-enum type is rejected with an ArgumentException that names the type. A
				// null enumType fails earlier, with a NullReferenceException when IsEnum is read.
				if (enumType.IsEnum == false)
					throw new ArgumentException("Type '" + enumType.Name + "' is not an enum.");

				List<Object> values = new List<Object>();

				foreach (System.Reflection.FieldInfo fi in enumType.GetFields())
				{
                                // An enum's public fields include one static literal field per
                                // member and also the instance field that stores the underlying
                                // value, which is not literal. Filtering on IsLiteral keeps only
                                // the declared members.
                                if(fi.IsLiteral)
                                {
					// Add the value to our list
					Object o = fi.GetValue(enumType);
					values.Add(o);
                                    }
				}

			// ToArray copies the list into a new array. An enum with no members gives a
			// zero-length array rather than null.
			return values.ToArray();
			}
		}


		/// <summary>
		/// Maps each PlatformTypeA member to its schema spelling. SimSWFullStopauto becomes
		/// "SimSW.auto", and the other two keep their identifiers.
		/// </summary>
		public static string PlatformTypeAToString(Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA.SimSW:
					return "SimSW";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA.SimSWFullStopauto:
					return "SimSW.auto";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA.VS2:
					return "VS2";
			}

			// This line runs only for a value outside the declared members, such as
			// (PlatformTypeA)5 cast from an integer, because every declared member returns above.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Parses a schema string into PlatformTypeA. The input goes through
		/// WhitespaceUtils.Collapse and must then equal one case label exactly, so "SimSW.auto"
		/// returns SimSWFullStopauto while "simsw" or "SimSWFullStopauto" throw.
		/// </summary>
		public static Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA PlatformTypeAFromString(string enumValue)
		{
			switch (LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.Collapse(enumValue))
			{
				case "SimSW":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA.SimSW;
				case "SimSW.auto":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA.SimSWFullStopauto;
				case "VS2":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA.VS2;
			}

			// The message quotes the caller's original string, not the collapsed one matched
			// above.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA [" + enumValue + "]");
		}

		/// <summary>
		/// Produces the schema strings of all PlatformTypeA members, "SimSW", "SimSW.auto" and
		/// "VS2", in the order GetValues yields them. These differ from the identifiers, so use
		/// this method rather than Enum.GetNames where the schema spelling is needed.
		/// </summary>
		public static List<string> PlatformTypeANames ()
		{
			List<string> returnList = new List<string>();

			// The foreach casts each boxed object back to PlatformTypeA. The cast holds because
			// GetValues is given this same enum type.
			foreach (Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA enumValue in Zalrevel.ManikinCapabilitiesLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformTypeA)) )
					returnList.Add(PlatformTypeAToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Maps each ResponseTypeEnum member to its schema string. The three underscored members
		/// lose the underscore and gain a capital, so bool_ becomes "Bool", while Integer and
		/// SomeEnum keep their identifiers.
		/// </summary>
		public static string ResponseTypeEnumToString(Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.bool_:
					return "Bool";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.Integer:
					return "Integer";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.double_:
					return "Double";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.string_:
					return "String";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.SomeEnum:
					return "SomeEnum";
			}

			// This line is reached only by an integer cast to ResponseTypeEnum that matches no
			// declared member.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Parses a schema string after collapsing its whitespace. Matching is case-sensitive, so
		/// "Bool" returns bool_ while "bool" or "bool_" throw LtInvalidValueException.
		/// </summary>
		public static Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum ResponseTypeEnumFromString(string enumValue)
		{
			switch (LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.Collapse(enumValue))
			{
				case "Bool":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.bool_;
				case "Integer":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.Integer;
				case "Double":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.double_;
				case "String":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.string_;
				case "SomeEnum":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum.SomeEnum;
			}

			// The original, uncollapsed input is quoted in the message.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns "Bool", "Integer", "Double", "String" and "SomeEnum", in the order GetValues
		/// yields the members. Together with ResponseTypeEnumFromString, this round-trips every
		/// member.
		/// </summary>
		public static List<string> ResponseTypeEnumNames ()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum enumValue in Zalrevel.ManikinCapabilitiesLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ManikinCapabilitiesLib.Enumerations.ResponseTypeEnum)) )
					returnList.Add(ResponseTypeEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// This is the only helper declared with this, so it can be called as
		/// value.ManikinNameEnumToString() as well as statically. Every case returns the member's
		/// own identifier, so for declared members the result equals enumValue.ToString(). Adding a
		/// member to ManikinNameEnum without a case here makes that member fall through to the
		/// throw.
		/// </summary>
		public static string ManikinNameEnumToString(this Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3G:
					return "SimMan3G";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3GTrauma:
					return "SimMan3GTrauma";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3GMystic:
					return "SimMan3GMystic";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3GEssential:
					return "SimMan3GEssential";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3GEssentialBleeding:
					return "SimMan3GEssentialBleeding";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan:
					return "SimMan";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMomGroup:
					return "SimMomGroup";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMomManualDelivery:
					return "SimMomManualDelivery";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMomAutomaticDelivery:
					return "SimMomAutomaticDelivery";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimJunior:
					return "SimJunior";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimBaby:
					return "SimBaby";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimNewB:
					return "SimNewB";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ALS:
					return "ALS";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimManALS:
					return "SimManALS";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MCKellyAdv:
					return "MCKellyAdv";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MCKellyBasic:
					return "MCKellyBasic";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MCKid:
					return "MCKid";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.NursingAnne:
					return "NursingAnne";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.NursingKelly:
					return "NursingKelly";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.NursingKid:
					return "NursingKid";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.NursingBaby:
					return "NursingBaby";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.PrematureAnne:
					return "PrematureAnne";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.RASim:
					return "RASim";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.RAAdvSkillTrainer:
					return "RAAdvSkillTrainer";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SoundsTrainer:
					return "SoundsTrainer";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.BPTrainer:
					return "BPTrainer";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ECGTrainer:
					return "ECGTrainer";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.StandardizedPatient:
					return "StandardizedPatient";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.TaskTrainer:
					return "TaskTrainer";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.UnknownManikin:
					return "UnknownManikin";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.None:
					return "None";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.All:
					return "All";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MOM:
					return "MOM";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MOM_LEGACY:
					return "MOM_LEGACY";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SO_SIMPAD:
					return "SO_SIMPAD";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SIM_BABY:
					return "SIM_BABY";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SIM_JUNIOR:
					return "SIM_JUNIOR";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_INTUBATION:
					return "THREEG_INTUBATION";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_INTUBATION_ARMS:
					return "THREEG_INTUBATION_ARMS";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_INTUBATION_LEGS:
					return "THREEG_INTUBATION_LEGS";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_INTUBATION_ARMS_LEGS:
					return "THREEG_INTUBATION_ARMS_LEGS";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_JUNIOR:
					return "THREEG_JUNIOR";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_3G:
					return "SM_3G";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_NWB:
					return "SM_NWB";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_JR:
					return "SM_JR";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_CLASSIC:
					return "SM_CLASSIC";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_SB1:
					return "SM_SB1";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_NEWB_SIM:
					return "SM_NEWB_SIM";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_MOM:
					return "SM_MOM";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_MCK_BASIC:
					return "SM_MCK_BASIC";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_119_ALS:
					return "SM_119_ALS";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_121_ALS:
					return "SM_121_ALS";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_122_ALS:
					return "SM_122_ALS";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_125_ALS:
					return "SM_125_ALS";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_ALS_NEW:
					return "SM_ALS_NEW";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SIMJUNIOR_EHR:
					return "SIMJUNIOR_EHR";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ZALREVEL_RASIM:
					return "ZALREVEL_RASIM";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.FEMALE:
					return "FEMALE";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MALE:
					return "MALE";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.CHILD:
					return "CHILD";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.INFANT:
					return "INFANT";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.RASIM:
					return "RASIM";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SIMJUNIOR:
					return "SIMJUNIOR";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ALSSIM:
					return "ALSSIM";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MCK_BASIC:
					return "MCK_BASIC";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.USA:
					return "USA";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMom:
					return "SimMom";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.RABLS:
					return "RABLS";
			}

			// This line runs only for an integer cast to ManikinNameEnum that matches no declared
			// member, or for a member added to the enum without a case above.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Parses a schema string into ManikinNameEnum after collapsing its whitespace, with
		/// case-sensitive exact matches. "SimMom" and "MOM" are distinct members, as are "SimBaby"
		/// and "SIM_BABY". Any spelling without its own case label throws.
		/// </summary>
		public static Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum ManikinNameEnumFromString(string enumValue)
		{
			switch (LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.Collapse(enumValue))
			{
				case "SimMan3G":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3G;
				case "SimMan3GTrauma":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3GTrauma;
				case "SimMan3GMystic":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3GMystic;
				case "SimMan3GEssential":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3GEssential;
				case "SimMan3GEssentialBleeding":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan3GEssentialBleeding;
				case "SimMan":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMan;
				case "SimMomGroup":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMomGroup;
				case "SimMomManualDelivery":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMomManualDelivery;
				case "SimMomAutomaticDelivery":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMomAutomaticDelivery;
				case "SimJunior":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimJunior;
				case "SimBaby":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimBaby;
				case "SimNewB":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimNewB;
				case "ALS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ALS;
				case "SimManALS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimManALS;
				case "MCKellyAdv":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MCKellyAdv;
				case "MCKellyBasic":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MCKellyBasic;
				case "MCKid":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MCKid;
				case "NursingAnne":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.NursingAnne;
				case "NursingKelly":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.NursingKelly;
				case "NursingKid":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.NursingKid;
				case "NursingBaby":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.NursingBaby;
				case "PrematureAnne":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.PrematureAnne;
				case "RASim":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.RASim;
				case "RAAdvSkillTrainer":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.RAAdvSkillTrainer;
				case "SoundsTrainer":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SoundsTrainer;
				case "BPTrainer":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.BPTrainer;
				case "ECGTrainer":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ECGTrainer;
				case "StandardizedPatient":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.StandardizedPatient;
				case "TaskTrainer":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.TaskTrainer;
				case "UnknownManikin":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.UnknownManikin;
				case "None":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.None;
				case "All":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.All;
				case "MOM":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MOM;
				case "MOM_LEGACY":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MOM_LEGACY;
				case "SO_SIMPAD":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SO_SIMPAD;
				case "SIM_BABY":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SIM_BABY;
				case "SIM_JUNIOR":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SIM_JUNIOR;
				case "THREEG_INTUBATION":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_INTUBATION;
				case "THREEG_INTUBATION_ARMS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_INTUBATION_ARMS;
				case "THREEG_INTUBATION_LEGS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_INTUBATION_LEGS;
				case "THREEG_INTUBATION_ARMS_LEGS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_INTUBATION_ARMS_LEGS;
				case "THREEG_JUNIOR":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.THREEG_JUNIOR;
				case "SM_3G":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_3G;
				case "SM_NWB":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_NWB;
				case "SM_JR":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_JR;
				case "SM_CLASSIC":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_CLASSIC;
				case "SM_SB1":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_SB1;
				case "SM_NEWB_SIM":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_NEWB_SIM;
				case "SM_MOM":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_MOM;
				case "SM_MCK_BASIC":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_MCK_BASIC;
				case "SM_119_ALS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_119_ALS;
				case "SM_121_ALS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_121_ALS;
				case "SM_122_ALS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_122_ALS;
				case "SM_125_ALS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_125_ALS;
				case "SM_ALS_NEW":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SM_ALS_NEW;
				case "SIMJUNIOR_EHR":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SIMJUNIOR_EHR;
				case "ZALREVEL_RASIM":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ZALREVEL_RASIM;
				case "FEMALE":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.FEMALE;
				case "MALE":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MALE;
				case "CHILD":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.CHILD;
				case "INFANT":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.INFANT;
				case "RASIM":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.RASIM;
				case "SIMJUNIOR":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SIMJUNIOR;
				case "ALSSIM":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ALSSIM;
				case "MCK_BASIC":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MCK_BASIC;
				case "USA":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.USA;
				case "SimMom":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SimMom;
				case "RABLS":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.RABLS;
			}

			// Any string not listed, including a differently cased spelling of a listed one, ends
			// here with the original input in the message.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Lists the schema string of every ManikinNameEnum member by pairing GetValues with
		/// ManikinNameEnumToString. If a member has no case in that method, this list throws
		/// instead of returning.
		/// </summary>
		public static List<string> ManikinNameEnumNames ()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum enumValue in Zalrevel.ManikinCapabilitiesLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum)) )
					returnList.Add(ManikinNameEnumToString(enumValue));

			return returnList;
		}

		/// <summary>
		/// Same mapping as PlatformTypeAToString, plus None, which maps to "None".
		/// SimSWFullStopauto again becomes "SimSW.auto".
		/// </summary>
		public static string PlatformNameEnumToString(Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum enumValue)
		{
			switch (enumValue)
			{
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum.SimSW:
					return "SimSW";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum.SimSWFullStopauto:
					return "SimSW.auto";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum.VS2:
					return "VS2";
				case Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum.None:
					return "None";
			}

			// This line is reached only by an undeclared integer value cast to PlatformNameEnum.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum [" + enumValue.ToString() + "]");
		}

		/// <summary>
		/// Accepts "SimSW", "SimSW.auto", "VS2" and "None" after collapsing whitespace. Unlike
		/// PlatformTypeAFromString, it accepts "None".
		/// </summary>
		public static Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum PlatformNameEnumFromString(string enumValue)
		{
			switch (LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.Collapse(enumValue))
			{
				case "SimSW":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum.SimSW;
				case "SimSW.auto":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum.SimSWFullStopauto;
				case "VS2":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum.VS2;
				case "None":
					return Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum.None;
			}

			// The original input is quoted here, as in the other parsers.
			throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum [" + enumValue + "]");
		}

		/// <summary>
		/// Returns the four PlatformNameEnum schema strings, in the order GetValues yields the
		/// members.
		/// </summary>
		public static List<string> PlatformNameEnumNames ()
		{
			List<string> returnList = new List<string>();

			foreach (Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum enumValue in Zalrevel.ManikinCapabilitiesLib.Enumerations.EnumHelper.GetValues(typeof(Zalrevel.ManikinCapabilitiesLib.Enumerations.PlatformNameEnum)) )
					returnList.Add(PlatformNameEnumToString(enumValue));

			return returnList;
		}

	}
#endregion
// End of enumeration helpers


[LiquidTechnologies.Runtime.Silverlight50.XmlObjectInfoAttribute( XmlObjectBase.XmlElementGroupType.Global, XmlObjectBase.XmlElementType.Global, "DependentSettingsGroupType", "http://www.zalrevel.com/ManikinCapabilities", true, false, LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.NoSpecifiedXs, null, false)]
	public class DependentSettingsGroupType : Zalrevel.ManikinCapabilities.XmlCommonBase
	{
		/// <summary>
		/// Backing field for the DependsOn attribute. Init sets it to the empty string, so the
		/// getter returns "" rather than null until a value is assigned, and values stored through
		/// the setter are already whitespace-processed and checked.
		/// </summary>
		protected string m_DependsOn;
		/// <summary>
		/// The DependentSettings child elements, one DependentSettingsType each. Init creates the
		/// collection, and the getter-only property below exposes it.
		/// </summary>
		protected Zalrevel.ManikinCapabilities.XmlObjectCollection<Zalrevel.ManikinCapabilitiesLib.DependentSettingsType> m_DependentSettingsCol;


		#region CONSTRUCTOR
		/// <summary>
		/// The element name defaults to the type name. Both constructors then call Init, so a new
		/// object starts with an empty DependsOn and an empty child collection.
		/// </summary>
		public DependentSettingsGroupType() 
		{
			_elementName = "DependentSettingsGroupType" ;
			Init();
		}

        /// <summary>
        /// Lets the object carry a different element name. Clone uses this to keep the source's
        /// element name on the copy.
        /// </summary>
        public DependentSettingsGroupType(string elementName) 
		{
			_elementName = elementName ;
			Init();
		}
		#endregion
		// End of Constructor

		#region INIT
		/// <summary>
		/// Initialise the value of default attributes on our member variables.
		/// </summary>

		protected override void Init()
		{
			// Initialise all of our member variables.
			Registration.iRegistrationIndicator = 0;
			// Starting from "" rather than null means callers reading DependsOn never see null on
			// a freshly built object.
			m_DependsOn = "";
			// The collection is told its child element name, "DependentSettings". The empty string
			// and the numbers are passed through to XmlObjectCollection unchanged.
			m_DependentSettingsCol = new Zalrevel.ManikinCapabilities.XmlObjectCollection<Zalrevel.ManikinCapabilitiesLib.DependentSettingsType>("DependentSettings", "", 0, -1, false);

		}
		#endregion

		#region CLONE
		/// <summary>
		/// Member by member copy clone
		/// </summary>
		/// <returns>An exact copy of the object, no shared components</returns>
		public override object Clone()
		{
			// The copy is built through the element-name constructor, so Init gives it its own
			// empty collection before any items are copied in, and it keeps the source's element
			// name.
			Zalrevel.ManikinCapabilitiesLib.DependentSettingsGroupType newClone = new Zalrevel.ManikinCapabilitiesLib.DependentSettingsGroupType(_elementName);

			// Strings are immutable, so sharing the reference gives an independent value.
			newClone.m_DependsOn = m_DependsOn;

			// Each child is cloned on its own and added in the order the source collection
			// enumerates them. Editing a child of the copy therefore leaves the source's children
			// untouched.
			foreach (Zalrevel.ManikinCapabilitiesLib.DependentSettingsType m_DependentSettingsColItem in this.m_DependentSettingsCol)
				newClone.m_DependentSettingsCol.Add((Zalrevel.ManikinCapabilitiesLib.DependentSettingsType)m_DependentSettingsColItem.Clone());

			// The result is typed object, so callers cast it back to DependentSettingsGroupType.
			return newClone;
		}
		#endregion

		#region TARGETNAMESPACE

		/// <summary>
		/// This returns the same string as the public Namespace property below, so a change to the
		/// schema namespace must be made in both places.
		/// </summary>
		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.com/ManikinCapabilities"; }
		}
		#endregion

#pragma warning restore 1591
#region MUTABLEPROLOG

#pragma warning restore 1591

#pragma warning restore 1591


#pragma warning restore 1591
		#endregion
#pragma warning restore 1591
		#region PROPERTIES

		/// <summary>
		/// Get / Set the Attribute DependsOn
		/// </summary>


		[LiquidTechnologies.Runtime.Silverlight50.AttributeInfoPrimitiveAttribute("DependsOn", @"", LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.StringXs, null, LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string DependsOn
		{
			get { return m_DependsOn; }
			set
			{
			// The Preserve whitespace rule applied here matches the Preserve rule declared in the
			// property's attribute. It runs before the check, so the restriction is tested on
			// exactly the string that will be stored.
			value = LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.Preserve(value);
			// If this check throws, the assignment below never runs and DependsOn keeps its
			// previous value.
			CheckAttributeRestriction(0, value);
			m_DependsOn = value;
			}
		}


	#pragma warning disable 1591
		/// <summary>
		/// Access the element collection of DependentSettings
		/// </summary>

		[LiquidTechnologies.Runtime.Silverlight50.ElementInfoSeqClsColAttribute("DependentSettings", "", XmlObjectBase.XmlElementType.Global)]
		public Zalrevel.ManikinCapabilities.XmlObjectCollection<Zalrevel.ManikinCapabilitiesLib.DependentSettingsType> DependentSettingsCol
		{
			// There is no setter. Callers add to or remove from this collection but can't replace
			// it, so the instance made in Init stays in place and Clone can rely on it being
			// non-null.
			get { return m_DependentSettingsCol; }
		}
		#endregion
		// End of Element

		#region NAMESPACE

		public override string Namespace
		{ get { return "http://www.zalrevel.com/ManikinCapabilities";}}
		#endregion

		#region GETBASE
		/// <summary>
		/// Fetch the base class
		/// </summary>
		public override LiquidTechnologies.Runtime.Silverlight50.XmlObjectBase GetBase()
			{
			// Returns the object itself as its XmlObjectBase.
			return this ;
			}
		#endregion
	}

/// <summary>
/// One DependentSettings element: a DependentValue attribute, a Settings child that the property
/// below keeps non-null, and any number of ManikinSpecificSettings children.
/// </summary>
[LiquidTechnologies.Runtime.Silverlight50.XmlObjectInfoAttribute( XmlObjectBase.XmlElementGroupType.Global, XmlObjectBase.XmlElementType.Global, "DependentSettingsType", "http://www.zalrevel.com/ManikinCapabilities", true, false, LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.NoSpecifiedXs, null, false)]
	public class DependentSettingsType : Zalrevel.ManikinCapabilities.XmlCommonBase
	{
		/// <summary>
		/// Backing field for the DependentValue attribute. It is "" after Init and is set only
		/// through the whitespace-preserving, checked setter.
		/// </summary>
		protected string m_DependentValue;
		/// <summary>
		/// The Settings child element. Init creates it, so a new object already has an empty
		/// SettingsType under the element name "Settings".
		/// </summary>
		protected Zalrevel.ManikinCapabilitiesLib.SettingsType m_Settings;
		/// <summary>
		/// The ManikinSpecificSettings child elements. Init creates the collection, and the
		/// getter-only property below exposes it.
		/// </summary>
		protected Zalrevel.ManikinCapabilities.XmlObjectCollection<Zalrevel.ManikinCapabilitiesLib.ManikinSpecificSettingsType> m_ManikinSpecificSettingsCol;


		#region CONSTRUCTOR
		/// <summary>
		/// The element name defaults to the type name, and Init then builds a fresh Settings object
		/// and an empty child collection.
		/// </summary>
		public DependentSettingsType() 
		{
			_elementName = "DependentSettingsType" ;
			Init();
		}

        /// <summary>
        /// Used by Clone, and wherever this type must carry another element name, such as the
        /// "DependentSettings" children of DependentSettingsGroupType.
        /// </summary>
        public DependentSettingsType(string elementName) 
		{
			_elementName = elementName ;
			Init();
		}
		#endregion
		// End of Constructor

		#region INIT
		/// <summary>
		/// Initialise the value of default attributes on our member variables.
		/// </summary>

		protected override void Init()
		{
			// Initialise all of our member variables.
			Registration.iRegistrationIndicator = 0;
			// Starting from "" means DependentValue reads as an empty string, not null, until it
			// is assigned.
			m_DependentValue = "";
			// The Settings object is created with the element name "Settings" rather than its type
			// name, the same name the Settings setter forces on any object assigned later.
			m_Settings = new Zalrevel.ManikinCapabilitiesLib.SettingsType("Settings");
			// The collection is told its child element name, "ManikinSpecificSettings", and the
			// remaining arguments are passed through unchanged.
			m_ManikinSpecificSettingsCol = new Zalrevel.ManikinCapabilities.XmlObjectCollection<Zalrevel.ManikinCapabilitiesLib.ManikinSpecificSettingsType>("ManikinSpecificSettings", "", 0, -1, false);

		}
		#endregion

		#region CLONE
		/// <summary>
		/// Member by member copy clone
		/// </summary>
		/// <returns>An exact copy of the object, no shared components</returns>
		public override object Clone()
		{
			// The copy starts with its own Settings object and empty collection from Init, and the
			// two steps below overwrite them.
			Zalrevel.ManikinCapabilitiesLib.DependentSettingsType newClone = new Zalrevel.ManikinCapabilitiesLib.DependentSettingsType(_elementName);

			newClone.m_DependentValue = m_DependentValue;
			// Settings is cloned when present, and a null Settings is copied as null rather than
			// having Clone called on it. This replaces the Settings object that Init gave the
			// copy.
			if (m_Settings != null)
				newClone.m_Settings = (Zalrevel.ManikinCapabilitiesLib.SettingsType)m_Settings.Clone();
			else
				newClone.m_Settings = null;

			// Each ManikinSpecificSettings child is cloned and added in enumeration order, so the
			// copy shares no child objects with the source.
			foreach (Zalrevel.ManikinCapabilitiesLib.ManikinSpecificSettingsType m_ManikinSpecificSettingsColItem in this.m_ManikinSpecificSettingsCol)
				newClone.m_ManikinSpecificSettingsCol.Add((Zalrevel.ManikinCapabilitiesLib.ManikinSpecificSettingsType)m_ManikinSpecificSettingsColItem.Clone());

			return newClone;
		}
		#endregion

		#region TARGETNAMESPACE

		/// <summary>
		/// This must stay equal to the Namespace property below.
		/// </summary>
		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.com/ManikinCapabilities"; }
		}
		#endregion

#pragma warning restore 1591
#region MUTABLEPROLOG

#pragma warning restore 1591

#pragma warning restore 1591


#pragma warning restore 1591
		#endregion
#pragma warning restore 1591
		#region PROPERTIES

		/// <summary>
		/// Get / Set the Attribute DependentValue
		/// </summary>


		[LiquidTechnologies.Runtime.Silverlight50.AttributeInfoPrimitiveAttribute("DependentValue", @"", LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.StringXs, null, LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
		public string DependentValue
		{
			get { return m_DependentValue; }
			set
			{
			// Whitespace is processed with the Preserve rule before the restriction check, as
			// DependsOn does, so the checked string and the stored string are the same.
			value = LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.Preserve(value);
			// If the check throws, m_DependentValue keeps its previous value.
			CheckAttributeRestriction(0, value);
			m_DependentValue = value;
			}
		}

#pragma warning restore 1591

	#pragma warning disable 1591
		/// <summary>
		/// Access the element Settings
		/// </summary>

		[LiquidTechnologies.Runtime.Silverlight50.ElementInfoSeqClsMndAttribute( "Settings", "", XmlObjectBase.XmlElementType.Global, typeof(Zalrevel.ManikinCapabilitiesLib.SettingsType), false)]
		public Zalrevel.ManikinCapabilitiesLib.SettingsType Settings
		{
			get
			{
				return m_Settings;
			}

			set
			{
			// The value is passed with the element name "Settings" before anything is stored. A
			// null assignment can therefore stop here instead of reaching the field.
			Throw_IfPropertyIsNull(value, "Settings");
			// SetElementName renames the assigned object to "Settings", whatever name it was built
			// with. This keeps it consistent with the object Init creates.
			if (value != null)
				SetElementName(value, "Settings");
			// The caller's object is stored by reference, not cloned, so later changes made
			// through the caller's reference also show up in this element.
			m_Settings = value;
			}
		}

		#pragma warning restore 1591


		// End of Element


	#pragma warning disable 1591
		/// <summary>
		/// Access the element collection of ManikinSpecificSettings
		/// </summary>

		[LiquidTechnologies.Runtime.Silverlight50.ElementInfoSeqClsColAttribute("ManikinSpecificSettings", "", XmlObjectBase.XmlElementType.Global)]
		public Zalrevel.ManikinCapabilities.XmlObjectCollection<Zalrevel.ManikinCapabilitiesLib.ManikinSpecificSettingsType> ManikinSpecificSettingsCol
		{
			// Getter-only: callers change the contents, but the collection instance from Init is
			// kept, which Clone depends on when it iterates it.
			get { return m_ManikinSpecificSettingsCol; }
		}
		#endregion
		// End of Element

		#region NAMESPACE

		public override string Namespace
		{ get { return "http://www.zalrevel.com/ManikinCapabilities";}}
		#endregion

		#region GETBASE
		/// <summary>
		/// Fetch the base class
		/// </summary>
		public override LiquidTechnologies.Runtime.Silverlight50.XmlObjectBase GetBase()
			{
			// Returns the object itself as its XmlObjectBase.
			return this ;
			}
		#endregion
	}



/// <summary>
/// A list of allowed enum value strings, each serialized as a ValidEnumValue element. The class has
/// no attributes and no other children.
/// </summary>
[LiquidTechnologies.Runtime.Silverlight50.XmlObjectInfoAttribute( XmlObjectBase.XmlElementGroupType.Global, XmlObjectBase.XmlElementType.Global, "EnumRangeType", "http://www.zalrevel.com/ManikinCapabilities", true, false, LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.NoSpecifiedXs, null, false)]
	public class EnumRangeType : Zalrevel.ManikinCapabilities.XmlCommonBase
	{
		/// <summary>
		/// Holds plain strings rather than child objects. Clone can therefore copy the items
		/// directly instead of cloning each one.
		/// </summary>
		protected Zalrevel.ManikinCapabilities.XmlSimpleTypeCollection<string> m_ValidEnumValueCol;


		#region CONSTRUCTOR
		/// <summary>
		/// The element name defaults to the type name, and Init then creates an empty value list.
		/// </summary>
		public EnumRangeType() 
		{
			_elementName = "EnumRangeType" ;
			Init();
		}

        /// <summary>
        /// Used by Clone to keep the source's element name on the copy.
        /// </summary>
        public EnumRangeType(string elementName) 
		{
			_elementName = elementName ;
			Init();
		}
		#endregion
		// End of Constructor

		#region INIT
		/// <summary>
		/// Initialise the value of default attributes on our member variables.
		/// </summary>

		protected override void Init()
		{
			// Initialise all of our member variables.
			Registration.iRegistrationIndicator = 0;

			// Each item is converted with StringXs and kept under the Preserve whitespace rule,
			// and the restriction arguments mirror the attribute restrictions on DependsOn and
			// DependentValue. The numeric arguments 1 and -1 differ from the 0 and -1 given to the
			// DependentSettings and ManikinSpecificSettings collections.
			m_ValidEnumValueCol = new Zalrevel.ManikinCapabilities.XmlSimpleTypeCollection<string>("ValidEnumValue", "", LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.StringXs, 1, -1, null, LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.WhitespaceRule.Preserve, new LiquidTechnologies.Runtime.Silverlight50.PrimitiveRestrictions("", "-1", "-1", "", "", "", "", "-1", "-1", "-1"));
		}
		#endregion

		#region CLONE
		/// <summary>
		/// Member by member copy clone
		/// </summary>
		/// <returns>An exact copy of the object, no shared components</returns>
		public override object Clone()
		{
			// The copy gets its own empty list from Init before the strings are added.
			Zalrevel.ManikinCapabilitiesLib.EnumRangeType newClone = new Zalrevel.ManikinCapabilitiesLib.EnumRangeType(_elementName);
			// Strings are immutable, so adding the same references gives an independent list.
			// Order follows the source's enumeration order.
			foreach (string m_ValidEnumValueColItem in this.m_ValidEnumValueCol)
				newClone.m_ValidEnumValueCol.Add(m_ValidEnumValueColItem);

			return newClone;
		}
		#endregion

		#region TARGETNAMESPACE

		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.com/ManikinCapabilities"; }
		}
		#endregion

#pragma warning restore 1591
#region MUTABLEPROLOG

#pragma warning restore 1591

#pragma warning restore 1591


#pragma warning restore 1591
		#endregion
#pragma warning restore 1591
		#region PROPERTIES

#pragma warning restore 1591


#pragma warning restore 1591
	#pragma warning disable 1591
		/// <summary>
		/// Access the element collection of ValidEnumValue
		/// </summary>

		[LiquidTechnologies.Runtime.Silverlight50.ElementInfoSeqPrimColAttribute("ValidEnumValue", "")]
		public Zalrevel.ManikinCapabilities.XmlSimpleTypeCollection<string> ValidEnumValueCol
		{
		// Getter-only: the list instance from Init is never replaced, only its contents change.
		get { return m_ValidEnumValueCol; }}
		#endregion
		// End of Element

		#region NAMESPACE

		public override string Namespace
		{ get { return "http://www.zalrevel.com/ManikinCapabilities";}}
		#endregion

		#region GETBASE
		/// <summary>
		/// Fetch the base class
		/// </summary>
		public override LiquidTechnologies.Runtime.Silverlight50.XmlObjectBase GetBase()
			{
			// Returns the object itself as its XmlObjectBase.
			return this ;
			}
		#endregion
	}



	/// <summary>
	/// A container of Event child elements, each an EventType. It has no attributes of its own.
	/// </summary>
	[LiquidTechnologies.Runtime.Silverlight50.XmlObjectInfoAttribute( XmlObjectBase.XmlElementGroupType.Global, XmlObjectBase.XmlElementType.Global, "EventsType", "http://www.zalrevel.com/ManikinCapabilities", true, false, LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.NoSpecifiedXs, null, false)]
	public class EventsType : Zalrevel.ManikinCapabilities.XmlCommonBase
	{
		/// <summary>
		/// The Event children. Init creates the collection, and the getter-only EventCol property
		/// exposes it.
		/// </summary>
		protected Zalrevel.ManikinCapabilities.XmlObjectCollection<Zalrevel.ManikinCapabilitiesLib.EventType> m_EventCol;


		#region CONSTRUCTOR
		/// <summary>
		/// The element name defaults to the type name, and Init then creates an empty Event
		/// collection.
		/// </summary>
		public EventsType() 
		{
			_elementName = "EventsType" ;
			Init();
		}

        /// <summary>
        /// Used by Clone so that the copy keeps the source's element name.
        /// </summary>
        public EventsType(string elementName) 
		{
			_elementName = elementName ;
			Init();
		}
		#endregion
		// End of Constructor

		#region INIT
		/// <summary>
		/// Initialise the value of default attributes on our member variables.
		/// </summary>

		protected override void Init()
		{
			// Initialise all of our member variables.
			Registration.iRegistrationIndicator = 0;
			// Built like the DependentSettings collection but with 1 as its third argument where
			// that one passes 0. The element name "Event" is what each child is written under.
			m_EventCol = new Zalrevel.ManikinCapabilities.XmlObjectCollection<Zalrevel.ManikinCapabilitiesLib.EventType>("Event", "", 1, -1, false);

		}
		#endregion

		#region CLONE
		/// <summary>
		/// Member by member copy clone
		/// </summary>
		/// <returns>An exact copy of the object, no shared components</returns>
		public override object Clone()
		{
			// The copy starts with its own empty Event collection from Init.
			Zalrevel.ManikinCapabilitiesLib.EventsType newClone = new Zalrevel.ManikinCapabilitiesLib.EventsType(_elementName);

			// Each EventType is cloned and added in enumeration order, so the source and the copy
			// share no Event objects.
			foreach (Zalrevel.ManikinCapabilitiesLib.EventType m_EventColItem in this.m_EventCol)
				newClone.m_EventCol.Add((Zalrevel.ManikinCapabilitiesLib.EventType)m_EventColItem.Clone());

			return newClone;
		}
		#endregion

		#region TARGETNAMESPACE

		/// <summary>
		/// This must stay equal to the Namespace property below.
		/// </summary>
		protected override string TargetNamespace
		{
			get { return "http://www.zalrevel.com/ManikinCapabilities"; }
		}
		#endregion

#pragma warning restore 1591
#region MUTABLEPROLOG

#pragma warning restore 1591

#pragma warning restore 1591


#pragma warning restore 1591
		#endregion
#pragma warning restore 1591
		#region PROPERTIES

#pragma warning restore 1591


#pragma warning restore 1591
	#pragma warning disable 1591
		/// <summary>
		/// Access the element collection of Event
		/// </summary>

		[LiquidTechnologies.Runtime.Silverlight50.ElementInfoSeqClsColAttribute("Event", "", XmlObjectBase.XmlElementType.Global)]
		public Zalrevel.ManikinCapabilities.XmlObjectCollection<Zalrevel.ManikinCapabilitiesLib.EventType> EventCol
		{
			// Getter-only: callers edit the contents, but the collection instance stays the one
			// Init created.
			get { return m_EventCol; }
		}
		#endregion
		// End of Element

		#region NAMESPACE

		public override string Namespace
		{ get { return "http://www.zalrevel.com/ManikinCapabilities";}}
		#endregion

		#region GETBASE
		/// <summary>
		/// Fetch the base class
		/// </summary>
		public override LiquidTechnologies.Runtime.Silverlight50.XmlObjectBase GetBase()
			{
			// Returns the object itself as its XmlObjectBase.
			return this ;
			}
		#endregion
	}
} // End of target namespace
