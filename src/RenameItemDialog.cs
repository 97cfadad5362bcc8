/*
 * Dialog for editing one text value: the caller preloads it with setCurrentDialogText, shows it,
 * and reads textDialogResult after OK; the cancel button closes it with Cancel.
 */
using System;
using System.Windows.Forms;

namespace Agraph
{
    public partial class RenameItemDialog : Form
    {
        public RenameItemDialog()
        {
            InitializeComponent();
        }

        private void Accept_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        public string textDialogResult()
        {
            return textBox.Text;
        }

        public void setCurrentDialogText(string text)
        {
            textBox.Text = text;
        }
    }
}
