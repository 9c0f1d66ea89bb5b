/*
 * Status result holding an Error flag and a GraphStatusError list; the constructor creates the
 * list empty, so callers can add to it directly.
 */
namespace Dramevan.Web.JsonModel
{
    using System.Collections.Generic;
    #region Usings

    #endregion

    public class GraphStatus
    {
        public GraphStatus()
        {
            Errors = new List<GraphStatusError>();
        }

        public bool Error { get; set; }
        public List<GraphStatusError> Errors { get; set; }
    }
}
