namespace Zalrevel.UnifiedLogLib
{
    using LiquidTechnologies.Runtime.Silverlight50;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    
    
    /// <summary>
    /// Holds every value list of the log format and the code that turns each one into its schema
    /// string and back. Each list follows the same pattern: a ToString method, a FromString method
    /// and a Names method. When a member is added to any enum, it needs a branch in its ToString
    /// and a case in its FromString. Without the first, the Names method for that enum throws.
    /// Without the second, a value this code writes cannot be read back.
    /// </summary>
    public class Enumerations
    {
        
        /// <summary>
        /// Reflection helper that lists the members of an enum. The Names methods depend on it to
        /// build their lists of valid schema strings.
        /// </summary>
        public static class EnumHelper
        {
            
            /// <summary>
            /// Returns the boxed value of each declared member of enumType, in the order reflection
            /// returns the fields. A type that is not an enum is rejected before any field is read.
            /// Members that share a number each appear once per declared name, so the result can
            /// hold equal values.
            /// </summary>
            public static object[] GetValues(Type enumType)
            {
                // Only enum types are accepted. For any other type the literal-field scan would
                // also pick up ordinary constants, so the result would not be a list of enum
                // members.
                if ((enumType.IsEnum == false))
                {
                    throw new System.ArgumentException(("Type \'" 
                                    + (enumType.Name + "\' is not an enum.")));
                }
                // Starts empty. An enum that declares no members yields an empty array, and the
                // Names method then returns an empty list.
                List<object> arrayList = new List<object>();
                // GetFields with no arguments returns public fields only. That covers every
                // declared member of an enum, because enum members are always public.
                foreach (FieldInfo fieldInfo in enumType.GetFields())
                {
                    // An enum's members are literal constants. The hidden instance field that
                    // holds the underlying number is not literal, so this test keeps it out of the
                    // result.
                    if (fieldInfo.IsLiteral)
                    {
                        // For a static or constant field the object argument is ignored, so
                        // passing the Type here has no effect on the value read. The value comes
                        // back already boxed as the enum type, which lets the callers cast it
                        // straight back.
                        object o = fieldInfo.GetValue(enumType);
                        arrayList.Add(o);
                    }
                }
                // Returns a new array on every call. Callers may change it without affecting later
                // calls.
                return arrayList.ToArray();
            }
        }

        /// <summary>
        /// Marks an entry as correct, wrong or not applicable. The schema strings are the member
        /// names exactly as written, in upper case with underscores. Zero is NOT_APPLICABLE, so an
        /// unset field of this type reads as not applicable.
        /// </summary>
        public enum CorrectnessEnum
        {
            /// <summary>
            ///          
            ///           @date: May 9, 2012
            ///           @desc: Constant value for the CorrectnessEnum enumeration: NOT_APPLICABLE
            ///         
            /// </summary>
            NOT_APPLICABLE = 0,
            /// <summary>
            ///           
            ///           @date: May 9, 2012
            ///           @desc: Constant value for the CorrectnessEnum enumeration: CORRECT
            ///         
            /// </summary>
            CORRECT = 1,
            /// <summary>
            ///           
            ///           @date: May 9, 2012
            ///           @desc: Constant value for the CorrectnessEnum enumeration: WRONG
            ///         
            /// </summary>
            WRONG = 2,
            Correct = CORRECT,
            Wrong = WRONG,
            Incorrect = WRONG,
            INCORRECT = WRONG,
            NotCorrect = WRONG,
            NotApplicable = NOT_APPLICABLE,
            Neutral = NOT_APPLICABLE,
            None = NOT_APPLICABLE,
            NOT_RELEVANT = NOT_APPLICABLE,
            Undefined = NOT_APPLICABLE,
            UNDEFINED = NOT_APPLICABLE,
            Unset = NOT_APPLICABLE,
        }
        
        /// <summary>
        ///     
        ///         @date: Aug 26, 2011
        ///         @desc: Enumeration for comp and vent edit status.
        ///         
        /// </summary>
        public enum EditStatusEnum
        {
            /// <summary>
            ///           
            ///           @date: May 6, 2011
            ///           @desc: Constant value for the EditStatusEnum enumeration: ORIGINAL
            ///         
            /// </summary>
            ORIGINAL = 0,
            /// <summary>
            ///           
            ///           @date: May 6, 2011
            ///           @desc: Constant value for the EditStatusEnum enumeration: ORIGINAL_HIDDEN
            ///         
            /// </summary>
            ORIGINAL_HIDDEN = 1,
            /// <summary>
            ///           
            ///           @date: May 6, 2011
            ///           @desc: Constant value for the EditStatusEnum enumeration: EDITED
            ///         
            /// </summary>
            EDITED = 2,
            /// <summary>
            ///           
            ///           @date: Aug 26, 2011
            ///           @desc: Constant value for the EditStatusEnum enumeration: new
            ///         
            /// </summary>
            new_ = 3,
            Init = ORIGINAL,
            NORMAL = ORIGINAL,
            Edited = EDITED,
            New = new_,
        }
        
        /// <summary>
        ///     
        ///         @date: May 16, 2012
        ///         @desc: Enumeration of all UnifiedLog events.
        ///       
        /// </summary>
        public enum TYPEEvent
        {
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: ShockDelivered
            ///         
            /// </summary>
            ShockDelivered = 0,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprVentLittleMoreVolume
            ///         
            /// </summary>
            CprVentLittleMoreVolume = 1,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprVentMoreVolume
            ///         
            /// </summary>
            CprVentMoreVolume = 2,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprVentMoreOftenRate
            ///         
            /// </summary>
            CprVentMoreOftenRate = 3,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprVentLessOftenRate
            ///         
            /// </summary>
            CprVentLessOftenRate = 4,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprVentSlowerFlowrate
            ///         
            /// </summary>
            CprVentSlowerFlowrate = 5,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprVentLittleSlowerFlowrate
            ///         
            /// </summary>
            CprVentLittleSlowerFlowrate = 6,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprVentFasterFlowrate
            ///         
            /// </summary>
            CprVentFasterFlowrate = 7,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPressLittleDeeper
            ///         
            /// </summary>
            CprPressLittleDeeper = 8,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPressDeeper
            ///         
            /// </summary>
            CprPressDeeper = 9,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPressNotQuiteSoDeep
            ///         
            /// </summary>
            CprPressNotQuiteSoDeep = 10,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPressNotSoDeep
            ///         
            /// </summary>
            CprPressNotSoDeep = 11,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPressLittleFasterRate
            ///         
            /// </summary>
            CprPressLittleFasterRate = 12,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPressFasterRate
            ///         
            /// </summary>
            CprPressFasterRate = 13,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPressLittleSlowerRate
            ///         
            /// </summary>
            CprPressLittleSlowerRate = 14,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPressSlowerRate
            ///         
            /// </summary>
            CprPressSlowerRate = 15,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprDutyCycleFeedback
            ///         
            /// </summary>
            CprDutyCycleFeedback = 16,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprLeaningFeedback
            ///         
            /// </summary>
            CprLeaningFeedback = 17,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprInactivityComp
            ///         
            /// </summary>
            CprInactivityComp = 18,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprInactivityCPR
            ///         
            /// </summary>
            CprInactivityCPR = 19,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprInactivityVent
            ///         
            /// </summary>
            CprInactivityVent = 20,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprCompRate
            ///         
            /// </summary>
            CprCompRate = 21,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprVentRate
            ///         
            /// </summary>
            CprVentRate = 22,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprCompEvent
            ///         
            /// </summary>
            CprCompEvent = 23,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprVentEvent
            ///         
            /// </summary>
            CprVentEvent = 24,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprSessionInfo
            ///         
            /// </summary>
            CprSessionInfo = 25,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprSessionStatistics
            ///         
            /// </summary>
            CprSessionStatistics = 26,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprSessionScore
            ///         
            /// </summary>
            CprSessionScore = 27,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprAedEvent
            ///         
            /// </summary>
            CprAedEvent = 28,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprCprdEvent
            ///         
            /// </summary>
            CprCprdEvent = 29,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPacketLossStart
            ///         
            /// </summary>
            CprPacketLossStart = 30,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: CprPacketLossEnd
            ///         
            /// </summary>
            CprPacketLossEnd = 31,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEvent enumeration: event
            ///         
            /// </summary>
            event_ = 32,
            Compression = 33,
            Ventilation = 34,
            SessionInfo = 35,
            SessionScore = 36,
            SessionStatistics = 37,
            ShockRejected = 38,
            ShockAccepted = 39,
            Shock = 40,
            AEDPadsLoose = 41,
            AEDPadsOK = 42,
            AEDEvent = 43,
            EventLogSet = 44,
        }
        
        /// <summary>
        ///     
        ///         @date: May 16, 2012
        ///         @desc: Enumeration of all UnifiedLog event parameters.
        ///       
        /// </summary>
        public enum TYPEEventParam
        {
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompRate
            ///         
            /// </summary>
            CompRate = 0,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompDepth
            ///         
            /// </summary>
            CompDepth = 1,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompUndershootDepth
            ///         
            /// </summary>
            CompUndershootDepth = 2,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompPeakForce
            ///         
            /// </summary>
            CompPeakForce = 3,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompReleaseForce
            ///         
            /// </summary>
            CompReleaseForce = 4,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompDutyCycle
            ///         
            /// </summary>
            CompDutyCycle = 5,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompDutyCycleValid
            ///         
            /// </summary>
            CompDutyCycleValid = 6,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompLeaning
            ///         
            /// </summary>
            CompLeaning = 7,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompLeadingSlopeTime
            ///         
            /// </summary>
            CompLeadingSlopeTime = 8,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompTrailingSlopeTime
            ///         
            /// </summary>
            CompTrailingSlopeTime = 9,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompTime
            ///         
            /// </summary>
            CompTime = 10,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompForceUnits
            ///         
            /// </summary>
            CompForceUnits = 11,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompDepthUnits
            ///         
            /// </summary>
            CompDepthUnits = 12,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompIncompleteRelease
            ///         
            /// </summary>
            CompIncompleteRelease = 13,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompPeakTime
            ///         
            /// </summary>
            CompPeakTime = 14,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompEndTime
            ///         
            /// </summary>
            CompEndTime = 15,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompInstantaneousPeriod
            ///         
            /// </summary>
            CompInstantaneousPeriod = 16,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHandposXiphoid
            ///         
            /// </summary>
            CompHandposXiphoid = 17,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompReleaseDepth
            ///         
            /// </summary>
            CompReleaseDepth = 18,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompAbsolutePeakDepth
            ///         
            /// </summary>
            CompAbsolutePeakDepth = 19,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompLeaningDepth
            ///         
            /// </summary>
            CompLeaningDepth = 20,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompLeaningForce
            ///         
            /// </summary>
            CompLeaningForce = 21,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHandposError
            ///         
            /// </summary>
            CompHandposError = 22,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompInactivity
            ///         
            /// </summary>
            CompInactivity = 23,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCount
            ///         
            /// </summary>
            CompCount = 24,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCyclesCount
            ///         
            /// </summary>
            CompCyclesCount = 25,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompWithRateInfo
            ///         
            /// </summary>
            CompWithRateInfo = 26,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCorrectReleasePercentage
            ///         
            /// </summary>
            CompCorrectReleasePercentage = 27,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCorrectRatePercentage
            ///         
            /// </summary>
            CompCorrectRatePercentage = 28,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompTooLowRatePercentage
            ///         
            /// </summary>
            CompTooLowRatePercentage = 29,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCorrectDepthPercentage
            ///         
            /// </summary>
            CompCorrectDepthPercentage = 30,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCorrectStrokeLengthPercentage
            ///         
            /// </summary>
            CompCorrectStrokeLengthPercentage = 31,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompAdequateDepthPercentage
            ///         
            /// </summary>
            CompAdequateDepthPercentage = 32,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompMeanDepth
            ///         
            /// </summary>
            CompMeanDepth = 33,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompMeanRate
            ///         
            /// </summary>
            CompMeanRate = 34,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompMeanStrokeLength
            ///         
            /// </summary>
            CompMeanStrokeLength = 35,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompScore
            ///         
            /// </summary>
            CompScore = 36,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompInactivityPeriodCount
            ///         
            /// </summary>
            CompInactivityPeriodCount = 37,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompStdDeviationDepth
            ///         
            /// </summary>
            CompStdDeviationDepth = 38,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompMeanReleaseDepth
            ///         
            /// </summary>
            CompMeanReleaseDepth = 39,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompStdDeviationReleaseDepth
            ///         
            /// </summary>
            CompStdDeviationReleaseDepth = 40,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompStdDeviationRate
            ///         
            /// </summary>
            CompStdDeviationRate = 41,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHandPosCorrectPercentage
            ///         
            /// </summary>
            CompHandPosCorrectPercentage = 42,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHandPosXiphoidErrorPercentage
            ///         
            /// </summary>
            CompHandPosXiphoidErrorPercentage = 43,
            /// <summary>
            ///           
            ///           @date: Apr 29, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompStdDeviationStrokeLength
            ///         
            /// </summary>
            CompStdDeviationStrokeLength = 44,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompReleaseScoreReduction
            ///         
            /// </summary>
            CompReleaseScoreReduction = 45,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompDepthScoreReduction
            ///         
            /// </summary>
            CompDepthScoreReduction = 46,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompDeepDepthScoreReduction
            ///         
            /// </summary>
            CompDeepDepthScoreReduction = 47,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompRateLowScoreReduction
            ///         
            /// </summary>
            CompRateLowScoreReduction = 48,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompRateHighScoreReduction
            ///         
            /// </summary>
            CompRateHighScoreReduction = 49,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHandposScoreReduction
            ///         
            /// </summary>
            CompHandposScoreReduction = 50,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCyclesScoreReduction
            ///         
            /// </summary>
            CompCyclesScoreReduction = 51,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompFlowtimeScoreReduction
            ///         
            /// </summary>
            CompFlowtimeScoreReduction = 52,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompOverallScore
            ///         
            /// </summary>
            CompOverallScore = 53,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompDepthStrokeLengthScoreReduction
            ///         
            /// </summary>
            CompDepthStrokeLengthScoreReduction = 54,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentRate
            ///         
            /// </summary>
            VentRate = 55,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentInflationTime
            ///         
            /// </summary>
            VentInflationTime = 56,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentNoFlowTime
            ///         
            /// </summary>
            VentNoFlowTime = 57,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentRawVolumeZ
            ///         
            /// </summary>
            VentRawVolumeZ = 58,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentVolumeZ
            ///         
            /// </summary>
            VentVolumeZ = 59,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentVolume
            ///         
            /// </summary>
            VentVolume = 60,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentVolumeUnits
            ///         
            /// </summary>
            VentVolumeUnits = 61,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentPeakTime
            ///         
            /// </summary>
            VentPeakTime = 62,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentDuringCompression
            ///         
            /// </summary>
            VentDuringCompression = 63,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentInstantaneousPeriod
            ///         
            /// </summary>
            VentInstantaneousPeriod = 64,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentCount
            ///         
            /// </summary>
            VentCount = 65,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentEndTime
            ///         
            /// </summary>
            VentEndTime = 66,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentCorrectVolumePercentage
            ///         
            /// </summary>
            VentCorrectVolumePercentage = 67,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentTooMuchVolumePercentage
            ///         
            /// </summary>
            VentTooMuchVolumePercentage = 68,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentNotEnoughVolumePercentage
            ///         
            /// </summary>
            VentNotEnoughVolumePercentage = 69,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentMeanRate
            ///         
            /// </summary>
            VentMeanRate = 70,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentMeanVolume
            ///         
            /// </summary>
            VentMeanVolume = 71,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentScore
            ///         
            /// </summary>
            VentScore = 72,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentCyclesCount
            ///         
            /// </summary>
            VentCyclesCount = 73,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentStdDeviationVolume
            ///         
            /// </summary>
            VentStdDeviationVolume = 74,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentStdDeviationRate
            ///         
            /// </summary>
            VentStdDeviationRate = 75,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentCorrectRateCprPercentage
            ///         
            /// </summary>
            VentCorrectRateCprPercentage = 76,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentTooHighRateCprPercentage
            ///         
            /// </summary>
            VentTooHighRateCprPercentage = 77,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentCorrectRateVentOnlyPercentage
            ///         
            /// </summary>
            VentCorrectRateVentOnlyPercentage = 78,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentTooHighRateVentOnlyPercentage
            ///         
            /// </summary>
            VentTooHighRateVentOnlyPercentage = 79,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentCorrectInflationTimePercentage
            ///         
            /// </summary>
            VentCorrectInflationTimePercentage = 80,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentTooFastInflationTimePercentage
            ///         
            /// </summary>
            VentTooFastInflationTimePercentage = 81,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentShallowScoreReduction
            ///         
            /// </summary>
            VentShallowScoreReduction = 82,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentExcessiveScoreReduction
            ///         
            /// </summary>
            VentExcessiveScoreReduction = 83,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentRateLowScoreReduction
            ///         
            /// </summary>
            VentRateLowScoreReduction = 84,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentRateHighScoreReduction
            ///         
            /// </summary>
            VentRateHighScoreReduction = 85,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentPauseScoreReduction
            ///         
            /// </summary>
            VentPauseScoreReduction = 86,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentCyclesScoreReduction
            ///         
            /// </summary>
            VentCyclesScoreReduction = 87,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentOverallScore
            ///         
            /// </summary>
            VentOverallScore = 88,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: InactivityTime
            ///         
            /// </summary>
            InactivityTime = 89,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: InactivityAverageTime
            ///         
            /// </summary>
            InactivityAverageTime = 90,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: ShockEnergy
            ///         
            /// </summary>
            ShockEnergy = 91,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CprProtocol
            ///         
            /// </summary>
            CprProtocol = 92,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: Instructor
            ///         
            /// </summary>
            Instructor = 93,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: Students
            ///         
            /// </summary>
            Students = 94,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: ManikinType
            ///         
            /// </summary>
            ManikinType = 95,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: ManikinFirmwareVersion
            ///         
            /// </summary>
            ManikinFirmwareVersion = 96,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: ManikinStiffness
            ///         
            /// </summary>
            ManikinStiffness = 97,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: ManikinName
            ///         
            /// </summary>
            ManikinName = 98,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: ManikinCompressionCount
            ///         
            /// </summary>
            ManikinCompressionCount = 99,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: ManikinRfidVersion
            ///         
            /// </summary>
            ManikinRfidVersion = 100,
            /// <summary>
            ///           
            ///           @date: Mar 26, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: ManikinSkillGuideVersion
            ///         
            /// </summary>
            ManikinSkillGuideVersion = 101,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: RemoteControl
            ///         
            /// </summary>
            RemoteControl = 102,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: RemoteControlVersion
            ///         
            /// </summary>
            RemoteControlVersion = 103,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: StartTime
            ///         
            /// </summary>
            StartTime = 104,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: EndTime
            ///         
            /// </summary>
            EndTime = 105,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: PrimaryAdvice
            ///         
            /// </summary>
            PrimaryAdvice = 106,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: SecondaryAdvice
            ///         
            /// </summary>
            SecondaryAdvice = 107,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: OverallScore
            ///         
            /// </summary>
            OverallScore = 108,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: FlowTimeScore
            ///         
            /// </summary>
            FlowTimeScore = 109,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CategoryThresholdBasic
            ///         
            /// </summary>
            CategoryThresholdBasic = 110,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CategoryThresholdAdvanced
            ///         
            /// </summary>
            CategoryThresholdAdvanced = 111,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: WaveDelay
            ///         
            /// </summary>
            WaveDelay = 112,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: SoftSurface
            ///         
            /// </summary>
            SoftSurface = 113,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: TotalTime
            ///         
            /// </summary>
            TotalTime = 114,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CprCardId
            ///         
            /// </summary>
            CprCardId = 115,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CprCardTimestamp
            ///         
            /// </summary>
            CprCardTimestamp = 116,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: SessionDuration
            ///         
            /// </summary>
            SessionDuration = 117,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: TimeFirstShock
            ///         
            /// </summary>
            TimeFirstShock = 118,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: TimeFirstComp
            ///         
            /// </summary>
            TimeFirstComp = 119,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: TimeFirstVent
            ///         
            /// </summary>
            TimeFirstVent = 120,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: FlowTimePercentage
            ///         
            /// </summary>
            FlowTimePercentage = 121,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramDepthBin_0
            ///         
            /// </summary>
            CompHistogramDepthBin_0 = 122,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramDepthBin_1
            ///         
            /// </summary>
            CompHistogramDepthBin_1 = 123,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramDepthBin_2
            ///         
            /// </summary>
            CompHistogramDepthBin_2 = 124,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramDepthBin_3
            ///         
            /// </summary>
            CompHistogramDepthBin_3 = 125,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramDepthBin_4
            ///         
            /// </summary>
            CompHistogramDepthBin_4 = 126,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramDepthBin_5
            ///         
            /// </summary>
            CompHistogramDepthBin_5 = 127,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramReleaseBin_0
            ///         
            /// </summary>
            CompHistogramReleaseBin_0 = 128,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramReleaseBin_1
            ///         
            /// </summary>
            CompHistogramReleaseBin_1 = 129,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramReleaseBin_2
            ///         
            /// </summary>
            CompHistogramReleaseBin_2 = 130,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramReleaseBin_3
            ///         
            /// </summary>
            CompHistogramReleaseBin_3 = 131,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramReleaseBin_4
            ///         
            /// </summary>
            CompHistogramReleaseBin_4 = 132,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramReleaseBin_5
            ///         
            /// </summary>
            CompHistogramReleaseBin_5 = 133,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramRateBin_0
            ///         
            /// </summary>
            CompHistogramRateBin_0 = 134,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramRateBin_1
            ///         
            /// </summary>
            CompHistogramRateBin_1 = 135,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramRateBin_2
            ///         
            /// </summary>
            CompHistogramRateBin_2 = 136,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramRateBin_3
            ///         
            /// </summary>
            CompHistogramRateBin_3 = 137,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramRateBin_4
            ///         
            /// </summary>
            CompHistogramRateBin_4 = 138,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramRateBin_5
            ///         
            /// </summary>
            CompHistogramRateBin_5 = 139,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramInactivityBin_0
            ///         
            /// </summary>
            CompHistogramInactivityBin_0 = 140,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramInactivityBin_1
            ///         
            /// </summary>
            CompHistogramInactivityBin_1 = 141,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramInactivityBin_2
            ///         
            /// </summary>
            CompHistogramInactivityBin_2 = 142,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramInactivityBin_3
            ///         
            /// </summary>
            CompHistogramInactivityBin_3 = 143,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramInactivityBin_4
            ///         
            /// </summary>
            CompHistogramInactivityBin_4 = 144,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHistogramInactivityBin_5
            ///         
            /// </summary>
            CompHistogramInactivityBin_5 = 145,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramVolumeBin_0
            ///         
            /// </summary>
            VentHistogramVolumeBin_0 = 146,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramVolumeBin_1
            ///         
            /// </summary>
            VentHistogramVolumeBin_1 = 147,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramVolumeBin_2
            ///         
            /// </summary>
            VentHistogramVolumeBin_2 = 148,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramVolumeBin_3
            ///         
            /// </summary>
            VentHistogramVolumeBin_3 = 149,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramVolumeBin_4
            ///         
            /// </summary>
            VentHistogramVolumeBin_4 = 150,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramVolumeBin_5
            ///         
            /// </summary>
            VentHistogramVolumeBin_5 = 151,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramRateBin_0
            ///         
            /// </summary>
            VentHistogramRateBin_0 = 152,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramRateBin_1
            ///         
            /// </summary>
            VentHistogramRateBin_1 = 153,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramRateBin_2
            ///         
            /// </summary>
            VentHistogramRateBin_2 = 154,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramRateBin_3
            ///         
            /// </summary>
            VentHistogramRateBin_3 = 155,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramRateBin_4
            ///         
            /// </summary>
            VentHistogramRateBin_4 = 156,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentHistogramRateBin_5
            ///         
            /// </summary>
            VentHistogramRateBin_5 = 157,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedType
            ///         
            /// </summary>
            AedType = 158,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedEventType
            ///         
            /// </summary>
            AedEventType = 159,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedDelayedOnTime
            ///         
            /// </summary>
            AedDelayedOnTime = 160,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedScenarioNumber
            ///         
            /// </summary>
            AedScenarioNumber = 161,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedScenarioFrameNumber
            ///         
            /// </summary>
            AedScenarioFrameNumber = 162,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedRemoteScenarioNumber
            ///         
            /// </summary>
            AedRemoteScenarioNumber = 163,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedRemoteOtherButtonId
            ///         
            /// </summary>
            AedRemoteOtherButtonId = 164,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedRemoteApplyToAll
            ///         
            /// </summary>
            AedRemoteApplyToAll = 165,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedECGRhythm
            ///         
            /// </summary>
            AedECGRhythm = 166,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedECGPulseStatus
            ///         
            /// </summary>
            AedECGPulseStatus = 167,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedECGShockableStatus
            ///         
            /// </summary>
            AedECGShockableStatus = 168,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: EventId
            ///         
            /// </summary>
            EventId = 169,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: UserEventType
            ///         
            /// </summary>
            UserEventType = 170,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: SimulationType
            ///         
            /// </summary>
            SimulationType = 171,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: MsgType
            ///         
            /// </summary>
            MsgType = 172,
            /// <summary>
            ///           
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: MsgValue
            ///         
            /// </summary>
            MsgValue = 173,
            /// <summary>
            ///           
            ///           @date: Nov 08, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: Watch
            ///         
            /// </summary>
            Watch = 174,
            /// <summary>
            ///           
            ///           @date: Nov 08, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: VirtualRescuer
            ///         
            /// </summary>
            VirtualRescuer = 175,
            /// <summary>
            ///           
            ///           @date: Dec 18, 2012
            ///           @desc: Constant value for the TYPEEventParam enumeration: Interrupted
            ///         
            /// </summary>
            Interrupted = 176,
            /// <summary>
            ///           
            ///           @date: Jan 3, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: ManikinVersion
            ///         
            /// </summary>
            ManikinVersion = 177,
            /// <summary>
            ///           
            ///           @date: Jan 30, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: FirstCompletion
            ///         
            /// </summary>
            FirstCompletion = 178,
            /// <summary>
            ///           
            ///           @date: Mar 12, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedCprStartTime
            ///         
            /// </summary>
            AedCprStartTime = 179,
            /// <summary>
            ///           
            ///           @date: Mar 12, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedAppliedPadsTime
            ///         
            /// </summary>
            AedAppliedPadsTime = 180,
            /// <summary>
            ///           
            ///           @date: Mar 12, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedShockDeliveredTime
            ///         
            /// </summary>
            AedShockDeliveredTime = 181,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: CprScore
            ///         
            /// </summary>
            CprScore = 182,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedScore
            ///         
            /// </summary>
            AedScore = 183,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedAppliedPadsScore
            ///         
            /// </summary>
            AedAppliedPadsScore = 184,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedShockDeliveredScore
            ///         
            /// </summary>
            AedShockDeliveredScore = 185,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedCprStartedScore
            ///         
            /// </summary>
            AedCprStartedScore = 186,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompShallowDepthScoreReduction
            ///         
            /// </summary>
            CompShallowDepthScoreReduction = 187,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompPerSetFewScoreReduction
            ///         
            /// </summary>
            CompPerSetFewScoreReduction = 188,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompPerSetManyScoreReduction
            ///         
            /// </summary>
            CompPerSetManyScoreReduction = 189,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCompressionReleaseScore
            ///         
            /// </summary>
            CompCompressionReleaseScore = 190,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCompressionDepthScore
            ///         
            /// </summary>
            CompCompressionDepthScore = 191,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompCompressionRateScore
            ///         
            /// </summary>
            CompCompressionRateScore = 192,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: CompHandPositionScore
            ///         
            /// </summary>
            CompHandPositionScore = 193,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentVentilationRateScore
            ///         
            /// </summary>
            VentVentilationRateScore = 194,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentVentilationVolumeScore
            ///         
            /// </summary>
            VentVentilationVolumeScore = 195,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentPerSetFewScoreReduction
            ///         
            /// </summary>
            VentPerSetFewScoreReduction = 196,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentPerSetManyScoreReduction
            ///         
            /// </summary>
            VentPerSetManyScoreReduction = 197,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentNumPreVentilationsScoreReduction
            ///         
            /// </summary>
            VentNumPreVentilationsScoreReduction = 198,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentInflationTimeSlowScoreReduction
            ///         
            /// </summary>
            VentInflationTimeSlowScoreReduction = 199,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: VentInflationTimeFastScoreReduction
            ///         
            /// </summary>
            VentInflationTimeFastScoreReduction = 200,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: VirtualRescuerInterferenceScoreReduction
            ///         
            /// </summary>
            VirtualRescuerInterferenceScoreReduction = 201,
            /// <summary>
            ///           
            ///           @date: Apr 21, 2013
            ///           @desc: Constant value for the TYPEEventParam enumeration: AedInterferenceScoreReduction
            ///         
            /// </summary>
            AedInterferenceScoreReduction = 202,
            CompressionMeanRate = 203,
            CompMsecsToPeakDepth = 204,
            CompAbsoluteDepth = 205,
            CompRelativeDepth = 206,
            TimeSessionEnd = 207,
            TimeEnd = 208,
            HandsPositionError = 209,
            TimeSessionStart = 210,
            SessionTime = 211,
            ScenarioID = 212,
            ParticipantName = 213,
            TotalResult = 214,
            CompressionTotalScore = 215,
            VentilationTotalScore = 216,
            CategoryThreshBasic = 217,
            CategoryThreshAdvanced = 218,
            fFlowTimePercentage = 219,
            CompressionCount = 220,
            CompressionMeanDepth = 221,
            CompressionSDevDepth = 222,
            CompressionCorrectRelease = 223,
            CorrectCompDepth = 224,
            CorrectCompRate = 225,
            VentilationCount = 226,
            VentilationMeanVolume = 227,
            VentilationClassCorrectVolume = 228,
            VentilationClassTooMuchVolume = 229,
            VentilationClassUnderVolume = 230,
            VentilationMeanRate = 231,
            InactivityTimeSeconds = 232,
            InactivityAverageTimeSeconds = 233,
            CycleCount = 234,
            CorrectHandPos = 235,
            AED_Event = 236,
            AED_EventType = 237,
            AED_ECGType = 238,
            VentilationTime = 239,
            VentilationVolume = 240,
            EpochTimeInMsec = 241,
        }
        
        /// <summary>
        /// Scale units. The schema strings are lower case except "milliG". "mm", "milliG" and "ml"
        /// are also used by TYPEUnit, but the two enums are converted separately and do not share
        /// numbers. For example, Mm is 2 here and 10 in TYPEUnit, so a number must never be cast
        /// from one enum to the other.
        /// </summary>
        public enum TYPEScaleUnits
        {
            /// <summary>Gram - The Gram
            /// 
            ///           @date: Jan 17, 2014
            ///           @desc: Constant value for the TYPEScaleUnits enumeration
            ///         </summary>
            Gram = 0,
            /// <summary>MilliG - The MilliG
            /// 
            ///           @date: Jan 17, 2014
            ///           @desc: Constant value for the TYPEScaleUnits enumeration
            ///         </summary>
            MilliG = 1,
            /// <summary>Mm - The Mm
            /// 
            ///           @date: Jan 17, 2014
            ///           @desc: Constant value for the TYPEScaleUnits enumeration
            ///         </summary>
            Mm = 2,
            /// <summary>L - The L
            /// 
            ///           @date: Jan 17, 2014
            ///           @desc: Constant value for the TYPEScaleUnits enumeration
            ///         </summary>
            L = 3,
            /// <summary>Ml - The Ml
            /// 
            ///           @date: Jan 17, 2014
            ///           @desc: Constant value for the TYPEScaleUnits enumeration
            ///         </summary>
            Ml = 4,
        }
        
        /// <summary>
        ///     
        ///         @date: May 16, 2012
        ///         @desc: Enumeration of units.
        ///       
        /// </summary>
        public enum TYPEUnit
        {
            /// <summary>None - None
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            None = 0,
            /// <summary>Bpm - Bpm
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Bpm = 1,
            /// <summary>Rpm - Rpm
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Rpm = 2,
            /// <summary>Lpm - Lpm
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Lpm = 3,
            /// <summary>Percent - Percent
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Percent = 4,
            /// <summary>Sec - Sec
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Sec = 5,
            /// <summary>S - S
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            S = 6,
            /// <summary>Years - Years
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Years = 7,
            /// <summary>Months - Months
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Months = 8,
            /// <summary>Mins - Mins
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Mins = 9,
            /// <summary>Mm - Mm
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Mm = 10,
            /// <summary>Hmm - Hmm
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Hmm = 11,
            /// <summary>Cm - Cm
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Cm = 12,
            /// <summary>Vpm - Vpm
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Vpm = 13,
            /// <summary>Cpm - Cpm
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Cpm = 14,
            /// <summary>MilliG - MilliG
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            MilliG = 15,
            /// <summary>MicroG - MicroG
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            MicroG = 16,
            /// <summary>G - G
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            G = 17,
            /// <summary>Ms - Ms
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Ms = 18,
            /// <summary>Us - Us
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Us = 19,
            /// <summary>Ml - Ml
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            Ml = 20,
            /// <summary>J - J
            /// 
            ///           @date: May 16, 2012
            ///           @desc: Constant value for the TYPEUnit enumeration
            ///         </summary>
            J = 21,
            TimeSecond = 22,
            TimeMillisecond1970 = 23,
            Meter2xHundredth = 24,
            ventilationsPerMin = 25,
            ENUM_GLUNIT_BINARYDEPTHS = 26,
        }
        
        /// <summary>
        /// Waveform kinds. The schema strings are the member names with the first letter in lower
        /// case, such as ChestForce becoming "chestForce". Zero is Other, so an unset field of this
        /// type reads as "other".
        /// </summary>
        public enum TYPEWaveform
        {
            /// <summary>Other - Other
            /// 
            ///           @date: Jan 16, 2014
            ///           @desc: Constant value for the TYPEWaveform enumeration
            ///         </summary>
            Other = 0,
            /// <summary>ChestForce - ChestForce
            /// 
            ///           @date: Jan 16, 2014
            ///           @desc: Constant value for the TYPEWaveform enumeration
            ///         </summary>
            ChestForce = 1,
            /// <summary>ChestAccel - ChestAccel
            /// 
            ///           @date: Jan 16, 2014
            ///           @desc: Constant value for the TYPEWaveform enumeration
            ///         </summary>
            ChestAccel = 2,
            /// <summary>RefAccel - RefAccel
            /// 
            ///           @date: Jan 16, 2014
            ///           @desc: Constant value for the TYPEWaveform enumeration
            ///         </summary>
            RefAccel = 3,
            /// <summary>Comp - Comp
            /// 
            ///           @date: Jan 16, 2014
            ///           @desc: Constant value for the TYPEWaveform enumeration
            ///         </summary>
            Comp = 4,
            /// <summary>Vent - Vent
            /// 
            ///           @date: Jan 16, 2014
            ///           @desc: Constant value for the TYPEWaveform enumeration
            ///         </summary>
            Vent = 5,
        }
        
        /// <summary>
        /// Units in upper-case form. The schema strings match the member names exactly. This list
        /// is separate from TYPEUnit and TYPEScaleUnits: for example, "PERCENT" here and "percent"
        /// there are different strings for different enums.
        /// </summary>
        public enum UnitEnum
        {
            /// <summary>ISO - The ISO
            /// 
            ///           @date: Feb 07, 2018
            ///           @desc: Constant value for the UnitEnum enumeration
            ///         </summary>
            ISO = 0,
            /// <summary>CELSIUS - The CELSIUS
            /// 
            ///           @date: Feb 07, 2018
            ///           @desc: Constant value for the UnitEnum enumeration
            ///         </summary>
            CELSIUS = 1,
            /// <summary>FAHRENHEIT - The FAHRENHEIT
            /// 
            ///           @date: Feb 07, 2018
            ///           @desc: Constant value for the UnitEnum enumeration
            ///         </summary>
            FAHRENHEIT = 2,
            /// <summary>MMHG - The MMHG
            /// 
            ///           @date: Feb 07, 2018
            ///           @desc: Constant value for the UnitEnum enumeration
            ///         </summary>
            MMHG = 3,
            /// <summary>CMH2O - The CMH2O
            /// 
            ///           @date: Feb 07, 2018
            ///           @desc: Constant value for the UnitEnum enumeration
            ///         </summary>
            CMH2O = 4,
            /// <summary>PERCENT - The PERCENT
            /// 
            ///           @date: Feb 07, 2018
            ///           @desc: Constant value for the UnitEnum enumeration
            ///         </summary>
            PERCENT = 5,
            /// <summary>KPASCAL - The KPASCAL
            /// 
            ///           @date: Feb 07, 2018
            ///           @desc: Constant value for the UnitEnum enumeration
            ///         </summary>
            KPASCAL = 6,
        }
        /// <summary>
        /// Writes a scale unit as its schema string. Any number that is not one of the five
        /// declared members, for example a cast from an out-of-range int, falls through to the
        /// exception instead of producing output.
        /// </summary>
        public static string TYPEScaleUnitsToString(TYPEScaleUnits enumValue)
        {
            // Compares against a local copy while the exception message below reports the value as
            // passed in. For an undeclared number, the message shows the number itself, because an
            // enum without a matching name formats as its digits.
            TYPEScaleUnits workingValue = enumValue;
            if (workingValue == TYPEScaleUnits.Gram)
            {
                return "gram";
            }
            else
                if (workingValue == TYPEScaleUnits.MilliG)
                {
                    return "milliG";
                }
                else
                    if (workingValue == TYPEScaleUnits.Mm)
                    {
                        return "mm";
                    }
                    else
                        if (workingValue == TYPEScaleUnits.L)
                        {
                            return "l";
                        }
                        else
                            if (workingValue == TYPEScaleUnits.Ml)
                            {
                                return "ml";
                            }
            // Reached only when no branch matched. Throwing here keeps an invalid value from being
            // written into the document as an empty or made-up string.
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEScaleUnits [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Reads a scale unit from its schema string. The input is passed through
        /// WhitespaceUtils.Collapse first, so matching is done on the collapsed form. The
        /// comparison is exact and case-sensitive. For example, "milliG" matches, while "millig"
        /// and "MilliG" throw.
        /// </summary>
        public static TYPEScaleUnits TYPEScaleUnitsFromString(string enumValue)
        {
            // A C# switch on a string does ordinal, case-sensitive matching. Each case must be
            // spelled exactly as its ToString method writes it, or a value written by this code
            // will fail to read back.
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "gram":
                    return TYPEScaleUnits.Gram;
                case "milliG":
                    return TYPEScaleUnits.MilliG;
                case "mm":
                    return TYPEScaleUnits.Mm;
                case "l":
                    return TYPEScaleUnits.L;
                case "ml":
                    return TYPEScaleUnits.Ml;
            }
            // The message quotes the original input, not the collapsed text that was tested. Stray
            // whitespace therefore still shows in the error text.
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEScaleUnits [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Lists every valid schema string for TYPEScaleUnits. It works by converting each declared
        /// member, so the list always matches what ToString writes. With the five current members
        /// it returns "gram", "milliG", "mm", "l", "ml".
        /// </summary>
        public static List<string> TYPEScaleUnitsNames()
        {
            List<string> list = new List<string>();
            Type enumType = typeof(TYPEScaleUnits);
            foreach (object value in EnumHelper.GetValues(enumType))
            {
                // If a member were declared without a ToString branch, this call would throw, and
                // the whole list would fail rather than skip that member.
                list.Add(TYPEScaleUnitsToString(((TYPEScaleUnits)(value))));
            }
            return list;
        }

        /// <summary>
        /// Writes an edit status as its schema string. Member new_ carries a trailing underscore
        /// only because new is a C# keyword. Its schema string is "NEW", not "new_", so the member
        /// name cannot be used in place of this mapping.
        /// </summary>
        public static string EditStatusEnumToString(Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum enumValue)
        {
            Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum workingValue = enumValue;
            if ((workingValue == Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.ORIGINAL))
            {
                return "ORIGINAL";
            }
            else
                if ((workingValue == Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.ORIGINAL_HIDDEN))
                {
                    return "ORIGINAL_HIDDEN";
                }
                else
                    if ((workingValue == Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.EDITED))
                    {
                        return "EDITED";
                    }
                    else
                        if ((workingValue == Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.new_))
                        {
                            // The one entry in this enum whose string differs from its member
                            // name. FromString maps "NEW" back to new_, which keeps the round trip
                            // consistent.
                            return "NEW";
                        }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Reads an edit status from its schema string after whitespace collapsing. Matching is
        /// exact and upper case. For example, "New" or "new_" throw, and only "NEW" yields new_.
        /// </summary>
        public static Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum EditStatusEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "ORIGINAL":
                    return Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.ORIGINAL;
                case "ORIGINAL_HIDDEN":
                    return Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.ORIGINAL_HIDDEN;
                case "EDITED":
                    return Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.EDITED;
                case "NEW":
                    return Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.new_;
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Lists the edit-status schema strings: "ORIGINAL", "ORIGINAL_HIDDEN", "EDITED", "NEW".
        /// The loop variable is typed as the enum, so each boxed value from GetValues is unboxed by
        /// the foreach conversion.
        /// </summary>
        public static System.Collections.Generic.List<string> EditStatusEnumNames()
        {
            System.Collections.Generic.List<string> valuesList = new System.Collections.Generic.List<string>();
            System.Type enumType = typeof(Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum);
            // The cast in the foreach header succeeds because GetValues returns values boxed as
            // this enum type.
            foreach (Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum i in Zalrevel.UnifiedLogLib.Enumerations.EnumHelper.GetValues(enumType))
            {
                valuesList.Add(EditStatusEnumToString(i));
            }
            return valuesList;
        }

        /// <summary>
        /// Writes a waveform kind as its schema string, using lower camel case. Any undeclared
        /// number throws.
        /// </summary>
        public static string TYPEWaveformToString(TYPEWaveform enumValue)
        {
            TYPEWaveform workingValue = enumValue;
            if (workingValue == TYPEWaveform.Other)
            {
                return "other";
            }
            else
                if (workingValue == TYPEWaveform.ChestForce)
                {
                    return "chestForce";
                }
                else
                    if (workingValue == TYPEWaveform.ChestAccel)
                    {
                        return "chestAccel";
                    }
                    else
                        if (workingValue == TYPEWaveform.RefAccel)
                        {
                            return "refAccel";
                        }
                        else
                            if (workingValue == TYPEWaveform.Comp)
                            {
                                return "comp";
                            }
                            else
                                if (workingValue == TYPEWaveform.Vent)
                                {
                                    return "vent";
                                }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEWaveform [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Reads a waveform kind after whitespace collapsing, with case-sensitive matching. For
        /// example, "ChestForce" throws, while "chestForce" yields ChestForce.
        /// </summary>
        public static TYPEWaveform TYPEWaveformFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "other":
                    return TYPEWaveform.Other;
                case "chestForce":
                    return TYPEWaveform.ChestForce;
                case "chestAccel":
                    return TYPEWaveform.ChestAccel;
                case "refAccel":
                    return TYPEWaveform.RefAccel;
                case "comp":
                    return TYPEWaveform.Comp;
                case "vent":
                    return TYPEWaveform.Vent;
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEWaveform [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Lists the six waveform schema strings in the order reflection returns the members.
        /// </summary>
        public static List<string> TYPEWaveformNames()
        {
            List<string> list = new List<string>();
            Type enumType = typeof(TYPEWaveform);
            foreach (object value in EnumHelper.GetValues(enumType))
            {
                list.Add(TYPEWaveformToString(((TYPEWaveform)(value))));
            }
            return list;
        }
        /// <summary>
        /// Writes an event as its schema string. These strings keep the member names' upper-case
        /// first letter, unlike event parameters. The exception is event_, which is written as
        /// "Event". The underscore exists only because event is a C# keyword, and the schema string
        /// does not carry it.
        /// </summary>
        public static string TYPEEventToString(TYPEEvent enumValue)
        {
            TYPEEvent workingValue = enumValue;
            if (workingValue == TYPEEvent.ShockDelivered)
            {
                return "ShockDelivered";
            }
            else
            if (workingValue == TYPEEvent.CprVentLittleMoreVolume)
            {
                return "CprVentLittleMoreVolume";
            }
            else
            if (workingValue == TYPEEvent.CprVentMoreVolume)
            {
                return "CprVentMoreVolume";
            }
            else
            if (workingValue == TYPEEvent.CprVentMoreOftenRate)
            {
                return "CprVentMoreOftenRate";
            }
            else
            if (workingValue == TYPEEvent.CprVentLessOftenRate)
            {
                return "CprVentLessOftenRate";
            }
            else
            if (workingValue == TYPEEvent.CprVentSlowerFlowrate)
            {
                return "CprVentSlowerFlowrate";
            }
            else
            if (workingValue == TYPEEvent.CprVentLittleSlowerFlowrate)
            {
                return "CprVentLittleSlowerFlowrate";
            }
            else
            if (workingValue == TYPEEvent.CprVentFasterFlowrate)
            {
                return "CprVentFasterFlowrate";
            }
            else
            if (workingValue == TYPEEvent.CprPressLittleDeeper)
            {
                return "CprPressLittleDeeper";
            }
            else
            if (workingValue == TYPEEvent.CprPressDeeper)
            {
                return "CprPressDeeper";
            }
            else
            if (workingValue == TYPEEvent.CprPressNotQuiteSoDeep)
            {
                return "CprPressNotQuiteSoDeep";
            }
            else
            if (workingValue == TYPEEvent.CprPressNotSoDeep)
            {
                return "CprPressNotSoDeep";
            }
            else
            if (workingValue == TYPEEvent.CprPressLittleFasterRate)
            {
                return "CprPressLittleFasterRate";
            }
            else
            if (workingValue == TYPEEvent.CprPressFasterRate)
            {
                return "CprPressFasterRate";
            }
            else
            if (workingValue == TYPEEvent.CprPressLittleSlowerRate)
            {
                return "CprPressLittleSlowerRate";
            }
            else
            if (workingValue == TYPEEvent.CprPressSlowerRate)
            {
                return "CprPressSlowerRate";
            }
            else
            if (workingValue == TYPEEvent.CprDutyCycleFeedback)
            {
                return "CprDutyCycleFeedback";
            }
            else
            if (workingValue == TYPEEvent.CprLeaningFeedback)
            {
                return "CprLeaningFeedback";
            }
            else
            if (workingValue == TYPEEvent.CprInactivityComp)
            {
                return "CprInactivityComp";
            }
            else
            if (workingValue == TYPEEvent.CprInactivityCPR)
            {
                return "CprInactivityCPR";
            }
            else
            if (workingValue == TYPEEvent.CprInactivityVent)
            {
                return "CprInactivityVent";
            }
            else
            if (workingValue == TYPEEvent.CprCompRate)
            {
                return "CprCompRate";
            }
            else
            if (workingValue == TYPEEvent.CprVentRate)
            {
                return "CprVentRate";
            }
            else
            if (workingValue == TYPEEvent.CprCompEvent)
            {
                return "CprCompEvent";
            }
            else
            if (workingValue == TYPEEvent.CprVentEvent)
            {
                return "CprVentEvent";
            }
            else
            if (workingValue == TYPEEvent.CprSessionInfo)
            {
                return "CprSessionInfo";
            }
            else
            if (workingValue == TYPEEvent.CprSessionStatistics)
            {
                return "CprSessionStatistics";
            }
            else
            if (workingValue == TYPEEvent.CprSessionScore)
            {
                return "CprSessionScore";
            }
            else
            if (workingValue == TYPEEvent.CprAedEvent)
            {
                return "CprAedEvent";
            }
            else
            if (workingValue == TYPEEvent.CprCprdEvent)
            {
                return "CprCprdEvent";
            }
            else
            if (workingValue == TYPEEvent.CprPacketLossStart)
            {
                return "CprPacketLossStart";
            }
            else
            if (workingValue == TYPEEvent.CprPacketLossEnd)
            {
                return "CprPacketLossEnd";
            }
            else
            if (workingValue == TYPEEvent.event_)
            {
                // The only event whose schema string differs from its member name. FromString maps
                // "Event" back to event_.
                return "Event";
            }
            else
            if (workingValue == TYPEEvent.Compression)
            {
                return "Compression";
            }
            else
            if (workingValue == TYPEEvent.Ventilation)
            {
                return "Ventilation";
            }
            else
            if (workingValue == TYPEEvent.SessionInfo)
            {
                return "SessionInfo";
            }
            else
            if (workingValue == TYPEEvent.SessionScore)
            {
                return "SessionScore";
            }
            else
            if (workingValue == TYPEEvent.SessionStatistics)
            {
                return "SessionStatistics";
            }
            else
            if (workingValue == TYPEEvent.ShockRejected)
            {
                return "ShockRejected";
            }
            else
            if (workingValue == TYPEEvent.ShockAccepted)
            {
                return "ShockAccepted";
            }
            else
            if (workingValue == TYPEEvent.Shock)
            {
                return "Shock";
            }
            else
            if (workingValue == TYPEEvent.AEDPadsLoose)
            {
                return "AEDPadsLoose";
            }
            else
            if (workingValue == TYPEEvent.AEDPadsOK)
            {
                return "AEDPadsOK";
            }
            else
            if (workingValue == TYPEEvent.AEDEvent)
            {
                return "AEDEvent";
            }
            else
            if (workingValue == TYPEEvent.EventLogSet)
            {
                return "EventLogSet";
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEEvent [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Reads an event from its schema string after whitespace collapsing. Case matters. For
        /// example, "CprInactivityCPR" matches but "CprInactivityCpr" throws, and "event" in lower
        /// case throws.
        /// </summary>
        public static TYPEEvent TYPEEventFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "ShockDelivered":
                    return TYPEEvent.ShockDelivered;
                case "CprVentLittleMoreVolume":
                    return TYPEEvent.CprVentLittleMoreVolume;
                case "CprVentMoreVolume":
                    return TYPEEvent.CprVentMoreVolume;
                case "CprVentMoreOftenRate":
                    return TYPEEvent.CprVentMoreOftenRate;
                case "CprVentLessOftenRate":
                    return TYPEEvent.CprVentLessOftenRate;
                case "CprVentSlowerFlowrate":
                    return TYPEEvent.CprVentSlowerFlowrate;
                case "CprVentLittleSlowerFlowrate":
                    return TYPEEvent.CprVentLittleSlowerFlowrate;
                case "CprVentFasterFlowrate":
                    return TYPEEvent.CprVentFasterFlowrate;
                case "CprPressLittleDeeper":
                    return TYPEEvent.CprPressLittleDeeper;
                case "CprPressDeeper":
                    return TYPEEvent.CprPressDeeper;
                case "CprPressNotQuiteSoDeep":
                    return TYPEEvent.CprPressNotQuiteSoDeep;
                case "CprPressNotSoDeep":
                    return TYPEEvent.CprPressNotSoDeep;
                case "CprPressLittleFasterRate":
                    return TYPEEvent.CprPressLittleFasterRate;
                case "CprPressFasterRate":
                    return TYPEEvent.CprPressFasterRate;
                case "CprPressLittleSlowerRate":
                    return TYPEEvent.CprPressLittleSlowerRate;
                case "CprPressSlowerRate":
                    return TYPEEvent.CprPressSlowerRate;
                case "CprDutyCycleFeedback":
                    return TYPEEvent.CprDutyCycleFeedback;
                case "CprLeaningFeedback":
                    return TYPEEvent.CprLeaningFeedback;
                case "CprInactivityComp":
                    return TYPEEvent.CprInactivityComp;
                case "CprInactivityCPR":
                    return TYPEEvent.CprInactivityCPR;
                case "CprInactivityVent":
                    return TYPEEvent.CprInactivityVent;
                case "CprCompRate":
                    return TYPEEvent.CprCompRate;
                case "CprVentRate":
                    return TYPEEvent.CprVentRate;
                case "CprCompEvent":
                    return TYPEEvent.CprCompEvent;
                case "CprVentEvent":
                    return TYPEEvent.CprVentEvent;
                case "CprSessionInfo":
                    return TYPEEvent.CprSessionInfo;
                case "CprSessionStatistics":
                    return TYPEEvent.CprSessionStatistics;
                case "CprSessionScore":
                    return TYPEEvent.CprSessionScore;
                case "CprAedEvent":
                    return TYPEEvent.CprAedEvent;
                case "CprCprdEvent":
                    return TYPEEvent.CprCprdEvent;
                case "CprPacketLossStart":
                    return TYPEEvent.CprPacketLossStart;
                case "CprPacketLossEnd":
                    return TYPEEvent.CprPacketLossEnd;
                // "Event" with a capital letter, matching what ToString writes for event_.
                case "Event":
                    return TYPEEvent.event_;
                case "Compression":
                    return TYPEEvent.Compression;
                case "Ventilation":
                    return TYPEEvent.Ventilation;
                case "SessionInfo":
                    return TYPEEvent.SessionInfo;
                case "SessionScore":
                    return TYPEEvent.SessionScore;
                case "SessionStatistics":
                    return TYPEEvent.SessionStatistics;
                case "ShockRejected":
                    return TYPEEvent.ShockRejected;
                case "ShockAccepted":
                    return TYPEEvent.ShockAccepted;
                case "Shock":
                    return TYPEEvent.Shock;
                case "AEDPadsLoose":
                    return TYPEEvent.AEDPadsLoose;
                case "AEDPadsOK":
                    return TYPEEvent.AEDPadsOK;
                case "AEDEvent":
                    return TYPEEvent.AEDEvent;
                case "EventLogSet":
                    return TYPEEvent.EventLogSet;
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEEvent [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Lists all 33 event schema strings. An event added to the enum without a ToString branch
        /// would make this method throw.
        /// </summary>
        public static List<string> TYPEEventNames()
        {
            List<string> list = new List<string>();
            Type enumType = typeof(TYPEEvent);
            foreach (object value in EnumHelper.GetValues(enumType))
            {
                list.Add(TYPEEventToString(((TYPEEvent)(value))));
            }
            return list;
        }
        /// <summary>
        /// Writes a correctness value as its schema string, which is identical to its member name.
        /// </summary>
        public static string CorrectnessEnumToString(CorrectnessEnum enumValue)
        {
            CorrectnessEnum workingValue = enumValue;
            if ((workingValue == CorrectnessEnum.NOT_APPLICABLE))
            {
                return "NOT_APPLICABLE";
            }
            else
                if ((workingValue == CorrectnessEnum.CORRECT))
                {
                    return "CORRECT";
                }
                else
                    if ((workingValue == CorrectnessEnum.WRONG))
                    {
                        return "WRONG";
                    }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.CorrectnessEnum [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Reads a correctness value after whitespace collapsing. Only the three exact upper-case
        /// strings are accepted.
        /// </summary>
        public static CorrectnessEnum CorrectnessEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "NOT_APPLICABLE":
                    return CorrectnessEnum.NOT_APPLICABLE;
                case "CORRECT":
                    return CorrectnessEnum.CORRECT;
                case "WRONG":
                    return CorrectnessEnum.WRONG;
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.CorrectnessEnum [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Lists "NOT_APPLICABLE", "CORRECT", "WRONG".
        /// </summary>
        public static List<string> CorrectnessEnumNames()
        {
            List<string> list = new List<string>();
            Type enumType = typeof(CorrectnessEnum);
            foreach (object value in EnumHelper.GetValues(enumType))
            {
                list.Add(CorrectnessEnumToString(((CorrectnessEnum)(value))));
            }
            return list;
        }
        /// <summary>
        /// Writes a unit as its schema string. Most strings are the member name in lower case.
        /// "milliG" and "microG" keep an inner capital, and J is written as upper-case "J". Sec and
        /// S are separate members with separate strings, "sec" and "s", and they are never merged.
        /// </summary>
        public static string TYPEUnitToString(TYPEUnit enumValue)
        {
            TYPEUnit workingValue = enumValue;
            if (workingValue == TYPEUnit.None)
            {
                return "none";
            }
            else
            if (workingValue == TYPEUnit.Bpm)
            {
                return "bpm";
            }
            else
            if (workingValue == TYPEUnit.Rpm)
            {
                return "rpm";
            }
            else
            if (workingValue == TYPEUnit.Lpm)
            {
                return "lpm";
            }
            else
            if (workingValue == TYPEUnit.Percent)
            {
                return "percent";
            }
            else
            if (workingValue == TYPEUnit.Sec)
            {
                return "sec";
            }
            else
            if (workingValue == TYPEUnit.S)
            {
                return "s";
            }
            else
            if (workingValue == TYPEUnit.Years)
            {
                return "years";
            }
            else
            if (workingValue == TYPEUnit.Months)
            {
                return "months";
            }
            else
            if (workingValue == TYPEUnit.Mins)
            {
                return "mins";
            }
            else
            if (workingValue == TYPEUnit.Mm)
            {
                return "mm";
            }
            else
            if (workingValue == TYPEUnit.Hmm)
            {
                return "hmm";
            }
            else
            if (workingValue == TYPEUnit.Cm)
            {
                return "cm";
            }
            else
            if (workingValue == TYPEUnit.Vpm)
            {
                return "vpm";
            }
            else
            if (workingValue == TYPEUnit.Cpm)
            {
                return "cpm";
            }
            else
            if (workingValue == TYPEUnit.MilliG)
            {
                return "milliG";
            }
            else
            if (workingValue == TYPEUnit.MicroG)
            {
                return "microG";
            }
            else
            if (workingValue == TYPEUnit.G)
            {
                return "g";
            }
            else
            if (workingValue == TYPEUnit.Ms)
            {
                return "ms";
            }
            else
            if (workingValue == TYPEUnit.Us)
            {
                return "us";
            }
            else
            if (workingValue == TYPEUnit.Ml)
            {
                return "ml";
            }
            else
            if (workingValue == TYPEUnit.J)
            {
                // Upper case, unlike every other unit string here. FromString accepts "J" only, so
                // a lower-case "j" throws.
                return "J";
            }
            else
            if (workingValue == TYPEUnit.TimeSecond)
            {
                return "timeSecond";
            }
            else
            if (workingValue == TYPEUnit.TimeMillisecond1970)
            {
                return "timeMillisecond1970";
            }
            else
            if (workingValue == TYPEUnit.Meter2xHundredth)
            {
                return "meter2xHundredth";
            }
            else
            if (workingValue == TYPEUnit.ventilationsPerMin)
            {
                return "ventilationsPerMin";
            }
            else
            if (workingValue == TYPEUnit.ENUM_GLUNIT_BINARYDEPTHS)
            {
                return "ENUM_GLUNIT_BINARYDEPTHS";
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEUnit [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Reads a unit after whitespace collapsing. Matching is exact and case-sensitive. For
        /// example, "MilliG" and "milliG " with trailing whitespace are handled differently: the
        /// first throws, and the second matches only if the collapse step removes the trailing
        /// space.
        /// </summary>
        public static TYPEUnit TYPEUnitFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "none":
                    return TYPEUnit.None;
                case "bpm":
                    return TYPEUnit.Bpm;
                case "rpm":
                    return TYPEUnit.Rpm;
                case "lpm":
                    return TYPEUnit.Lpm;
                case "percent":
                    return TYPEUnit.Percent;
                case "sec":
                    return TYPEUnit.Sec;
                case "s":
                    return TYPEUnit.S;
                case "years":
                    return TYPEUnit.Years;
                case "months":
                    return TYPEUnit.Months;
                case "mins":
                    return TYPEUnit.Mins;
                case "mm":
                    return TYPEUnit.Mm;
                case "hmm":
                    return TYPEUnit.Hmm;
                case "cm":
                    return TYPEUnit.Cm;
                case "vpm":
                    return TYPEUnit.Vpm;
                case "cpm":
                    return TYPEUnit.Cpm;
                case "milliG":
                    return TYPEUnit.MilliG;
                case "microG":
                    return TYPEUnit.MicroG;
                case "g":
                    return TYPEUnit.G;
                case "ms":
                    return TYPEUnit.Ms;
                case "us":
                    return TYPEUnit.Us;
                case "ml":
                    return TYPEUnit.Ml;
                case "J":
                    return TYPEUnit.J;
                case "timeSecond":
                    return TYPEUnit.TimeSecond;
                case "timeMillisecond1970":
                    return TYPEUnit.TimeMillisecond1970;
                case "meter2xHundredth":
                    return TYPEUnit.Meter2xHundredth;
                case "ventilationsPerMin":
                    return TYPEUnit.ventilationsPerMin;
                case "ENUM_GLUNIT_BINARYDEPTHS":
                    return TYPEUnit.ENUM_GLUNIT_BINARYDEPTHS;
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEUnit [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Lists all 22 unit schema strings, from "none" through "J".
        /// </summary>
        public static List<string> TYPEUnitNames()
        {
            List<string> list = new List<string>();
            Type enumType = typeof(TYPEUnit);
            foreach (object value in EnumHelper.GetValues(enumType))
            {
                list.Add(TYPEUnitToString(((TYPEUnit)(value))));
            }
            return list;
        }
        /// <summary>
        /// Writes an event parameter as its schema string. The rule is the member name with its
        /// first letter lowered. For example, CompRate becomes "compRate" and AedECGRhythm becomes
        /// "aedECGRhythm", where only the first letter changes. Histogram bins keep their
        /// underscore, so CompHistogramDepthBin_0 becomes "compHistogramDepthBin_0". With 203
        /// members checked in turn, the last member needs about 200 comparisons.
        /// </summary>
        public static string TYPEEventParamToString(TYPEEventParam enumValue)
        {
            TYPEEventParam workingValue = enumValue;
            if (workingValue == TYPEEventParam.CompRate)
            {
                return "compRate";
            }
            else
            if (workingValue == TYPEEventParam.CompDepth)
            {
                return "compDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompUndershootDepth)
            {
                return "compUndershootDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompPeakForce)
            {
                return "compPeakForce";
            }
            else
            if (workingValue == TYPEEventParam.CompReleaseForce)
            {
                return "compReleaseForce";
            }
            else
            if (workingValue == TYPEEventParam.CompDutyCycle)
            {
                return "compDutyCycle";
            }
            else
            if (workingValue == TYPEEventParam.CompDutyCycleValid)
            {
                return "compDutyCycleValid";
            }
            else
            if (workingValue == TYPEEventParam.CompLeaning)
            {
                return "compLeaning";
            }
            else
            if (workingValue == TYPEEventParam.CompLeadingSlopeTime)
            {
                return "compLeadingSlopeTime";
            }
            else
            if (workingValue == TYPEEventParam.CompTrailingSlopeTime)
            {
                return "compTrailingSlopeTime";
            }
            else
            if (workingValue == TYPEEventParam.CompTime)
            {
                return "compTime";
            }
            else
            if (workingValue == TYPEEventParam.CompForceUnits)
            {
                return "compForceUnits";
            }
            else
            if (workingValue == TYPEEventParam.CompDepthUnits)
            {
                return "compDepthUnits";
            }
            else
            if (workingValue == TYPEEventParam.CompIncompleteRelease)
            {
                return "compIncompleteRelease";
            }
            else
            if (workingValue == TYPEEventParam.CompPeakTime)
            {
                return "compPeakTime";
            }
            else
            if (workingValue == TYPEEventParam.CompEndTime)
            {
                return "compEndTime";
            }
            else
            if (workingValue == TYPEEventParam.CompInstantaneousPeriod)
            {
                return "compInstantaneousPeriod";
            }
            else
            if (workingValue == TYPEEventParam.CompHandposXiphoid)
            {
                return "compHandposXiphoid";
            }
            else
            if (workingValue == TYPEEventParam.CompReleaseDepth)
            {
                return "compReleaseDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompAbsolutePeakDepth)
            {
                return "compAbsolutePeakDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompLeaningDepth)
            {
                return "compLeaningDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompLeaningForce)
            {
                return "compLeaningForce";
            }
            else
            if (workingValue == TYPEEventParam.CompHandposError)
            {
                return "compHandposError";
            }
            else
            if (workingValue == TYPEEventParam.CompInactivity)
            {
                return "compInactivity";
            }
            else
            if (workingValue == TYPEEventParam.CompCount)
            {
                return "compCount";
            }
            else
            if (workingValue == TYPEEventParam.CompCyclesCount)
            {
                return "compCyclesCount";
            }
            else
            if (workingValue == TYPEEventParam.CompWithRateInfo)
            {
                return "compWithRateInfo";
            }
            else
            if (workingValue == TYPEEventParam.CompCorrectReleasePercentage)
            {
                return "compCorrectReleasePercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompCorrectRatePercentage)
            {
                return "compCorrectRatePercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompTooLowRatePercentage)
            {
                return "compTooLowRatePercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompCorrectDepthPercentage)
            {
                return "compCorrectDepthPercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompCorrectStrokeLengthPercentage)
            {
                return "compCorrectStrokeLengthPercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompAdequateDepthPercentage)
            {
                return "compAdequateDepthPercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompMeanDepth)
            {
                return "compMeanDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompMeanRate)
            {
                return "compMeanRate";
            }
            else
            if (workingValue == TYPEEventParam.CompMeanStrokeLength)
            {
                return "compMeanStrokeLength";
            }
            else
            if (workingValue == TYPEEventParam.CompScore)
            {
                return "compScore";
            }
            else
            if (workingValue == TYPEEventParam.CompInactivityPeriodCount)
            {
                return "compInactivityPeriodCount";
            }
            else
            if (workingValue == TYPEEventParam.CompStdDeviationDepth)
            {
                return "compStdDeviationDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompMeanReleaseDepth)
            {
                return "compMeanReleaseDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompStdDeviationReleaseDepth)
            {
                return "compStdDeviationReleaseDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompStdDeviationRate)
            {
                return "compStdDeviationRate";
            }
            else
            if (workingValue == TYPEEventParam.CompHandPosCorrectPercentage)
            {
                return "compHandPosCorrectPercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompHandPosXiphoidErrorPercentage)
            {
                return "compHandPosXiphoidErrorPercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompStdDeviationStrokeLength)
            {
                return "compStdDeviationStrokeLength";
            }
            else
            if (workingValue == TYPEEventParam.CompReleaseScoreReduction)
            {
                return "compReleaseScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompDepthScoreReduction)
            {
                return "compDepthScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompDeepDepthScoreReduction)
            {
                return "compDeepDepthScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompRateLowScoreReduction)
            {
                return "compRateLowScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompRateHighScoreReduction)
            {
                return "compRateHighScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompHandposScoreReduction)
            {
                return "compHandposScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompCyclesScoreReduction)
            {
                return "compCyclesScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompFlowtimeScoreReduction)
            {
                return "compFlowtimeScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompOverallScore)
            {
                return "compOverallScore";
            }
            else
            if (workingValue == TYPEEventParam.CompDepthStrokeLengthScoreReduction)
            {
                return "compDepthStrokeLengthScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentRate)
            {
                return "ventRate";
            }
            else
            if (workingValue == TYPEEventParam.VentInflationTime)
            {
                return "ventInflationTime";
            }
            else
            if (workingValue == TYPEEventParam.VentNoFlowTime)
            {
                return "ventNoFlowTime";
            }
            else
            if (workingValue == TYPEEventParam.VentRawVolumeZ)
            {
                return "ventRawVolumeZ";
            }
            else
            if (workingValue == TYPEEventParam.VentVolumeZ)
            {
                return "ventVolumeZ";
            }
            else
            if (workingValue == TYPEEventParam.VentVolume)
            {
                return "ventVolume";
            }
            else
            if (workingValue == TYPEEventParam.VentVolumeUnits)
            {
                return "ventVolumeUnits";
            }
            else
            if (workingValue == TYPEEventParam.VentPeakTime)
            {
                return "ventPeakTime";
            }
            else
            if (workingValue == TYPEEventParam.VentDuringCompression)
            {
                return "ventDuringCompression";
            }
            else
            if (workingValue == TYPEEventParam.VentInstantaneousPeriod)
            {
                return "ventInstantaneousPeriod";
            }
            else
            if (workingValue == TYPEEventParam.VentCount)
            {
                return "ventCount";
            }
            else
            if (workingValue == TYPEEventParam.VentEndTime)
            {
                return "ventEndTime";
            }
            else
            if (workingValue == TYPEEventParam.VentCorrectVolumePercentage)
            {
                return "ventCorrectVolumePercentage";
            }
            else
            if (workingValue == TYPEEventParam.VentTooMuchVolumePercentage)
            {
                return "ventTooMuchVolumePercentage";
            }
            else
            if (workingValue == TYPEEventParam.VentNotEnoughVolumePercentage)
            {
                return "ventNotEnoughVolumePercentage";
            }
            else
            if (workingValue == TYPEEventParam.VentMeanRate)
            {
                return "ventMeanRate";
            }
            else
            if (workingValue == TYPEEventParam.VentMeanVolume)
            {
                return "ventMeanVolume";
            }
            else
            if (workingValue == TYPEEventParam.VentScore)
            {
                return "ventScore";
            }
            else
            if (workingValue == TYPEEventParam.VentCyclesCount)
            {
                return "ventCyclesCount";
            }
            else
            if (workingValue == TYPEEventParam.VentStdDeviationVolume)
            {
                return "ventStdDeviationVolume";
            }
            else
            if (workingValue == TYPEEventParam.VentStdDeviationRate)
            {
                return "ventStdDeviationRate";
            }
            else
            if (workingValue == TYPEEventParam.VentCorrectRateCprPercentage)
            {
                return "ventCorrectRateCprPercentage";
            }
            else
            if (workingValue == TYPEEventParam.VentTooHighRateCprPercentage)
            {
                return "ventTooHighRateCprPercentage";
            }
            else
            if (workingValue == TYPEEventParam.VentCorrectRateVentOnlyPercentage)
            {
                return "ventCorrectRateVentOnlyPercentage";
            }
            else
            if (workingValue == TYPEEventParam.VentTooHighRateVentOnlyPercentage)
            {
                return "ventTooHighRateVentOnlyPercentage";
            }
            else
            if (workingValue == TYPEEventParam.VentCorrectInflationTimePercentage)
            {
                return "ventCorrectInflationTimePercentage";
            }
            else
            if (workingValue == TYPEEventParam.VentTooFastInflationTimePercentage)
            {
                return "ventTooFastInflationTimePercentage";
            }
            else
            if (workingValue == TYPEEventParam.VentShallowScoreReduction)
            {
                return "ventShallowScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentExcessiveScoreReduction)
            {
                return "ventExcessiveScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentRateLowScoreReduction)
            {
                return "ventRateLowScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentRateHighScoreReduction)
            {
                return "ventRateHighScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentPauseScoreReduction)
            {
                return "ventPauseScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentCyclesScoreReduction)
            {
                return "ventCyclesScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentOverallScore)
            {
                return "ventOverallScore";
            }
            else
            if (workingValue == TYPEEventParam.InactivityTime)
            {
                return "inactivityTime";
            }
            else
            if (workingValue == TYPEEventParam.InactivityAverageTime)
            {
                return "inactivityAverageTime";
            }
            else
            if (workingValue == TYPEEventParam.ShockEnergy)
            {
                return "shockEnergy";
            }
            else
            if (workingValue == TYPEEventParam.CprProtocol)
            {
                return "cprProtocol";
            }
            else
            if (workingValue == TYPEEventParam.Instructor)
            {
                return "instructor";
            }
            else
            if (workingValue == TYPEEventParam.Students)
            {
                return "students";
            }
            else
            if (workingValue == TYPEEventParam.ManikinType)
            {
                return "manikinType";
            }
            else
            if (workingValue == TYPEEventParam.ManikinFirmwareVersion)
            {
                return "manikinFirmwareVersion";
            }
            else
            if (workingValue == TYPEEventParam.ManikinStiffness)
            {
                return "manikinStiffness";
            }
            else
            if (workingValue == TYPEEventParam.ManikinName)
            {
                return "manikinName";
            }
            else
            if (workingValue == TYPEEventParam.ManikinCompressionCount)
            {
                return "manikinCompressionCount";
            }
            else
            if (workingValue == TYPEEventParam.ManikinRfidVersion)
            {
                return "manikinRfidVersion";
            }
            else
            if (workingValue == TYPEEventParam.ManikinSkillGuideVersion)
            {
                return "manikinSkillGuideVersion";
            }
            else
            if (workingValue == TYPEEventParam.RemoteControl)
            {
                return "remoteControl";
            }
            else
            if (workingValue == TYPEEventParam.RemoteControlVersion)
            {
                return "remoteControlVersion";
            }
            else
            if (workingValue == TYPEEventParam.StartTime)
            {
                return "startTime";
            }
            else
            if (workingValue == TYPEEventParam.EndTime)
            {
                return "endTime";
            }
            else
            if (workingValue == TYPEEventParam.PrimaryAdvice)
            {
                return "primaryAdvice";
            }
            else
            if (workingValue == TYPEEventParam.SecondaryAdvice)
            {
                return "secondaryAdvice";
            }
            else
            if (workingValue == TYPEEventParam.OverallScore)
            {
                return "overallScore";
            }
            else
            if (workingValue == TYPEEventParam.FlowTimeScore)
            {
                return "flowTimeScore";
            }
            else
            if (workingValue == TYPEEventParam.CategoryThresholdBasic)
            {
                return "categoryThresholdBasic";
            }
            else
            if (workingValue == TYPEEventParam.CategoryThresholdAdvanced)
            {
                return "categoryThresholdAdvanced";
            }
            else
            if (workingValue == TYPEEventParam.WaveDelay)
            {
                return "waveDelay";
            }
            else
            if (workingValue == TYPEEventParam.SoftSurface)
            {
                return "softSurface";
            }
            else
            if (workingValue == TYPEEventParam.TotalTime)
            {
                return "totalTime";
            }
            else
            if (workingValue == TYPEEventParam.CprCardId)
            {
                return "cprCardId";
            }
            else
            if (workingValue == TYPEEventParam.CprCardTimestamp)
            {
                return "cprCardTimestamp";
            }
            else
            if (workingValue == TYPEEventParam.SessionDuration)
            {
                return "sessionDuration";
            }
            else
            if (workingValue == TYPEEventParam.TimeFirstShock)
            {
                return "timeFirstShock";
            }
            else
            if (workingValue == TYPEEventParam.TimeFirstComp)
            {
                return "timeFirstComp";
            }
            else
            if (workingValue == TYPEEventParam.TimeFirstVent)
            {
                return "timeFirstVent";
            }
            else
            if (workingValue == TYPEEventParam.FlowTimePercentage)
            {
                return "flowTimePercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramDepthBin_0)
            {
                return "compHistogramDepthBin_0";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramDepthBin_1)
            {
                return "compHistogramDepthBin_1";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramDepthBin_2)
            {
                return "compHistogramDepthBin_2";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramDepthBin_3)
            {
                return "compHistogramDepthBin_3";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramDepthBin_4)
            {
                return "compHistogramDepthBin_4";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramDepthBin_5)
            {
                return "compHistogramDepthBin_5";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramReleaseBin_0)
            {
                return "compHistogramReleaseBin_0";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramReleaseBin_1)
            {
                return "compHistogramReleaseBin_1";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramReleaseBin_2)
            {
                return "compHistogramReleaseBin_2";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramReleaseBin_3)
            {
                return "compHistogramReleaseBin_3";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramReleaseBin_4)
            {
                return "compHistogramReleaseBin_4";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramReleaseBin_5)
            {
                return "compHistogramReleaseBin_5";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramRateBin_0)
            {
                return "compHistogramRateBin_0";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramRateBin_1)
            {
                return "compHistogramRateBin_1";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramRateBin_2)
            {
                return "compHistogramRateBin_2";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramRateBin_3)
            {
                return "compHistogramRateBin_3";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramRateBin_4)
            {
                return "compHistogramRateBin_4";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramRateBin_5)
            {
                return "compHistogramRateBin_5";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramInactivityBin_0)
            {
                return "compHistogramInactivityBin_0";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramInactivityBin_1)
            {
                return "compHistogramInactivityBin_1";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramInactivityBin_2)
            {
                return "compHistogramInactivityBin_2";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramInactivityBin_3)
            {
                return "compHistogramInactivityBin_3";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramInactivityBin_4)
            {
                return "compHistogramInactivityBin_4";
            }
            else
            if (workingValue == TYPEEventParam.CompHistogramInactivityBin_5)
            {
                return "compHistogramInactivityBin_5";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramVolumeBin_0)
            {
                return "ventHistogramVolumeBin_0";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramVolumeBin_1)
            {
                return "ventHistogramVolumeBin_1";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramVolumeBin_2)
            {
                return "ventHistogramVolumeBin_2";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramVolumeBin_3)
            {
                return "ventHistogramVolumeBin_3";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramVolumeBin_4)
            {
                return "ventHistogramVolumeBin_4";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramVolumeBin_5)
            {
                return "ventHistogramVolumeBin_5";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramRateBin_0)
            {
                return "ventHistogramRateBin_0";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramRateBin_1)
            {
                return "ventHistogramRateBin_1";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramRateBin_2)
            {
                return "ventHistogramRateBin_2";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramRateBin_3)
            {
                return "ventHistogramRateBin_3";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramRateBin_4)
            {
                return "ventHistogramRateBin_4";
            }
            else
            if (workingValue == TYPEEventParam.VentHistogramRateBin_5)
            {
                return "ventHistogramRateBin_5";
            }
            else
            if (workingValue == TYPEEventParam.AedType)
            {
                return "aedType";
            }
            else
            if (workingValue == TYPEEventParam.AedEventType)
            {
                return "aedEventType";
            }
            else
            if (workingValue == TYPEEventParam.AedDelayedOnTime)
            {
                return "aedDelayedOnTime";
            }
            else
            if (workingValue == TYPEEventParam.AedScenarioNumber)
            {
                return "aedScenarioNumber";
            }
            else
            if (workingValue == TYPEEventParam.AedScenarioFrameNumber)
            {
                return "aedScenarioFrameNumber";
            }
            else
            if (workingValue == TYPEEventParam.AedRemoteScenarioNumber)
            {
                return "aedRemoteScenarioNumber";
            }
            else
            if (workingValue == TYPEEventParam.AedRemoteOtherButtonId)
            {
                return "aedRemoteOtherButtonId";
            }
            else
            if (workingValue == TYPEEventParam.AedRemoteApplyToAll)
            {
                return "aedRemoteApplyToAll";
            }
            else
            if (workingValue == TYPEEventParam.AedECGRhythm)
            {
                return "aedECGRhythm";
            }
            else
            if (workingValue == TYPEEventParam.AedECGPulseStatus)
            {
                return "aedECGPulseStatus";
            }
            else
            if (workingValue == TYPEEventParam.AedECGShockableStatus)
            {
                return "aedECGShockableStatus";
            }
            else
            if (workingValue == TYPEEventParam.EventId)
            {
                return "eventId";
            }
            else
            if (workingValue == TYPEEventParam.UserEventType)
            {
                return "userEventType";
            }
            else
            if (workingValue == TYPEEventParam.SimulationType)
            {
                return "simulationType";
            }
            else
            if (workingValue == TYPEEventParam.MsgType)
            {
                return "msgType";
            }
            else
            if (workingValue == TYPEEventParam.MsgValue)
            {
                return "msgValue";
            }
            else
            if (workingValue == TYPEEventParam.Watch)
            {
                return "watch";
            }
            else
            if (workingValue == TYPEEventParam.VirtualRescuer)
            {
                return "virtualRescuer";
            }
            else
            if (workingValue == TYPEEventParam.Interrupted)
            {
                return "interrupted";
            }
            else
            if (workingValue == TYPEEventParam.ManikinVersion)
            {
                return "manikinVersion";
            }
            else
            if (workingValue == TYPEEventParam.FirstCompletion)
            {
                return "firstCompletion";
            }
            else
            if (workingValue == TYPEEventParam.AedCprStartTime)
            {
                return "aedCprStartTime";
            }
            else
            if (workingValue == TYPEEventParam.AedAppliedPadsTime)
            {
                return "aedAppliedPadsTime";
            }
            else
            if (workingValue == TYPEEventParam.AedShockDeliveredTime)
            {
                return "aedShockDeliveredTime";
            }
            else
            if (workingValue == TYPEEventParam.CprScore)
            {
                return "cprScore";
            }
            else
            if (workingValue == TYPEEventParam.AedScore)
            {
                return "aedScore";
            }
            else
            if (workingValue == TYPEEventParam.AedAppliedPadsScore)
            {
                return "aedAppliedPadsScore";
            }
            else
            if (workingValue == TYPEEventParam.AedShockDeliveredScore)
            {
                return "aedShockDeliveredScore";
            }
            else
            if (workingValue == TYPEEventParam.AedCprStartedScore)
            {
                return "aedCprStartedScore";
            }
            else
            if (workingValue == TYPEEventParam.CompShallowDepthScoreReduction)
            {
                return "compShallowDepthScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompPerSetFewScoreReduction)
            {
                return "compPerSetFewScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompPerSetManyScoreReduction)
            {
                return "compPerSetManyScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.CompCompressionReleaseScore)
            {
                return "compCompressionReleaseScore";
            }
            else
            if (workingValue == TYPEEventParam.CompCompressionDepthScore)
            {
                return "compCompressionDepthScore";
            }
            else
            if (workingValue == TYPEEventParam.CompCompressionRateScore)
            {
                return "compCompressionRateScore";
            }
            else
            if (workingValue == TYPEEventParam.CompHandPositionScore)
            {
                return "compHandPositionScore";
            }
            else
            if (workingValue == TYPEEventParam.VentVentilationRateScore)
            {
                return "ventVentilationRateScore";
            }
            else
            if (workingValue == TYPEEventParam.VentVentilationVolumeScore)
            {
                return "ventVentilationVolumeScore";
            }
            else
            if (workingValue == TYPEEventParam.VentPerSetFewScoreReduction)
            {
                return "ventPerSetFewScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentPerSetManyScoreReduction)
            {
                return "ventPerSetManyScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentNumPreVentilationsScoreReduction)
            {
                return "ventNumPreVentilationsScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentInflationTimeSlowScoreReduction)
            {
                return "ventInflationTimeSlowScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VentInflationTimeFastScoreReduction)
            {
                return "ventInflationTimeFastScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.VirtualRescuerInterferenceScoreReduction)
            {
                return "virtualRescuerInterferenceScoreReduction";
            }
            else
            if (workingValue == TYPEEventParam.AedInterferenceScoreReduction)
            {
                return "aedInterferenceScoreReduction";
            }
            // Reached for any number outside 0 to 202, or any number with no branch above.
            else
            if (workingValue == TYPEEventParam.CompressionMeanRate)
            {
                return "compressionMeanRate";
            }
            else
            if (workingValue == TYPEEventParam.CompMsecsToPeakDepth)
            {
                return "compMsecsToPeakDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompAbsoluteDepth)
            {
                return "compAbsoluteDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompRelativeDepth)
            {
                return "compRelativeDepth";
            }
            else
            if (workingValue == TYPEEventParam.TimeSessionEnd)
            {
                return "timeSessionEnd";
            }
            else
            if (workingValue == TYPEEventParam.TimeEnd)
            {
                return "timeEnd";
            }
            else
            if (workingValue == TYPEEventParam.HandsPositionError)
            {
                return "handsPositionError";
            }
            else
            if (workingValue == TYPEEventParam.TimeSessionStart)
            {
                return "timeSessionStart";
            }
            else
            if (workingValue == TYPEEventParam.SessionTime)
            {
                return "sessionTime";
            }
            else
            if (workingValue == TYPEEventParam.ScenarioID)
            {
                return "scenarioID";
            }
            else
            if (workingValue == TYPEEventParam.ParticipantName)
            {
                return "participantName";
            }
            else
            if (workingValue == TYPEEventParam.TotalResult)
            {
                return "totalResult";
            }
            else
            if (workingValue == TYPEEventParam.CompressionTotalScore)
            {
                return "compressionTotalScore";
            }
            else
            if (workingValue == TYPEEventParam.VentilationTotalScore)
            {
                return "ventilationTotalScore";
            }
            else
            if (workingValue == TYPEEventParam.CategoryThreshBasic)
            {
                return "categoryThreshBasic";
            }
            else
            if (workingValue == TYPEEventParam.CategoryThreshAdvanced)
            {
                return "categoryThreshAdvanced";
            }
            else
            if (workingValue == TYPEEventParam.fFlowTimePercentage)
            {
                return "fFlowTimePercentage";
            }
            else
            if (workingValue == TYPEEventParam.CompressionCount)
            {
                return "compressionCount";
            }
            else
            if (workingValue == TYPEEventParam.CompressionMeanDepth)
            {
                return "compressionMeanDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompressionSDevDepth)
            {
                return "compressionSDevDepth";
            }
            else
            if (workingValue == TYPEEventParam.CompressionCorrectRelease)
            {
                return "compressionCorrectRelease";
            }
            else
            if (workingValue == TYPEEventParam.CorrectCompDepth)
            {
                return "correctCompDepth";
            }
            else
            if (workingValue == TYPEEventParam.CorrectCompRate)
            {
                return "correctCompRate";
            }
            else
            if (workingValue == TYPEEventParam.VentilationCount)
            {
                return "ventilationCount";
            }
            else
            if (workingValue == TYPEEventParam.VentilationMeanVolume)
            {
                return "ventilationMeanVolume";
            }
            else
            if (workingValue == TYPEEventParam.VentilationClassCorrectVolume)
            {
                return "ventilationClassCorrectVolume";
            }
            else
            if (workingValue == TYPEEventParam.VentilationClassTooMuchVolume)
            {
                return "ventilationClassTooMuchVolume";
            }
            else
            if (workingValue == TYPEEventParam.VentilationClassUnderVolume)
            {
                return "ventilationClassUnderVolume";
            }
            else
            if (workingValue == TYPEEventParam.VentilationMeanRate)
            {
                return "ventilationMeanRate";
            }
            else
            if (workingValue == TYPEEventParam.InactivityTimeSeconds)
            {
                return "inactivityTimeSeconds";
            }
            else
            if (workingValue == TYPEEventParam.InactivityAverageTimeSeconds)
            {
                return "inactivityAverageTimeSeconds";
            }
            else
            if (workingValue == TYPEEventParam.CycleCount)
            {
                return "cycleCount";
            }
            else
            if (workingValue == TYPEEventParam.CorrectHandPos)
            {
                return "correctHandPos";
            }
            else
            if (workingValue == TYPEEventParam.AED_Event)
            {
                return "aed_Event";
            }
            else
            if (workingValue == TYPEEventParam.AED_EventType)
            {
                return "aed_EventType";
            }
            else
            if (workingValue == TYPEEventParam.AED_ECGType)
            {
                return "aed_ECGType";
            }
            else
            if (workingValue == TYPEEventParam.VentilationTime)
            {
                return "ventilationTime";
            }
            else
            if (workingValue == TYPEEventParam.VentilationVolume)
            {
                return "ventilationVolume";
            }
            else
            if (workingValue == TYPEEventParam.EpochTimeInMsec)
            {
                return "epochTimeInMsec";
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEEventParam [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Reads an event parameter after whitespace collapsing. Case matters at every position.
        /// For example, "CompRate" throws, and only "compRate" is accepted. The histogram names
        /// must include the underscore and bin digit exactly as written.
        /// </summary>
        public static TYPEEventParam TYPEEventParamFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "compRate":
                    return TYPEEventParam.CompRate;
                case "compDepth":
                    return TYPEEventParam.CompDepth;
                case "compUndershootDepth":
                    return TYPEEventParam.CompUndershootDepth;
                case "compPeakForce":
                    return TYPEEventParam.CompPeakForce;
                case "compReleaseForce":
                    return TYPEEventParam.CompReleaseForce;
                case "compDutyCycle":
                    return TYPEEventParam.CompDutyCycle;
                case "compDutyCycleValid":
                    return TYPEEventParam.CompDutyCycleValid;
                case "compLeaning":
                    return TYPEEventParam.CompLeaning;
                case "compLeadingSlopeTime":
                    return TYPEEventParam.CompLeadingSlopeTime;
                case "compTrailingSlopeTime":
                    return TYPEEventParam.CompTrailingSlopeTime;
                case "compTime":
                    return TYPEEventParam.CompTime;
                case "compForceUnits":
                    return TYPEEventParam.CompForceUnits;
                case "compDepthUnits":
                    return TYPEEventParam.CompDepthUnits;
                case "compIncompleteRelease":
                    return TYPEEventParam.CompIncompleteRelease;
                case "compPeakTime":
                    return TYPEEventParam.CompPeakTime;
                case "compEndTime":
                    return TYPEEventParam.CompEndTime;
                case "compInstantaneousPeriod":
                    return TYPEEventParam.CompInstantaneousPeriod;
                case "compHandposXiphoid":
                    return TYPEEventParam.CompHandposXiphoid;
                case "compReleaseDepth":
                    return TYPEEventParam.CompReleaseDepth;
                case "compAbsolutePeakDepth":
                    return TYPEEventParam.CompAbsolutePeakDepth;
                case "compLeaningDepth":
                    return TYPEEventParam.CompLeaningDepth;
                case "compLeaningForce":
                    return TYPEEventParam.CompLeaningForce;
                case "compHandposError":
                    return TYPEEventParam.CompHandposError;
                case "compInactivity":
                    return TYPEEventParam.CompInactivity;
                case "compCount":
                    return TYPEEventParam.CompCount;
                case "compCyclesCount":
                    return TYPEEventParam.CompCyclesCount;
                case "compWithRateInfo":
                    return TYPEEventParam.CompWithRateInfo;
                case "compCorrectReleasePercentage":
                    return TYPEEventParam.CompCorrectReleasePercentage;
                case "compCorrectRatePercentage":
                    return TYPEEventParam.CompCorrectRatePercentage;
                case "compTooLowRatePercentage":
                    return TYPEEventParam.CompTooLowRatePercentage;
                case "compCorrectDepthPercentage":
                    return TYPEEventParam.CompCorrectDepthPercentage;
                case "compCorrectStrokeLengthPercentage":
                    return TYPEEventParam.CompCorrectStrokeLengthPercentage;
                case "compAdequateDepthPercentage":
                    return TYPEEventParam.CompAdequateDepthPercentage;
                case "compMeanDepth":
                    return TYPEEventParam.CompMeanDepth;
                case "compMeanRate":
                    return TYPEEventParam.CompMeanRate;
                case "compMeanStrokeLength":
                    return TYPEEventParam.CompMeanStrokeLength;
                case "compScore":
                    return TYPEEventParam.CompScore;
                case "compInactivityPeriodCount":
                    return TYPEEventParam.CompInactivityPeriodCount;
                case "compStdDeviationDepth":
                    return TYPEEventParam.CompStdDeviationDepth;
                case "compMeanReleaseDepth":
                    return TYPEEventParam.CompMeanReleaseDepth;
                case "compStdDeviationReleaseDepth":
                    return TYPEEventParam.CompStdDeviationReleaseDepth;
                case "compStdDeviationRate":
                    return TYPEEventParam.CompStdDeviationRate;
                case "compHandPosCorrectPercentage":
                    return TYPEEventParam.CompHandPosCorrectPercentage;
                case "compHandPosXiphoidErrorPercentage":
                    return TYPEEventParam.CompHandPosXiphoidErrorPercentage;
                case "compStdDeviationStrokeLength":
                    return TYPEEventParam.CompStdDeviationStrokeLength;
                case "compReleaseScoreReduction":
                    return TYPEEventParam.CompReleaseScoreReduction;
                case "compDepthScoreReduction":
                    return TYPEEventParam.CompDepthScoreReduction;
                case "compDeepDepthScoreReduction":
                    return TYPEEventParam.CompDeepDepthScoreReduction;
                case "compRateLowScoreReduction":
                    return TYPEEventParam.CompRateLowScoreReduction;
                case "compRateHighScoreReduction":
                    return TYPEEventParam.CompRateHighScoreReduction;
                case "compHandposScoreReduction":
                    return TYPEEventParam.CompHandposScoreReduction;
                case "compCyclesScoreReduction":
                    return TYPEEventParam.CompCyclesScoreReduction;
                case "compFlowtimeScoreReduction":
                    return TYPEEventParam.CompFlowtimeScoreReduction;
                case "compOverallScore":
                    return TYPEEventParam.CompOverallScore;
                case "compDepthStrokeLengthScoreReduction":
                    return TYPEEventParam.CompDepthStrokeLengthScoreReduction;
                case "ventRate":
                    return TYPEEventParam.VentRate;
                case "ventInflationTime":
                    return TYPEEventParam.VentInflationTime;
                case "ventNoFlowTime":
                    return TYPEEventParam.VentNoFlowTime;
                case "ventRawVolumeZ":
                    return TYPEEventParam.VentRawVolumeZ;
                case "ventVolumeZ":
                    return TYPEEventParam.VentVolumeZ;
                case "ventVolume":
                    return TYPEEventParam.VentVolume;
                case "ventVolumeUnits":
                    return TYPEEventParam.VentVolumeUnits;
                case "ventPeakTime":
                    return TYPEEventParam.VentPeakTime;
                case "ventDuringCompression":
                    return TYPEEventParam.VentDuringCompression;
                case "ventInstantaneousPeriod":
                    return TYPEEventParam.VentInstantaneousPeriod;
                case "ventCount":
                    return TYPEEventParam.VentCount;
                case "ventEndTime":
                    return TYPEEventParam.VentEndTime;
                case "ventCorrectVolumePercentage":
                    return TYPEEventParam.VentCorrectVolumePercentage;
                case "ventTooMuchVolumePercentage":
                    return TYPEEventParam.VentTooMuchVolumePercentage;
                case "ventNotEnoughVolumePercentage":
                    return TYPEEventParam.VentNotEnoughVolumePercentage;
                case "ventMeanRate":
                    return TYPEEventParam.VentMeanRate;
                case "ventMeanVolume":
                    return TYPEEventParam.VentMeanVolume;
                case "ventScore":
                    return TYPEEventParam.VentScore;
                case "ventCyclesCount":
                    return TYPEEventParam.VentCyclesCount;
                case "ventStdDeviationVolume":
                    return TYPEEventParam.VentStdDeviationVolume;
                case "ventStdDeviationRate":
                    return TYPEEventParam.VentStdDeviationRate;
                case "ventCorrectRateCprPercentage":
                    return TYPEEventParam.VentCorrectRateCprPercentage;
                case "ventTooHighRateCprPercentage":
                    return TYPEEventParam.VentTooHighRateCprPercentage;
                case "ventCorrectRateVentOnlyPercentage":
                    return TYPEEventParam.VentCorrectRateVentOnlyPercentage;
                case "ventTooHighRateVentOnlyPercentage":
                    return TYPEEventParam.VentTooHighRateVentOnlyPercentage;
                case "ventCorrectInflationTimePercentage":
                    return TYPEEventParam.VentCorrectInflationTimePercentage;
                case "ventTooFastInflationTimePercentage":
                    return TYPEEventParam.VentTooFastInflationTimePercentage;
                case "ventShallowScoreReduction":
                    return TYPEEventParam.VentShallowScoreReduction;
                case "ventExcessiveScoreReduction":
                    return TYPEEventParam.VentExcessiveScoreReduction;
                case "ventRateLowScoreReduction":
                    return TYPEEventParam.VentRateLowScoreReduction;
                case "ventRateHighScoreReduction":
                    return TYPEEventParam.VentRateHighScoreReduction;
                case "ventPauseScoreReduction":
                    return TYPEEventParam.VentPauseScoreReduction;
                case "ventCyclesScoreReduction":
                    return TYPEEventParam.VentCyclesScoreReduction;
                case "ventOverallScore":
                    return TYPEEventParam.VentOverallScore;
                case "inactivityTime":
                    return TYPEEventParam.InactivityTime;
                case "inactivityAverageTime":
                    return TYPEEventParam.InactivityAverageTime;
                case "shockEnergy":
                    return TYPEEventParam.ShockEnergy;
                case "cprProtocol":
                    return TYPEEventParam.CprProtocol;
                case "instructor":
                    return TYPEEventParam.Instructor;
                case "students":
                    return TYPEEventParam.Students;
                case "manikinType":
                    return TYPEEventParam.ManikinType;
                case "manikinFirmwareVersion":
                    return TYPEEventParam.ManikinFirmwareVersion;
                case "manikinStiffness":
                    return TYPEEventParam.ManikinStiffness;
                case "manikinName":
                    return TYPEEventParam.ManikinName;
                case "manikinCompressionCount":
                    return TYPEEventParam.ManikinCompressionCount;
                case "manikinRfidVersion":
                    return TYPEEventParam.ManikinRfidVersion;
                case "manikinSkillGuideVersion":
                    return TYPEEventParam.ManikinSkillGuideVersion;
                case "remoteControl":
                    return TYPEEventParam.RemoteControl;
                case "remoteControlVersion":
                    return TYPEEventParam.RemoteControlVersion;
                case "startTime":
                    return TYPEEventParam.StartTime;
                case "endTime":
                    return TYPEEventParam.EndTime;
                case "primaryAdvice":
                    return TYPEEventParam.PrimaryAdvice;
                case "secondaryAdvice":
                    return TYPEEventParam.SecondaryAdvice;
                case "overallScore":
                    return TYPEEventParam.OverallScore;
                case "flowTimeScore":
                    return TYPEEventParam.FlowTimeScore;
                case "categoryThresholdBasic":
                    return TYPEEventParam.CategoryThresholdBasic;
                case "categoryThresholdAdvanced":
                    return TYPEEventParam.CategoryThresholdAdvanced;
                case "waveDelay":
                    return TYPEEventParam.WaveDelay;
                case "softSurface":
                    return TYPEEventParam.SoftSurface;
                case "totalTime":
                    return TYPEEventParam.TotalTime;
                case "cprCardId":
                    return TYPEEventParam.CprCardId;
                case "cprCardTimestamp":
                    return TYPEEventParam.CprCardTimestamp;
                case "sessionDuration":
                    return TYPEEventParam.SessionDuration;
                case "timeFirstShock":
                    return TYPEEventParam.TimeFirstShock;
                case "timeFirstComp":
                    return TYPEEventParam.TimeFirstComp;
                case "timeFirstVent":
                    return TYPEEventParam.TimeFirstVent;
                case "flowTimePercentage":
                    return TYPEEventParam.FlowTimePercentage;
                case "compHistogramDepthBin_0":
                    return TYPEEventParam.CompHistogramDepthBin_0;
                case "compHistogramDepthBin_1":
                    return TYPEEventParam.CompHistogramDepthBin_1;
                case "compHistogramDepthBin_2":
                    return TYPEEventParam.CompHistogramDepthBin_2;
                case "compHistogramDepthBin_3":
                    return TYPEEventParam.CompHistogramDepthBin_3;
                case "compHistogramDepthBin_4":
                    return TYPEEventParam.CompHistogramDepthBin_4;
                case "compHistogramDepthBin_5":
                    return TYPEEventParam.CompHistogramDepthBin_5;
                case "compHistogramReleaseBin_0":
                    return TYPEEventParam.CompHistogramReleaseBin_0;
                case "compHistogramReleaseBin_1":
                    return TYPEEventParam.CompHistogramReleaseBin_1;
                case "compHistogramReleaseBin_2":
                    return TYPEEventParam.CompHistogramReleaseBin_2;
                case "compHistogramReleaseBin_3":
                    return TYPEEventParam.CompHistogramReleaseBin_3;
                case "compHistogramReleaseBin_4":
                    return TYPEEventParam.CompHistogramReleaseBin_4;
                case "compHistogramReleaseBin_5":
                    return TYPEEventParam.CompHistogramReleaseBin_5;
                case "compHistogramRateBin_0":
                    return TYPEEventParam.CompHistogramRateBin_0;
                case "compHistogramRateBin_1":
                    return TYPEEventParam.CompHistogramRateBin_1;
                case "compHistogramRateBin_2":
                    return TYPEEventParam.CompHistogramRateBin_2;
                case "compHistogramRateBin_3":
                    return TYPEEventParam.CompHistogramRateBin_3;
                case "compHistogramRateBin_4":
                    return TYPEEventParam.CompHistogramRateBin_4;
                case "compHistogramRateBin_5":
                    return TYPEEventParam.CompHistogramRateBin_5;
                case "compHistogramInactivityBin_0":
                    return TYPEEventParam.CompHistogramInactivityBin_0;
                case "compHistogramInactivityBin_1":
                    return TYPEEventParam.CompHistogramInactivityBin_1;
                case "compHistogramInactivityBin_2":
                    return TYPEEventParam.CompHistogramInactivityBin_2;
                case "compHistogramInactivityBin_3":
                    return TYPEEventParam.CompHistogramInactivityBin_3;
                case "compHistogramInactivityBin_4":
                    return TYPEEventParam.CompHistogramInactivityBin_4;
                case "compHistogramInactivityBin_5":
                    return TYPEEventParam.CompHistogramInactivityBin_5;
                case "ventHistogramVolumeBin_0":
                    return TYPEEventParam.VentHistogramVolumeBin_0;
                case "ventHistogramVolumeBin_1":
                    return TYPEEventParam.VentHistogramVolumeBin_1;
                case "ventHistogramVolumeBin_2":
                    return TYPEEventParam.VentHistogramVolumeBin_2;
                case "ventHistogramVolumeBin_3":
                    return TYPEEventParam.VentHistogramVolumeBin_3;
                case "ventHistogramVolumeBin_4":
                    return TYPEEventParam.VentHistogramVolumeBin_4;
                case "ventHistogramVolumeBin_5":
                    return TYPEEventParam.VentHistogramVolumeBin_5;
                case "ventHistogramRateBin_0":
                    return TYPEEventParam.VentHistogramRateBin_0;
                case "ventHistogramRateBin_1":
                    return TYPEEventParam.VentHistogramRateBin_1;
                case "ventHistogramRateBin_2":
                    return TYPEEventParam.VentHistogramRateBin_2;
                case "ventHistogramRateBin_3":
                    return TYPEEventParam.VentHistogramRateBin_3;
                case "ventHistogramRateBin_4":
                    return TYPEEventParam.VentHistogramRateBin_4;
                case "ventHistogramRateBin_5":
                    return TYPEEventParam.VentHistogramRateBin_5;
                case "aedType":
                    return TYPEEventParam.AedType;
                case "aedEventType":
                    return TYPEEventParam.AedEventType;
                case "aedDelayedOnTime":
                    return TYPEEventParam.AedDelayedOnTime;
                case "aedScenarioNumber":
                    return TYPEEventParam.AedScenarioNumber;
                case "aedScenarioFrameNumber":
                    return TYPEEventParam.AedScenarioFrameNumber;
                case "aedRemoteScenarioNumber":
                    return TYPEEventParam.AedRemoteScenarioNumber;
                case "aedRemoteOtherButtonId":
                    return TYPEEventParam.AedRemoteOtherButtonId;
                case "aedRemoteApplyToAll":
                    return TYPEEventParam.AedRemoteApplyToAll;
                case "aedECGRhythm":
                    return TYPEEventParam.AedECGRhythm;
                case "aedECGPulseStatus":
                    return TYPEEventParam.AedECGPulseStatus;
                case "aedECGShockableStatus":
                    return TYPEEventParam.AedECGShockableStatus;
                case "eventId":
                    return TYPEEventParam.EventId;
                case "userEventType":
                    return TYPEEventParam.UserEventType;
                case "simulationType":
                    return TYPEEventParam.SimulationType;
                case "msgType":
                    return TYPEEventParam.MsgType;
                case "msgValue":
                    return TYPEEventParam.MsgValue;
                case "watch":
                    return TYPEEventParam.Watch;
                case "virtualRescuer":
                    return TYPEEventParam.VirtualRescuer;
                case "interrupted":
                    return TYPEEventParam.Interrupted;
                case "manikinVersion":
                    return TYPEEventParam.ManikinVersion;
                case "firstCompletion":
                    return TYPEEventParam.FirstCompletion;
                case "aedCprStartTime":
                    return TYPEEventParam.AedCprStartTime;
                case "aedAppliedPadsTime":
                    return TYPEEventParam.AedAppliedPadsTime;
                case "aedShockDeliveredTime":
                    return TYPEEventParam.AedShockDeliveredTime;
                case "cprScore":
                    return TYPEEventParam.CprScore;
                case "aedScore":
                    return TYPEEventParam.AedScore;
                case "aedAppliedPadsScore":
                    return TYPEEventParam.AedAppliedPadsScore;
                case "aedShockDeliveredScore":
                    return TYPEEventParam.AedShockDeliveredScore;
                case "aedCprStartedScore":
                    return TYPEEventParam.AedCprStartedScore;
                case "compShallowDepthScoreReduction":
                    return TYPEEventParam.CompShallowDepthScoreReduction;
                case "compPerSetFewScoreReduction":
                    return TYPEEventParam.CompPerSetFewScoreReduction;
                case "compPerSetManyScoreReduction":
                    return TYPEEventParam.CompPerSetManyScoreReduction;
                case "compCompressionReleaseScore":
                    return TYPEEventParam.CompCompressionReleaseScore;
                case "compCompressionDepthScore":
                    return TYPEEventParam.CompCompressionDepthScore;
                case "compCompressionRateScore":
                    return TYPEEventParam.CompCompressionRateScore;
                case "compHandPositionScore":
                    return TYPEEventParam.CompHandPositionScore;
                case "ventVentilationRateScore":
                    return TYPEEventParam.VentVentilationRateScore;
                case "ventVentilationVolumeScore":
                    return TYPEEventParam.VentVentilationVolumeScore;
                case "ventPerSetFewScoreReduction":
                    return TYPEEventParam.VentPerSetFewScoreReduction;
                case "ventPerSetManyScoreReduction":
                    return TYPEEventParam.VentPerSetManyScoreReduction;
                case "ventNumPreVentilationsScoreReduction":
                    return TYPEEventParam.VentNumPreVentilationsScoreReduction;
                case "ventInflationTimeSlowScoreReduction":
                    return TYPEEventParam.VentInflationTimeSlowScoreReduction;
                case "ventInflationTimeFastScoreReduction":
                    return TYPEEventParam.VentInflationTimeFastScoreReduction;
                case "virtualRescuerInterferenceScoreReduction":
                    return TYPEEventParam.VirtualRescuerInterferenceScoreReduction;
                case "aedInterferenceScoreReduction":
                    return TYPEEventParam.AedInterferenceScoreReduction;
                case "compressionMeanRate":
                    return TYPEEventParam.CompressionMeanRate;
                case "compMsecsToPeakDepth":
                    return TYPEEventParam.CompMsecsToPeakDepth;
                case "compAbsoluteDepth":
                    return TYPEEventParam.CompAbsoluteDepth;
                case "compRelativeDepth":
                    return TYPEEventParam.CompRelativeDepth;
                case "timeSessionEnd":
                    return TYPEEventParam.TimeSessionEnd;
                case "timeEnd":
                    return TYPEEventParam.TimeEnd;
                case "handsPositionError":
                    return TYPEEventParam.HandsPositionError;
                case "timeSessionStart":
                    return TYPEEventParam.TimeSessionStart;
                case "sessionTime":
                    return TYPEEventParam.SessionTime;
                case "scenarioID":
                    return TYPEEventParam.ScenarioID;
                case "participantName":
                    return TYPEEventParam.ParticipantName;
                case "totalResult":
                    return TYPEEventParam.TotalResult;
                case "compressionTotalScore":
                    return TYPEEventParam.CompressionTotalScore;
                case "ventilationTotalScore":
                    return TYPEEventParam.VentilationTotalScore;
                case "categoryThreshBasic":
                    return TYPEEventParam.CategoryThreshBasic;
                case "categoryThreshAdvanced":
                    return TYPEEventParam.CategoryThreshAdvanced;
                case "fFlowTimePercentage":
                    return TYPEEventParam.fFlowTimePercentage;
                case "compressionCount":
                    return TYPEEventParam.CompressionCount;
                case "compressionMeanDepth":
                    return TYPEEventParam.CompressionMeanDepth;
                case "compressionSDevDepth":
                    return TYPEEventParam.CompressionSDevDepth;
                case "compressionCorrectRelease":
                    return TYPEEventParam.CompressionCorrectRelease;
                case "correctCompDepth":
                    return TYPEEventParam.CorrectCompDepth;
                case "correctCompRate":
                    return TYPEEventParam.CorrectCompRate;
                case "ventilationCount":
                    return TYPEEventParam.VentilationCount;
                case "ventilationMeanVolume":
                    return TYPEEventParam.VentilationMeanVolume;
                case "ventilationClassCorrectVolume":
                    return TYPEEventParam.VentilationClassCorrectVolume;
                case "ventilationClassTooMuchVolume":
                    return TYPEEventParam.VentilationClassTooMuchVolume;
                case "ventilationClassUnderVolume":
                    return TYPEEventParam.VentilationClassUnderVolume;
                case "ventilationMeanRate":
                    return TYPEEventParam.VentilationMeanRate;
                case "inactivityTimeSeconds":
                    return TYPEEventParam.InactivityTimeSeconds;
                case "inactivityAverageTimeSeconds":
                    return TYPEEventParam.InactivityAverageTimeSeconds;
                case "cycleCount":
                    return TYPEEventParam.CycleCount;
                case "correctHandPos":
                    return TYPEEventParam.CorrectHandPos;
                case "aed_Event":
                    return TYPEEventParam.AED_Event;
                case "aed_EventType":
                    return TYPEEventParam.AED_EventType;
                case "aed_ECGType":
                    return TYPEEventParam.AED_ECGType;
                case "ventilationTime":
                    return TYPEEventParam.VentilationTime;
                case "ventilationVolume":
                    return TYPEEventParam.VentilationVolume;
                case "epochTimeInMsec":
                    return TYPEEventParam.EpochTimeInMsec;
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.TYPEEventParam [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Lists all 203 event-parameter schema strings. A member declared without a ToString
        /// branch would make this method throw.
        /// </summary>
        public static List<string> TYPEEventParamNames()
        {
            List<string> list = new List<string>();
            Type enumType = typeof(TYPEEventParam);
            foreach (object value in EnumHelper.GetValues(enumType))
            {
                list.Add(TYPEEventParamToString(((TYPEEventParam)(value))));
            }
            return list;
        }
        /// <summary>
        /// Writes a unit from the upper-case set as its schema string, identical to its member
        /// name.
        /// </summary>
        public static string UnitEnumToString(UnitEnum enumValue)
        {
            UnitEnum workingValue = enumValue;
            if (workingValue == UnitEnum.ISO)
            {
                return "ISO";
            }
            else
                if (workingValue == UnitEnum.CELSIUS)
                {
                    return "CELSIUS";
                }
                else
                    if (workingValue == UnitEnum.FAHRENHEIT)
                    {
                        return "FAHRENHEIT";
                    }
                    else
                        if (workingValue == UnitEnum.MMHG)
                        {
                            return "MMHG";
                        }
                        else
                            if (workingValue == UnitEnum.CMH2O)
                            {
                                return "CMH2O";
                            }
                            else
                                if (workingValue == UnitEnum.PERCENT)
                                {
                                    return "PERCENT";
                                }
                                else
                                    if (workingValue == UnitEnum.KPASCAL)
                                    {
                                        return "KPASCAL";
                                    }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.UnitEnum [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Reads a unit from the upper-case set after whitespace collapsing. Lower-case forms such
        /// as "percent" belong to TYPEUnit and throw here.
        /// </summary>
        public static UnitEnum UnitEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "ISO":
                    return UnitEnum.ISO;
                case "CELSIUS":
                    return UnitEnum.CELSIUS;
                case "FAHRENHEIT":
                    return UnitEnum.FAHRENHEIT;
                case "MMHG":
                    return UnitEnum.MMHG;
                case "CMH2O":
                    return UnitEnum.CMH2O;
                case "PERCENT":
                    return UnitEnum.PERCENT;
                case "KPASCAL":
                    return UnitEnum.KPASCAL;
            }
            throw new LtInvalidValueException(("Unknown enumeration value for Zalrevel.UnifiedLogLib.Enumerations.UnitEnum [" 
                            + (enumValue + "]")));
        }
        
        /// <summary>
        /// Lists "ISO", "CELSIUS", "FAHRENHEIT", "MMHG", "CMH2O", "PERCENT", "KPASCAL".
        /// </summary>
        public static List<string> UnitEnumNames()
        {
            List<string> list = new List<string>();
            Type enumType = typeof(UnitEnum);
            foreach (object value in EnumHelper.GetValues(enumType))
            {
                list.Add(UnitEnumToString(((UnitEnum)(value))));
            }
            return list;
        }
    }
}
