/*
 * Dialog for entering a width and a height as whole numbers; callers preload the current values
 * with the setters, show it, and read both results after OK.
 */
using System;
using System.Windows.Forms;

namespace Agraph
{
    public partial class EnterSizeDialog : Form
    {
        public EnterSizeDialog()
        {
            InitializeComponent();
        }

        private void Accept_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        public int xDialogResult()
        {
            return (int)xBox.Value;
        }

        public int yDialogResult()
        {
            return (int)yBox.Value;
        }

        public void setCurrentX(int x)
        {
            // NumericUpDown throws for a value outside its range, here 0 to int.MaxValue.
            xBox.Value = x;
        }

        public void setCurrentY(int y)
        {
            yBox.Value = y;
        }
    }
}
