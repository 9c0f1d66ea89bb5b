/*
 * Pairs a camera name with the error message reported for it.
 */
namespace Dramevan.Web.JsonModel
{
    #region Usings

    #endregion

    public class GraphStatusError
    {
        public string CameraName { get; set; }
        public string ErrorMessage { get; set; }
    }
}
