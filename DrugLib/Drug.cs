/*
 * Wraps one drug entry of the drug file together with its administration entries, and exposes the
 * entry's id and category.
 */
using System.Collections.Generic;
using System.Linq;
using Zalrevel.DrugFileLib;

namespace DrugLib
{
    /// <summary>One drug of the drug list.</summary>
    public partial class Drug
    {
        private readonly DrugInfoType _info;
        private readonly List<DrugAdminInfoType> _adminInfos;

        internal Drug(DrugInfoType info, IEnumerable<DrugAdminInfoType> adminInfos = null)
        {
            _info = info;
            // A null sequence is stored as an empty list, so _adminInfos is never null. ToList
            // enumerates the given sequence once.
            _adminInfos = (adminInfos ?? Enumerable.Empty<DrugAdminInfoType>()).ToList();
        }

        public Zalrevel.DrugFileLib.Enumerations.DrugEnum getId()
        {
            return _info.DrugId;
        }

        internal Zalrevel.DrugFileLib.Enumerations.DrugCategoryEnum getCategory()
        {
            return _info.Category;
        }
    }
}
