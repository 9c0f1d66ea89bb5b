/*
 * Edits one scenario action that sets the convulsion type, keeping the choice in a single generic
 * integer element named "Current convulsion type". The preset list holds "No change", "None",
 * "Tonic-Clonic" and "Tonic" at indexes 0 to 3. The stored value is the index minus one, and the
 * base class turns the element list into the attribute string.
 */
using Zalrevel.ScenarioFileLib;
using static Zalrevel.ScenarioFileLib.Enumerations;

namespace SimMan
{
    public partial class ConvulsionsAction : skagerak_common_scenario_files.GenericVariableAction
    {
        private const string CONVULSION_TYPE = "Current convulsion type";

        public ConvulsionsAction()
        {
            InitializeComponent();
            initGenericVariableAction();
            AdjustLayout();
            this.Text = Params.resTranslate("Convulsions menu");
            presetLabel.Text = Params.resTranslate("Preset:");
            convulsionsGroupBox.Text = Params.resTranslate("Convulsions");
            presetComboBox.Items.Add(Params.resTranslate("No change"));
            presetComboBox.Items.Add(Params.resTranslate("None"));
            presetComboBox.Items.Add(Params.resTranslate("Tonic-Clonic"));
            presetComboBox.Items.Add(Params.resTranslate("Tonic"));
        }

        public void initGenericVariableAction()
        {
            // Registers the only element this action reads and writes; both UnPackAttributes and
            // getAttributes look it up by this key.
            elementList[CONVULSION_TYPE] = new GenericVariableActionElement(Source.DOC, Type.INT, CONVULSION_TYPE);
            setActionName("ConvulsionsAction");
        }

        public override bool isEventType()
        {
            return false;
        }

        public override void UnPackAttributes(string attributes)
        {
            base.UnPackAttributes(attributes);
            try
            {
                // Stored data is the list index minus one, so "1" selects index 2, Tonic-Clonic;
                // data that cannot be parsed falls back to "No change".
                presetComboBox.SelectedIndex = int.Parse(elementList[CONVULSION_TYPE].data) + 1;
            }
            catch (System.Exception)
            {
                presetComboBox.SelectedIndex = 0;
            }
        }

        public override string getAttributes()
        {
            // "No change" marks the element as unused instead of storing a value; other choices
            // store index minus one, e.g. Tonic at index 3 stores "2".
            if (presetComboBox.SelectedIndex <= 0)
            {
                elementList[CONVULSION_TYPE].inUse = false;
            }
            else
            {
                elementList[CONVULSION_TYPE].data = (presetComboBox.SelectedIndex - 1).ToString();
            }
            return base.getAttributes();
        }

        public override void writeToUnifiedFormat(ResponseGroupType responseGroup)
        {
            // "No change" writes no response at all; the other indexes map to the matching unified
            // convulsion type.
            if (presetComboBox.SelectedIndex <= 0)
            {
                return;
            }

            SingleValueResponseType response = Unified.getSingleValueResponse(responseGroup);
            response.Id = Unified.toUnifiedResponseId(AllResponsesEnum.Convulsions);
            switch (presetComboBox.SelectedIndex)
            {
                case 1:
                    response.NewValue = Unified.toUnifiedString(ConvulsionTypeEnum.None);
                    break;
                case 2:
                    response.NewValue = Unified.toUnifiedString(ConvulsionTypeEnum.TonicClonic);
                    break;
                case 3:
                    response.NewValue = Unified.toUnifiedString(ConvulsionTypeEnum.Tonic);
                    break;
            }
        }

        public override string getIdentification()
        {
            if (presetComboBox.SelectedIndex <= 0)
            {
                return "";
            }

            // The result ends in the section sign with the two trailing spaces removed, e.g.
            // "Convulsions: Tonic§".
            string identification = "Convulsions: " + presetComboBox.SelectedItem.ToString() + "§  ";
            if (identification.EndsWith("§  "))
            {
                identification = identification.Substring(0, identification.Length - 2);
            }
            return identification;
        }
    }
}
