/*
 * Reports one database migration step: its name, whether it was applied, a message, the next
 * migration and a completion percentage.
 */
namespace Dramevan.Web.JsonModel
{
    public class UpdateDatabaseResult
    {
        public string MigrationName { get; set; }

        public bool Updated { get; set; }

        public string Message { get; set; }

        public string NextMigration { get; set; }

        public int PercentCompleted { get; set; }
    }
}
