using System.Data.Common;
using System.Configuration;

namespace dramevan.Helpers
{
    // Some useful routines when dealing with the DB provider directly
    public class Database
    {
        private Database() { } 

        public static DbConnection MakeConnection()
        {
            // Uses the "dramevan" connection string; if that entry is absent, settings is null and the
            // next line throws.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["dramevan"];

            DbProviderFactory factory =
                DbProviderFactories.GetFactory(settings.ProviderName);
            DbConnection connection = factory.CreateConnection();

            connection.ConnectionString = settings.ConnectionString;
            // The connection is returned already open; the caller owns it and must dispose it.
            connection.Open();

            return connection;
        }
    }
}
