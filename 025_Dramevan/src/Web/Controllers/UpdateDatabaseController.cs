/*
 * Lists applied and pending Entity Framework migrations, applies them one request at a time and
 * reports progress as JSON. Index stores the pending count in a static field, and Update later
 * uses that count as the total for its percentage. For that reason Index should run before a
 * sequence of Update calls.
 */
using System;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Dramevan.Repositories.Interfaces;
using Dramevan.Repositories.Migrations;
using Dramevan.Web.Helpers;
using Dramevan.Web.JsonModel;
using Dramevan.Web.ViewModel;

namespace Dramevan.Web.Controllers
{
    public class UpdateDatabaseController : Controller
    {
        DbMigrator _dbMigrator;
        private int percentCompleted;
        /// <summary>
        /// This field is static, so it is shared by every controller instance and request. It holds
        /// the pending count seen by the last Index call.
        /// </summary>
        private static int count;

        public UpdateDatabaseController()
        {
            _dbMigrator = new DbMigrator(new Dramevan.Repositories.Migrations.Configuration());
            // This value is what gets reported when Update fails before a new percentage is
            // computed.
            percentCompleted = 100;
        }

        public ActionResult Index()
        {
            var model = new DatabaseMigrationModel();

            model.DatabaseMigrations = _dbMigrator.GetDatabaseMigrations().ToList();
            model.PendingMigrations = _dbMigrator.GetPendingMigrations().ToList();
            count = model.PendingMigrations.Count;

            return View(model);
        }

        [HttpPost]
        public ActionResult Update(string migration)
        {
            UpdateDatabaseResult result;
            try
            {
                var pendingMigrations = _dbMigrator.GetPendingMigrations();
                // An empty or null name selects the first pending migration.
                if (string.IsNullOrEmpty(migration))
                {
                    migration = pendingMigrations.ToList().FirstOrDefault();
                }
                // The count is taken before the update, so it is the pre-update number of pending
                // migrations. The larger of it and the static count becomes the total, which keeps
                // the total steady across a sequence of calls.
                var pending = pendingMigrations.Count();
                var total = Math.Max(count, pending);

                _dbMigrator.Update(migration);

                var remaining = _dbMigrator.GetPendingMigrations().ToList();
                var nextMigration = remaining.FirstOrDefault();

                // For example, with total 3 and remaining 2 the result is ceil(100/3) = 34. When
                // nothing remains the result is 100 directly, which also avoids dividing by a zero
                // total.
                percentCompleted = remaining.Count == 0 ? 100 : (int)Math.Ceiling(((((total * 1.0) - (remaining.Count * 1.0)) * 100) / total) * 1.0);

                if (percentCompleted == 100)
                {
                    // Signals that database initialisation is done once no migrations remain.
                    StatusManager.Instance.DBInitDone();
                }

                result = new UpdateDatabaseResult
                {
                    MigrationName = migration,
                    Updated = true,
                    Message = string.Empty,
                    NextMigration = nextMigration,
                    PercentCompleted = percentCompleted
                };
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
                result = new UpdateDatabaseResult
                {
                    MigrationName = migration,
                    Updated = false,
                    Message = ex.Message,
                    PercentCompleted = percentCompleted
                };
            }
            return Json(result);
        }

        public ActionResult HaveUpdates()
        {
            // Uses its own migrator and answers GET requests with true when at least one migration
            // is pending.
            var dbMigrator = new DbMigrator(new Configuration());
            return Json(dbMigrator.GetPendingMigrations().Count() > 0, JsonRequestBehavior.AllowGet);
        }

    }
}
