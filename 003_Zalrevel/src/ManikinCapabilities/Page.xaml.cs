/*
 * Downloads an XML document from the address the user types, turns it into a generated object
 * through ClassFactory, and shows that object's XML in the output text block. The click handler
 * only starts an asynchronous read, and the completion handler does the parsing once the data
 * arrives. Download errors go straight into the text block. A bad address or a parse failure goes
 * to DisplayError, which shows a message box listing the whole exception chain.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalrevel.ManikinCapabilities;
using System.Windows.Resources;
using LiquidTechnologies.Runtime.Silverlight50;

namespace ManikinCapabilities
{
    public partial class Page : UserControl
    {
        public Page()
        {
            InitializeComponent();
        }

        // Load XML
        private void LoadXML_Click(object sender, RoutedEventArgs e)
        {
            WebClient wc = new WebClient();
            // The handler is attached before the request starts, so the completion is delivered to
            // it.
            wc.OpenReadCompleted += new OpenReadCompletedEventHandler(wc_OpenReadCompleted);
            // An invalid or empty address makes the Uri constructor throw before any request is
            // sent; the error is shown instead.
            try
            {
                wc.OpenReadAsync(new Uri(URITextBox.Text));
            }
            catch (UriFormatException ex)
            {
                DisplayError(ex);
            }
        }

        void wc_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // A failed download leaves no usable Result, so the parse branch runs only when Error
            // is null.
            if (e.Error != null)
            {
                // Shows the inner exception's message when the download error carries one.
                OutputTextBlock.Text = "Error: " + (e.Error.InnerException != null ? e.Error.InnerException.Message : e.Error.Message);
            }
            else
            {
                try
                {
                    // Create a C# object from the XML
                    XmlObjectBase newObject = ClassFactory.FromXmlStream(e.Result);

                    // The text shown is rebuilt from the object model, not the raw download, so it
                    // shows only what the generated classes kept from the input.
                    string strXML = newObject.ToXml();
                    OutputTextBlock.Text = strXML;
                    newObject.ToXmlStream();
                }
                catch (Exception ex)
                {
                    DisplayError(ex);
                }
            }
        }
        private void DisplayError(System.Exception ex)
        {
            string msg = "Error - \n";
            // Walks the InnerException chain from the outermost exception inward, one message per
            // line; an exception wrapping one inner exception gives "Error - \nouter\ninner\n".
            while (ex != null)
            {
                msg += ex.Message + "\n";
                ex = ex.InnerException;
            }

            MessageBox.Show(msg, "Error", MessageBoxButton.OK);
        }
    }
}
