// The ElteNoWPF view models that the instructor console shows in its panes and dialogs: the event
// list read from the scenario's event views, the value and drug events the instructor gives values
// to, the theme, the RFID reader and the instructor information. They touch no WPF type (their
// views are the data templates of Views.xaml), so their logic runs anywhere.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Xml.Linq;
using ElteNoPublic.Tools;
using NetClientLib;
using NetParamLibCS;
using NetRpcLib;
using Zalrevel.ScenarioFileLib;

namespace ElteNoWPF
{
    /// <summary>The base of the view models that mirror simulator parameters; changes made off the UI thread are posted to it.</summary>
    public class Base_VM : PropertyChangedBase
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public virtual void SetupParameters()
        {
        }

        protected static ParameterDocValue<string> Mirror(string name)
        {
            return (ParameterDocValue<string>)ParameterMaker.sGet().createServerMirrorParameter("CL", name, ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
        }

        /// <summary>Runs the action on the thread the view model was made on (at once when it has no UI thread).</summary>
        protected void OnUI(Action action)
        {
            if (context == null || context == SynchronizationContext.Current)
                action();
            else
                context.Post(a => ((Action)a)(), action);
        }
    }

    /// <summary>A command of a view: runs the action.</summary>
    public class Command : ICommand
    {
        private readonly Action<object> action;

        public Command(Action<object> action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            action(parameter);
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

    /// <summary>The simulator's performance figures ("CL/performance", shown as the simulator words them).</summary>
    public class PerformanceManager : Base_VM
    {
        private ParameterDocValue<string> performance;

        public static PerformanceManager Instance { get; } = new PerformanceManager();

        public string Performance => performance != null ? performance.paramValue : "";

        public override void SetupParameters()
        {
            performance = Mirror("performance");
            performance.AddValueListener((s, e) => OnUI(() => NotifyPropertyChanged("Performance")));
        }
    }
}

namespace ElteNoWPF.EventViews
{
    /// <summary>An event of the event list: Key numbers the checkable (correct treatment) events from 1, 0 for the others.</summary>
    public class Event_VM : Base_VM
    {
        private bool isChecked;

        public string Id { get; set; }
        public string Name { get; set; }
        public string EventType { get; set; }
        public int Key { get; set; }
        public bool Checkable { get; set; }
        /// <summary>The view item of the event, as AnyViewItemType XML.</summary>
        public string Xml { get; set; }
        /// <summary>A value event that is registered with its set value, without asking.</summary>
        public bool AutoSet { get; set; }
        /// <summary>The value registered with the event.</summary>
        public string Value { get; set; }
        public ICommand Trigger { get; set; }

        /// <summary>Ticked once the checkable event has occurred.</summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; NotifyPropertyChanged("IsChecked"); }
        }

        /// <summary>Registers the event, with its value, in the session.</summary>
        public virtual void RegisterEvent()
        {
            NetClientManager.sGet().valueEventOccurred(Id, Value ?? "");
        }
    }

    /// <summary>
    /// An event with a value the instructor gives in a dialog: a number within its range, one of its
    /// choices, a text or yes/no. OK keeps the value when it is valid.
    /// </summary>
    public class ValueEvent_VM : Event_VM
    {
        private string error;

        public ValueEvent_VM()
        {
            Choices = new List<string>();
            Ok = new Command(p => Accept());
            Cancel = new Command(p => { Result = false; RequestClose?.Invoke(); });
        }

        public event Func<bool> RequestClose;
        public bool? Result { get; set; }
        public bool IsUserChangeable { get; set; }
        public string Unit { get; set; }
        public double? Min { get; set; }
        public double? Max { get; set; }
        public List<string> Choices { get; private set; }
        public ICommand Ok { get; private set; }
        public ICommand Cancel { get; private set; }

        public string Error
        {
            get { return error; }
            private set { error = value; NotifyPropertyChanged("Error"); }
        }

        /// <summary>Why the value cannot be registered, or null when it can.</summary>
        public virtual string Validate()
        {
            double number;
            switch (EventType)
            {
                case "IntEvent":
                case "DoubleEvent":
                    if (!double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) || (EventType == "IntEvent" && number % 1 != 0))
                        return "Not a number: " + Value;
                    if (number < Min || number > Max)
                        return "The value must be from " + Min + " to " + Max + ".";
                    return null;
                case "BoolEvent":
                    return Value == "true" || Value == "false" ? null : "Choose yes or no.";
                case "EnumEvent":
                    return (Value ?? "").Split(',').All(Choices.Contains) ? null : "Choose one of the values.";
                default:
                    return null;
            }
        }

        /// <summary>OK: a valid value closes the dialog with a positive result; an invalid one is shown.</summary>
        public bool Accept()
        {
            Error = Validate();
            if (Error != null)
                return false;
            Result = true;
            RequestClose?.Invoke();
            return true;
        }
    }

    /// <summary>A drug event: the drug, its routes (the administrations shown in the view), and whether it stops an administration.</summary>
    public class ValueEvent_Drug_VM : ValueEvent_VM
    {
        public class RouteItem
        {
            public string Route { get; set; }
            public double Dose { get; set; }
            public double Min { get; set; }
            public double Max { get; set; }
            public string Unit { get; set; }
            public double ToIso { get; set; }
            public bool StopAdmin { get; set; }
        }

        public ValueEvent_Drug_VM(DrugEventType drugEvent)
        {
            EventType = "DrugEvent";
            Id = Name = Drug = drugEvent.Id;
            IsUserChangeable = true;
            List<DrugAdminType> admins = drugEvent.DrugAdminCol.Cast<DrugAdminType>().ToList();
            Routes = admins.Where(a => a.IncludeInView).DefaultIfEmpty().Where(a => a != null).Select(Route).ToList();
            if (Routes.Count == 0)
                Routes = admins.Select(Route).ToList();
            SelectedRoute = Routes.FirstOrDefault(r => admins.Any(a => a.RouteEnumId == r.Route && a.PreselectInView)) ?? Routes.FirstOrDefault();
        }

        private static RouteItem Route(DrugAdminType admin)
        {
            DrugDoseOrRateType dose = admin.DoseOrRate;
            return new RouteItem
            {
                Route = admin.RouteEnumId,
                StopAdmin = admin.IsValidStopAdmin && admin.StopAdmin,
                Dose = dose != null ? dose.DefaultValue : 0,
                Min = dose != null ? dose.MinValue : 0,
                Max = dose != null ? dose.MaxValue : 0,
                ToIso = dose != null ? dose.ConversionFactorToISO : 0,
                Unit = admin.IsInfusion() && dose != null && !string.IsNullOrEmpty(dose.InfusionRateUnit) ? dose.InfusionRateUnit
                    : admin.Concentration != null ? admin.Concentration.DividendUnit : ""
            };
        }

        /// <summary>The drug's first route stops its administration: the event is sent at once, with no dose asked.</summary>
        public bool StopAdmin => Routes.Count > 0 && Routes[0].StopAdmin;
        public string Drug { get; set; }
        public List<RouteItem> Routes { get; private set; }
        public RouteItem SelectedRoute { get; set; }

        public override string Validate()
        {
            if (SelectedRoute == null)
                return "Choose a route.";
            if (SelectedRoute.Max > SelectedRoute.Min && (SelectedRoute.Dose < SelectedRoute.Min || SelectedRoute.Dose > SelectedRoute.Max))
                return "The dose must be from " + SelectedRoute.Min + " to " + SelectedRoute.Max + " " + SelectedRoute.Unit + ".";
            return null;
        }

        /// <summary>Gives the drug by the chosen route and dose.</summary>
        public override void RegisterEvent()
        {
            NetClientManager.sGet().drugEventOccurred(new UnifiedDrugAdministration
            {
                drugEvent = Drug,
                route = SelectedRoute.Route,
                isoDose = SelectedRoute.Dose * SelectedRoute.ToIso,
                doseAndUnitAsRegistered = (SelectedRoute.Dose.ToString(CultureInfo.InvariantCulture) + " " + SelectedRoute.Unit).Trim(),
                capTotalSeconds = 0
            });
        }
    }

    public static class ValueEventFactory
    {
        /// <summary>The value event of a view item's XML, with its preset value, range, unit and choices.</summary>
        public static ValueEvent_VM Parse(string xml)
        {
            var item = new AnyViewItemType();
            item.FromXmlElement(XElement.Parse(xml), null);
            if (item.ChoiceSelectedElement == "DrugEvent")
                return new ValueEvent_Drug_VM(item.DrugEvent);
            var vm = new ValueEvent_VM { Xml = xml, Id = item.EventId(), EventType = item.ChoiceSelectedElement, IsUserChangeable = item.ChoiceSelectedElement != "CompositeViewItem" };
            vm.Name = vm.Id;
            switch (item.ChoiceSelectedElement)
            {
                case "BoolEvent":
                    vm.Value = item.BoolEvent.IsValidAutoSetTo && !item.BoolEvent.AutoSetTo ? "false" : "true";
                    vm.Unit = item.BoolEvent.IsValidUnit ? item.BoolEvent.Unit : "";
                    break;
                case "IntEvent":
                    vm.Value = (item.IntEvent.IsValidPreselectedValue ? item.IntEvent.PreselectedValue : item.IntEvent.MinValue).ToString(CultureInfo.InvariantCulture);
                    vm.Min = item.IntEvent.MinValue;
                    vm.Max = item.IntEvent.MaxValue;
                    vm.Unit = item.IntEvent.IsValidUnit ? item.IntEvent.Unit : "";
                    break;
                case "DoubleEvent":
                    vm.Value = (item.DoubleEvent.IsValidPreselectedValue ? item.DoubleEvent.PreselectedValue : item.DoubleEvent.MinValue).ToString(CultureInfo.InvariantCulture);
                    vm.Min = item.DoubleEvent.MinValue;
                    vm.Max = item.DoubleEvent.MaxValue;
                    vm.Unit = item.DoubleEvent.IsValidUnit ? item.DoubleEvent.Unit : "";
                    break;
                case "EnumEvent":
                    vm.Choices.AddRange(item.EnumEvent.EnumValueCol.Cast<EnumValueType>().Select(v => v.PrimitiveValue));
                    vm.Value = string.Join(",", item.EnumEvent.EnumValueCol.Cast<EnumValueType>().Where(v => v.PreselectInView).Select(v => v.PrimitiveValue).DefaultIfEmpty(vm.Choices.FirstOrDefault()));
                    vm.Unit = item.EnumEvent.IsValidUnit ? item.EnumEvent.Unit : "";
                    break;
                case "StringEvent":
                    vm.Value = "";
                    vm.Unit = item.StringEvent.IsValidUnit ? item.StringEvent.Unit : "";
                    break;
            }
            return vm;
        }
    }

    /// <summary>
    /// The event list of the session, read from the scenario's event views ("CL/SAPS_EventViews":
    /// a ScenarioFile or an EventViews document). Triggering an event of the list ticks it when it is
    /// checkable and hands it to EventOccurred, which sends it to the simulator.
    /// </summary>
    public class EventsView_VM : Base_VM
    {
        private string xml = "";
        private bool isPaused, isCustomEnabled, isDynamicView;
        private ParameterDocValue<string> eventViews;

        public ObservableCollection<Event_VM> Events { get; } = new ObservableCollection<Event_VM>();

        /// <summary>The events the view shows: the dynamic view leaves out the events already ticked.</summary>
        public IEnumerable<Event_VM> VisibleEvents => Events.Where(e => !isDynamicView || !e.IsChecked);

        public string XML
        {
            get { return xml; }
            set { xml = value ?? ""; ReloadEvents(); }
        }

        public bool IsPaused
        {
            get { return isPaused; }
            set { isPaused = value; NotifyPropertyChanged("IsPaused"); }
        }

        public bool IsCustomEnabled
        {
            get { return isCustomEnabled; }
            set { isCustomEnabled = value; NotifyPropertyChanged("IsCustomEnabled"); }
        }

        public bool IsDynamicView
        {
            get { return isDynamicView; }
            set { isDynamicView = value; NotifyPropertyChanged("IsDynamicView"); NotifyPropertyChanged("VisibleEvents"); }
        }

        public event Action<Event_VM> EventOccurred;
        public event Action RequestClose;

        public override void SetupParameters()
        {
            eventViews = Mirror("SAPS_EventViews");
            eventViews.AddValueListener((s, e) => OnUI(() => XML = eventViews.paramValue));
        }

        /// <summary>Reads the event list again from XML (an empty XML empties it); unreadable XML is logged and gives no events.</summary>
        public void ReloadEvents()
        {
            Events.Clear();
            IEnumerable<EventViewType> views = Enumerable.Empty<EventViewType>();
            try
            {
                if (xml.Trim().Length > 0)
                {
                    XElement root = XElement.Parse(xml);
                    EventViewsType document = root.Name.LocalName == "ScenarioFile" ? new ScenarioFile(root.Name.LocalName).Also(s => s.FromXmlElement(root, null)).EventViews : new EventViewsType(root.Name.LocalName).Also(v => v.FromXmlElement(root, null));
                    if (document != null)
                        views = document.EventViewCol.Cast<EventViewType>().ToList();
                }
            }
            catch (Exception e)
            {
                Log.Error("The scenario's event views cannot be read: " + e.Message);
            }
            int key = 0;
            foreach (CategoryType category in views.Where(v => v.Categories != null).SelectMany(v => v.Categories.CategoryCol.Cast<CategoryType>()))
                for (int part = 0; part < category.ViewItemsCol.Count; part++)
                    foreach (AnyViewItemType item in category.ViewItemsCol[part].ViewItemCol)
                        if (!item.IsValidIncludeInView || item.IncludeInView)
                            Events.Add(Make(item, part == 0 ? ++key : 0));
            NotifyPropertyChanged("Events");
            NotifyPropertyChanged("VisibleEvents");
        }

        private Event_VM Make(AnyViewItemType item, int key)
        {
            var copy = new AnyViewItemType();
            copy.FromXmlElement(XElement.Parse(item.ToXml()), null);
            Event_VM ev = item.ChoiceSelectedElement == "DrugEvent" ? new ValueEvent_Drug_VM(item.DrugEvent) : new Event_VM();
            ev.Id = ev.Name = item.EventId();
            ev.EventType = item.ChoiceSelectedElement;
            ev.Key = key;
            ev.Checkable = key != 0;
            ev.Xml = copy.ToXml();
            if (item.ChoiceSelectedElement == "BoolEvent" && item.BoolEvent.IsValidAutoSetTo)
            {
                ev.AutoSet = true;
                ev.Value = item.BoolEvent.AutoSetTo ? "true" : "false";
            }
            ev.Trigger = new Command(p => Occur(ev));
            return ev;
        }

        public void PrepareToClose()
        {
            RequestClose?.Invoke();
        }

        /// <summary>The names follow the language: the list is read again.</summary>
        public void LanguageUpdated()
        {
            ReloadEvents();
        }

        /// <summary>Triggers the event of the list with that id; false when the list has none.</summary>
        public bool TriggerEvent(string id)
        {
            Event_VM ev = Events.FirstOrDefault(e => e.Id == id);
            if (ev == null)
                return false;
            Occur(ev);
            return true;
        }

        /// <summary>The event occurred: a checkable one is ticked, and the event goes to EventOccurred.</summary>
        public void Occur(Event_VM ev)
        {
            if (ev.Checkable)
                ev.IsChecked = true;
            EventOccurred?.Invoke(ev);
            NotifyPropertyChanged("VisibleEvents");
        }

        /// <summary>Asks for a comment about the event (the console opens its comment dialog).</summary>
        public void Comment(Event_VM ev)
        {
            ZalrevelUtil.Messenger.Publish(new AddCommentMessage { Comment = ev.Name + ": " });
        }
    }

    internal static class Fluent
    {
        public static T Also<T>(this T value, Action<T> action)
        {
            action(value);
            return value;
        }
    }

    /// <summary>
    /// The RFID reader of the manikin's tagged items: each tag read ("CL/RFIDTag", the event id of
    /// the item) is sent as that event in the automatic mode; otherwise it waits for the instructor
    /// to acknowledge (Ack) or refuse (Nack) it, once the main window shows.
    /// </summary>
    public class RFID_VM : Base_VM
    {
        public class AckNackHandler
        {
            public bool Ready { get; private set; }

            public void AfterMainWindowShowInitialization()
            {
                Ready = true;
            }
        }

        private ParameterDocValue<string> tag;

        public AckNackHandler AckNack { get; } = new AckNackHandler();
        public bool AutoMode { get; set; }
        public ObservableCollection<string> Pending { get; } = new ObservableCollection<string>();

        public override void SetupParameters()
        {
            tag = Mirror("RFIDTag");
            tag.AddValueListener((s, e) => OnUI(() => TagRead(tag.paramValue)));
        }

        public void TagRead(string eventId)
        {
            if (string.IsNullOrEmpty(eventId))
                return;
            if (AutoMode)
                Send(eventId);
            else
                Pending.Add(eventId);
        }

        public void Ack(string eventId)
        {
            if (AckNack.Ready && Pending.Remove(eventId))
                Send(eventId);
        }

        public void Nack(string eventId)
        {
            Pending.Remove(eventId);
        }

        private static void Send(string eventId)
        {
            NetClientManager.sGet().eventOccurred(new EventValue { eventId = eventId });
        }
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
    /// <summary>
    /// The theme of the session: the patient's states ("CL/SAPS_Themes", names joined by ';') and
    /// the one in force ("CL/SAPS_CurrentTheme", written when the instructor picks one).
    /// </summary>
    public class ThemeView_VM : Base_VM
    {
        private ParameterDocValue<string> themes, current;

        public ObservableCollection<string> States { get; } = new ObservableCollection<string>();
        public bool IsPaused { get; private set; }
        public bool IsReady { get; private set; }

        public string CurrentState
        {
            get { return current != null ? current.paramValue : ""; }
            set { if (current != null) current.paramValue = value ?? ""; }
        }

        public override void SetupParameters()
        {
            themes = Mirror("SAPS_Themes");
            current = Mirror("SAPS_CurrentTheme");
            themes.AddValueListener((s, e) => OnUI(UpdateGUIFromCapabilities));
            current.AddValueListener((s, e) => OnUI(() => NotifyPropertyChanged("CurrentState")));
        }

        public void SessionReadyToStart()
        {
            IsReady = true;
            UpdateGUIFromCapabilities();
        }

        public void PauseChanged(bool paused)
        {
            IsPaused = paused;
            NotifyPropertyChanged("IsPaused");
        }

        /// <summary>Lists the states again.</summary>
        public void UpdateGUIFromCapabilities()
        {
            States.Clear();
            foreach (string state in (themes != null ? themes.paramValue : "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                States.Add(state);
            NotifyPropertyChanged("CurrentState");
        }
    }
}

namespace ElteNoWPF.InstructorInfo
{
    /// <summary>The information for the instructor that the scenario carries ("CL/SAPS_InstructorInfo"), shown at the start when there is any.</summary>
    public class InstructorInfo_VM : Base_VM
    {
        private ParameterDocValue<string> info;

        public string Text => info != null ? info.paramValue : "";

        public override void SetupParameters()
        {
            info = Mirror("SAPS_InstructorInfo");
            info.AddValueListener((s, e) => OnUI(() => NotifyPropertyChanged("Text")));
        }

        public void CheckForDisplayAtStart()
        {
            if (Text.Trim().Length > 0)
                WindowManager.CreateDialog(this).Show();
        }
    }
}
