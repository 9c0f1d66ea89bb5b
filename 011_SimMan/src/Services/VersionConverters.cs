using System;

namespace SimMan
{
    /// <summary>A legacy scenario whose text this editor cannot bring to its own version.</summary>
    public class ScenarioConversionException : Exception
    {
        public ScenarioConversionException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Brings a scenario text to the current code-generator version. The frame text has the same
    /// form in every version up to the current one (the dialogs read the older attribute forms
    /// themselves, by RuntimeModeController.CurrentScenarioVersionMajor), so such a text, or one
    /// without a version, passes unchanged (a version that is not "M.m" counts as none). A text of a later
    /// version cannot be converted.
    /// </summary>
    public abstract class ScenarioVersionConverter
    {
        private readonly ScenEdit scenEdit;

        protected ScenarioVersionConverter(ScenEdit editor)
        {
            scenEdit = editor;
        }

        protected abstract string CurrentVersion { get; }

        /// <param name="code">The scenario text.</param>
        /// <param name="scenarioData">True for the text of a package not opened yet: its version is
        /// read from the text. Otherwise it is the version the loader took for the editor.</param>
        public string convert(string code, bool scenarioData)
        {
            string version = scenarioData ? TCLCodeLoader.ReadVersion(code) : scenEdit.getLoadedScenarioCodeGenVersionString();
            if (!TCLCodeLoader.IsVersion(version))
                return code;
            if (string.CompareOrdinal(version.Substring(0, 3), CurrentVersion.Substring(0, 3)) > 0)
                throw new ScenarioConversionException("The scenario version " + version + " is newer than this editor's " + CurrentVersion + ".");
            return code;
        }
    }

    public class SimManVersionConverter : ScenarioVersionConverter
    {
        public SimManVersionConverter(ScenEdit editor) : base(editor)
        {
        }

        protected override string CurrentVersion { get { return TCLCodeGenerator.CurrentCodeGenVersion_SimMan; } }
    }

    public class SimBabyVersionConverter : ScenarioVersionConverter
    {
        public SimBabyVersionConverter(ScenEdit editor) : base(editor)
        {
        }

        protected override string CurrentVersion { get { return TCLCodeGenerator.CurrentCodeGenVersion_SimBaby; } }
    }
}
