/*
 * Lists all participant roles from the unit of work in the default view.
 */
using System.Web.Mvc;
using Dramevan.Repositories.Interfaces;
using Dramevan.Web.Helpers;

namespace Dramevan.Web.Controllers
{
    public class ParticipantRoleController : Controller
    {
        private readonly IUnitOfWork _unitOfWork;
        
        public ParticipantRoleController(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public ActionResult Index()
        {
            // Get is called with no arguments, so no filter is applied.
            var roles = _unitOfWork.ParticipantRole.Get();
            return View(roles);
        }
    }
}
