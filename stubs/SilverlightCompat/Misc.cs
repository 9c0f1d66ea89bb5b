// Stand-ins for smaller Silverlight-only APIs: printing (System.Windows.Printing, over WPF's
// PrintDialog), ChildWindow (a modal Window), System.Json (over DataContractJsonSerializer's JSON
// reader), the polling-duplex binding element (Silverlight only: here an HTTP transport, which the
// server's duplex contract does not offer) and MEF's CompositionHost.
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;

namespace System.Windows.Printing
{
    public class BeginPrintEventArgs : EventArgs { }
    public class EndPrintEventArgs : EventArgs { public Exception Error { get; set; } }
    public class PrintPageEventArgs : EventArgs
    {
        public UIElement PageVisual { get; set; }
        public bool HasMorePages { get; set; }
        public Size PrintableArea { get; set; }
        public Thickness PageMargins { get; set; }
    }

    public class PrintDocument
    {
        public event EventHandler<BeginPrintEventArgs> BeginPrint;
        public event EventHandler<PrintPageEventArgs> PrintPage;
        public event EventHandler<EndPrintEventArgs> EndPrint;

        /// <summary>Asks for a printer, then prints page after page while the handler has more.</summary>
        public void Print(string documentName)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() != true) return;
            BeginPrint?.Invoke(this, new BeginPrintEventArgs());
            Exception error = null;
            try
            {
                PrintPageEventArgs page;
                do
                {
                    page = new PrintPageEventArgs { PrintableArea = new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight) };
                    PrintPage?.Invoke(this, page);
                    if (page.PageVisual is System.Windows.Media.Visual v) dialog.PrintVisual(v, documentName);
                } while (page.HasMorePages);
            }
            catch (Exception ex) { error = ex; }
            EndPrint?.Invoke(this, new EndPrintEventArgs { Error = error });
        }
    }
}

namespace System.Windows.Controls
{
    public class ChildWindow : ContentControl
    {
        private Window _window;
        public event EventHandler Closed;
        public object Title { get; set; }
        private bool? _dialogResult;

        /// <summary>Setting the result closes the window, as in Silverlight.</summary>
        public bool? DialogResult { get { return _dialogResult; } set { _dialogResult = value; Close(); } }

        public void Show()
        {
            _window = new Window { Content = this, Title = Title?.ToString() ?? "", SizeToContent = SizeToContent.WidthAndHeight, Owner = Application.Current?.MainWindow };
            _window.Closed += (s, e) => Closed?.Invoke(this, EventArgs.Empty);
            _window.ShowDialog();
        }

        /// <summary>Closes the window it is shown in (its own, or the one a window manager put it in).</summary>
        public void Close() { (_window ?? Window.GetWindow(this))?.Close(); }
    }
}

namespace System.Json
{
    /// <summary>A JSON value read through the framework's JSON-to-XML reader.</summary>
    public class JsonValue
    {
        protected readonly XElement Element;
        internal JsonValue(XElement element) { Element = element; }

        public static JsonValue Load(Stream stream)
        {
            using (var reader = JsonReaderWriterFactory.CreateJsonReader(stream, XmlDictionaryReaderQuotas.Max))
                return Create(XElement.Load(reader));
        }

        internal static JsonValue Create(XElement e)
        {
            return (string)e.Attribute("type") == "object" ? new JsonObject(e) : new JsonValue(e);
        }

        public virtual JsonValue this[string key] => null;
        public override string ToString() { return (string)Element.Attribute("type") == "string" ? "\"" + Element.Value + "\"" : Element.Value; }
        public static implicit operator string(JsonValue v) { return v?.Element.Value; }
        public static implicit operator int(JsonValue v) { return int.Parse(v.Element.Value); }
        public static implicit operator bool(JsonValue v) { return bool.Parse(v.Element.Value); }
    }

    public class JsonObject : JsonValue
    {
        internal JsonObject(XElement e) : base(e) { }
        public bool ContainsKey(string key) { return Find(key) != null; }
        public override JsonValue this[string key] => Find(key) is XElement e ? Create(e) : throw new KeyNotFoundException(key);
        private XElement Find(string key) { return Element.Elements().FirstOrDefault(x => x.Name.LocalName == key || (string)x.Attribute("item") == key); }
    }
}

namespace System.ServiceModel.Channels
{
    /// <summary>
    /// Silverlight's polling-duplex element, which lets an HTTP transport carry server callbacks. The
    /// desktop framework has none: this element adds nothing, so a binding with it is plain
    /// request-reply HTTP and a duplex channel over it fails when it opens.
    /// </summary>
    public class PollingDuplexBindingElement : BindingElement
    {
        public TimeSpan InactivityTimeout { get; set; }
        public TimeSpan ClientPollTimeout { get; set; }
        public override BindingElement Clone() { return new PollingDuplexBindingElement { InactivityTimeout = InactivityTimeout, ClientPollTimeout = ClientPollTimeout }; }
        public override T GetProperty<T>(BindingContext context) { return context.GetInnerProperty<T>(); }
    }
}

namespace System.ComponentModel.Composition.Hosting
{
    public static class CompositionHost
    {
        /// <summary>Silverlight's host-wide container; here a plain container over the catalog.</summary>
        public static CompositionContainer Initialize(params ComposablePartCatalog[] catalogs)
        {
            return new CompositionContainer(new AggregateCatalog(catalogs));
        }
    }
}
