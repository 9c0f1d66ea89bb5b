/*
 * Renders the comment index view; the unit of work given to the constructor is kept in a field for
 * the controller's lifetime.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Security.Principal;
using System.Web.Security;
using Dramevan.Repositories.Interfaces;
using System.Xml.Serialization;

namespace Dramevan.Web.Controllers
{
    public class CommentController : Controller
    {
        private IUnitOfWork _unitOfWork;
        
        /// <summary>
        /// The unit of work comes in through the constructor, so creating this controller needs a
        /// dependency resolver that can supply IUnitOfWork.
        /// </summary>
        public CommentController(IUnitOfWork unitOfWork) {
            _unitOfWork = unitOfWork;
        } 

        public ActionResult Index()
        {
            return View();
        }
    }
}
