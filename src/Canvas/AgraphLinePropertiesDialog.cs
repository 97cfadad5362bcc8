/*
 * Edits one line's name and barrier (splitter) flag. The constructor copies the line's name and
 * splitter state into the controls. It also fills two hidden checked list boxes with the line's
 * link strings and segment indexes. Clicking the value label opens a True/False menu; picking an
 * item changes only the label text and the matrixChanged flag. Ok writes name and flag back to the
 * line, then asks the parent canvas to regenerate and redraw. OnFormClosing clears the parent's
 * UiLock when the form closes.
 */
namespace Agraph.Canvas
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    public class AgraphLinePropertiesDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.TextBox NameTextBox;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.Label barrierLabel;
        private System.Windows.Forms.Label barrierValueLabel;
        private System.Windows.Forms.ContextMenuStrip barriercontextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem trueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem falseToolStripMenuItem;
        private CheckedListBox LinkListBox;
        private CheckedListBox segmentListBox;

        /// <summary>
        /// Set by either menu item even when the chosen value equals the current one, and never
        /// reset, so it means "a barrier choice was made".
        /// </summary>
        private bool matrixChanged = false;
        private AgraphLine line = null;

        /// <summary>
        /// Canvas that owns the edited line; its UiLock is released on close and it regenerates
        /// after Ok.
        /// </summary>
        private lineCanvasControl parent = null;

        public AgraphLinePropertiesDialog(AgraphLine l, lineCanvasControl mom)
        {
            InitializeComponent();
            this.line = l;
            this.parent = mom;
            NameTextBox.Text = line.Name;

            // The label text is the dialog's only copy of the flag; Ok_Click reads it back.
            if (line.Splitter == true)
                barrierValueLabel.Text = "True";
            else
                barrierValueLabel.Text = "False";

            LinkListBox.Items.Clear();
            // Both list boxes are filled here but are hidden by InitializeComponent.
            for (int i = 0; i < l.nrOfLinks(); i++)
            {
                LinkListBox.Items.Add(l.getLinkString(i));
            }

            segmentListBox.Items.Clear();
            for (int i = 0; i < l.getNrOfSegments(); i++)
            {
                segmentListBox.Items.Add(l.getSegmentIndex(i));
            }
        }

        public bool maxtrixUpdated() { return matrixChanged; }

        private void Ok_Click(object sender, EventArgs e)
        {
            line.Name = NameTextBox.Text;
            // Any text other than exactly "False" sets Splitter to true.
            if (barrierValueLabel.Text == "False")
                line.Splitter = false;
            else line.Splitter = true;
            this.DialogResult = DialogResult.OK;
            // Regeneration runs before the current line is invalidated, so the redraw uses the new
            // splitter state.
            parent.regenerateInvalidated();
            parent.InvalidateCurrentLine();
            this.Close();
            parent.UiLock = false;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            parent.UiLock = false;
            base.OnFormClosing(e);
        }

        private void Barrier_Click(object sender, EventArgs e)
        {
            // The label's Location is in form client coordinates, so the menu opens over the
            // label.
            barriercontextMenuStrip.Show(this, barrierValueLabel.Location);
        }

        private void barrierTrue_Click(object sender, EventArgs e)
        {
            matrixChanged = true;
            barrierValueLabel.Text = "True";
        }

        private void barrierFalse_Click(object sender, EventArgs e)
        {
            matrixChanged = true;
            barrierValueLabel.Text = "False";
        }

        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            // components owns the context menu strip, so disposing it also releases the menu.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Designer layout: the barrier value label opens the context menu on click, and both list
        /// boxes start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgraphLinePropertiesDialog));
            this.okButton = new System.Windows.Forms.Button();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.NameLabel = new System.Windows.Forms.Label();
            this.barrierLabel = new System.Windows.Forms.Label();
            this.barrierValueLabel = new System.Windows.Forms.Label();
            this.barriercontextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.trueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.falseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LinkListBox = new System.Windows.Forms.CheckedListBox();
            this.segmentListBox = new System.Windows.Forms.CheckedListBox();
            this.barriercontextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(115, 88);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.Ok_Click);
            // 
            // NameTextBox
            // 
            this.NameTextBox.Location = new System.Drawing.Point(72, 23);
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.Size = new System.Drawing.Size(155, 20);
            this.NameTextBox.TabIndex = 2;
            // 
            // NameLabel
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.Location = new System.Drawing.Point(15, 30);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(35, 13);
            this.NameLabel.TabIndex = 3;
            this.NameLabel.Text = "Name";
            // 
            // barrierLabel
            // 
            this.barrierLabel.AutoSize = true;
            this.barrierLabel.Location = new System.Drawing.Point(15, 52);
            this.barrierLabel.Name = "barrierLabel";
            this.barrierLabel.Size = new System.Drawing.Size(37, 13);
            this.barrierLabel.TabIndex = 5;
            this.barrierLabel.Text = "Barrier";
            // 
            // barrierValueLabel
            // 
            this.barrierValueLabel.AutoSize = true;
            this.barrierValueLabel.BackColor = System.Drawing.SystemColors.Control;
            this.barrierValueLabel.Location = new System.Drawing.Point(135, 52);
            this.barrierValueLabel.Name = "barrierValueLabel";
            this.barrierValueLabel.Size = new System.Drawing.Size(32, 13);
            this.barrierValueLabel.TabIndex = 6;
            this.barrierValueLabel.Text = "False";
            this.barrierValueLabel.Click += new System.EventHandler(this.Barrier_Click);
            // 
            // barriercontextMenuStrip
            // 
            this.barriercontextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trueToolStripMenuItem,
            this.falseToolStripMenuItem});
            this.barriercontextMenuStrip.Name = "barriercontextMenuStrip";
            this.barriercontextMenuStrip.Size = new System.Drawing.Size(111, 48);
            // 
            // trueToolStripMenuItem
            // 
            this.trueToolStripMenuItem.Name = "trueToolStripMenuItem";
            this.trueToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.trueToolStripMenuItem.Text = "True";
            this.trueToolStripMenuItem.Click += new System.EventHandler(this.barrierTrue_Click);
            // 
            // falseToolStripMenuItem
            // 
            this.falseToolStripMenuItem.Name = "falseToolStripMenuItem";
            this.falseToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.falseToolStripMenuItem.Text = "False";
            this.falseToolStripMenuItem.Click += new System.EventHandler(this.barrierFalse_Click);
            // 
            // LinkListBox
            // 
            this.LinkListBox.FormattingEnabled = true;
            this.LinkListBox.Location = new System.Drawing.Point(270, 23);
            this.LinkListBox.Name = "LinkListBox";
            this.LinkListBox.Size = new System.Drawing.Size(60, 19);
            this.LinkListBox.TabIndex = 7;
            this.LinkListBox.Visible = false;
            // 
            // segmentListBox
            // 
            this.segmentListBox.FormattingEnabled = true;
            this.segmentListBox.Location = new System.Drawing.Point(270, 65);
            this.segmentListBox.Name = "segmentListBox";
            this.segmentListBox.Size = new System.Drawing.Size(60, 19);
            this.segmentListBox.TabIndex = 8;
            this.segmentListBox.Visible = false;
            // 
            // AgraphLinePropertiesDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 135);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.segmentListBox);
            this.Controls.Add(this.LinkListBox);
            this.Controls.Add(this.barrierLabel);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.barrierValueLabel);
            this.Controls.Add(this.okButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AgraphLinePropertiesDialog";
            this.Text = "Properties";
            this.barriercontextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
}
}
