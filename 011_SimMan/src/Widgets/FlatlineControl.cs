using System.Windows.Forms;

namespace SimMan.skagerak_common_scenario_files
{
    /// <summary>
    /// Choice of what a monitor curve does: no change, no flatline, flatline or normal ECG, one
    /// radio button each. The ids are stored as their numbers.
    /// </summary>
    public class FlatlineControl : UserControl
    {
        public enum FlatLineID
        {
            NO_CHANGE = -1,
            NO_FLATLINE = 0,
            FLATLINE = 1,
            NORMAL_ECG = 2
        }

        private readonly RadioButton[] buttons = new RadioButton[4];

        public FlatlineControl()
        {
            string[] texts = { "No change", "No flatline", "Flatline", "Normal ECG" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = new RadioButton();
                buttons[i].Text = SimMan.Params.resTranslate(texts[i]);
                buttons[i].SetBounds(4, 2 + 22 * i, 150, 20);
                Controls.Add(buttons[i]);
            }
            Size = new System.Drawing.Size(160, 92);
            SetFlatLine(FlatLineID.NO_CHANGE);
        }

        public FlatLineID GetFlatLine()
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].Checked)
                {
                    return (FlatLineID)(i - 1);
                }
            }
            return FlatLineID.NO_CHANGE;
        }

        /// <summary>An id outside the list selects no button, which reads back as no change.</summary>
        public void SetFlatLine(FlatLineID id)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Checked = (int)id == i - 1;
            }
        }
    }
}
