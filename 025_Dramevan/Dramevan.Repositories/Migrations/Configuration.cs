/*
 * Migrations for the archive context run only from explicit migration classes in this namespace,
 * with SQL from the SQLite generator.
 */
using System.Data.Entity.Migrations;

namespace Dramevan.Repositories.Migrations
{
    public sealed class Configuration : DbMigrationsConfiguration<DramevanContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
            MigrationsNamespace = typeof(Configuration).Namespace;
            SetSqlGenerator("System.Data.SQLite", new SQLiteMigrationSqlGenerator());
        }
    }
}
