/*
 * A check box drawn as a push button that carries three plain settings: mode, input or output
 * type, and old or new user convention. The defaults are both conventions, both mannequin modes
 * and input. The is-methods turn the type and convention into yes-or-no tests.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SimMan
{
    public partial class SAPSButton : CheckBox
    {
        private buttonConvention myButtonConvention;
        private buttonMode myButtonMode;
        private buttonType myButtonType;

        public SAPSButton()
        {
            InitializeComponent();
            myButtonConvention = buttonConvention.Both;
            myButtonMode = buttonMode.SimManAndSimBaby;
            myButtonType = buttonType.Input;
        }

        [Description("Set button mode")]
        public buttonMode Mode
        {
            get { return myButtonMode; }
            set { myButtonMode = value; }
        }

        [Description("Set button type")]
        public buttonType ButtonType
        {
            get { return myButtonType; }
            set { myButtonType = value; }
        }

        [Description("Set which convention this button shall belong to")]
        public buttonConvention Convention
        {
            get { return myButtonConvention; }
            set { myButtonConvention = value; }
        }

        public bool isOutPut()
        {
            return myButtonType == buttonType.Output;
        }

        public bool isInPut()
        {
            return myButtonType == buttonType.Input;
        }

        public bool isNewUserConvention()
        {
            // Both counts as new and as old, so a Both button passes this test and
            // isOldUserConvention.
            return myButtonConvention != buttonConvention.Old;
        }

        public bool isOldUserConvention()
        {
            return myButtonConvention != buttonConvention.New;
        }
    }
}
