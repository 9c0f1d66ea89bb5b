using System.Windows.Forms;
using ElteNoWPF.EventViews;
using ZalrevelUtil;
using Timer = System.Windows.Forms.Timer;
namespace InstructorApplication
{
    /// <summary>
    /// Summary description for AddCommentDialog
    /// </summary>
    public partial class AddCommentDialog : Form
    {
        public AddCommentDialog()
        {
            InitializeComponent();

            // Look
            commentControl1.PaintBevel = false;
            commentControl1.PaintGradient = false;
            commentControl1.DisplayStyle = ElteNo.GenericUserControl.DisplayStyleEnum.InputLabel;
            commentControl1.BackColor = System.Drawing.Color.White;

            commentControl1.AllowCloseAfterPost = true;

            // OnClose handles both the post and the cancel path; AllowCloseAfterPost here
            // overrides the designer value of false.
            commentControl1.OnClose += OnClose;
        }

        /// <summary>
        /// Will focus and set the keyboard to the text-box of the comment control
        /// </summary>
        public void FocusTextBox()
        {
            commentControl1.FocusTextBox();
        }

        /// <summary>
        /// This function is called when the ok button is pressed.
        /// </summary>
        /// <param name="ok"></param>
        private void OnClose(bool ok)
        {
            if (ok)
                this.DialogResult = DialogResult.OK;
            else
            {
                // Only the cancel path calls IgnoreNextKeys before setting the result.
                KeyboardLib.IgnoreNextKeys();
                this.DialogResult = DialogResult.Cancel;
            }
            // Close runs on both paths, after DialogResult is set, so callers see the result
            // chosen above.
            this.Close(); //Always close the dialog. DO NOT INSERT IT or Close might not trigger
        }

        public void SetPresetComment(string presetComment)
        {
            commentControl1.SetPresetComment(presetComment);
        }

        /// <summary>
        /// The console's "Add comment": shows the dialog, made anew when there is none or the last
        /// one was closed (a closed modeless form is disposed). Returns the dialog shown.
        /// </summary>
        public static AddCommentDialog Open(AddCommentDialog addCommentDialog, Form parentForm, string presetMessage)
        {
            if (addCommentDialog == null || addCommentDialog.IsDisposed)
            {
                addCommentDialog = new AddCommentDialog();
                addCommentDialog.Owner = parentForm;
            }
            if (presetMessage != null)
            {
                addCommentDialog.SetPresetComment(presetMessage);
            }

            ShowHelper.ShowCenterOwnerFirstTime(addCommentDialog);
            addCommentDialog.BringToFront();
            addCommentDialog.FocusTextBox();
            addCommentDialog.FormClosed += (s, e) => {
                if (presetMessage != null)
                {
                    Messenger.Publish(EventSearchEnum.WarningOfEventNotSet);
                }
            };
            return addCommentDialog;
        }
    }
}
