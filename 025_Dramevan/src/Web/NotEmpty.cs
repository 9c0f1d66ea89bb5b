/*
 * Route constraint that matches only when the named route value is present and its string form is
 * non-empty. It also emits the same rule as a JavaScript function registered as "notEmpty" for
 * client-side routing.
 */
namespace Dramevan.Web
{
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Routing;
    using JsRouting.Core;

    [JsConstraint("notEmpty")]
    public class NotEmpty : System.Web.Routing.IRouteConstraint, IJavaScriptAddition
    {
        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values,
                          RouteDirection routeDirection)
        {
            return values[parameterName] != null && !string.IsNullOrEmpty(values[parameterName].ToString());
        }

            public string ToJavaScript()
            {
                // Mirrors Match in the browser: null, undefined and "" all fail.
                return @"$.routeManager.constraintTypeDefs.notEmpty = function(param){
                return function(data){
                    return data[param] != null && String(data[param]).length > 0;
                };
            };";
        }
    }
}
