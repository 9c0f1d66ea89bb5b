/*
 * Wraps a delegate as an MVC action result. The constructor stores the command, and when MVC
 * executes the result, ExecuteResult throws ArgumentNullException for a null context and otherwise
 * hands that context to the command.
 */
using System;
using System.Web.Mvc;

namespace Dramevan.Web.Helpers
{
    /// <summary>
    /// ActionResult som delegerar exekveringen till ett kommando.
    /// </summary>
    /// <remarks>
    /// KÄLLA: http://stackoverflow.com/questions/10465823/what-is-the-mvc3-alternative-for-multiple-controllers-per-view
    /// </remarks>
    public class DelegatingResult : ActionResult
    {
        public Action<ControllerContext> Command { get; private set; }

        public DelegatingResult(Action<ControllerContext> command)
        {
            this.Command = command;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            this.Command(context);

        }
    }
}
