namespace SimMan
{
    partial class SAPSButton
    {
        public enum buttonMode
        {
            SimMan,
            SimBaby,
            SimManAndSimBaby
        }

        public enum buttonType
        {
            Input,
            Output
        }

        public enum buttonConvention
        {
            New,
            Old,
            Both
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Appearance = System.Windows.Forms.Appearance.Button;
        }

        #endregion
    }
}
