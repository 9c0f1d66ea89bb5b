using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimMan
{
    /// <summary>The files (media) a scenario refers to, besides its text and patient description.</summary>
    public class ExternalFileManager
    {
        private static ExternalFileManager instance;

        /// <summary>The files of the loaded package, as put in the temp folder by TCLCodeLoader.</summary>
        public List<string> PackageFiles = new List<string>();

        /// <summary>Absolute paths of the package files that the scenario still refers to.</summary>
        public List<string> ExternalFiles = new List<string>();

        public static ExternalFileManager get()
        {
            if (instance == null)
                instance = new ExternalFileManager();
            return instance;
        }

        /// <summary>
        /// Keeps in ExternalFiles the package files named in an action of the diagram or in the
        /// patient description (its picture).
        /// </summary>
        public void updateFileLists()
        {
            StringBuilder references = new StringBuilder();
            ScenEdit scenEdit = ScenEdit.Get();
            if (scenEdit != null)
            {
                foreach (object control in scenEdit.panel2.Controls)
                {
                    FrameIconComponent frame = control as FrameIconComponent;
                    if (frame == null)
                        continue;
                    foreach (ActionListObject action in frame.actionList)
                        references.Append(action.Attributes).Append('\n');
                }
            }
            string patient = Params.GetTempURL() + Params.loadedPatientDescrFile;
            if (Params.loadedPatientDescrFile != "" && File.Exists(patient))
                references.Append(File.ReadAllText(patient));

            string text = references.ToString();
            ExternalFiles.Clear();
            foreach (string file in PackageFiles)
            {
                if (File.Exists(file) && text.Contains(Path.GetFileName(file)))
                    ExternalFiles.Add(file);
            }
        }
    }
}
