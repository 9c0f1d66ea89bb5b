using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalrevelUtil;

namespace InstructorApplication
{
    /// <summary>The menu's commands: an item publishes the EventEnum value it names (its parameter), or the user layout it shows.</summary>
    public static class MenuCommand
    {
        public static ICommand Publish { get; } = new UnifiedTranslation.RelayCommand(p => Messenger.Publish((EventEnum)Enum.Parse(typeof(EventEnum), (string)p)));

        public static ICommand LoadLayout { get; } = new UnifiedTranslation.RelayCommand(p => Messenger.Publish((LayoutItem)p));
    }

    /// <summary>Shows a pane through the WinForms host when its content is a WinForms control, else through the pane template.</summary>
    public class PaneTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return (DataTemplate)((FrameworkElement)container).FindResource(item is IWinFormsPane ? "WinFormsPaneTemplate" : "PaneTemplate");
        }
    }
}
