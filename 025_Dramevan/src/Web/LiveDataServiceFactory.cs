/*
 * Binds the generic duplex host factory to LiveDataService without adding behavior.
 */
using Dramevan.Web.Service;

namespace Dramevan.Web
{
    public class LiveDataServiceFactory : DuplexServiceFactory<LiveDataService>
    {
    }

}
