// Stand-in for the AvalonDock docking library (Xceed.Wpf.AvalonDock), which is not served here. It is
// a plain tab host: one tab per pane of AnchorablesSource, and a layout that is each pane's ContentId,
// visibility and selection, saved and restored as XML. The panes are read through their public
// ContentId, IsVisible and IsSelected properties.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Linq;
using Xceed.Wpf.AvalonDock.Layout;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]

namespace Xceed.Wpf.AvalonDock
{
    /// <summary>The host of the panes: a tab control over AnchorablesSource.</summary>
    public class DockingManager : TabControl
    {
        public static readonly DependencyProperty AnchorablesSourceProperty = DependencyProperty.Register(
            "AnchorablesSource", typeof(IEnumerable), typeof(DockingManager),
            new PropertyMetadata(null, (d, e) => ((DockingManager)d).ItemsSource = (IEnumerable)e.NewValue));

        public IEnumerable AnchorablesSource
        {
            get { return (IEnumerable)GetValue(AnchorablesSourceProperty); }
            set { SetValue(AnchorablesSourceProperty, value); }
        }

        /// <summary>The panes in their order, as the layout stands.</summary>
        public LayoutRoot Layout
        {
            get { return new LayoutRoot((AnchorablesSource ?? new object[0]).Cast<object>().Select(LayoutContent.Of).ToList()); }
        }
    }
}

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>The layout of every pane.</summary>
    public class LayoutRoot
    {
        public LayoutRoot(System.Collections.Generic.IList<LayoutContent> contents)
        {
            Contents = contents;
        }

        public System.Collections.Generic.IList<LayoutContent> Contents { get; private set; }
    }

    /// <summary>The layout of one pane: its id, whether it shows and whether it is the selected tab.</summary>
    public class LayoutContent
    {
        public string ContentId { get; set; }
        public bool IsVisible { get; set; }
        public bool IsSelected { get; set; }
        public object Content { get; set; }

        internal static LayoutContent Of(object pane)
        {
            return new LayoutContent { Content = pane, ContentId = Get<string>(pane, "ContentId"), IsVisible = Get<bool>(pane, "IsVisible"), IsSelected = Get<bool>(pane, "IsSelected") };
        }

        internal static T Get<T>(object pane, string name)
        {
            PropertyInfo property = pane.GetType().GetProperty(name);
            return property != null ? (T)property.GetValue(pane) : default(T);
        }

        internal static void Set(object pane, string name, object value)
        {
            PropertyInfo property = pane.GetType().GetProperty(name);
            if (property != null && property.CanWrite)
                property.SetValue(pane, value);
        }
    }
}

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    public class LayoutSerializationCallbackEventArgs : EventArgs
    {
        public LayoutSerializationCallbackEventArgs(LayoutContent model, object content)
        {
            Model = model;
            Content = content;
        }

        public LayoutContent Model { get; private set; }

        /// <summary>The pane the saved entry is restored to; the handler may set it.</summary>
        public object Content { get; set; }

        /// <summary>Set by the handler to skip the entry.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Writes the layout as &lt;Layout&gt;&lt;Pane ContentId= IsVisible= IsSelected= /&gt;...&lt;/Layout&gt;
    /// and restores it: each saved entry goes to the pane with its ContentId (or the one the callback
    /// names); panes the file does not name are hidden.
    /// </summary>
    public class XmlLayoutSerializer
    {
        private readonly DockingManager manager;

        public XmlLayoutSerializer(DockingManager manager)
        {
            this.manager = manager;
        }

        public event EventHandler<LayoutSerializationCallbackEventArgs> LayoutSerializationCallback;

        public void Serialize(string path)
        {
            new XDocument(new XElement("Layout", manager.Layout.Contents.Select(c => new XElement("Pane",
                new XAttribute("ContentId", c.ContentId ?? ""), new XAttribute("IsVisible", c.IsVisible), new XAttribute("IsSelected", c.IsSelected))))).Save(path);
        }

        /// <summary>Throws when the file is not a layout.</summary>
        public void Deserialize(string path)
        {
            XElement root = XDocument.Load(path).Root;
            if (root == null || root.Name != "Layout")
                throw new InvalidDataException("Not a layout: " + path);
            var panes = manager.Layout.Contents;
            var restored = new System.Collections.Generic.List<object>();
            foreach (XElement entry in root.Elements("Pane"))
            {
                var model = new LayoutContent { ContentId = (string)entry.Attribute("ContentId"), IsVisible = (bool)entry.Attribute("IsVisible"), IsSelected = (bool)entry.Attribute("IsSelected") };
                var args = new LayoutSerializationCallbackEventArgs(model, panes.Where(p => p.ContentId == model.ContentId).Select(p => p.Content).FirstOrDefault());
                LayoutSerializationCallback?.Invoke(this, args);
                if (args.Cancel || args.Content == null)
                    continue;
                LayoutContent.Set(args.Content, "IsVisible", model.IsVisible);
                LayoutContent.Set(args.Content, "IsSelected", model.IsSelected);
                restored.Add(args.Content);
            }
            foreach (LayoutContent pane in panes.Where(p => !restored.Contains(p.Content)))
                LayoutContent.Set(pane.Content, "IsVisible", false);
        }
    }
}
