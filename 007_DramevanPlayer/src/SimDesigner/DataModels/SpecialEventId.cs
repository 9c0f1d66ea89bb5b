/*
 * Names special event kinds; values start at zero and rise by one, so ParameterLimits is 0 and
 * Timer is 6.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using DramevanPlayer.Feed;
using DramevanPlayer.Helpers;
using DramevanPlayer.Model;
using DramevanPlayer.Utilities;
using DramevanPlayer.ViewModels;
using DramevanPlayer.Views.Controls.PatientMonitor;

namespace SimDesigner.DataModels
{
    public enum SpecialEventId
    {
        ParameterLimits = 0,
        TimeInState,
        TimeInPhase,
        TimeInHandler,
        TimeInScenario,
        TestUserDefinedVariable,
        Timer
    }
}
