/*
 * Renders a notification as an HTML fragment for MVC views. The fragment is an icon image followed
 * by a text div holding the message, a line break, Please, and the action, all inside a div of
 * class notification. The action links to the Action and Controller route when both are set,
 * otherwise to ActionUrl; with neither, ActionText appears as plain text. IsShown holds a
 * condition callback that ToHtml does not read.
 */
using System;
using System.Web.Mvc;

namespace Dramevan.Web.Helpers
{
    public class Notification
    {
        public Guid Id { get; set; }
        public string Message { get; set; }
        public string ActionText { get; set; }
        public string ActionUrl { get; set; }
        public Func<bool> IsShown {get;set;}
        public string Action { get; set; }
        public string Controller { get; set; }

        internal string ToHtml()
        {
            // Needs a current request whose handler is an MvcHandler; otherwise the
            // HttpContext.Current access or the cast throws.
            var urlHelper = new System.Web.Mvc.UrlHelper(((MvcHandler) System.Web.HttpContext.Current.CurrentHandler).RequestContext);

            string url = this.ActionUrl;

            if (this.Action != null && this.Controller != null)
                url = urlHelper.Action(this.Action, this.Controller);

            TagBuilder icon = new TagBuilder("img");
            icon.MergeAttribute("src", urlHelper.Content("~/Content/Images/exclamation.png"));
            icon.MergeAttribute("alt", "Error");

            var iconHtml = icon.ToString(TagRenderMode.SelfClosing);

            var actionHtml = string.Empty;
            if (url == null)
                actionHtml = this.ActionText;
            else
            {
                TagBuilder action = new TagBuilder("a");
                action.MergeAttribute("href", url);

                action.InnerHtml = this.ActionText;

                actionHtml = action.ToString(TagRenderMode.Normal);
            }

            // div text
            TagBuilder text = new TagBuilder("div");
            text.MergeAttribute("class", "text");
            
            // Message and ActionText go in through InnerHtml, which takes markup as given, so they
            // are not HTML-encoded. With no url, Message Disk full and ActionText retry give Disk
            // full<br />Please, retry.
            text.InnerHtml = (this.Message + "<br />" + "Please, " + actionHtml + ".");

            string textHtml = text.ToString(TagRenderMode.Normal);

            // Create notification
            TagBuilder notif = new TagBuilder("div");
            notif.MergeAttribute("class", "notification");

            notif.InnerHtml = iconHtml + textHtml;

            string notifString = notif.ToString(TagRenderMode.Normal);
            return notifString;
            
        }
    }
}
