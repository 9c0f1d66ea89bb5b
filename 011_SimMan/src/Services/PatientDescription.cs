using System;
using System.Reflection;
using System.Xml.Linq;

namespace SimMan
{
    /// <summary>
    /// The patient description (personalia) of a legacy scenario. Its XML file has one child
    /// element of the root per field, named as the field: a text, or "true"/"false" for a flag.
    /// </summary>
    public class PatientDescription
    {
        public string name = "";
        public string age = "";
        public string weight = "";
        public string height = "";
        public string imageName = "";
        public string background = "";
        public string setting = "";
        public string patientInformation = "";
        public bool ageInMonths, ageInWeeks, ageInDays, ageInHours, ageInMinutes;
        public bool weightInPounds, weightInGrams, heightInInches;
        public bool isWoman, showAtStart, availableDuringSimulation;

        public static PatientDescription ReadPatientFromXML(string path)
        {
            PatientDescription patient = new PatientDescription();
            XElement root = XDocument.Load(path).Root;
            foreach (FieldInfo field in typeof(PatientDescription).GetFields())
            {
                XElement element = root.Element(field.Name);
                if (element == null)
                    continue;
                if (field.FieldType == typeof(bool))
                    field.SetValue(patient, element.Value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
                else
                    field.SetValue(patient, element.Value);
            }
            return patient;
        }
    }
}
