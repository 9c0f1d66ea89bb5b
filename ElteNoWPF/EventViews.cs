// The ElteNoWPF view models that the instructor console shows in its panes and dialogs. This step
// gives them their types and the members the console calls; their content (the event list, the
// value and drug dialogs, the theme, RFID and instructor information) is written in the next step
// (issue 20).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ElteNoPublic.Tools;

namespace ElteNoWPF
{
    /// <summary>The base of the view models that mirror simulator parameters.</summary>
    public class Base_VM : PropertyChangedBase
    {
        public virtual void SetupParameters()
        {
        }
    }

    /// <summary>A request that a pane be noticed, or that its notice be cleared.</summary>
    public class NeedAttentionArgs : EventArgs
    {
        public bool ClearAttention { get; set; }
        public bool SetPropertyEvenIfSelected { get; set; }
    }

    public interface INeedAttentionInterface
    {
        event EventHandler<NeedAttentionArgs> NeedAttention;
    }

    /// <summary>The simulator's performance figures.</summary>
    public class PerformanceManager : Base_VM
    {
        public static PerformanceManager Instance { get; } = new PerformanceManager();
    }

    /// <summary>Opens a view model in a window, shown through the view model's data template.</summary>
    public static class WindowManager
    {
        public static Window CreateDialog(object viewModel)
        {
            return new Window { Content = viewModel, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current != null ? Application.Current.MainWindow : null };
        }
    }
}

namespace ElteNoWPF.EventViews
{
    /// <summary>An event of the event list.</summary>
    public class Event_VM : Base_VM
    {
        public string Id { get; set; }
        public string EventType { get; set; }
        public int Key { get; set; }
        public bool Checkable { get; set; }
        public string Xml { get; set; }
        public bool AutoSet { get; set; }

        /// <summary>Registers the event, with its values, in the session.</summary>
        public virtual void RegisterEvent()
        {
        }
    }

    /// <summary>An event with a value the instructor gives in a dialog.</summary>
    public class ValueEvent_VM : Event_VM
    {
        public event Func<bool> RequestClose;
        public bool? Result { get; set; }
        public bool IsUserChangeable { get; set; }
    }

    /// <summary>A drug event: the drug, its routes, and whether it stops an administration.</summary>
    public class ValueEvent_Drug_VM : ValueEvent_VM
    {
        public class RouteItem
        {
            public string Route { get; set; }
        }

        public ValueEvent_Drug_VM(Zalrevel.ScenarioFileLib.DrugEventType drugEvent)
        {
            EventType = "DrugEvent";
            Routes = new List<RouteItem>();
        }

        public bool StopAdmin { get; set; }
        public string Drug { get; set; }
        public List<RouteItem> Routes { get; private set; }
    }

    public static class ValueEventFactory
    {
        /// <summary>The value event of an event's XML.</summary>
        public static ValueEvent_VM Parse(string xml)
        {
            return new ValueEvent_VM { Xml = xml };
        }
    }

    /// <summary>The event list of the session.</summary>
    public class EventsView_VM : Base_VM
    {
        public string XML { get; set; }
        public bool IsPaused { get; set; }
        public bool IsCustomEnabled { get; set; }
        public bool IsDynamicView { get; set; }

        public event Action<Event_VM> EventOccurred;
        public event Action RequestClose;

        public void ReloadEvents()
        {
        }

        public void PrepareToClose()
        {
        }

        public void LanguageUpdated()
        {
        }

        /// <summary>Triggers the event of the list with that id; false when the list has none.</summary>
        public bool TriggerEvent(string id)
        {
            return false;
        }
    }

    /// <summary>The RFID reader of the manikin's tagged items.</summary>
    public class RFID_VM : Base_VM
    {
        public class AckNackHandler
        {
            public void AfterMainWindowShowInitialization()
            {
            }
        }

        public AckNackHandler AckNack { get; } = new AckNackHandler();
        public bool AutoMode { get; set; }
    }

    /// <summary>The event list's request of a comment with a preset text.</summary>
    public class AddCommentMessage
    {
        public string Comment { get; set; }
    }

    public enum EventSearchEnum
    {
        WarningOfEventNotSet
    }
}

namespace ElteNoWPF.ThemeView
{
    /// <summary>The theme (the patient's states) of the session.</summary>
    public class ThemeView_VM : Base_VM
    {
        public void SessionReadyToStart()
        {
        }

        public void PauseChanged(bool paused)
        {
        }

        public void UpdateGUIFromCapabilities()
        {
        }
    }
}

namespace ElteNoWPF.InstructorInfo
{
    /// <summary>The information for the instructor that the scenario carries.</summary>
    public class InstructorInfo_VM : Base_VM
    {
        public void CheckForDisplayAtStart()
        {
        }
    }
}

namespace ElteNoWPF.Manikin_PC_Status
{
    /// <summary>The status of the manikin and its PC.</summary>
    public class ManikinStatus : UserControl
    {
    }
}
