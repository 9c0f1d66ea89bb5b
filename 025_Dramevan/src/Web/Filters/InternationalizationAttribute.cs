/*
 * MVC action filter that, before each action, sets the request thread's culture and UI culture
 * from the "lang" cookie. If the cookie is missing or empty, the culture is left unchanged.
 */
namespace Dramevan.Web.Filters
{
    using System.Web.Mvc;
    using System.Web;
    using System.Threading;
    using System.Globalization;
    using Dramevan.Shared;
    public class InternationalizationAttribute : ActionFilterAttribute
    {

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpCookie langCookie = HttpContext.Current.Request.Cookies["lang"];

            if (langCookie != null && !string.IsNullOrEmpty(langCookie.Value))
            {
                // An unknown culture name makes this constructor throw, and the exception
                // propagates out of the filter.
                CultureInfo ci = new CultureInfo(langCookie.Value);
                AppResources.Culture = null;
                Thread.CurrentThread.CurrentUICulture = ci;
                Thread.CurrentThread.CurrentCulture = ci;

                // The cookie is reissued as HttpOnly only when its value differs from the
                // normalised culture name, for example "EN-us" against "en-US".
                if (langCookie.Value != Thread.CurrentThread.CurrentUICulture.Name)
                {
                    HttpCookie cookie = new HttpCookie("lang", langCookie.Value);
                    cookie.HttpOnly = true;
                    HttpContext.Current.Response.AppendCookie(cookie);
                }                
            }

            base.OnActionExecuting(filterContext);
        }
    }
}
