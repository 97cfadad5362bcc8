/*
 * Modal integer picker: callers set the start value and maximum, show the form, and read
 * numberDialogResult after OK, while Cancel returns through the designer's DialogResult.
 */
using System;
using System.Windows.Forms;

namespace Agraph
{
    public partial class EnterNumberDialog : Form
    {
        public EnterNumberDialog()
        {
            InitializeComponent();
        }

        private void Accept_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        public int numberDialogResult()
        {
            return (int)numberBox.Value;
        }

        public void setDialogNumber(int initialNumber)
        {
            // NumericUpDown rejects values outside Minimum..Maximum, so raise the limit first.
            numberBox.Value = initialNumber;
        }

        public void setMaxNumber(int roof)
        {
            numberBox.Maximum = roof;
        }
    }
}
