namespace Agraph
{
    partial class AgraphEntryPoint
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgraphEntryPoint));
            this.NodeModeButton = new System.Windows.Forms.Button();
            this.LineModeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // NodeModeButton
            // 
            this.NodeModeButton.AutoSize = true;
            this.NodeModeButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.NodeModeButton.Location = new System.Drawing.Point(0, 0);
            this.NodeModeButton.Name = "NodeModeButton";
            this.NodeModeButton.Size = new System.Drawing.Size(105, 23);
            this.NodeModeButton.TabIndex = 0;
            this.NodeModeButton.Text = "Node Mode";
            this.NodeModeButton.UseVisualStyleBackColor = true;
            this.NodeModeButton.Click += new System.EventHandler(this.activateNodeUI_Click);
            // 
            // LineModeButton
            // 
            this.LineModeButton.AutoSize = true;
            this.LineModeButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.LineModeButton.Location = new System.Drawing.Point(0, 23);
            this.LineModeButton.Name = "LineModeButton";
            this.LineModeButton.Size = new System.Drawing.Size(105, 23);
            this.LineModeButton.TabIndex = 1;
            this.LineModeButton.Text = "Line Mode";
            this.LineModeButton.UseVisualStyleBackColor = true;
            this.LineModeButton.Click += new System.EventHandler(this.activateLineUI_Click);
            // 
            // AgraphEntryPoint
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(105, 46);
            this.Controls.Add(this.LineModeButton);
            this.Controls.Add(this.NodeModeButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AgraphEntryPoint";
            this.Text = "Agraph 1.2";
            this.Shown += new System.EventHandler(this.loadAgraph);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.dragDropAgraph);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.dragEnter);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button NodeModeButton;
        private System.Windows.Forms.Button LineModeButton;
    }
}
