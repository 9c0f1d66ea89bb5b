/*
 * Two generated classes model the schema types SettingsType and SettingsType_Choice for reading
 * and writing XML through the LiquidTechnologies runtime. SettingsType holds a string Default
 * attribute and an optional choice pseudo-element. SettingsType_Choice holds at most one of
 * NumericRange or EnumRange, and records which one by name. The attributes on the classes and
 * properties tell the runtime how each member maps to the schema. Every constructor calls Init,
 * which resets the fields and touches Registration so its static setup runs before the object is
 * used.
 */
using System;
using LiquidTechnologies.Runtime.Silverlight50;
namespace Zalrevel.ManikinCapabilitiesLib {
//Generated from xml schema element SettingsType
[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Sequence, XmlObjectBase.XmlElementType.Element, "SettingsType", "http://www.zalrevel.com/ManikinCapabilities", false, false, LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.TypeNotSet, null, false)]
public class SettingsType : Zalrevel.ManikinCapabilities.XmlCommonBase {
 protected string m_Default ;
 protected SettingsType_Choice m_SettingsType_Choice ;

public SettingsType(){
 _elementName = "SettingsType";
Init();
}

public SettingsType(string elementName){
 _elementName = elementName;
Init();
}

protected override void Init(){
// Writing to this static field forces Registration's static initializer, and with it
// RegisterLicense, to run first.
Zalrevel.ManikinCapabilities.Registration.iRegistrationIndicator = 0;
 m_Default = "" ;
 m_SettingsType_Choice = null ;
}

/// <summary>
/// Deep copy: the choice object is cloned, while the string is shared because strings are
/// immutable.
/// </summary>
public override object Clone(){
SettingsType r = new SettingsType(_elementName);
r.m_Default = m_Default;
r.m_SettingsType_Choice = null;
if(m_SettingsType_Choice != null) {
r.m_SettingsType_Choice = (SettingsType_Choice )m_SettingsType_Choice.Clone();
}
return r;
}

protected override string TargetNamespace {
get { return "http://www.zalrevel.com/ManikinCapabilities"; }
}

// Attribute Default
[AttributeInfoPrimitive("Default", "", LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.XsString, null, LiquidTechnologies.Runtime.Silverlight50.WhitespaceUtils.WhitespaceRule.Preserve, null, "", "-1", "-1", "", "", "", "", "-1", "-1", "-1")]
public string default_{

get{ return this.m_Default; }

// The value goes through the Preserve whitespace rule and is checked against attribute restriction
// 0 before it is stored.
set{ value = WhitespaceUtils.Preserve( value );
CheckAttributeRestriction(0, value);

 this.m_Default = value;
}
} 


//Element SettingsType_Choice
[ElementInfoSeqClsOpt("SettingsType_Choice", "", XmlElementType.PseudoElement, typeof(Zalrevel.ManikinCapabilitiesLib.SettingsType_Choice))]
public SettingsType_Choice SettingsType_Choice{
get{
	return this.m_SettingsType_Choice;
}
set {
// Null clears the optional choice.
if (value == null) {
this.m_SettingsType_Choice = null;
return;
}
 this.m_SettingsType_Choice = value;
}
}


public override string Namespace { 
get { return "http://www.zalrevel.com/ManikinCapabilities"; }
}

#region GetBase
public override XmlObjectBase GetBase(){ return this;}
#endregion
}
}

namespace Zalrevel.ManikinCapabilitiesLib {

//Generated from xml schema element SettingsType_Choice
[XmlObjectInfo(XmlObjectBase.XmlElementGroupType.Choice, XmlObjectBase.XmlElementType.PseudoElement, "SettingsType_Choice", "http://www.zalrevel.com/ManikinCapabilities", false, false, LiquidTechnologies.Runtime.Silverlight50.Conversions.ConversionType.TypeNotSet, null, false)]
public class SettingsType_Choice : Zalrevel.ManikinCapabilities.XmlCommonBase {
 protected NumericRangeType m_NumericRange ;
 protected EnumRangeType m_EnumRange ;
 /// <summary>
 /// The name of the branch that is currently set, or "" when neither branch is set.
 /// </summary>
 protected string _validElement;

public SettingsType_Choice(){
 _elementName = "SettingsType_Choice";
Init();
}

public SettingsType_Choice(string elementName){
 _elementName = elementName;
Init();
}

protected override void Init(){
Zalrevel.ManikinCapabilities.Registration.iRegistrationIndicator = 0;
 m_NumericRange = null ;
 m_EnumRange = null ;
 _validElement = "";
}

//Protected function to clear elements
 protected void ClearChoice(string selectedElement)
{
 m_NumericRange  = null;
 m_EnumRange  = null;
 _validElement = selectedElement;
}

public override object Clone(){
SettingsType_Choice r = new SettingsType_Choice(_elementName);
r.m_NumericRange = null;
if(m_NumericRange != null) {
r.m_NumericRange = (NumericRangeType )m_NumericRange.Clone();
}
r.m_EnumRange = null;
if(m_EnumRange != null) {
r.m_EnumRange = (EnumRangeType )m_EnumRange.Clone();
}
// The clone keeps the same selected branch name as its source.
r._validElement = _validElement;
return r;
}

protected override string TargetNamespace {
get { return "http://www.zalrevel.com/ManikinCapabilities"; }
}

//Element NumericRange
[ElementInfoChoiceClsOpt("NumericRange", "", XmlElementType.Element, typeof(Zalrevel.ManikinCapabilitiesLib.NumericRangeType))]
public NumericRangeType NumericRange{
get{
	return this.m_NumericRange;
}
set {
// Assigning null still clears both branches, so NumericRange = null also drops any EnumRange and
// leaves the selection as "".
ClearChoice(value == null ? "" : "NumericRange");
if (value == null) {
this.m_NumericRange = null;
return;
}
// Gives the value the element name NumericRange, whatever name it was constructed with.
SetElementName(value, "NumericRange");
 this.m_NumericRange = value;
}
}

//Element EnumRange
[ElementInfoChoiceClsOpt("EnumRange", "", XmlElementType.Element, typeof(Zalrevel.ManikinCapabilitiesLib.EnumRangeType))]
public EnumRangeType EnumRange{
get{
	return this.m_EnumRange;
}
set {
ClearChoice(value == null ? "" : "EnumRange");
if (value == null) {
this.m_EnumRange = null;
return;
}
SetElementName(value, "EnumRange");
 this.m_EnumRange = value;
}
}
/// <summary>
/// Read-only; it changes only through the NumericRange and EnumRange setters, or through Init.
/// </summary>
public string ChoiceSelectedElement{get{ return _validElement;}}

public override string Namespace { 
get { return "http://www.zalrevel.com/ManikinCapabilities"; }
}

#region GetBase
public override XmlObjectBase GetBase(){ return this;}
#endregion
}

}
