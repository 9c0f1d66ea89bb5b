// The WPF side of the view models: the dialog window and the manikin and PC status control. The
// views of the view models are the data templates of Views.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ElteNoWPF
{
    /// <summary>Opens a view model in a window, shown through the view model's data template.</summary>
    public static class WindowManager
    {
        private static ResourceDictionary views;

        /// <summary>The data templates of the view models.</summary>
        public static ResourceDictionary Views
        {
            get { return views ?? (views = new ResourceDictionary { Source = new Uri("pack://application:,,,/ElteNoWPF;component/Views.xaml") }); }
        }

        public static Window CreateDialog(object viewModel)
        {
            var window = new Window { Content = viewModel, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current != null ? Application.Current.MainWindow : null };
            window.Resources.MergedDictionaries.Add(Views);
            return window;
        }
    }
}

namespace ElteNoWPF.Manikin_PC_Status
{
    /// <summary>The status of the simulator engine, the link box and manikin, and the clients; it asks for attention when one is lost.</summary>
    public class ManikinStatus : UserControl, INeedAttentionInterface
    {
        private readonly TextBlock text = new TextBlock { Margin = new Thickness(8) };

        public ManikinStatus()
        {
            Content = text;
            Manikin_PC_StatusManager.Instance.StatusChanged += () => Dispatcher.BeginInvoke(new Action(Refresh));
            Refresh();
        }

        public event EventHandler<NeedAttentionArgs> NeedAttention;

        private void Refresh()
        {
            Manikin_PC_StatusManager status = Manikin_PC_StatusManager.Instance;
            text.Text = status.Describe();
            NeedAttention?.Invoke(this, new NeedAttentionArgs { ClearAttention = status.SimEngineConnected && status.LinkboxAndManikinConnected });
        }
    }
}
