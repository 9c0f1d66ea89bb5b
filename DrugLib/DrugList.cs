using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalrevel.DrugFileLib;

namespace DrugLib
{
    /// <summary>
    /// The product's drug list: the drugs of the drug file that ships with this library
    /// (DrugLib.xml), read once through the drug file classes.
    /// </summary>
    public class DrugList
    {
        private static readonly object _lock = new object();
        private static DrugList _instance;

        private readonly List<Drug> _drugs;

        private DrugList(Zalrevel.DrugFileLib.DrugLib file)
        {
            _drugs = file.DrugInfos == null ? new List<Drug>() : file.DrugInfos.DrugInfoCol.Select(info => new Drug(info,
                file.DrugAdminInfos?.DrugAdminInfoCol.Where(admin => admin.DrugId == info.DrugId))).ToList();
        }

        public static DrugList get()
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    var file = new Zalrevel.DrugFileLib.DrugLib();
                    using (Stream stream = typeof(DrugList).Assembly.GetManifestResourceStream("DrugLib.DrugLib.xml"))
                        file.FromXmlStream(stream);
                    _instance = new DrugList(file);
                }
                return _instance;
            }
        }

        /// <summary>The drug whose id has this text, or null when the list holds none.</summary>
        public Drug getDrugFromDrugEnumString(string drugEnumString)
        {
            return _drugs.FirstOrDefault(drug => Zalrevel.DrugFileLib.Enumerations.DrugEnumToString(drug.getId()) == drugEnumString);
        }

        /// <summary>The categories that hold drugs, in the order of the file, with their names.</summary>
        public Dictionary<Zalrevel.DrugFileLib.Enumerations.DrugCategoryEnum, string> getCategoryNames()
        {
            var names = new Dictionary<Zalrevel.DrugFileLib.Enumerations.DrugCategoryEnum, string>();
            foreach (Drug drug in _drugs)
            {
                if (!names.ContainsKey(drug.getCategory()))
                    names.Add(drug.getCategory(), Zalrevel.DrugFileLib.Enumerations.DrugCategoryEnumToString(drug.getCategory()));
            }
            return names;
        }

        public List<Drug> getDrugsByCategory(Zalrevel.DrugFileLib.Enumerations.DrugCategoryEnum category)
        {
            return _drugs.Where(drug => drug.getCategory() == category).ToList();
        }
    }
}
