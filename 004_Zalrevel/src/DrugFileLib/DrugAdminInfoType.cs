/*
 * Holds one drug administration record as an XML element tree: each schema element is a protected
 * field exposed through a property whose attribute describes its XML mapping. Both constructors
 * set the element name and then call Init, which fills every field with its schema default.
 * Setters check restrictions by element position, rename child objects to their element names and
 * raise change notification. Optional elements pair a value with an IsValid flag, and their
 * getters throw while that flag is false. Clone builds a fresh object and deep-copies every child
 * object.
 */
namespace Zalrevel.DrugFileLib
{
    using System;

    using LiquidTechnologies.Runtime.Net40;
    using ConversionType = LiquidTechnologies.Runtime.Net40.Conversions.ConversionType;
    using WhitespaceRule = LiquidTechnologies.Runtime.Net40.WhitespaceUtils.WhitespaceRule;
    using XmlElementGroupType = LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementGroupType;
    using XmlElementType = LiquidTechnologies.Runtime.Net40.XmlObjectBase.XmlElementType;

    [XmlObjectInfo(XmlElementGroupType.Element, XmlElementType.Tree, "DrugAdminInfoType", "http://www.zalrevel.com/DrugFile",
			   true, false, ConversionType.Undefined, null, false)]
    public class DrugAdminInfoType : Zalrevel.DrugFile.XmlCommonBase
    {
        /// <summary>
        /// Mandatory child element: Init creates it, and its setter passes null to
        /// Throw_IfPropertyIsNull before storing anything.
        /// </summary>
        protected UnitValueType m_DefaultValue;
        protected double m_DefaultInfVolumeML;
        /// <summary>
        /// Optional child elements: null means the element is absent, which is the state Init
        /// leaves them in.
        /// </summary>
        protected UnitValueType m_MaxValue;
        protected UnitValueType m_Concentration;
        protected bool m_TempUsed;
        protected TemperatureUnitType m_Temp;
        protected bool m_SlowDefault;
        /// <summary>
        /// Each m_IsValidX flag marks whether the optional value next to it is present; the
        /// matching getter throws while the flag is false.
        /// </summary>
        protected bool m_IsValidTitle;
        protected string m_Title;
        protected string m_AdminName;
        protected bool m_IsValidDescription;
        protected string m_Description;
        protected string m_TsNote;
        protected bool m_InDemo;
        protected Enumerations.EditionTypeEnum m_Edition;
        protected bool m_IsValidEdition;
        protected bool m_IsValidEditionDefault;
        /// <summary>
        /// Starts at -1 but stays absent until m_IsValidEditionDefault is set.
        /// </summary>
        protected BigInteger m_EditionDefault;
        protected BigInteger m_VersionLevel;
        protected Enumerations.DrugLocationEnum m_Location;
        protected bool m_IsValidLocation;
        protected bool m_DrugAvailable;
        protected bool m_MetaAvailable;
        protected string m_DrugRFID;
        protected Enumerations.AdminTypeEnum m_AdminType;
        protected Enumerations.AdminUnitTypeEnum m_UnitType;
        protected Enumerations.FocusPictureTypeEnum m_FocusPicture;
        protected BigInteger m_DisplayDecimals;
        protected ColorType m_Color;
        protected Enumerations.DrugEnum m_DrugId;

        public DrugAdminInfoType()
        {
            _elementName = "DrugAdminInfoType";
            Init();
        }

        /// <summary>
        /// Lets the object be serialized under an element name other than its type name.
        /// </summary>
        public DrugAdminInfoType(string elementName)
        {
            _elementName = elementName;
            Init();
        }

        /// <summary>
        /// Restores every field to its schema default. Mandatory child objects are created with
        /// their element names, optional ones are null, and each IsValid flag is false, so optional
        /// values read as absent. Numeric and boolean defaults are parsed from schema text with
        /// whitespace collapsed, so "0.0" becomes 0.0 and "-1" becomes -1.
        /// </summary>
        protected override void Init()
        {
            // Resets the shared registration indicator on every construction; nothing else in this
            // class reads it.
            Zalrevel.DrugFile.Registration.iRegistrationIndicator = 0;
            this.m_DefaultValue = new Zalrevel.DrugFileLib.UnitValueType("DefaultValue");
            this.m_DefaultInfVolumeML = Conversions.r8FromString("0.0", WhitespaceRule.Collapse);
            // Null marks MaxValue and Concentration as absent, unlike DefaultValue, Temp and
            // Color, which always get an instance.
            this.m_MaxValue = null;
            this.m_Concentration = null;
            this.m_TempUsed = Conversions.booleanFromString("false", WhitespaceRule.Collapse);
            this.m_Temp = new Zalrevel.DrugFileLib.TemperatureUnitType("Temp");
            this.m_SlowDefault = Conversions.booleanFromString("false", WhitespaceRule.Collapse);
            this.m_Title = "";
            this.m_IsValidTitle = false;
            this.m_AdminName = "";
            this.m_Description = "";
            this.m_IsValidDescription = false;
            this.m_TsNote = "";
            this.m_InDemo = Conversions.booleanFromString("false", WhitespaceRule.Collapse);
            this.m_Edition = Zalrevel.DrugFileLib.Enumerations.EditionTypeEnum.NONE;
            this.m_IsValidEdition = false;
            // EditionDefault starts at -1 but is marked invalid, so reading it throws until a
            // value is assigned.
            this.m_EditionDefault = Conversions.integerFromString("-1", WhitespaceRule.Collapse);
            this.m_IsValidEditionDefault = false;
            this.m_VersionLevel = Conversions.integerFromString("0", WhitespaceRule.Collapse);
            this.m_Location = Zalrevel.DrugFileLib.Enumerations.DrugLocationEnum.ALL;
            this.m_IsValidLocation = false;
            // DrugAvailable and MetaAvailable are the only booleans here that default to true.
            this.m_DrugAvailable = Conversions.booleanFromString("true", WhitespaceRule.Collapse);
            this.m_MetaAvailable = Conversions.booleanFromString("true", WhitespaceRule.Collapse);
            this.m_DrugRFID = "";
            this.m_AdminType = Zalrevel.DrugFileLib.Enumerations.AdminTypeEnum.BOLUS;
            this.m_UnitType = Zalrevel.DrugFileLib.Enumerations.AdminUnitTypeEnum.UNITS_BOLUS;
            this.m_FocusPicture = Zalrevel.DrugFileLib.Enumerations.FocusPictureTypeEnum.PICT_NONE;
            this.m_DisplayDecimals = Conversions.integerFromString("0", WhitespaceRule.Collapse);
            this.m_Color = new Zalrevel.DrugFileLib.ColorType("Color");
            this.m_DrugId = Zalrevel.DrugFileLib.Enumerations.DrugEnum.ACETYLSALICYLIC;
        }

        /// <summary>
        /// Child objects are cloned through their own Clone, so editing the copy's DefaultValue,
        /// MaxValue, Concentration, Temp or Color leaves this object untouched. Scalars, enums and
        /// strings are copied by assignment, which shares the immutable strings. Each IsValid flag
        /// is copied along with its value, so optional elements keep their presence or absence.
        /// </summary>
        public override object Clone()
        {
            // The constructor runs Init, so all fields start at their defaults and are overwritten
            // below; reusing _elementName makes the copy serialize under the same element.
            DrugAdminInfoType retVal = new DrugAdminInfoType(_elementName);

            // Cleared first so that a null source child gives null, not the fresh instance Init
            // created.
            retVal.m_DefaultValue = null;
            if (this.m_DefaultValue != null)
                retVal.m_DefaultValue = (UnitValueType)this.m_DefaultValue.Clone();

            retVal.m_DefaultInfVolumeML = this.m_DefaultInfVolumeML;

            retVal.m_MaxValue = null;
            if (this.m_MaxValue != null)
                retVal.m_MaxValue = (UnitValueType)this.m_MaxValue.Clone();

            retVal.m_Concentration = null;
            if (this.m_Concentration != null)
                retVal.m_Concentration = (UnitValueType)this.m_Concentration.Clone();

            retVal.m_TempUsed = this.m_TempUsed;
            retVal.m_Temp = null;
            if (this.m_Temp != null)
                retVal.m_Temp = (TemperatureUnitType)this.m_Temp.Clone();

            retVal.m_SlowDefault = this.m_SlowDefault;
            retVal.m_Title = this.m_Title;
            retVal.m_IsValidTitle = this.m_IsValidTitle;
            retVal.m_AdminName = this.m_AdminName;
            retVal.m_Description = this.m_Description;
            retVal.m_IsValidDescription = this.m_IsValidDescription;
            retVal.m_TsNote = this.m_TsNote;
            retVal.m_InDemo = this.m_InDemo;
            retVal.m_Edition = this.m_Edition;
            retVal.m_IsValidEdition = this.m_IsValidEdition;
            retVal.m_EditionDefault = this.m_EditionDefault;
            retVal.m_IsValidEditionDefault = this.m_IsValidEditionDefault;
            retVal.m_VersionLevel = this.m_VersionLevel;
            retVal.m_Location = this.m_Location;
            retVal.m_IsValidLocation = this.m_IsValidLocation;
            retVal.m_DrugAvailable = this.m_DrugAvailable;
            retVal.m_MetaAvailable = this.m_MetaAvailable;
            retVal.m_DrugRFID = this.m_DrugRFID;
            retVal.m_AdminType = this.m_AdminType;
            retVal.m_UnitType = this.m_UnitType;
            retVal.m_FocusPicture = this.m_FocusPicture;
            retVal.m_DisplayDecimals = this.m_DisplayDecimals;

            retVal.m_Color = null;
            if (this.m_Color != null)
                retVal.m_Color = (ColorType)this.m_Color.Clone();

            retVal.m_DrugId = this.m_DrugId;
            return retVal;
        }

        /// <summary>
        /// Returns the same string as Namespace below.
        /// </summary>
        protected override string TargetNamespace
        {
            get { return "http://www.zalrevel.com/DrugFile"; }
        }

        /// <summary>
        /// Mandatory child: SetElementName renames the assigned object to DefaultValue, so it
        /// serializes under this element whatever name it was built with.
        /// </summary>
        [ElementInfoSeqClsMnd("DefaultValue", "", XmlObjectBase.XmlElementType.Tree, typeof(Zalrevel.DrugFileLib.UnitValueType), true)]
        public Zalrevel.DrugFileLib.UnitValueType DefaultValue
        {
            get { return (this.m_DefaultValue); }
            set
            {
                Throw_IfPropertyIsNull(value, "DefaultValue");
                if (value != null)
                    SetElementName(value, "DefaultValue");
                this.m_DefaultValue = value;
                NotifyPropertyChanged("DefaultValue");
            }
        }

        /// <summary>
        /// The first argument to CheckElementRestriction is the element's position in the sequence,
        /// counting DefaultValue as 0. Every setter below passes its own position: TempUsed 4,
        /// Title 7, DisplayDecimals 22.
        /// </summary>
        [ElementInfoSeqPrimMnd("DefaultInfVolumeML", "", null, ConversionType.Double, null, WhitespaceRule.Collapse,
                               "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.Double DefaultInfVolumeML
        {
            get { return (this.m_DefaultInfVolumeML); }
            set
            {
                CheckElementRestriction(1, value);
                this.m_DefaultInfVolumeML = value;
                NotifyPropertyChanged("DefaultInfVolumeML");
            }
        }

        /// <summary>
        /// Optional child: assigning null removes the element, and a non-null value is renamed to
        /// MaxValue before it is stored. Class-typed children get no restriction check.
        /// </summary>
        [ElementInfoSeqClsOpt("MaxValue", "", XmlObjectBase.XmlElementType.Tree, typeof(Zalrevel.DrugFileLib.UnitValueType))]
        public Zalrevel.DrugFileLib.UnitValueType MaxValue
        {
            get { return (this.m_MaxValue); }
            set
            {
                if (value == null)
                    this.m_MaxValue = null;
                else
                {
                    SetElementName(value, "MaxValue");
                    this.m_MaxValue = value;
                }
                NotifyPropertyChanged("MaxValue");
            }
        }

        /// <summary>
        /// Same optional-child rule as MaxValue, with the value renamed to Concentration.
        /// </summary>
        [ElementInfoSeqClsOpt("Concentration", "", XmlObjectBase.XmlElementType.Tree, typeof(Zalrevel.DrugFileLib.UnitValueType))]
        public Zalrevel.DrugFileLib.UnitValueType Concentration
        {
            get { return (this.m_Concentration); }
            set
            {
                if (value == null)
                    this.m_Concentration = null;
                else
                {
                    SetElementName(value, "Concentration");
                    this.m_Concentration = value;
                }
                NotifyPropertyChanged("Concentration");
            }
        }

        [ElementInfoSeqPrimMnd("TempUsed", "", null, ConversionType.Boolean, null, WhitespaceRule.Collapse, "", "-1",
                               "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.Boolean TempUsed
        {
            get { return (this.m_TempUsed); }
            set
            {
                CheckElementRestriction(4, value);
                this.m_TempUsed = value;
                NotifyPropertyChanged("TempUsed");
            }
        }

        /// <summary>
        /// Same mandatory-child rule as DefaultValue, with the value renamed to Temp.
        /// </summary>
        [ElementInfoSeqClsMnd("Temp", "", XmlObjectBase.XmlElementType.Tree, typeof(Zalrevel.DrugFileLib.TemperatureUnitType), true)]
        public Zalrevel.DrugFileLib.TemperatureUnitType Temp
        {
            get { return (this.m_Temp); }
            set
            {
                Throw_IfPropertyIsNull(value, "Temp");
                if (value != null)
                    SetElementName(value, "Temp");
                this.m_Temp = value;
                NotifyPropertyChanged("Temp");
            }
        }

        [ElementInfoSeqPrimMnd("SlowDefault", "", null, ConversionType.Boolean, null, WhitespaceRule.Collapse, "", "-1",
                               "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.Boolean SlowDefault
        {
            get { return (this.m_SlowDefault); }
            set
            {
                CheckElementRestriction(6, value);
                this.m_SlowDefault = value;
                NotifyPropertyChanged("SlowDefault");
            }
        }

        /// <summary>
        /// Optional string whose presence flag is IsValidTitle, as named in the attribute.
        /// </summary>
        [ElementInfoSeqPrimOpt("Title", "", "IsValidTitle", null, ConversionType.String, null, WhitespaceRule.Preserve,
                               "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.String Title
        {
            // Reading an absent Title throws LtInvalidStateException instead of returning the
            // empty default, so check IsValidTitle first.
            get
            {
                if (!this.m_IsValidTitle)
                    throw new LtInvalidStateException("The Property Title is not valid. Set TitleValid = true");
                return (this.m_Title);
            }
            set
            {
                // The restriction is checked against the value as passed, before Preserve;
                // AdminName, TsNote and DrugRFID apply Preserve first.
                CheckElementRestriction(7, value);
                value = WhitespaceUtils.Preserve(value);
                // Any assignment, even "", marks Title as present.
                this.m_IsValidTitle = true;
                this.m_Title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public bool IsValidTitle
        {
            get { return (this.m_IsValidTitle); }
            // Only a real change of state does anything. Assigning through Title resets the text
            // to "" and raises a notification, but it also sets the flag to true. The flag is then
            // overwritten with the requested value: false leaves Title absent with "", and true
            // leaves it present with "".
            set
            {
                if (value != this.m_IsValidTitle)
                {
                    this.Title = "";
                    this.m_IsValidTitle = value;
                }
            }
        }

        [ElementInfoSeqPrimMnd("AdminName", "", null, ConversionType.String, null, WhitespaceRule.Preserve, "", "-1",
                               "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.String AdminName
        {
            get { return (this.m_AdminName); }
            set
            {
                // Preserve runs before the restriction check, so the check sees the value that is
                // stored.
                value = WhitespaceUtils.Preserve(value);
                CheckElementRestriction(8, value);
                this.m_AdminName = value;
                NotifyPropertyChanged("AdminName");
            }
        }

        [ElementInfoSeqPrimOpt("Description", "", "IsValidDescription", null, ConversionType.String, null,
                               WhitespaceRule.Preserve, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.String Description
        {
            // Same presence rule as Title: reading throws until Description is set or
            // IsValidDescription becomes true.
            get
            {
                if (!this.m_IsValidDescription)
                    throw new LtInvalidStateException("The Property Description is not valid. Set DescriptionValid = true");
                return (this.m_Description);
            }
            set
            {
                CheckElementRestriction(9, value);
                value = WhitespaceUtils.Preserve(value);
                this.m_IsValidDescription = true;
                this.m_Description = value;
                NotifyPropertyChanged("Description");
            }
        }

        public bool IsValidDescription
        {
            get { return (this.m_IsValidDescription); }
            // Same reset sequence as IsValidTitle: the text becomes "" and the flag ends at the
            // requested value.
            set
            {
                if (value != this.m_IsValidDescription)
                {
                    this.Description = "";
                    this.m_IsValidDescription = value;
                }
            }
        }

        [ElementInfoSeqPrimMnd("TsNote", "", null, ConversionType.String, null, WhitespaceRule.Preserve, "", "-1", "-1",
                               "", "", "", "", "-1", "-1", "-1")]
        public System.String TsNote
        {
            get { return (this.m_TsNote); }
            set
            {
                value = WhitespaceUtils.Preserve(value);
                CheckElementRestriction(10, value);
                this.m_TsNote = value;
                NotifyPropertyChanged("TsNote");
            }
        }

        [ElementInfoSeqPrimMnd("InDemo", "", null, ConversionType.Boolean, null, WhitespaceRule.Collapse, "", "-1", "-1",
                               "", "", "", "", "-1", "-1", "-1")]
        public System.Boolean InDemo
        {
            get { return (this.m_InDemo); }
            set
            {
                CheckElementRestriction(11, value);
                this.m_InDemo = value;
                NotifyPropertyChanged("InDemo");
            }
        }

        /// <summary>
        /// Optional enum: the setter marks it present but runs no restriction check. The attribute
        /// names the Enumerations methods that convert it to and from text.
        /// </summary>
        [ElementInfoSeqEnumOpt("Edition", "", "IsValidEdition", null, typeof(Zalrevel.DrugFileLib.Enumerations), "EditionTypeEnumFromString",
                               "EditionTypeEnumToString")]
        public Zalrevel.DrugFileLib.Enumerations.EditionTypeEnum Edition
        {
            get
            {
                if (!this.m_IsValidEdition)
                    throw new LtInvalidStateException("The Property Edition is not valid. Set EditionValid = true");
                return (this.m_Edition);
            }
            set
            {
                this.m_Edition = value;
                this.m_IsValidEdition = true;
                NotifyPropertyChanged("Edition");
            }
        }

        public bool IsValidEdition
        {
            get { return (this.m_IsValidEdition); }
            set
            {
                // Resetting goes through Edition, which writes NONE and sets the flag to true; the
                // next assignment leaves the flag at the requested value.
                if (value != this.m_IsValidEdition)
                {
                    this.Edition = Zalrevel.DrugFileLib.Enumerations.EditionTypeEnum.NONE;
                    this.m_IsValidEdition = value;
                }
            }
        }

        [ElementInfoSeqPrimOpt("EditionDefault", "", "IsValidEditionDefault", null, ConversionType.Integer, null,
                               WhitespaceRule.Collapse, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
        public LiquidTechnologies.Runtime.Net40.BigInteger EditionDefault
        {
            get
            {
                if (!this.m_IsValidEditionDefault)
                    throw new LtInvalidStateException("The Property EditionDefault is not valid. Set EditionDefaultValid = true");
                return (this.m_EditionDefault);
            }
            set
            {
                // Position 13 follows Edition at 12, which has no check of its own.
                CheckElementRestriction(13, value);
                this.m_IsValidEditionDefault = true;
                this.m_EditionDefault = value;
                NotifyPropertyChanged("EditionDefault");
            }
        }

        public bool IsValidEditionDefault
        {
            get { return (this.m_IsValidEditionDefault); }
            set
            {
                // Toggling in either direction resets the value to -1, the Init default.
                if (value != this.m_IsValidEditionDefault)
                {
                    this.EditionDefault = Conversions.integerFromString("-1", WhitespaceRule.Collapse);
                    this.m_IsValidEditionDefault = value;
                }
            }
        }

        /// <summary>
        /// Mandatory integer with default 0; it can always be read, unlike EditionDefault.
        /// </summary>
        [ElementInfoSeqPrimMnd("VersionLevel", "", null, ConversionType.Integer, null, WhitespaceRule.Collapse, "", "-1",
                               "-1", "", "", "", "", "-1", "-1", "-1")]
        public LiquidTechnologies.Runtime.Net40.BigInteger VersionLevel
        {
            get { return (this.m_VersionLevel); }
            set
            {
                CheckElementRestriction(14, value);
                this.m_VersionLevel = value;
                NotifyPropertyChanged("VersionLevel");
            }
        }

        /// <summary>
        /// Optional like Edition: absent by default, with ALL as the placeholder value.
        /// </summary>
        [ElementInfoSeqEnumOpt("Location", "", "IsValidLocation", null, typeof(Zalrevel.DrugFileLib.Enumerations), "DrugLocationEnumFromString",
                               "DrugLocationEnumToString")]
        public Zalrevel.DrugFileLib.Enumerations.DrugLocationEnum Location
        {
            get
            {
                if (!this.m_IsValidLocation)
                    throw new LtInvalidStateException("The Property Location is not valid. Set LocationValid = true");
                return (this.m_Location);
            }
            set
            {
                this.m_Location = value;
                this.m_IsValidLocation = true;
                NotifyPropertyChanged("Location");
            }
        }

        public bool IsValidLocation
        {
            get { return (this.m_IsValidLocation); }
            set
            {
                // Writes ALL through Location, which sets the flag to true; the flag is then left
                // at the requested value.
                if (value != this.m_IsValidLocation)
                {
                    this.Location = Zalrevel.DrugFileLib.Enumerations.DrugLocationEnum.ALL;
                    this.m_IsValidLocation = value;
                }
            }
        }

        [ElementInfoSeqPrimMnd("DrugAvailable", "", null, ConversionType.Boolean, null, WhitespaceRule.Collapse, "", "-1",
                               "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.Boolean DrugAvailable
        {
            get { return (this.m_DrugAvailable); }
            set
            {
                CheckElementRestriction(16, value);
                this.m_DrugAvailable = value;
                NotifyPropertyChanged("DrugAvailable");
            }
        }

        [ElementInfoSeqPrimMnd("MetaAvailable", "", null, ConversionType.Boolean, null, WhitespaceRule.Collapse, "", "-1",
                               "-1", "", "", "", "", "-1", "-1", "-1")]
        public System.Boolean MetaAvailable
        {
            get { return (this.m_MetaAvailable); }
            set
            {
                CheckElementRestriction(17, value);
                this.m_MetaAvailable = value;
                NotifyPropertyChanged("MetaAvailable");
            }
        }

        [ElementInfoSeqPrimMnd("DrugRFID", "", null, ConversionType.String, null, WhitespaceRule.Preserve, "", "-1", "-1",
                               "", "", "", "", "-1", "-1", "-1")]
        public System.String DrugRFID
        {
            get { return (this.m_DrugRFID); }
            set
            {
                value = WhitespaceUtils.Preserve(value);
                CheckElementRestriction(18, value);
                this.m_DrugRFID = value;
                NotifyPropertyChanged("DrugRFID");
            }
        }

        /// <summary>
        /// The mandatory enums AdminType, UnitType, FocusPicture and DrugId are stored as given,
        /// with only a change notification. Their Init defaults are BOLUS, UNITS_BOLUS, PICT_NONE
        /// and ACETYLSALICYLIC.
        /// </summary>
        [ElementInfoSeqEnumMnd("AdminType", "", null, typeof(Zalrevel.DrugFileLib.Enumerations), "AdminTypeEnumFromString",
                               "AdminTypeEnumToString")]
        public Zalrevel.DrugFileLib.Enumerations.AdminTypeEnum AdminType
        {
            get { return (this.m_AdminType); }
            set
            {
                this.m_AdminType = value;
                NotifyPropertyChanged("AdminType");
            }
        }

        [ElementInfoSeqEnumMnd("UnitType", "", null, typeof(Zalrevel.DrugFileLib.Enumerations), "AdminUnitTypeEnumFromString",
                               "AdminUnitTypeEnumToString")]
        public Zalrevel.DrugFileLib.Enumerations.AdminUnitTypeEnum UnitType
        {
            get { return (this.m_UnitType); }
            set
            {
                this.m_UnitType = value;
                NotifyPropertyChanged("UnitType");
            }
        }

        [ElementInfoSeqEnumMnd("FocusPicture", "", null, typeof(Zalrevel.DrugFileLib.Enumerations), "FocusPictureTypeEnumFromString",
                               "FocusPictureTypeEnumToString")]
        public Zalrevel.DrugFileLib.Enumerations.FocusPictureTypeEnum FocusPicture
        {
            get { return (this.m_FocusPicture); }
            set
            {
                this.m_FocusPicture = value;
                NotifyPropertyChanged("FocusPicture");
            }
        }

        /// <summary>
        /// Position 22 comes after the enum elements at 19 to 21, which are not checked.
        /// </summary>
        [ElementInfoSeqPrimMnd("DisplayDecimals", "", null, ConversionType.Integer, null, WhitespaceRule.Collapse, "", "-1",
                               "-1", "", "", "", "", "-1", "-1", "-1")]
        public LiquidTechnologies.Runtime.Net40.BigInteger DisplayDecimals
        {
            get { return (this.m_DisplayDecimals); }
            set
            {
                CheckElementRestriction(22, value);
                this.m_DisplayDecimals = value;
                NotifyPropertyChanged("DisplayDecimals");
            }
        }

        /// <summary>
        /// Mandatory child at position 23: null goes to Throw_IfPropertyIsNull, and a stored value
        /// is renamed to Color.
        /// </summary>
        [ElementInfoSeqClsMnd("Color", "", XmlObjectBase.XmlElementType.Tree, typeof(Zalrevel.DrugFileLib.ColorType), true)]
        public Zalrevel.DrugFileLib.ColorType Color
        {
            get { return (this.m_Color); }
            set
            {
                Throw_IfPropertyIsNull(value, "Color");
                if (value != null)
                    SetElementName(value, "Color");
                this.m_Color = value;
                NotifyPropertyChanged("Color");
            }
        }

        [ElementInfoSeqEnumMnd("DrugId", "", null, typeof(Zalrevel.DrugFileLib.Enumerations), "DrugEnumFromString",
                               "DrugEnumToString")]
        public Zalrevel.DrugFileLib.Enumerations.DrugEnum DrugId
        {
            get { return (this.m_DrugId); }
            set
            {
                this.m_DrugId = value;
                NotifyPropertyChanged("DrugId");
            }
        }
        public override string Namespace
        {
            get
            {
                return "http://www.zalrevel.com/DrugFile";
            }
        }

        /// <summary>
        /// Returns this object itself as its XmlObjectBase, with no wrapper.
        /// </summary>
        public override XmlObjectBase GetBase()
        {
            return this;
        }
    }
}
