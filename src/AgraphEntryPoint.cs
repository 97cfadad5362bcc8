/*
 * Acts as a small launcher that hands the user off to one of two workspace windows, a node canvas
 * and a line canvas, both created once in the constructor. The buttons, a dropped .agx file or a
 * single command-line path decide which canvas is shown; the launcher then hides itself and leaves
 * the taskbar. Disposing either canvas disposes the launcher too. The public loadLineMode and
 * loadNodeMode overloads swap the visible canvas by hiding one before showing the other.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;

using Agraph.Tools;

namespace Agraph
{
    public partial class AgraphEntryPoint : Form
    {
        public NodeCanvas nodeModeUI;
        public LineCanvas lineModeUI;

        public AgraphEntryPoint()
        {
            InitializeComponent();
            this.nodeModeUI = new NodeCanvas(this);
            // Either workspace being disposed is routed to closeAgraph, so the hidden launcher
            // goes with it.
            nodeModeUI.Disposed += closeAgraph;
            this.lineModeUI = new LineCanvas(this);
            lineModeUI.Disposed += closeAgraph;
        }

        private void activateNodeUI_Click(object sender, EventArgs e) {
            nodeModeUI.Show();
            // Turning off ShowInTaskbar before hiding keeps the invisible launcher from leaving a
            // taskbar entry.
            this.ShowInTaskbar = false;
            this.Hide();
        }

        private void activateLineUI_Click(object sender, EventArgs e)
        {
            lineModeUI.Show();
            this.ShowInTaskbar = false;
            this.Hide();
        }

        public void loadLineMode() {
            nodeModeUI.Hide();
            lineModeUI.Show();
        }

        public void loadNodeMode() {
            lineModeUI.Hide();
            nodeModeUI.Show();
        }

        /// <summary>
        /// The file is opened and parsed before any window changes, so if opening or LoadFromDisk
        /// throws, the exception propagates with both canvases as they were.
        /// </summary>
        public void loadLineMode(string filename) {
            FileInfo fileinfo = new FileInfo(filename);
            FileStream filestream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            AgraphFileStream agraphstream = new AgraphFileStream(fileinfo, filestream);
            try
            {
                agraphstream.LoadFromDisk();
            }
            finally
            {
                filestream.Close();
            }
   
            nodeModeUI.Hide();
            lineModeUI.Show();

            // For an unsupported file the line canvas is still shown, but it receives no data.
            if (agraphstream.FileSupported()) lineModeUI.LoadFromAgraphStreamer(agraphstream);
        }

        public void loadNodeMode(string filename) {
            lineModeUI.Hide();
            nodeModeUI.Show();
            // Unlike the line overload, this passes only the FileInfo and leaves opening the file
            // to the node canvas.
            nodeModeUI.LoadAgraphFile(new FileInfo(filename));
        }

        void dragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get the Copy effect; anything else gets None, which shows the
            // no-drop cursor and keeps DragDrop from firing.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) == true)
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        void dragDropAgraph(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                // Dropping two files shows this warning and opens nothing; an empty array falls
                // through both branches and does nothing.
                if (files.Length > 1) {
                    MessageBox.Show("Please drop one file at a time.", "Too many files", 
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                } else if (files.Length == 1) {
                    try {
                        FileInfo fileinfo = new FileInfo(files[0]);
                        // This is an ordinal, case-sensitive comparison, so "map.agx" opens while
                        // "map.AGX" is rejected.
                        if (fileinfo.Extension == ".agx") {
                            nodeModeUI.Show();
                            this.ShowInTaskbar = false;
                            this.Hide();
                            nodeModeUI.LoadAgraphFile(fileinfo);
                        } else
                            MessageBox.Show("Please drop only .agx files", "Wrong file format", 
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    } catch {
                        MessageBox.Show("Failed to open the file", "Error!", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        private void loadAgraph(object sender, EventArgs e)
        {
            string[] arguments = Environment.GetCommandLineArgs();
            // Index 0 holds the program path, so a length of 2 means exactly one argument, such as
            // "Agraph.exe map.agx".
            if (arguments.Length == 2) {
                try {
                    FileInfo fileinfo = new FileInfo(arguments[1]);
                    FileStream filestream = new FileStream(arguments[1], FileMode.Open, FileAccess.Read);
                    AgraphFileStream agraphstream = new AgraphFileStream(fileinfo, filestream);
                    // The stream is closed before the workspace is shown, also when reading
                    // fails, so only the parsed result in agraphstream reaches the workspace.
                    try
                    {
                        agraphstream.LoadFromDisk();
                    }
                    finally
                    {
                        filestream.Close();
                    }

                    // A supported file goes to the line canvas with its already parsed content;
                    // otherwise the node canvas reopens the file from its path.
                    if (agraphstream.FileSupported()) {
                        loadLineMode();
                        this.ShowInTaskbar = false;
                        this.Hide();
                        lineModeUI.LoadFromAgraphStreamer(agraphstream);
                    } else {
                        loadNodeMode();
                        this.ShowInTaskbar = false;
                        this.Hide();
                        nodeModeUI.LoadAgraphFile(fileinfo);
                    } 
                } catch (Exception error) {
                    // Any failure, such as a missing file, is shown with the full exception text.
                    MessageBox.Show("An error occurred while attempting to load the file. The error is:" + Environment.NewLine
                                    + error.ToString() + Environment.NewLine);
                }
            }
        } 
        private void closeAgraph(object sender, EventArgs e)
        {
            this.Dispose();
        }
    }
}
