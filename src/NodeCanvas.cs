/*
 * Hosts the node-mode editing window: a form that wraps an AgraphMainControl canvas below a menu
 * strip and a tool strip, and routes most menu and toolbar clicks to that canvas. Graphs are read
 * from .agx XML by LoadFromXml. It clears the canvas, rebuilds nodes and connectors, and restores
 * the display and colour-mode settings into both the canvas and the matching menu checks. Saving
 * is delegated to the canvas's Save. The fields fileName and fileOpened, together with the folder
 * dialog's SelectedPath, carry the current document and the default folder between the load, save,
 * export and calculation handlers. Opening a file can instead hand it to the entry point's line
 * mode, and Calculate writes up to three HTML reports beside the current file and opens each one.
 */
using Agraph.Canvas;
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.IO.Compression;
using System.Drawing.Imaging;
using Agraph.Tools;

namespace Agraph
{
    /// <summary>
    /// Summary description for NodeCanvas.
    /// </summary>
    public class NodeCanvas : System.Windows.Forms.Form
    {
        /// <summary>
        /// Full path of the current document. While it is empty, Save falls through to Save As, and
        /// Calculate writes its reports under the common application data folder.
        /// </summary>
        private string fileName = string.Empty;
        /// <summary>
        /// The drawing surface that owns the graph. This form pushes settings into it and reads its
        /// output flags back in Calculate.
        /// </summary>
        private AgraphMainControl agraphCanvasControl;
        /// <summary>
        /// In this class its only use is SelectedPath, which seeds the starting folder of the New,
        /// Save As and Open dialogs. LoadAgraphFile moves it to the loaded file's folder.
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog;
        /// <summary>
        /// While false, Open resets its dialog to the default folder with no file name; while true,
        /// the dialog keeps its last folder and name. It becomes true after a successful XML open
        /// through Open or a successful background load, and false after either one fails.
        /// </summary>
        private bool fileOpened;
        /// <summary>
        /// The entry point passed to the constructor. The line-mode handlers use it without a null
        /// check, so it must be non-null.
        /// </summary>
        private AgraphEntryPoint hq;
        #region INIT
        public NodeCanvas(AgraphEntryPoint mother)
        {
            //
            // Required for Windows Form Designer support
            //
            agraphCanvasControl = new AgraphMainControl();
            // The canvas is created before InitializeComponent and added after it, so the menu and
            // tool strip are already in Controls. AdjustControlToClient then places the canvas
            // beneath them by position rather than by docking.
            InitializeComponent();
            this.Controls.Add(agraphCanvasControl);
            //
            // Initial canvas size
            //
            AdjustControlToClient();
            folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = "Select the directory that you want to use as the default.";
            folderBrowserDialog.ShowNewFolderButton = false;
            // Personal is the user's documents folder, used as the dialog's root.
            folderBrowserDialog.RootFolder = System.Environment.SpecialFolder.Personal;
            hq = mother;

        }
        #endregion

        #region EVENTS
        /// <summary>
        /// Wired to SizeChanged in InitializeComponent. After refitting the canvas, it invalidates
        /// the canvas so the drawing is redone at the new size.
        /// </summary>
        public void ResizeMainWindow(Object sender, EventArgs e)
        {
            AdjustControlToClient();
            agraphCanvasControl.Invalidate();
        }

        public void AdjustControlToClient()
        {
            // The 50-pixel offset clears the menu strip (24 high) and the tool strip beneath it
            // (25 high at y 24). With the designer's 592 by 609 client area, the canvas becomes
            // 592 by 559, starting at y 50.
            agraphCanvasControl.Top = this.ClientRectangle.Top + 50;
            agraphCanvasControl.Left = 0;
            agraphCanvasControl.Width = this.ClientRectangle.Width;
            agraphCanvasControl.Height = this.ClientRectangle.Height - 50;
        }
        #endregion 
        #region Load and Save
        /// <summary>
        /// Loads an .agx file by path, without a dialog. Unlike Open, it never passes the file to
        /// line mode, and it does not change fileOpened on success.
        /// </summary>
        public void LoadAgraphFile(FileInfo file)
        {
            try
            {
                // The stream and reader are closed in the finally block whether or not parsing
                // throws; the outer catch still reports the error.
                Stream str = file.OpenRead(); 
                XmlTextReader reader = new XmlTextReader(str);
                try
                {
                    LoadFromXml(reader);
                }
                finally
                {
                    str.Close();
                    reader.Close();
                }

                // These lines run only after parsing completes. A failed load keeps the previous
                // fileName and default folder, but the canvas was already cleared by LoadFromXml
                // and keeps whatever was added before the failure.
                fileName = file.FullName;
                agraphCanvasControl.FileName = fileName;
                // Later New, Save As and Open dialogs start in the loaded file's folder.
                folderBrowserDialog.SelectedPath =  file.DirectoryName;
                this.Invalidate(); 
            }
            catch (Exception e)
            {
                // Any exception from opening, parsing or converting attribute values ends here,
                // and the full exception text is shown.
                MessageBox.Show("An error occurred while attempting to load the file. The error is:" + Environment.NewLine + e.ToString() + Environment.NewLine);
                fileOpened = false;
            }
        }

        /// <summary>
        /// Walks the reader item by item and acts on elements by name, compared case-insensitively:
        /// header, node, connector and state. Order in the file matters. The header must come
        /// before nodes and connectors for the version gates to see it, and nodes must come before
        /// any connector that refers to them by index.
        /// </summary>
        private void LoadFromXml(XmlTextReader reader)
        {
            // Clearing first makes a load replace the current graph instead of adding to it.
            agraphCanvasControl.Clear();
            // Stays 0 when the file has no header. That disables the active and root attributes
            // and makes the state element fall back to default output flags.
            double fileVersion = 0;
            //
            // In a loop, create objects as they are defined in the file 
            //
            while (reader.Read())
            {
                string elName = reader.Name;

                /// INFO: Only in version 1.2 and greater ---> 
                if (elName.ToLower() == "header")
                {
                    // A missing version attribute converts to 0, the same as having no header.
                    fileVersion = Convert.ToDouble(reader.GetAttribute("version"));
                }
                ///<--- Only in version 1.2 and greater 
                
                
                if (elName.ToLower() == "node")
                {
                    string nodePositionX = reader.GetAttribute("posX");
                    string nodePositionY = reader.GetAttribute("posY");
                    string inText = reader.GetAttribute("text");
                    string inCode = reader.GetAttribute("code");
                    string inRed = reader.GetAttribute("red");
                    string inGreen = reader.GetAttribute("green");
                    string inBlue = reader.GetAttribute("blue");
                    string inIndex = reader.GetAttribute("index");
                    
                    // Missing posX, posY or index attributes convert to 0 through Convert.ToInt32;
                    // non-numeric text throws and aborts the load. The value 30 is passed for
                    // every node read from a file.
                    Node newNode = new Node(new Point(Convert.ToInt32(nodePositionX), Convert.ToInt32(nodePositionY)), 30, Convert.ToInt32(inIndex));
                    newNode.Text = string.Empty;
                    newNode.CenterPoint = new Point(Convert.ToInt32(nodePositionX), Convert.ToInt32(nodePositionY));
                    // Both "LcNoName" and empty text leave the node without text. A missing
                    // attribute gives null, which is neither, so Text is then set to null.
                    if (inText != "LcNoName" && inText != string.Empty)
                        newNode.Text = inText;
                    else
                        newNode.Text = string.Empty;
                    // A missing code attribute gives null, which passes this check, so Code is set
                    // to null. Only an empty code leaves Code untouched.
                    if (inCode != string.Empty)
                        newNode.Code = inCode;
                    // Each channel must be between 0 and 255, or Color.FromArgb throws. Missing
                    // channels convert to 0, so a node with no colour attributes is black.
                    newNode.FillColor = Color.FromArgb(Convert.ToInt32(inRed), Convert.ToInt32(inGreen), Convert.ToInt32(inBlue));
                    /// INFO: Only in version 1.1 and greater ---> 
                    if (fileVersion > 0.1)
                    {
                        string inActive = reader.GetAttribute("active");
                        // An empty active attribute keeps the default of true. A missing one gives
                        // null, which is not empty, so Convert.ToBoolean turns it into false.
                        bool isActive = true;
                        if (inActive != "")
                            isActive = Convert.ToBoolean(inActive);
                        newNode.IsActive = isActive;
                    }
                    ///<--- Only in version 1.1 and greater ///
                    /// INFO: Only in version 1.2 and greater ---> 
                    if (fileVersion > 0.2)
                    {
                        string inIsRoot = reader.GetAttribute("nodeIsRoot");
                        // A missing nodeIsRoot attribute converts to false.
                        bool isRoot = Convert.ToBoolean(inIsRoot);
                        newNode.isRoot = isRoot;
                    }
                    ///<--- Only in version 1.2 and greater ///
                    agraphCanvasControl.AddDrawableItem(newNode);
                }    
                   
                if (elName.ToLower() == "connector")
                {
                    string inFirst = reader.GetAttribute("firstNode");
                    string inSecond = reader.GetAttribute("secondNode");

                    // Both endpoints are looked up by index among the nodes already added to the
                    // canvas, so a connector must follow its nodes in the file.
                    Connector newConn = new Connector(agraphCanvasControl.GetNode(Convert.ToInt32(inFirst)), agraphCanvasControl.GetNode(Convert.ToInt32(inSecond)));
                    /// INFO: Only in version 1.1 and greater ---> 
                    if (fileVersion > 0.1)
                    {
                        string inActive = reader.GetAttribute("active");
                        bool isActive = true;
                        if (inActive != "")
                            isActive = Convert.ToBoolean(inActive);
                        newConn.IsActive = isActive;
                    }
                    ///<--- Only in version 1.1 and greater ///
                    agraphCanvasControl.AddDrawableItem(newConn);
                }

                // Applies each view setting to the canvas and copies it into its menu item's
                // Checked state, so the menus match the loaded file.
                if (elName.ToLower() == "state")
                {
                    string inGrid = reader.GetAttribute("showGrid");
                    // Missing boolean attributes convert to false, so a file lacking one of these
                    // flags turns that option off.
                    agraphCanvasControl.ShowGrid = Convert.ToBoolean(inGrid);
                    showGridToolStripMenuItem.Checked = agraphCanvasControl.ShowGrid;
                    string inNumbers = reader.GetAttribute("showNumbers");
                    agraphCanvasControl.ShowNumbers = Convert.ToBoolean(inNumbers);
                    showNodeNumberToolStripMenuItem.Checked = agraphCanvasControl.ShowNumbers;
                    string inRoot = reader.GetAttribute("showRoot");
                    agraphCanvasControl.ShowRoot = Convert.ToBoolean(inRoot);
                    showRootMarkerToolStripMenuItem.Checked = agraphCanvasControl.ShowRoot;
                    string inSnap = reader.GetAttribute("snapToGrid");
                    agraphCanvasControl.SnapToGrid = Convert.ToBoolean(inSnap);
                    snapToGridToolStripMenuItem.Checked = agraphCanvasControl.SnapToGrid;
                    
                    // Mode 0 is custom colour, 1 control value, 2 integration, 3 relative
                    // integration and 4 depth from root, the same mapping the colour-mode handlers
                    // use. All five checks are cleared first, so exactly one is set for 0 to 4,
                    // and any other value leaves all of them unchecked.
                    int nodeColorMode = Convert.ToInt32(reader.GetAttribute("colorTemperatureRadioState"));
                    customColorToolStripMenuItem.Checked = false;
                    // Deactivating here and reactivating only for mode 0 keeps the canvas's custom
                    // colour menu in step with the checked item.
                    agraphCanvasControl.deactivateCustomNodeColorMenu();
                    controlValueToolStripMenuItem.Checked = false;
                    integrationToolStripMenuItem.Checked = false;
                    integrationRelativeToolStripMenuItem.Checked = false;
                    byDepthFromRootNodeToolStripMenuItem.Checked = false;
                    if (nodeColorMode == 0)
                    {
                        customColorToolStripMenuItem.Checked = true;
                        agraphCanvasControl.activateCustomNodeColorMenu();
                    }
                    else if (nodeColorMode == 1)
                        controlValueToolStripMenuItem.Checked = true;
                    else if (nodeColorMode == 2)
                        integrationToolStripMenuItem.Checked = true;
                    else if (nodeColorMode == 3)
                        integrationRelativeToolStripMenuItem.Checked = true;
                    else if (nodeColorMode == 4)
                        byDepthFromRootNodeToolStripMenuItem.Checked = true;
                    /// INFO: Only in version 1.2 and greater ---> 
                    if (fileVersion > 0.2)
                    {
                        // Files past the 0.2 gate carry the grey-scale flag and the three report
                        // flags.
                        string inBlackandWhite = reader.GetAttribute("blackAndWhiteColors");
                        agraphCanvasControl.useGrayScale = Convert.ToBoolean(inBlackandWhite);
                        useGreyScaleToolStripMenuItem.Checked = agraphCanvasControl.useGrayScale;
                        string inOutputSumary = reader.GetAttribute("outputSummary");
                        agraphCanvasControl.outputSummary = Convert.ToBoolean(inOutputSumary);
                        outputSummaryToolStripMenuItem.Checked = agraphCanvasControl.outputSummary;
                        string inOutputIntDist = reader.GetAttribute("outputInternalDistances");
                        agraphCanvasControl.outputInternalDistances = Convert.ToBoolean(inOutputIntDist);
                        outputInternalDistancesToolStripMenuItem.Checked = agraphCanvasControl.outputInternalDistances;
                        string inOutputCon = reader.GetAttribute("outputConnections");
                        agraphCanvasControl.outputConnections = Convert.ToBoolean(inOutputCon);
                        outputConnectionsToolStripMenuItem.Checked = agraphCanvasControl.outputConnections;
                    }
                    else
                    {
                        // Older files get the designer defaults: summary on, internal distances
                        // and connections off. Grey scale is left as it was.
                        agraphCanvasControl.outputSummary = true;
                        outputSummaryToolStripMenuItem.Checked = agraphCanvasControl.outputSummary;
                        agraphCanvasControl.outputInternalDistances = false;
                        outputInternalDistancesToolStripMenuItem.Checked = agraphCanvasControl.outputInternalDistances;
                        agraphCanvasControl.outputConnections = false;
                        outputConnectionsToolStripMenuItem.Checked = agraphCanvasControl.outputConnections;
                    }
                     ///<--- Only in version 1.2 and greater ///
                    agraphCanvasControl.NodeColorMode = nodeColorMode;
                    // NodeColorMode is set just before this check so the calculation uses the
                    // loaded mode. Custom colour skips it and keeps the colours read from the node
                    // elements.
                    if (nodeColorMode != 0)
                        agraphCanvasControl.CalculateNodeTempratures();
                }   
            }
            // A single repaint once every element is in place.
            agraphCanvasControl.Invalidate(); 
        }

        #endregion

        #region UTILITIES
        /// <summary>
        /// Starts a process whose file name is the report path so the report is displayed. Win32
        /// start failures are caught: codes 2 and 5 write a hint to the debug output, and other
        /// codes produce no output. Any other exception type reaches the caller.
        /// </summary>
        private void ShowMatrix(string file)
        {
            Process myProcess = new Process();

            try
            {
                myProcess.StartInfo.FileName = file;
                myProcess.Start();
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // Codes 2 and 5 are the standard Windows codes for file not found and access
                // denied.
                if (e.NativeErrorCode == 2)
                {
                    Debug.WriteLine(e.Message + ". Check the path.");
                }
                else if (e.NativeErrorCode == 5)
                {
                    Debug.WriteLine(e.Message + ". Check file permissions");
                }
            }
        
        }
        #endregion
        #region MAINMENUEVENTS
        /// <summary>
        /// Clears the canvas once the name is chosen, so cancelling the dialog leaves the graph
        /// and its file name as they were.
        /// </summary>
        private void MainToolbarNew_Click(object sender, EventArgs e)
        {
            // A fresh dialog each time, starting in the default folder with no suggested name.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = folderBrowserDialog.SelectedPath;
            saveFileDialog.FileName = null;
            saveFileDialog.Filter = "AGraph file|*.agx";
            saveFileDialog.Title = "Set file name";
            DialogResult dia = saveFileDialog.ShowDialog();
            if (dia == DialogResult.OK)
            {
                // Only the name is recorded here; nothing is written to disk until Save.
                agraphCanvasControl.Clear();
                fileName = saveFileDialog.FileName;
                agraphCanvasControl.FileName = fileName;
                agraphCanvasControl.Invalidate();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Opens an .agx file through the shared dialog. AgraphFileStream reads the file first. If
        /// it reports the file as supported, the path goes to the entry point's line mode and this
        /// canvas is left unchanged; otherwise the file is reopened and parsed as node XML here.
        /// </summary>
        private void MainToolbarOpen_Click(object sender, EventArgs e)
        {
            // The filter is reset on every call because Set background reuses the same dialog with
            // image filters.
            openAgraphFileDialog.Filter = "AGraph files (*.agx)|*.agx";

            // The folder and name are reset only while no file is open, so after a successful open
            // the dialog returns to where the user last was.
            if (!fileOpened)
            {
                openAgraphFileDialog.InitialDirectory = folderBrowserDialog.SelectedPath;
                openAgraphFileDialog.FileName = null;
            }
            
            DialogResult dia = openAgraphFileDialog.ShowDialog();
            if (dia == DialogResult.OK)
            {
                string filepath = openAgraphFileDialog.FileName;
                Stream str = null;
                try
                {
                    str = openAgraphFileDialog.OpenFile();
                    AgraphFileStream ags = new AgraphFileStream(new FileInfo(filepath), str);
                    ags.LoadFromDisk();
                    // The first stream is closed before the dialog opens a second one for the XML
                    // reader.
                    str.Close();
                    if (ags.FileSupported())
                        hq.loadLineMode(filepath);
                    else
                    {
                        // fileName is set before parsing, so a failed parse leaves it pointing at
                        // the chosen file while fileOpened becomes false.
                        fileName = filepath;
                        str = openAgraphFileDialog.OpenFile();
                        XmlTextReader reader = new XmlTextReader(str);
                        LoadFromXml(reader);
                        str.Close();
                        fileOpened = true;
                        agraphCanvasControl.FileName = filepath;
                    }
                }
                catch (Exception ec)
                {
                    MessageBox.Show("An error occurred while attempting to load the file. The error is:" + Environment.NewLine + ec.ToString() + Environment.NewLine);
                    fileOpened = false;
                }
                finally
                {
                    // Closes whichever stream is current if an exception skipped the explicit
                    // Close.
                    if (str != null)
                        str.Close();
                }
            }
        }

        /// <summary>
        /// With no name yet, Save behaves exactly like Save As.
        /// </summary>
        private void MainToolBarSave_Click(object sender, EventArgs e)
        {
            if (fileName != string.Empty)
            {
                agraphCanvasControl.Save(fileName);
                agraphCanvasControl.Invalidate();
                this.Invalidate();
            }
            else
            {
                MainToolBarSaveAs_Click(sender, e);
            }
        }

        private void MainToolBarSaveAs_Click(object sender, EventArgs e)
        {
            // Same setup as New: default folder, no suggested name, .agx filter.
            SaveFileDialog saveFileDialog = new SaveFileDialog(); 
            saveFileDialog.InitialDirectory = folderBrowserDialog.SelectedPath;
            saveFileDialog.FileName = null;
            saveFileDialog.Filter = "AGraph file|*.agx"; 
            saveFileDialog.Title = "Set file name";
            DialogResult dia = saveFileDialog.ShowDialog();
            if (dia == DialogResult.OK)
            {
                // Unlike New, the canvas is not cleared. The current graph is written under the
                // new name, which becomes the target for later Saves.
                fileName = saveFileDialog.FileName;
                agraphCanvasControl.FileName = fileName;
                agraphCanvasControl.Save(fileName);
                agraphCanvasControl.Invalidate();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Renders the canvas to a bitmap before asking for a file name, so the bitmap exists even
        /// if the dialog is cancelled; it is disposed at the end either way.
        /// </summary>
        private void MainToolBarExport_Click(object sender, EventArgs e)
        {
            Bitmap bitmapOut = agraphCanvasControl.SaveAsBitmap();
            SaveFileDialog saveFileDialogPng = new SaveFileDialog();
            if(fileName != string.Empty)
            {
                // Suggests the document's base name, for example plan for C:\maps\plan.agx; the
                // chosen filter entry supplies the extension.
                saveFileDialogPng.FileName = Path.GetFileNameWithoutExtension(fileName);
            }
            saveFileDialogPng.Filter = "JPEG Image|*.jpg|Bitmap Image|*.bmp|Gif Image|*.gif|Tiff Image|*.tiff";
            saveFileDialogPng.Title = "Save an Image File";
            DialogResult dia = saveFileDialogPng.ShowDialog();
            
            // If the file name is not an empty string open it for saving.
            if (dia == DialogResult.OK && saveFileDialogPng.FileName != "")
            {
                // OpenFile creates the chosen file or overwrites an existing one.
                FileStream str = (FileStream)saveFileDialogPng.OpenFile();
                // FilterIndex is 1-based, so 1 to 4 follow the order of the JPEG, BMP, GIF and
                // TIFF entries in the filter string.
                switch (saveFileDialogPng.FilterIndex)
                {
                    case 1:
                        bitmapOut.Save(str, ImageFormat.Jpeg);
                        break;
                    case 2:
                        bitmapOut.Save(str, ImageFormat.Bmp);
                        break;
                    case 3:
                        bitmapOut.Save(str, ImageFormat.Gif);
                        break;
                    case 4:
                        bitmapOut.Save(str, ImageFormat.Tiff);
                        break;
                }
                str.Close();
            }
            bitmapOut.Dispose();
        }

        /// <summary>
        /// Loads a JPEG or TIFF image and draws it, with its aspect ratio kept and anchored
        /// top-left, onto a new white bitmap the size of the canvas at that moment.
        /// </summary>
        private void MainToolBarSetBackground_Click(object sender, EventArgs e)
        {
            openAgraphFileDialog.Filter = "JPEG files (*.jpg)|*.jpg|Tiff files (*.tiff)|*.tiff";
            DialogResult dia = openAgraphFileDialog.ShowDialog(); 
            if (dia == DialogResult.OK)
            {
                Stream str = null;
                try
                {
                    str = openAgraphFileDialog.OpenFile();
                    Image imageIn = System.Drawing.Image.FromStream(str);
                    // The bitmap takes the canvas's current size and is not rebuilt when the
                    // window is later resized.
                    agraphCanvasControl.BackgroundImage = new Bitmap(agraphCanvasControl.Width, agraphCanvasControl.Height);
                    Graphics gr = Graphics.FromImage(agraphCanvasControl.BackgroundImage);
                    RectangleF backgroundRec = new RectangleF(0, 0, agraphCanvasControl.BackgroundImage.Width, agraphCanvasControl.BackgroundImage.Height);
                    // Painting white first means any area the image does not cover shows white.
                    gr.FillRectangle(Brushes.White, backgroundRec);
                    RectangleF orgRect = new RectangleF(0, 0, imageIn.Width, imageIn.Height);
                    // Compares width-to-height ratios. For a 600 by 400 canvas (1.5) and an 800 by
                    // 400 image (2.0), the image is wider, so it spans the full 600 and gets 400 ×
                    // 1.5 / 2.0 = 300 in height. A 400 by 400 image (1.0) instead fills the full
                    // height of 400 and gets 600 × 1.0 / 1.5 = 400 in width.
                    double backX = agraphCanvasControl.BackgroundImage.Width / (double)agraphCanvasControl.BackgroundImage.Height;
                    double imageX = imageIn.Width / (double)imageIn.Height;
                    if (imageX > backX)
                    {
                        backgroundRec = new RectangleF(0, 0, agraphCanvasControl.BackgroundImage.Width, (float)(agraphCanvasControl.BackgroundImage.Height * (backX / imageX)));
                    }
                    else
                    {
                        backgroundRec = new RectangleF(0, 0, (float)(agraphCanvasControl.BackgroundImage.Width * (imageX / backX)), agraphCanvasControl.BackgroundImage.Height);
                    }
                    // The whole source image, measured in pixels, is scaled into backgroundRec.
                    gr.DrawImage(imageIn, backgroundRec, orgRect, GraphicsUnit.Pixel);
                    gr.Dispose();
                    imageIn.Dispose();
                    // A successful background load also counts as an open, so the next Open keeps
                    // its dialog's last folder.
                    fileOpened = true;
                }
                catch (Exception ec)
                {
                    MessageBox.Show("An error occurred while attempting to load the file. The error is:" + Environment.NewLine + ec.ToString() + Environment.NewLine);
                    fileOpened = false;
                }
                finally
                {
                    if (str != null)
                        str.Close();
                }
                this.Invalidate(); 
            }
        }

        private void MainToolBarClearBackground_Click(object sender, EventArgs e)
        {
            // Guards the call only; the form is invalidated either way.
            if (agraphCanvasControl != null)
                agraphCanvasControl.ClearBackgroundImage(); 
            this.Invalidate();
        }

        private void MainToolBarLineMode_Click(object sender, EventArgs e)
        {
            // Switches to line mode without a path, unlike Open, which passes the chosen file.
            hq.loadLineMode();
        }

        private void MainToolBarExit_Click(object sender, EventArgs e)
        {
            // Disposes the form directly.
            Dispose();
        }

        /// <summary>
        /// The view toggles have CheckOnClick set, so Checked has already flipped when Click fires;
        /// each handler copies that new state to the canvas.
        /// </summary>
        private void MainToolBarShowGrid_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.ShowGrid = showGridToolStripMenuItem.Checked;
        }

        private void MainToolBarSnapToGrid_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.SnapToGrid = snapToGridToolStripMenuItem.Checked;
        }

        private void MainToolBarShowNodeNr_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.ShowNumbers = showNodeNumberToolStripMenuItem.Checked;
        }

        private void MainToolBarShowRoot_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.ShowRoot = showRootMarkerToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Removes only connectors; nodes stay in place.
        /// </summary>
        private void MainToolBarClearConnections_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.RemoveConnectors(); 
        }

        private void MainToolBarClearAll_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.RemoveAll(); 
        }

        /// <summary>
        /// Runs the canvas's analysis once, then writes each report enabled under Output options to
        /// an HTML file and opens it. Names are built from the document's file name including its
        /// extension: for C:\maps\plan.agx the summary goes to C:\maps\plan.agx_summary.html. With
        /// no document, dir and filen stay empty, giving a file named _summary.html under the
        /// common application data folder.
        /// </summary>
        private void MainToolBarCalculate_Click(object sender, EventArgs e)
        {
            MatrixAnalyzer mt =agraphCanvasControl.GetMatrixAnalyzer();
            // AnalyzeData must run before any HTML table is requested from the analyzer.
            mt.AnalyzeData();

            string dir = string.Empty; 
            string filen = string.Empty;
            if (fileName != string.Empty)
            {
                FileInfo fi = new FileInfo(fileName);
                dir = fi.DirectoryName;
                filen = fi.Name;
            }

            if (agraphCanvasControl.outputConnections)
            {
                string HTMLConnections = mt.HTMLTableOfConnections();
                string outFilePathC;
                if (dir != string.Empty)
                    outFilePathC = dir + "\\" + filen + "_connections.html";
                else
                    outFilePathC = Application.CommonAppDataPath + "\\" + filen + "_connections.html";
                // StreamWriter overwrites any earlier report of the same name.
                using (StreamWriter sw = new StreamWriter(outFilePathC))
                {
                    sw.Write("<html><body>");
                    sw.Write(HTMLConnections);
                    // The trailing markup adds the report's own file name as a caption under the
                    // table.
                    sw.Write("</tr><table cellpadding='5' cellspacing='5' border='0' align='center' valign='center'></tr></br><td>");
                    sw.Write(filen + "_connections.html</td></tr>");
                    sw.Write("</body></html>");
                }
                ShowMatrix(outFilePathC);
            }
            if (agraphCanvasControl.outputInternalDistances)
            {
                string HTMLInternalDistance = mt.HTMLTableOfInternalDistance();
                string outFilePathD;
                if (dir != string.Empty)
                    outFilePathD = dir + "\\" + filen + "_distance.html";
                else
                    outFilePathD = Application.CommonAppDataPath + "\\" + filen + "_distance.html";
                using (StreamWriter sw = new StreamWriter(outFilePathD))
                {
                    sw.Write("<html><body>");
                    sw.Write(HTMLInternalDistance);
                    sw.Write("</tr><table cellpadding='5' cellspacing='5' border='0' align='center' valign='center'></tr></br><td>");
                    sw.Write(filen + "_distance.html</td></tr>");
                    sw.Write("</body></html>");
                }
                ShowMatrix(outFilePathD);
            }
            // The summary is written last, so when all three reports are enabled it is the last
            // one opened.
            if (agraphCanvasControl.outputSummary)
            {
                string HTMLOverView = mt.HTMLTableOfOverView();
                string outFilePath;
                if (dir != string.Empty)
                    outFilePath = dir + "\\" + filen + "_summary.html";
                else
                    outFilePath = Application.CommonAppDataPath + "\\" + filen + "_summary.html";
                using (StreamWriter sw = new StreamWriter(outFilePath))
                {
                    sw.Write("<html><body>");
                    sw.Write(HTMLOverView);
                    sw.Write("</tr><table cellpadding='5' cellspacing='5' border='0' align='center' valign='center'></tr></br><td>");
                    sw.Write(filen + "_summary.html</td></tr>");
                    sw.Write("</body></html>");
                }
                ShowMatrix(outFilePath);
            }
        }

        /// <summary>
        /// Rotates the stored background bitmap 90 degrees in place, so repeated clicks keep
        /// turning it. With no background it does nothing.
        /// </summary>
        private void MainToolBarRotateBackground_Click(object sender, EventArgs e)
        {
            // Without a background image only the repaint happens.
            if (agraphCanvasControl.BackgroundImage != null)
                agraphCanvasControl.BackgroundImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
            agraphCanvasControl.Invalidate();
            this.Invalidate();
        }

        private void MainToolBarOutputSumary_Click(object sender, EventArgs e)
        {
            // The three output toggles have CheckOnClick set, so Checked already holds the new
            // state; Calculate and Save read these canvas flags.
            agraphCanvasControl.outputSummary = outputSummaryToolStripMenuItem.Checked;
        }

        private void MainToolBarOutputInternalDistances_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.outputInternalDistances = outputInternalDistancesToolStripMenuItem.Checked; 
        }

        private void MainToolBarOutputConnections_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.outputConnections = outputConnectionsToolStripMenuItem.Checked;
        }

        /// <summary>
        /// The colour-mode items have no CheckOnClick, so each handler sets all five checks itself
        /// to keep exactly one ticked. Mode 0 does not recalculate, so the current node colours
        /// stay as they are.
        /// </summary>
        private void MainToolBarCustomColor_Click(object sender, EventArgs e)
        {
            customColorToolStripMenuItem.Checked = true;
            agraphCanvasControl.activateCustomNodeColorMenu();
            controlValueToolStripMenuItem.Checked = false;
            integrationToolStripMenuItem.Checked = false;
            integrationRelativeToolStripMenuItem.Checked = false;
            byDepthFromRootNodeToolStripMenuItem.Checked = false;
            agraphCanvasControl.NodeColorMode = 0;
        }

        /// <summary>
        /// Modes 1 to 4 follow one pattern: tick only their own item, deactivate the custom colour
        /// menu, set the mode, then recalculate node colours for that mode.
        /// </summary>
        private void MainToolBarControlValue_Click(object sender, EventArgs e)
        {
            customColorToolStripMenuItem.Checked = false;
            agraphCanvasControl.deactivateCustomNodeColorMenu();
            controlValueToolStripMenuItem.Checked = true;
            integrationToolStripMenuItem.Checked = false;
            integrationRelativeToolStripMenuItem.Checked = false;
            byDepthFromRootNodeToolStripMenuItem.Checked = false;
            agraphCanvasControl.NodeColorMode = 1;
            agraphCanvasControl.CalculateNodeTempratures();
        }

        private void MainToolBarIntegration_Click(object sender, EventArgs e)
        {
            customColorToolStripMenuItem.Checked = false;
            agraphCanvasControl.deactivateCustomNodeColorMenu();
            controlValueToolStripMenuItem.Checked = false;
            integrationToolStripMenuItem.Checked = true;
            integrationRelativeToolStripMenuItem.Checked = false;
            byDepthFromRootNodeToolStripMenuItem.Checked = false;
            agraphCanvasControl.NodeColorMode = 2;
            agraphCanvasControl.CalculateNodeTempratures();
        }

        private void MainToolBarIntegrationRelative_Click(object sender, EventArgs e)
        {
            customColorToolStripMenuItem.Checked = false;
            agraphCanvasControl.deactivateCustomNodeColorMenu();
            controlValueToolStripMenuItem.Checked = false;
            integrationToolStripMenuItem.Checked = false;
            integrationRelativeToolStripMenuItem.Checked = true;
            byDepthFromRootNodeToolStripMenuItem.Checked = false;
            agraphCanvasControl.NodeColorMode = 3;
            agraphCanvasControl.CalculateNodeTempratures();
        }

        private void MainToolBarDistanceToRoot_Click(object sender, EventArgs e)
        {
            customColorToolStripMenuItem.Checked = false;
            agraphCanvasControl.deactivateCustomNodeColorMenu();
            controlValueToolStripMenuItem.Checked = false;
            integrationToolStripMenuItem.Checked = false;
            integrationRelativeToolStripMenuItem.Checked = false;
            byDepthFromRootNodeToolStripMenuItem.Checked = true;
            agraphCanvasControl.NodeColorMode = 4;
            agraphCanvasControl.CalculateNodeTempratures();
        }

        /// <summary>
        /// The grey-scale item has no CheckOnClick, so this handler flips the canvas flag itself,
        /// mirrors it to the menu and recalculates so the current mode uses the new palette.
        /// </summary>
        private void MainToolBarGrayScale_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.useGrayScale = !agraphCanvasControl.useGrayScale;
            useGreyScaleToolStripMenuItem.Checked = agraphCanvasControl.useGrayScale;
            agraphCanvasControl.CalculateNodeTempratures();
        }

        /// <summary>
        /// Colours every node with the colour the node context menu uses for the same name.
        /// </summary>
        private void MainToolBarSetNodeColorGray_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.SetNodeColor(Color.FromArgb(154, 154, 154));
        }

        private void MainToolBarSetNodeColorLightGray_Click(object sender, EventArgs e)
        {
            // Applies the colour through the canvas's SetNodeColor, as the other two colour items
            // do.
            agraphCanvasControl.SetNodeColor(Color.LightGray);
        }

        private void MainToolBarSetNodeColorWhite_Click(object sender, EventArgs e)
        {
            agraphCanvasControl.SetNodeColor(Color.White);
        }
        #endregion

        #region TOOLSTRIPEVENTS
        /// <summary>
        /// Both drawing buttons have CheckOnClick set. Pressing one unchecks the other, so at most
        /// one drawing state is active, and releasing the pressed button returns the canvas to
        /// NONE.
        /// </summary>
        private void ToolStripDrawNode_Click(object sender, EventArgs e)
        {
            if (toolStripButtonNewNode.Checked)
            {
                toolStripButtonNewConnection.Checked = false;
                toolStripButtonNewConnection.Invalidate();
                agraphCanvasControl.DrawState = DRAW_STATE.NODE;
            }
            else
            {
                agraphCanvasControl.DrawState = DRAW_STATE.NONE;
            }
        }
        /// <summary>
        /// The mirror of the node button: it clears the node button and switches the canvas to
        /// connector drawing.
        /// </summary>
        private void ToolStripDrawConnection_Click(object sender, EventArgs e)
        {
            if (toolStripButtonNewConnection.Checked)
            {
                toolStripButtonNewNode.Checked = false;
                toolStripButtonNewNode.Invalidate();
                agraphCanvasControl.DrawState = DRAW_STATE.CONNECTOR;
            }
            else
            {
                agraphCanvasControl.DrawState = DRAW_STATE.NONE;
            }
        }
        private void ToolStripAbout_Click(object sender, EventArgs e)
        {
            // The dialog is shown modally, owned by the canvas control, with a requested size of
            // 440 by 60.
            AGraphWarningDialog my_warning = new AGraphWarningDialog(agraphCanvasControl, "About", 440, 60);
            my_warning.SetWarningMessage("This software is developed by Alex Example, Sam Sample and Kim Placeholder for drawing space syntax graphs and for doing space syntax calculations. For information about the software and the terms for use see http://www.graphtool.example/info");
            my_warning.ShowDialog(agraphCanvasControl);
        }

        #endregion

        #region OLDEVENTS
        ///// <summary>
        ///// Clean up any resources being used.
        ///// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer's components are released only when disposing explicitly, before the
            // base form cleans up.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NodeCanvas));
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.setBackgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearBackgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.lineModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.snapToGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showNodeNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showRootMarkerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.clearConnectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.doCalculationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputSummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputInternalDistancesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputConnectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.rotateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.colorModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.controlValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.integrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.integrationRelativeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.byDepthFromRootNodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.useGreyScaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setNodeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lightGrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.whiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MainToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNewNode = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNewConnection = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAbout = new System.Windows.Forms.ToolStripButton();
            this.openAgraphFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.mainMenuStrip.SuspendLayout();
            this.MainToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem});
            this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mainMenuStrip.Name = "mainMenuStrip";
            this.mainMenuStrip.Size = new System.Drawing.Size(592, 24);
            this.mainMenuStrip.TabIndex = 0;
            this.mainMenuStrip.Text = "mainMenuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exportToolStripMenuItem,
            this.toolStripMenuItem1,
            this.setBackgroundToolStripMenuItem,
            this.clearBackgroundToolStripMenuItem,
            this.toolStripMenuItem3,
            this.lineModeToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.MainToolbarNew_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.MainToolbarOpen_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSave_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.saveAsToolStripMenuItem.Text = "Save as..";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSaveAs_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(166, 6);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.exportToolStripMenuItem.Text = "Export";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarExport_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(166, 6);
            // 
            // setBackgroundToolStripMenuItem
            // 
            this.setBackgroundToolStripMenuItem.Name = "setBackgroundToolStripMenuItem";
            this.setBackgroundToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.setBackgroundToolStripMenuItem.Text = "Set background";
            this.setBackgroundToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSetBackground_Click);
            // 
            // clearBackgroundToolStripMenuItem
            // 
            this.clearBackgroundToolStripMenuItem.Name = "clearBackgroundToolStripMenuItem";
            this.clearBackgroundToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.clearBackgroundToolStripMenuItem.Text = "Clear background";
            this.clearBackgroundToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarClearBackground_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(166, 6);
            // 
            // lineModeToolStripMenuItem
            // 
            this.lineModeToolStripMenuItem.Name = "lineModeToolStripMenuItem";
            this.lineModeToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.lineModeToolStripMenuItem.Text = "Line Mode";
            this.lineModeToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarLineMode_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarExit_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showGridToolStripMenuItem,
            this.snapToGridToolStripMenuItem,
            this.showNodeNumberToolStripMenuItem,
            this.showRootMarkerToolStripMenuItem,
            this.toolStripMenuItem4,
            this.clearConnectionsToolStripMenuItem,
            this.clearAllToolStripMenuItem,
            this.toolStripMenuItem5,
            this.doCalculationToolStripMenuItem,
            this.outputOptionsToolStripMenuItem,
            this.toolStripMenuItem6,
            this.rotateToolStripMenuItem,
            this.toolStripMenuItem7,
            this.colorModeToolStripMenuItem,
            this.setNodeColorToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // showGridToolStripMenuItem
            // 
            this.showGridToolStripMenuItem.Checked = true;
            this.showGridToolStripMenuItem.CheckOnClick = true;
            this.showGridToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showGridToolStripMenuItem.Name = "showGridToolStripMenuItem";
            this.showGridToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.showGridToolStripMenuItem.Text = "Show grid";
            this.showGridToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarShowGrid_Click);
            // 
            // snapToGridToolStripMenuItem
            // 
            this.snapToGridToolStripMenuItem.Checked = true;
            this.snapToGridToolStripMenuItem.CheckOnClick = true;
            this.snapToGridToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.snapToGridToolStripMenuItem.Name = "snapToGridToolStripMenuItem";
            this.snapToGridToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.snapToGridToolStripMenuItem.Text = "Snap to grid";
            this.snapToGridToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSnapToGrid_Click);
            // 
            // showNodeNumberToolStripMenuItem
            // 
            this.showNodeNumberToolStripMenuItem.Checked = true;
            this.showNodeNumberToolStripMenuItem.CheckOnClick = true;
            this.showNodeNumberToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showNodeNumberToolStripMenuItem.Name = "showNodeNumberToolStripMenuItem";
            this.showNodeNumberToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.showNodeNumberToolStripMenuItem.Text = "Show node number";
            this.showNodeNumberToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarShowNodeNr_Click);
            // 
            // showRootMarkerToolStripMenuItem
            // 
            this.showRootMarkerToolStripMenuItem.Checked = true;
            this.showRootMarkerToolStripMenuItem.CheckOnClick = true;
            this.showRootMarkerToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showRootMarkerToolStripMenuItem.Name = "showRootMarkerToolStripMenuItem";
            this.showRootMarkerToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.showRootMarkerToolStripMenuItem.Text = "Show root marker";
            this.showRootMarkerToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarShowRoot_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(174, 6);
            // 
            // clearConnectionsToolStripMenuItem
            // 
            this.clearConnectionsToolStripMenuItem.Name = "clearConnectionsToolStripMenuItem";
            this.clearConnectionsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.clearConnectionsToolStripMenuItem.Text = "Clear connections";
            this.clearConnectionsToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarClearConnections_Click);
            // 
            // clearAllToolStripMenuItem
            // 
            this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
            this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.clearAllToolStripMenuItem.Text = "Clear all";
            this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarClearAll_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(174, 6);
            // 
            // doCalculationToolStripMenuItem
            // 
            this.doCalculationToolStripMenuItem.Name = "doCalculationToolStripMenuItem";
            this.doCalculationToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.doCalculationToolStripMenuItem.Text = "Do calculation";
            this.doCalculationToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarCalculate_Click);
            // 
            // outputOptionsToolStripMenuItem
            // 
            this.outputOptionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.outputSummaryToolStripMenuItem,
            this.outputInternalDistancesToolStripMenuItem,
            this.outputConnectionsToolStripMenuItem});
            this.outputOptionsToolStripMenuItem.Name = "outputOptionsToolStripMenuItem";
            this.outputOptionsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.outputOptionsToolStripMenuItem.Text = "Output options";
            // 
            // outputSummaryToolStripMenuItem
            // 
            this.outputSummaryToolStripMenuItem.Checked = true;
            this.outputSummaryToolStripMenuItem.CheckOnClick = true;
            this.outputSummaryToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.outputSummaryToolStripMenuItem.Name = "outputSummaryToolStripMenuItem";
            this.outputSummaryToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.outputSummaryToolStripMenuItem.Text = "Output summary";
            this.outputSummaryToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarOutputSumary_Click);
            // 
            // outputInternalDistancesToolStripMenuItem
            // 
            this.outputInternalDistancesToolStripMenuItem.CheckOnClick = true;
            this.outputInternalDistancesToolStripMenuItem.Name = "outputInternalDistancesToolStripMenuItem";
            this.outputInternalDistancesToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.outputInternalDistancesToolStripMenuItem.Text = "Output internal distances";
            this.outputInternalDistancesToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarOutputInternalDistances_Click);
            // 
            // outputConnectionsToolStripMenuItem
            // 
            this.outputConnectionsToolStripMenuItem.CheckOnClick = true;
            this.outputConnectionsToolStripMenuItem.Name = "outputConnectionsToolStripMenuItem";
            this.outputConnectionsToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.outputConnectionsToolStripMenuItem.Text = "Output connections";
            this.outputConnectionsToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarOutputConnections_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(174, 6);
            // 
            // rotateToolStripMenuItem
            // 
            this.rotateToolStripMenuItem.Name = "rotateToolStripMenuItem";
            this.rotateToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.rotateToolStripMenuItem.Text = "Rotate background";
            this.rotateToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarRotateBackground_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(174, 6);
            // 
            // colorModeToolStripMenuItem
            // 
            this.colorModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.customColorToolStripMenuItem,
            this.controlValueToolStripMenuItem,
            this.integrationToolStripMenuItem,
            this.integrationRelativeToolStripMenuItem,
            this.byDepthFromRootNodeToolStripMenuItem,
            this.toolStripMenuItem8,
            this.useGreyScaleToolStripMenuItem});
            this.colorModeToolStripMenuItem.Name = "colorModeToolStripMenuItem";
            this.colorModeToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.colorModeToolStripMenuItem.Text = "Color mode";
            // 
            // customColorToolStripMenuItem
            // 
            this.customColorToolStripMenuItem.Checked = true;
            this.customColorToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.customColorToolStripMenuItem.Name = "customColorToolStripMenuItem";
            this.customColorToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.customColorToolStripMenuItem.Text = "Custom color";
            this.customColorToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarCustomColor_Click);
            // 
            // controlValueToolStripMenuItem
            // 
            this.controlValueToolStripMenuItem.Name = "controlValueToolStripMenuItem";
            this.controlValueToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.controlValueToolStripMenuItem.Text = "Control value";
            this.controlValueToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarControlValue_Click);
            // 
            // integrationToolStripMenuItem
            // 
            this.integrationToolStripMenuItem.Name = "integrationToolStripMenuItem";
            this.integrationToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.integrationToolStripMenuItem.Text = "Integration (Absolute)";
            this.integrationToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarIntegration_Click);
            // 
            // integrationRelativeToolStripMenuItem
            // 
            this.integrationRelativeToolStripMenuItem.Name = "integrationRelativeToolStripMenuItem";
            this.integrationRelativeToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.integrationRelativeToolStripMenuItem.Text = "Integration (Relative)";
            this.integrationRelativeToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarIntegrationRelative_Click);
            // 
            // byDepthFromRootNodeToolStripMenuItem
            // 
            this.byDepthFromRootNodeToolStripMenuItem.Name = "byDepthFromRootNodeToolStripMenuItem";
            this.byDepthFromRootNodeToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.byDepthFromRootNodeToolStripMenuItem.Text = "By depth from root node";
            this.byDepthFromRootNodeToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarDistanceToRoot_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(200, 6);
            // 
            // useGreyScaleToolStripMenuItem
            // 
            this.useGreyScaleToolStripMenuItem.Name = "useGreyScaleToolStripMenuItem";
            this.useGreyScaleToolStripMenuItem.Size = new System.Drawing.Size(203, 22);
            this.useGreyScaleToolStripMenuItem.Text = "Use grey scale";
            this.useGreyScaleToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarGrayScale_Click);
            // 
            // setNodeColorToolStripMenuItem
            // 
            this.setNodeColorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.grayToolStripMenuItem,
            this.lightGrayToolStripMenuItem,
            this.whiteToolStripMenuItem});
            this.setNodeColorToolStripMenuItem.Name = "setNodeColorToolStripMenuItem";
            this.setNodeColorToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.setNodeColorToolStripMenuItem.Text = "Set node color";
            // 
            // grayToolStripMenuItem
            // 
            this.grayToolStripMenuItem.Name = "grayToolStripMenuItem";
            this.grayToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.grayToolStripMenuItem.Text = "Gray";
            this.grayToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSetNodeColorGray_Click);
            // 
            // lightGrayToolStripMenuItem
            // 
            this.lightGrayToolStripMenuItem.Name = "lightGrayToolStripMenuItem";
            this.lightGrayToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.lightGrayToolStripMenuItem.Text = "Light gray";
            this.lightGrayToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSetNodeColorLightGray_Click);
            // 
            // whiteToolStripMenuItem
            // 
            this.whiteToolStripMenuItem.Name = "whiteToolStripMenuItem";
            this.whiteToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.whiteToolStripMenuItem.Text = "White";
            this.whiteToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSetNodeColorWhite_Click);
            // 
            // MainToolStrip
            // 
            this.MainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNewNode,
            this.toolStripButtonNewConnection,
            this.toolStripButtonAbout});
            this.MainToolStrip.Location = new System.Drawing.Point(0, 24);
            this.MainToolStrip.Name = "MainToolStrip";
            this.MainToolStrip.Size = new System.Drawing.Size(592, 25);
            this.MainToolStrip.TabIndex = 1;
            this.MainToolStrip.Text = "Main toolstrip";
            // 
            // toolStripButtonNewNode
            // 
            this.toolStripButtonNewNode.CheckOnClick = true;
            this.toolStripButtonNewNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewNode.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewNode.Image")));
            this.toolStripButtonNewNode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNewNode.Name = "toolStripButtonNewNode";
            this.toolStripButtonNewNode.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNewNode.Text = "Click to draw a new node";
            this.toolStripButtonNewNode.Click += new System.EventHandler(this.ToolStripDrawNode_Click);
            // 
            // toolStripButtonNewConnection
            // 
            this.toolStripButtonNewConnection.CheckOnClick = true;
            this.toolStripButtonNewConnection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewConnection.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewConnection.Image")));
            this.toolStripButtonNewConnection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNewConnection.Name = "toolStripButtonNewConnection";
            this.toolStripButtonNewConnection.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNewConnection.Text = "Click to create a new connection";
            this.toolStripButtonNewConnection.Click += new System.EventHandler(this.ToolStripDrawConnection_Click);
            // 
            // toolStripButtonAbout
            // 
            this.toolStripButtonAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAbout.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAbout.Image")));
            this.toolStripButtonAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAbout.Name = "toolStripButtonAbout";
            this.toolStripButtonAbout.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAbout.Text = "About";
            this.toolStripButtonAbout.Click += new System.EventHandler(this.ToolStripAbout_Click);
            // 
            // openAgraphFileDialog
            // 
            this.openAgraphFileDialog.FileName = "openFileDialog1";
            // 
            // NodeCanvas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 609);
            this.Controls.Add(this.MainToolStrip);
            this.Controls.Add(this.mainMenuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "NodeCanvas";
            this.Text = "Agraph - Node mode";
            this.SizeChanged += new System.EventHandler(this.ResizeMainWindow);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.MainToolStrip.ResumeLayout(false);
            this.MainToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// Designer-created menu and toolbar items. LoadFromXml and the menu handlers set their
        /// Checked states to mirror the canvas settings.
        /// </summary>
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem setBackgroundToolStripMenuItem;
        private ToolStripMenuItem clearBackgroundToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem showGridToolStripMenuItem;
        private ToolStripMenuItem snapToGridToolStripMenuItem;
        private ToolStripMenuItem showNodeNumberToolStripMenuItem;
        private ToolStripMenuItem showRootMarkerToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem clearConnectionsToolStripMenuItem;
        private ToolStripMenuItem clearAllToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem doCalculationToolStripMenuItem;
        private ToolStripMenuItem outputOptionsToolStripMenuItem;
        private ToolStripMenuItem outputSummaryToolStripMenuItem;
        private ToolStripMenuItem outputInternalDistancesToolStripMenuItem;
        private ToolStripMenuItem outputConnectionsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem rotateToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem colorModeToolStripMenuItem;
        private ToolStripMenuItem customColorToolStripMenuItem;
        private ToolStripMenuItem controlValueToolStripMenuItem;
        private ToolStripMenuItem setNodeColorToolStripMenuItem;
        private ToolStripMenuItem integrationToolStripMenuItem;
        private ToolStripMenuItem integrationRelativeToolStripMenuItem;
        private ToolStripMenuItem byDepthFromRootNodeToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem useGreyScaleToolStripMenuItem;
        private ToolStripMenuItem grayToolStripMenuItem;
        private ToolStripMenuItem lightGrayToolStripMenuItem;
        private ToolStripMenuItem whiteToolStripMenuItem;
        private ToolStrip MainToolStrip;
        private ToolStripButton toolStripButtonNewNode;
        private ToolStripButton toolStripButtonNewConnection;
        private ToolStripButton toolStripButtonAbout;
        /// <summary>
        /// Shared by Open and Set background, and each sets its own filter before showing it.
        /// </summary>
        private OpenFileDialog openAgraphFileDialog;
        /// <summary>
        /// Bound to MainToolBarLineMode_Click in InitializeComponent.
        /// </summary>
        private ToolStripMenuItem lineModeToolStripMenuItem;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
