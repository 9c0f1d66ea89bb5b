/*
 * View model for creating a device; it turns the available device templates into dropdown options.
 */
namespace Dramevan.Web.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using Poco;

    public class DeviceCreateForm
    {
        #region Properties

        public List<SelectListItem> DeviceTemplates { get; set; }

        #endregion

        #region Constructors and Destructors

        public DeviceCreateForm(List<DeviceTemplate> deviceTemplates)
        {
            // Each template becomes an option that shows its Name and posts its Id, e.g. Id 7
            // named "Camera" gives Text "Camera" and Value "7"; a null list makes Select throw.
            DeviceTemplates = deviceTemplates.Select(x => new SelectListItem
                                                                 {
                                                                     Text = x.Name, 
                                                                     Value = x.Id.ToString()
                                                                 }).ToList();
        }

        #endregion
    }
}
