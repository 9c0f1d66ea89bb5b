using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Zalrevel.ScenarioFileLib;

namespace ElteNoWPF.Ctg
{
    /// <summary>A library of CTG presets (a CtgPatterns text), under the name it is listed by.</summary>
    public class CtgLibrary
    {
        public CtgLibrary(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public ObservableCollection<CtgPatternType> Presets { get; } = new ObservableCollection<CtgPatternType>();

        /// <summary>Replaces the presets with those of the text; an empty text is an empty library.</summary>
        public void Load(string xml)
        {
            Presets.Clear();
            if (string.IsNullOrEmpty(xml))
                return;
            var patterns = new CtgPatterns();
            patterns.FromXml(xml);
            foreach (var pattern in patterns.PatternCol)
                Presets.Add(pattern);
        }

        public string ToXml()
        {
            var patterns = new CtgPatterns();
            foreach (var pattern in Presets)
                patterns.PatternCol.Add(pattern);
            return patterns.ToXml();
        }

        public bool Has(string name)
        {
            return Presets.Any(p => p.Name == name);
        }
    }

    /// <summary>The patterns chosen for the simulation, in their order.</summary>
    public class CtgSetup
    {
        public ObservableCollection<CtgPatternType> Patterns { get; } = new ObservableCollection<CtgPatternType>();

        /// <summary>Each pattern as a text of its own, which a new CtgPatternType reads.</summary>
        public List<string> GetPatterns()
        {
            return Patterns.Select(p => p.ToXml()).ToList();
        }
    }

    /// <summary>The live values of the fetal monitor that the simulation can start from.</summary>
    public class CtgLive
    {
        public CtgBaseLines BaseLines { get; } = new CtgBaseLines();
    }

    public class CtgBaseLines
    {
        public List<CtgBaseLine> Parameters { get; } = new List<CtgBaseLine>
        {
            new CtgBaseLine("FHR", "Fetal heart rate (bpm)", 140),
            new CtgBaseLine("FHRVariability", "Variability (bpm)", 10),
            new CtgBaseLine("UterineActivity", "Uterine tone (mmHg)", 10)
        };
    }

    /// <summary>A baseline by the id of the monitor's value; only the selected ones are handed on.</summary>
    public class CtgBaseLine
    {
        public CtgBaseLine(string id, string name, int value)
        {
            Id = id;
            Name = name;
            Value = value;
        }

        public string Id { get; }

        public string Name { get; }

        public int Value { get; set; }

        public string ValueString { get { return Value.ToString(CultureInfo.InvariantCulture); } }

        public bool IsSelected { get; set; }
    }
}
