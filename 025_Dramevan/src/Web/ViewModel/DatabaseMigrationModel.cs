/*
 * View model for the database migration page: the path of the database file under App_Data, plus
 * two lists of migration names set by the caller.
 */
namespace Dramevan.Web.ViewModel
{
    using System;
    #region Usings

    using System.Collections.Generic;
    using System.IO;
    using System.Web;

    #endregion

    public class DatabaseMigrationModel
    {
        /// <summary>
        /// Computed on each read, e.g. a base directory of C:\site\ gives
        /// C:\site\App_Data\dramevan.sdf.
        /// </summary>
        public string DatabasePath
        {
            get
            {
                // With no current domain, the result is the relative path "App_Data\dramevan.sdf".
                return Path.Combine(AppDomain.CurrentDomain == null ? "" : AppDomain.CurrentDomain.BaseDirectory, "App_Data", "dramevan.sdf");
            }
        }

        #region Properties

        public List<string> PendingMigrations { get; set; }

        public List<string> DatabaseMigrations { get; set; }

        #endregion
    }
}
