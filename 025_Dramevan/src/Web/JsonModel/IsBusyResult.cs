using System.Web;

namespace Dramevan.Web.JsonModel
{
    /// <summary>
    /// Klass för att lagra undan isBusy och felmeddel till simploy
    /// </summary>
    public class IsBusyResult
    {
        /// <summary>
        /// False with a null message until set.
        /// </summary>
        public bool IsBusy { get; set; }
        public string ErrorMessage { get; set; }
    }
}
