// Stand-in for Caliburn.Micro's platform part (Caliburn.Micro.Platform), in its 1.x shape as the
// Silverlight program calls it: the bootstrapper that shows the root view model, the platform provider
// (design mode, the UI thread's dispatcher), the window manager's dialogs, the view locator (view model
// name -> view name) and the binder's x:Name conventions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public static class AssemblySource
    {
        public static readonly IObservableCollection<Assembly> Instance = new BindableCollection<Assembly>();
    }

    /// <summary>Finds the view of a view model by name: ...ViewModels.XViewModel -> ...Views.XView (or XView beside it).</summary>
    public static class ViewLocator
    {
        public static Type LocateTypeForModelType(Type modelType)
        {
            string name = modelType.FullName;
            if (name.EndsWith("ViewModel")) name = name.Substring(0, name.Length - "Model".Length);
            var candidates = new[] { name.Replace(".ViewModels.", ".Views."), name };
            return candidates.SelectMany(c => AssemblySource.Instance.Concat(new[] { modelType.Assembly }).Select(a => a.GetType(c))).FirstOrDefault(t => t != null);
        }

        /// <summary>
        /// Every call creates a new view, whereas Caliburn.Micro first reuses a view the model
        /// already holds through IViewAware.GetView when that view has no parent; here a model
        /// shown twice gets two views.
        /// </summary>
        public static UIElement LocateForModel(object model)
        {
            var viewType = LocateTypeForModelType(model.GetType());
            var view = viewType != null ? (UIElement)Activator.CreateInstance(viewType) : new TextBlock { Text = "Cannot find view for " + model.GetType() + "." };
            (view as System.Windows.Markup.IComponentConnector)?.InitializeComponent(); // a view without code-behind loads its XAML here
            return view;
        }
    }

    /// <summary>Binds a view to its model: DataContext, named buttons to methods, named elements to properties.</summary>
    public static class ViewModelBinder
    {
        public static void Bind(object viewModel, DependencyObject view)
        {
            if (view is FrameworkElement fe)
            {
                fe.DataContext = viewModel;
                foreach (var field in view.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                {
                    if (!(field.GetValue(view) is FrameworkElement element) || element.Name != field.Name) continue;
                    var method = viewModel.GetType().GetMethods().FirstOrDefault(m => string.Equals(m.Name, element.Name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == 0);
                    var property = viewModel.GetType().GetProperty(element.Name);
                    var choose = viewModel.GetType().GetMethods().FirstOrDefault(m => m.Name == element.Name && m.GetParameters().Length == 1);
                    if (method != null && element is ButtonBase button)
                        button.Click += (s, e) => method.Invoke(viewModel, null);
                    else if (choose != null && element is Selector list) // a list named after a one-argument method hands it the chosen item
                        list.SelectionChanged += (s, e) => { if (list.SelectedItem != null) choose.Invoke(viewModel, new[] { list.SelectedItem }); };
                    else if (element is ContentControl host && property != null && !property.PropertyType.IsValueType && property.PropertyType != typeof(string))
                        Compose(viewModel, host);
                    else if (property != null)
                        BindProperty(element, element.Name, viewModel.GetType().GetProperty("Selected" + element.Name.TrimEnd('s')));
                }
            }
            (viewModel as IViewAware)?.AttachView(view);
        }

        /// <summary>A content control named after a property holding a view model shows that model's view, kept up to date.</summary>
        private static void Compose(object viewModel, ContentControl host)
        {
            var property = viewModel.GetType().GetProperty(host.Name);
            Action show = () => View.SetModel(host, property.GetValue(viewModel));
            show();
            if (viewModel is System.ComponentModel.INotifyPropertyChanged notifying)
                notifying.PropertyChanged += (s, e) => { if (e.PropertyName == host.Name || string.IsNullOrEmpty(e.PropertyName)) show(); };
        }

        /// <summary>The value a control shows binds to the property of its name; a selector's selection to Selected + the singular name.</summary>
        private static void BindProperty(FrameworkElement element, string path, PropertyInfo selected)
        {
            if (element is Selector && selected != null) element.SetBinding(Selector.SelectedItemProperty, new Binding(selected.Name));
            var property = element is ToggleButton ? ToggleButton.IsCheckedProperty : element is RangeBase ? RangeBase.ValueProperty : element is Image ? Image.SourceProperty : element is TextBox ? TextBox.TextProperty : element is TextBlock ? TextBlock.TextProperty
                : element is ItemsControl ? ItemsControl.ItemsSourceProperty : element is ContentControl ? ContentControl.ContentProperty : null;
            if (property != null) element.SetBinding(property, new Binding(path));
        }
    }

    /// <summary>View.Model: a content control shows the view of the model set on it, bound to that model.</summary>
    public static class View
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached("Model", typeof(object), typeof(View), new PropertyMetadata(null, (d, e) =>
        {
            if (!(d is ContentControl host)) return;
            if (e.NewValue == null) { host.Content = null; return; }
            var view = ViewLocator.LocateForModel(e.NewValue);
            ViewModelBinder.Bind(e.NewValue, view);
            host.Content = view;
        }));
        public static object GetModel(DependencyObject d) { return d.GetValue(ModelProperty); }
        public static void SetModel(DependencyObject d, object value) { d.SetValue(ModelProperty, value); }
    }

    public interface IWindowManager
    {
        void ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);
        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        public void ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, settings).ShowDialog();
        }

        public void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, settings).Show();
        }

        protected virtual Window CreateWindow(object rootModel, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModel(rootModel);
            var window = view as Window ?? new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            if (window != Application.Current?.MainWindow) window.Owner = Application.Current?.MainWindow;
            ViewModelBinder.Bind(rootModel, view);
            // The title is copied once from DisplayName, so later changes to DisplayName don't
            // show. Caliburn.Micro instead binds the window's Title to DisplayName, unless the
            // view already binds Title itself.
            if (rootModel is IHaveDisplayName named) window.Title = named.DisplayName ?? "";
            foreach (var setting in settings ?? new Dictionary<string, object>())
                window.GetType().GetProperty(setting.Key)?.SetValue(window, setting.Value);
            if (rootModel is IActivate) ScreenExtensions.TryActivateAsync(rootModel);
            // Closing is not guarded here. Caliburn.Micro's window conductor asks an IGuardClose
            // model CanClose and cancels the closing when it refuses. This stub lets the window
            // close and only deactivates the model afterwards.
            window.Closed += (s, e) => { if (rootModel is IDeactivate) ScreenExtensions.TryDeactivateAsync(rootModel, true); };
            return window;
        }
    }

    /// <summary>
    /// Says whether a designer runs, runs the UI work on the dispatcher of the thread that made it
    /// (the application's), and closes the window that shows a view model when the view model asks to close.
    /// </summary>
    public class XamlPlatformProvider : DefaultPlatformProvider
    {
        private readonly System.Windows.Threading.Dispatcher _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

        /// <summary>A designer sets the default of IsInDesignMode to true; a running program leaves it false.</summary>
        public override bool InDesignMode => System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject());

        public override void BeginOnUIThread(System.Action action) { _dispatcher.BeginInvoke(action); }

        public override void OnUIThread(System.Action action)
        {
            if (_dispatcher.CheckAccess()) action();
            else _dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, action);
        }

        public override Task OnUIThreadAsync(Func<Task> action)
        {
            if (_dispatcher.CheckAccess()) return action();
            var done = new TaskCompletionSource<Task>();
            _dispatcher.BeginInvoke((System.Action)(() => { try { done.SetResult(action()); } catch (Exception ex) { done.SetException(ex); } }));
            return done.Task.Unwrap();
        }

        public override Func<CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult)
        {
            return ct =>
            {
                foreach (var view in views.OfType<DependencyObject>())
                {
                    var window = view as Window ?? Window.GetWindow(view);
                    if (window == null) continue;
                    if (dialogResult != null && window.IsLoaded) try { window.DialogResult = dialogResult; } catch (InvalidOperationException) { }
                    window.Close();
                    break;
                }
                return Task.CompletedTask;
            };
        }
    }

    /// <summary>1.x bootstrapper: hooks the application's start, exit and unhandled errors, and shows TRootModel.</summary>
    public class Bootstrapper<TRootModel>
    {
        public Bootstrapper(bool useApplication = true)
        {
            PlatformProvider.Current = new XamlPlatformProvider();
            if (Execute.InDesignMode) return;
            AssemblySource.Instance.AddRange(SelectAssemblies());
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
            if (useApplication && Application.Current != null)
            {
                var app = Application.Current;
                app.Startup += OnStartup;
                app.Exit += OnExit;
                app.DispatcherUnhandledException += (s, e) =>
                {
                    var args = new ApplicationUnhandledExceptionEventArgs(e.Exception, false);
                    OnUnhandledException(s, args);
                    e.Handled = args.Handled;
                };
            }
            Configure();
        }

        protected virtual IEnumerable<Assembly> SelectAssemblies() { return new[] { Assembly.GetEntryAssembly() ?? GetType().Assembly }; }
        protected virtual void Configure() { }
        /// <summary>
        /// Every type goes straight to Activator.CreateInstance, so asking for an interface or
        /// abstract type throws. Caliburn.Micro's default bootstrapper first maps a request for
        /// IWindowManager to WindowManager.
        /// </summary>
        protected virtual object GetInstance(Type service, string key) { return Activator.CreateInstance(service); }
        protected virtual IEnumerable<object> GetAllInstances(Type service) { return new[] { Activator.CreateInstance(service) }; }
        protected virtual void BuildUp(object instance) { }

        protected virtual void OnStartup(object sender, StartupEventArgs e) { DisplayRootView(); }
        protected virtual void OnExit(object sender, EventArgs e) { }
        protected virtual void OnUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e) { }

        protected void DisplayRootView()
        {
            var model = IoC.GetInstance(typeof(TRootModel), null);
            var view = ViewLocator.LocateForModel(model);
            ViewModelBinder.Bind(model, view);
            if (model is IActivate) ScreenExtensions.TryActivateAsync(model);
            Application.Current.RootVisual = view;
        }
    }
}
