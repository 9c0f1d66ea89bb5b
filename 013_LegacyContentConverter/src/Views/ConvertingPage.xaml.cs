/*
 * Hosts the conversion progress list. It creates its own view model from the main window's view
 * model, and each time that view model reports a selection change it scrolls the current task's
 * row into view. The scroll is queued on the Dispatcher so it runs after pending binding and
 * layout work, when the row's container can exist.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LegacyContentConverter.Views
{
    public partial class ConvertingPage : UserControl
    {
        public ConvertingPage(ViewModel.MainWindow_VM aParent)
        {
            InitializeComponent();

            // Create the page view model for the parent window
            this.DataContext = new ViewModel.ConvertingPage_VM(aParent);

            (this.DataContext as ViewModel.ConvertingPage_VM).SelectedItemChanged += this.OnSelectedItemChanged;
        }

        private void OnSelectedItemChanged()
        {
            // Need a time-delay of the scrolling, because the ItemsControl might require some time to setup the needed data-bindings.
            this.Dispatcher.BeginInvoke(new System.Action(this.DoSelectedItemChanged));
        }

        private void DoSelectedItemChanged()
        {
            var scroller = this.ItemsScroller;
            if (scroller != null)
            {
                ItemsControl itemsControl = scroller.Content as ItemsControl;
                if (itemsControl != null)
                {
                    ConversionTask currentTask = (this.DataContext as ViewModel.ConvertingPage_VM).CurrentTask;
                    // ContainerFromItem yields null while the row's container has not been
                    // generated yet, and then nothing scrolls.
                    ContentPresenter container = itemsControl.ItemContainerGenerator.ContainerFromItem(currentTask) as ContentPresenter;
                    if (container != null)
                        container.BringIntoView();
                }
            }
        }
    }
}
