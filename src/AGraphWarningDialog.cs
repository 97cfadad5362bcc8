using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agraph
{
    /// <summary>
    /// Shows a message with an Ok button; ShowDialog(owner) centres it on the owner.
    /// </summary>
    public partial class AGraphWarningDialog : Form
    {
        public AGraphWarningDialog(Control owner)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The message area takes the given width and a little more than the given height.
        /// </summary>
        public AGraphWarningDialog(Control owner, string title, int width, int height) : this(owner)
        {
            this.Text = title;
            this.ClientSize = new Size(width + 24, height + 72);
        }

        public void SetWarningMessage(string message)
        {
            messageLabel.Text = message;
        }

        private void Accept_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
