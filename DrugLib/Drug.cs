using Zalrevel.DrugFileLib;

namespace DrugLib
{
    /// <summary>One drug of the drug list.</summary>
    public class Drug
    {
        private readonly DrugInfoType _info;

        internal Drug(DrugInfoType info)
        {
            _info = info;
        }

        public Enumerations.DrugEnum getId()
        {
            return _info.DrugId;
        }

        internal Enumerations.DrugCategoryEnum getCategory()
        {
            return _info.Category;
        }
    }
}
