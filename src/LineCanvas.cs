/*
 * Provides the main line-mode window: a menu bar and toolbar whose handlers drive a
 * lineCanvasControl hosted inside a scrolling panel. Opening and saving go through
 * AgraphFileStream. Four header values (root flag, colour mode, background visibility, background
 * path) are written before the control's own data, and loading reads them back in that same order.
 * Zoom commands store the zoom the control reports in currentZoom, which turns unscaled content
 * points into scroll positions through ViewportCenter. The colour-mode and integration-radius
 * menus behave as single-choice groups: their click handlers reconcile the Checked flags with the
 * control's current value.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using Agraph;
using Agraph.Canvas;
using Agraph.Tools;

namespace Agraph
{
	/// <summary>
	/// Summary description for Canvas.
	/// </summary>
	public class LineCanvas : System.Windows.Forms.Form
	{
		/// <summary>
		/// The drawing surface every handler reads or changes; it is built in the constructor after
		/// InitializeComponent and placed inside AgraphViewPanel, so the panel scrolls it.
		/// </summary>
		private lineCanvasControl agraphCanvasControl;

		/// <summary>
		/// Entry point passed to the constructor; used only to switch to node mode, either empty or
		/// with a file the line format cannot read.
		/// </summary>
		AgraphEntryPoint hq;

		private System.Windows.Forms.MenuStrip mainMenuStrip;
		private System.Windows.Forms.ToolStrip mainToolStrip;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem setToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearBackgroundToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showLineNumberToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showRootMarkerToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem doCalculationToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem rotateBackgroundToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		private System.Windows.Forms.ToolStripMenuItem colorModeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem customColorToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton toolStripButtonDrawLine;
		private System.Windows.Forms.ToolStripButton toolStripButtonAbout;
		private System.Windows.Forms.OpenFileDialog openAgraphFileDialog;
		private System.Windows.Forms.ToolStripMenuItem controlValueToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem integrationAbsoluteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem integrationRelativeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem byDepthFromRootLineToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
		private System.Windows.Forms.ToolStripMenuItem useGreyScaleToolStripMenuItem;
		private System.Windows.Forms.SaveFileDialog saveAgraphFileDialog;
		private System.Windows.Forms.Panel AgraphViewPanel;
		private System.Windows.Forms.ToolStripMenuItem nodeModeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toggleBackgroundToolStripMenuItem;
		private System.Windows.Forms.BindingSource bindingSource1;
		private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem zoomAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem antialiasToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showDisconnectsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showMergedLinesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showBarriersToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
		private System.Windows.Forms.ToolStripMenuItem allToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem canvasToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem setDefaultCustomColorToolStripMenuItem;
		private System.Windows.Forms.ColorDialog customColorDialog;
		private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
		private System.Windows.Forms.ToolStripMenuItem setFadedColorToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem localityToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem locality3ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem locality5ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem localityInfToolStripMenuItem;

		/// <summary>
		/// Container created by InitializeComponent and disposed in Dispose(bool).
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public LineCanvas(AgraphEntryPoint mother)
		{
			// Must run first, because it creates AgraphViewPanel, which receives the control on
			// the next lines.
			InitializeComponent();
			agraphCanvasControl = new lineCanvasControl(this); 
			AgraphViewPanel.Controls.Add(agraphCanvasControl);
			// Sizes the control to the form's client area at construction time.
			AdjustControlToClient();
			hq = mother;
		}

		/// <summary>
		/// Wired to SizeChanged in InitializeComponent; its body is empty, so resizing the window
		/// does not resize the control here.
		/// </summary>
		public void ResizeMainWindow(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Places the control at the panel's origin (a form's ClientRectangle.Top is 0) with the
		/// width and height of the whole form client area, which also covers the menu and toolbar
		/// strips.
		/// </summary>
		public void AdjustControlToClient()
		{
			agraphCanvasControl.Top = this.ClientRectangle.Top;
			agraphCanvasControl.Left = 0;
			agraphCanvasControl.Width = this.ClientRectangle.Width;
			agraphCanvasControl.Height = this.ClientRectangle.Height;
		}

		/// <summary>
		/// Path of the background image, saved with the drawing; string.Empty means no background.
		/// Set by the set-background command, cleared by the clear command, and restored on load.
		/// </summary>
		private string backgroundImageFileName = string.Empty;
		/// <summary>
		/// Zoom last returned by the control's SetZoom; ViewportCenter callers multiply unscaled
		/// content points by it.
		/// </summary>
		private float currentZoom = 1.0f;

		/// <summary>
		/// Content point under the middle of the visible panel. AutoScrollPosition reads back
		/// negative, hence the negation; for example, scroll (-300,-200) in a 592x559 panel gives
		/// (596,479). The setter takes positive offsets and reverses that: (596,479) sets the
		/// scroll to (300,200).
		/// </summary>
		public Point ViewportCenter
		{
			get 
			{
				Point sPos = AgraphViewPanel.AutoScrollPosition;
				int x = -sPos.X + (AgraphViewPanel.Width / 2);
				int y = -sPos.Y + (AgraphViewPanel.Height / 2);
				return new Point(x,y);
			}
			set
			{
				int sX = value.X - (AgraphViewPanel.Width / 2);
				int sY = value.Y - (AgraphViewPanel.Height / 2);
				AgraphViewPanel.AutoScrollPosition = new Point(sX,sY);
			}
		}
		

		/// <summary>
		/// Write order is bool ShowRoot, int colour mode, bool ShowBackground, string background
		/// path, then the control's data; LoadFromAgraphStreamer must read in exactly this order.
		/// Also used for the DXF export.
		/// </summary>
		private void SaveToAgraphStreamer(AgraphFileStream stream)
		{
			stream.addBool(agraphCanvasControl.ShowRoot);
			stream.addInt(agraphCanvasControl.LineColorMode);
			stream.addBool(agraphCanvasControl.ShowBackground);
			stream.addString(backgroundImageFileName);
			agraphCanvasControl.SaveToAgraphStream(stream);
		}

		public void LoadFromAgraphStreamer(AgraphFileStream stream)
		{
			// Starts from an empty canvas at zoom 1, so nothing from the previous drawing or view
			// survives the load.
			agraphCanvasControl.Clear();
			agraphCanvasControl.SetZoom(1);
			agraphCanvasControl.FileName = stream.FileName();

			// Like the colour mode below, the flag is held and set only after the lines are loaded.
			bool showRoot = stream.getBool();
			showRootMarkerToolStripMenuItem.Checked = showRoot;

			// Colour mode 0 to 4 maps to the five colour items in menu order; any other value
			// leaves none checked but is still passed to the control further down.
			int mode = stream.getInt();

			customColorToolStripMenuItem.Checked = false;
			controlValueToolStripMenuItem.Checked = false;
			integrationAbsoluteToolStripMenuItem.Checked = false;
			integrationRelativeToolStripMenuItem.Checked = false;
			byDepthFromRootLineToolStripMenuItem.Checked = false;
			if (mode == 0)
				customColorToolStripMenuItem.Checked = true;
			else if (mode == 1)
				controlValueToolStripMenuItem.Checked = true;
			else if (mode == 2)
				integrationAbsoluteToolStripMenuItem.Checked = true;
			else if (mode == 3)
				integrationRelativeToolStripMenuItem.Checked = true;
			else if (mode == 4)
				byDepthFromRootLineToolStripMenuItem.Checked = true;

			// The file stores no integration radius, so the radius menu is reset to Inf; the
			// control's LocalityDistance is not touched here.
			locality3ToolStripMenuItem.Checked = false;
			locality5ToolStripMenuItem.Checked = false;
			localityInfToolStripMenuItem.Checked = true;

			// Same menu wording as the toggle handler: the text names the action the next click
			// will take.
			agraphCanvasControl.ShowBackground = stream.getBool();
			if (agraphCanvasControl.ShowBackground)
				toggleBackgroundToolStripMenuItem.Text = "Hide background image";
			else
				toggleBackgroundToolStripMenuItem.Text = "Show background image";

			backgroundImageFileName = stream.getString();
			// A missing or unreadable image only raises an error box inside loadBackgroundImage;
			// loading of the lines continues.
			if (backgroundImageFileName != string.Empty)
				loadBackgroundImage(backgroundImageFileName);

			// Lines come last in the stream; colour mode and root flag are applied only once the
			// lines exist.
			agraphCanvasControl.LoadFromAgraphStream(stream);
			agraphCanvasControl.LineColorMode = mode;
			agraphCanvasControl.ShowRoot = showRoot;

			// Success is checked once, after every read; on failure the lines are cleared, but the
			// header values already applied to menus and control remain.
			if (!stream.readSucessfull())
			{
				MessageBox.Show("File corrupt","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				agraphCanvasControl.Clear();
			}

			agraphCanvasControl.Invalidate();
		}

		

		/// <summary>
		/// The button has CheckOnClick, so Checked has already flipped when Click fires; line
		/// creation simply mirrors the new state.
		/// </summary>
		private void ToolStripDrawLine_Click(object sender, System.EventArgs e)
		{
			if (toolStripButtonDrawLine.Checked)
			{
				agraphCanvasControl.CreateLineMode = true;
			}
			else
			{
				agraphCanvasControl.CreateLineMode = false;
			}
		}

		/// <summary>
		/// Captures the scroll offset as positive values (the getter returns negatives) and
		/// restores it after the modal box closes.
		/// </summary>
		private void ToolStripAbout_Click(object sender, System.EventArgs e)
		{
			int scrollX = -AgraphViewPanel.AutoScrollPosition.X;
			int scrollY = -AgraphViewPanel.AutoScrollPosition.Y;
			
			MessageBox.Show("This software is developed by Alex Example and Sam Sample for drawing space syntax graphs and for doing space syntax calculations. For information about the software and the terms for use see http://university.example/research","About",MessageBoxButtons.OK,MessageBoxIcon.Information);
			
			AgraphViewPanel.AutoScrollPosition = new Point(scrollX,scrollY);
		}

		/// <summary>
		/// Same save-and-restore as the About box, done as a round trip through ViewportCenter.
		/// </summary>
		private void ToolStripMemStat_Click(object sender, System.EventArgs e)
		{
			Point bar = this.ViewportCenter;
			MessageBox.Show("Bar at: " + bar.ToString(),"Scroll",MessageBoxButtons.OK,MessageBoxIcon.Information);
			this.ViewportCenter = bar;
		}

		/// <summary>
		/// Clears both the control's line-creation mode and the button's check, so the two stay in
		/// agreement.
		/// </summary>
		private void ToolStripZoomMode_Click(object sender, System.EventArgs e)
		{
			if (toolStripButtonDrawLine.Checked)
			{
				agraphCanvasControl.CreateLineMode = false;
				toolStripButtonDrawLine.Checked = false;
			}
		}

		/// <summary>
		/// Fits all lines using the form's size, not the panel's, then centres on them. Example: if
		/// the control settles on zoom 2 and the unscaled centre is (150,100), the viewport centre
		/// becomes (300,200); the casts truncate fractions.
		/// </summary>
		private void MainToolbarZoomAll_Click(object sender, System.EventArgs e)
		{
			float newZoom = agraphCanvasControl.FindZoomAll(this.Width,this.Height);

			SetZoom(newZoom);
			PointF center = agraphCanvasControl.FindCenterPoint();
			this.ViewportCenter = new Point((int)(currentZoom*center.X),(int)(currentZoom*center.Y));
		}

		private void MainToolbarZoomWindow_Click(object sender, System.EventArgs e)
		{
			// Only arms the control's window-zoom mode; the rest of that interaction happens
			// inside the control.
			agraphCanvasControl.ZoomMode = true;
		}

		private void MainToolbarZoomCanvas_Click(object sender, System.EventArgs e)
		{
			SetZoom(1);
		}

		private void ToolStripZoom_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Stores the zoom the control returns, which may differ from the request, so later scroll
		/// calculations use the zoom actually in effect.
		/// </summary>
		private void SetZoom(float zoom)
		{
			currentZoom = agraphCanvasControl.SetZoom(zoom);
		}

		private void MainToolbarNew_Click(object sender, System.EventArgs e)
		{
			// "New" empties the canvas once a name is chosen. If the dialog is cancelled, the
			// drawing and its file name stay as they were.
			SaveFileDialog canvasSaveFileDialog = new SaveFileDialog();
			// A null name starts the dialog blank instead of showing the previous choice; nothing
			// is written to disk here.
			canvasSaveFileDialog.FileName = null;
			canvasSaveFileDialog.Filter = "AGraph file|*.agx";
			canvasSaveFileDialog.Title = "Set file name";

			DialogResult result = canvasSaveFileDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				agraphCanvasControl.Clear();
				// The name is assigned after Clear, as in LoadFromAgraphStreamer, so the new empty
				// canvas keeps it.
				agraphCanvasControl.FileName = canvasSaveFileDialog.FileName;
			}
		}

		private void MainToolbarOpen_Click(object sender, System.EventArgs e)
		{

			// Filter and name are reset on every use because Import and Set background share this
			// dialog and change its filter.
			openAgraphFileDialog.Filter = "AGraph files (*.agx)|*.agx";
            openAgraphFileDialog.FileName = null;
			DialogResult result = openAgraphFileDialog.ShowDialog();

			if (result == DialogResult.OK)
			{
				System.IO.Stream stream = null;
				try
				{
					stream = openAgraphFileDialog.OpenFile();
					AgraphFileStream agx = new AgraphFileStream(new System.IO.FileInfo(openAgraphFileDialog.FileName),stream);
					// LoadFromDisk pulls the file into agx before the stream closes; all later
					// reads come from agx, not from the file.
					agx.LoadFromDisk(); 
					stream.Close();
					// Files this stream does not accept are handed to node mode by path instead of
					// being rejected.
					if (agx.FileSupported())
						LoadFromAgraphStreamer(agx);
					else
						hq.loadNodeMode(openAgraphFileDialog.FileName);
				}
				catch (Exception ex)
				{
					// Any exception is reported with its full text. The finally block closes the
					// stream again, which has no effect on an already closed Stream.
					MessageBox.Show("An error occurred while attempting to load the file. The error is:" + Environment.NewLine + 
						ex.ToString() + Environment.NewLine);
				}
				finally
				{
					if (stream != null)
						stream.Close();
				}
			}
			else if (result == DialogResult.Cancel)
			{}
		}

		/// <summary>
		/// With a known name, Save writes directly: OpenFile on a SaveFileDialog opens its FileName
		/// for writing without showing the dialog. Without a name it falls through to Save As.
		/// </summary>
		private void MainToolBarSave_Click(object sender, System.EventArgs e)
		{
			if (agraphCanvasControl.FileName != string.Empty)
			{
				saveAgraphFileDialog.FileName = agraphCanvasControl.FileName + ".agx";
				System.IO.Stream stream = saveAgraphFileDialog.OpenFile();
				
				AgraphFileStream agx = new AgraphFileStream(new System.IO.FileInfo(saveAgraphFileDialog.FileName),stream);
				SaveToAgraphStreamer(agx);
				// agx buffers what SaveToAgraphStreamer added; SaveToDisk writes it to the stream,
				// which must still be open.
				agx.SaveToDisk();
				stream.Close();
			}
			else
			{
				this.MainToolBarSaveAs_Click(sender, e);
			}
		}

		/// <summary>
		/// After writing, the chosen path becomes the control's file name, so later Save clicks
		/// skip the dialog.
		/// </summary>
		private void MainToolBarSaveAs_Click(object sender, System.EventArgs e)
		{
			saveAgraphFileDialog.FileName = null;
			DialogResult result = saveAgraphFileDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				System.IO.Stream stream = saveAgraphFileDialog.OpenFile();
				
				AgraphFileStream agx = new AgraphFileStream(new System.IO.FileInfo(saveAgraphFileDialog.FileName),stream);
				SaveToAgraphStreamer(agx);
				agx.SaveToDisk();
				stream.Close();
				agraphCanvasControl.FileName = saveAgraphFileDialog.FileName;
				agraphCanvasControl.Invalidate();
			}
		}

		/// <summary>
		/// The bitmap is rendered before the dialog opens and disposed at the end on every path,
		/// including cancel.
		/// </summary>
		private void MainToolBarExport_Click(object sender, System.EventArgs e)
		{
			Bitmap export = agraphCanvasControl.SaveAsBitmap();

			SaveFileDialog saveDialog = new SaveFileDialog();

			if (agraphCanvasControl.FileName != string.Empty)
			{
				// The control holds the name without its extension; the dialog starts with the
				// bare name.
				saveDialog.FileName = new FileInfo(agraphCanvasControl.FileName).Name;
			}

			// FilterIndex is one-based and follows this order: 1 JPEG, 2 BMP, 3 GIF, 4 TIFF, 5
			// DXF.
			saveDialog.Filter = "JPEG Image|*.jpg|Bitmap Image|*.bmp|Gif Image|*.gif|Tiff Image|*.tiff|Dxf Image|*.dxf";
			saveDialog.Title = "Save an Image File";

			DialogResult result = saveDialog.ShowDialog();

			if (result == DialogResult.OK && saveDialog.FileName != "") 
			{
				// Saves the Image via a FileStream created by the OpenFile method.
				System.IO.FileStream fs = (System.IO.FileStream)saveDialog.OpenFile();
				// Saves the Image in the appropriate ImageFormat based upon the
				// File type selected in the dialog box.
				// NOTE that the FilterIndex property is one-based.
				switch (saveDialog.FilterIndex) 
				{
					case 1 :
						export.Save(fs, System.Drawing.Imaging.ImageFormat.Jpeg);
						break;
					case 2:
						export.Save(fs, System.Drawing.Imaging.ImageFormat.Bmp);
						break;
					case 3:
						export.Save(fs, System.Drawing.Imaging.ImageFormat.Gif);
						break;
					case 4:
						export.Save(fs, System.Drawing.Imaging.ImageFormat.Tiff);
						break;
					// DXF ignores the bitmap. The image stream is closed, the file is opened again
					// through the dialog, and the header and lines are written as DXF by
					// AgraphFileStream. The later fs.Close has no further effect.
					case 5:
						fs.Close();
						System.IO.Stream stream = saveDialog.OpenFile();
						AgraphFileStream agx = new AgraphFileStream(new System.IO.FileInfo(saveDialog.FileName),stream);
						SaveToAgraphStreamer(agx);
						agx.SaveLinesToDXF();
						stream.Close();
						break;
				}

				fs.Close();
			}
			export.Dispose();
		}

		/// <summary>
		/// DXF lines are read into agx and handed straight to the control. Unlike Open, no header
		/// is read and Clear is not called first; the view is then fitted the same way as Zoom all.
		/// </summary>
		private void MainToolBarImport_Click(object sender, System.EventArgs e)
		{
			openAgraphFileDialog.Filter = "DXF files (*.dxf)|*.dxf";
			openAgraphFileDialog.FileName = null;
			DialogResult result = openAgraphFileDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				System.IO.Stream stream = null;
				try
				{
					stream = openAgraphFileDialog.OpenFile();
					AgraphFileStream agx = new AgraphFileStream(new System.IO.FileInfo(openAgraphFileDialog.FileName),stream);
					agx.LoadLinesFromDXF(); 
					stream.Close();
					agraphCanvasControl.LoadFromAgraphStream(agx);
					float newZoom = agraphCanvasControl.FindZoomAll(this.Width,this.Height);
					SetZoom(newZoom);
					PointF center = agraphCanvasControl.FindCenterPoint();
					this.ViewportCenter = new Point((int)(currentZoom*center.X),(int)(currentZoom*center.Y));
				}
				catch (Exception ex)
				{
					MessageBox.Show("An error occurred while attempting to load the file. The error is:" + Environment.NewLine + 
						ex.ToString() + Environment.NewLine);
				}
				finally
				{
					if (stream != null)
						stream.Close();
				}
			}
		}

		/// <summary>
		/// The path is kept in the field so that Save writes it and a later load restores the
		/// image.
		/// </summary>
		private void MainToolBarSetBackground_Click(object sender, System.EventArgs e)
		{
			openAgraphFileDialog.Filter = "JPEG files (*.jpg)|*.jpg|Tiff files (*.tiff)|*.tiff";
			openAgraphFileDialog.FileName = null;
			DialogResult result = openAgraphFileDialog.ShowDialog();

			if (result == DialogResult.OK)
			{
				backgroundImageFileName = openAgraphFileDialog.FileName;
				loadBackgroundImage(backgroundImageFileName);
				this.Invalidate();
			}
			else if (result == DialogResult.Cancel)
			{}
		}

		/// <summary>
		/// Opens the file read-only and gives the control a copy of the image. On failure an error
		/// box appears and the control's image is left as it was; the path field has already been
		/// set by the caller.
		/// </summary>
		private void loadBackgroundImage(string filename)
		{
			System.IO.Stream imageStream = null;
			try
			{
				System.Drawing.Image image;

				FileInfo imageFile = new FileInfo(filename);
				imageStream = imageFile.Open(FileMode.Open,FileAccess.Read);
				// An image read from a stream needs that stream for its lifetime, so a copy that
				// does not is kept before the stream is closed.
				image = new Bitmap(System.Drawing.Image.FromStream(imageStream));
				// The control takes the copied Bitmap, which does not depend on imageStream, so
				// closing the stream just below is safe.
				agraphCanvasControl.AgraphBackgroundImage = image;
				imageStream.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show("An error occurred while attempting to load the file. The error is:" + Environment.NewLine + 
					ex.ToString() + Environment.NewLine);
			}
			finally
			{
				if (imageStream != null)
					imageStream.Close();
			}
		}

		/// <summary>
		/// Clears both the path and the image, so a later Save writes an empty path and a later
		/// load skips the image.
		/// </summary>
		private void MainToolBarClearBackground_Click(object sender, System.EventArgs e)
		{
			if (agraphCanvasControl != null)
			{
				backgroundImageFileName = string.Empty;
				agraphCanvasControl.AgraphBackgroundImage = null;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Disposing the form closes this window.
		/// </summary>
		private void MainToolBarExit_Click(object sender, System.EventArgs e)
		{
			this.Dispose();
		}

		private void MainToolBarShowGrid_Click(object sender, System.EventArgs e)
		{
		}

		private void MainToolBarSnapToGrid_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Like the other view toggles, the item uses CheckOnClick, so its Checked value is already
		/// the new state and is copied to the control.
		/// </summary>
		private void MainToolBarShowLineNr_Click(object sender, System.EventArgs e)
		{
			agraphCanvasControl.ShowNumbers = showLineNumberToolStripMenuItem.Checked;
		}

		private void MainToolBarShowRoot_Click(object sender, System.EventArgs e)
		{
			agraphCanvasControl.ShowRoot = showRootMarkerToolStripMenuItem.Checked;
		}

		private void MainToolBarAntiAlias_Click(object sender, System.EventArgs e)
		{
			agraphCanvasControl.AntiAlias = antialiasToolStripMenuItem.Checked;
		}

		/// <summary>
		/// These three toggles call setter methods on the control rather than assigning a property.
		/// </summary>
		private void MainToolBarDrawDisconnected_Click(object sender, System.EventArgs e)
		{
			agraphCanvasControl.SetDrawDisconnects(showDisconnectsToolStripMenuItem.Checked);
		}

		private void MainToolBarDrawMerged_Click(object sender, System.EventArgs e)
		{
			agraphCanvasControl.SetDrawMerged(showMergedLinesToolStripMenuItem.Checked);
		}

		private void MainToolBarDrawBarrier_Click(object sender, System.EventArgs e)
		{
			agraphCanvasControl.SetDrawSplitters(showBarriersToolStripMenuItem.Checked);
		}

		/// <summary>
		/// Switches to node mode with no file.
		/// </summary>
		private void MainToolBarNodeMode_Click(object sender, System.EventArgs e)
		{
			hq.loadNodeMode();
		}

		private void MainToolBarClearAll_Click(object sender, System.EventArgs e)
		{
			agraphCanvasControl.Clear();
		}

		private void MainToolBarToggleBackground_Click(object sender, System.EventArgs e)
		{
			// Flips visibility, then sets the menu text to describe the opposite action.
			agraphCanvasControl.ShowBackground = !agraphCanvasControl.ShowBackground;
			if (agraphCanvasControl.ShowBackground)
				toggleBackgroundToolStripMenuItem.Text = "Hide background image";
			else
				toggleBackgroundToolStripMenuItem.Text = "Show background image";
		}

		/// <summary>
		/// Rotates the control's image in place by 90 degrees; nothing happens without an image.
		/// Only the path is saved, so the rotation does not survive a save and reload.
		/// </summary>
		private void MainToolBarRotateBackground_Click(object sender, System.EventArgs e)
		{
			if (agraphCanvasControl.AgraphBackgroundImage != null)
			{
				agraphCanvasControl.AgraphBackgroundImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
				agraphCanvasControl.Invalidate();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Keeps exactly one colour item checked. Example: mode 2, user clicks Control Value: step
		/// one unchecks Integration (Absolute), step two picks the first checked item (Control
		/// Value) and sets mode 1, step three checks it. Clicking the already-checked item unchecks
		/// it, no item is found, the mode stays, and step three re-checks it. The parent Color mode
		/// item also runs this handler, which then changes nothing.
		/// </summary>
		private void MainToolBarColorModeCheckState_Click(object sender, System.EventArgs e)
		{
			if (agraphCanvasControl.LineColorMode == 0)		customColorToolStripMenuItem.Checked = false;
			else if (agraphCanvasControl.LineColorMode == 1)	controlValueToolStripMenuItem.Checked = false;
			else if (agraphCanvasControl.LineColorMode == 2)	integrationAbsoluteToolStripMenuItem.Checked = false;
			else if (agraphCanvasControl.LineColorMode == 3)	integrationRelativeToolStripMenuItem.Checked = false;
			else if (agraphCanvasControl.LineColorMode == 4)	byDepthFromRootLineToolStripMenuItem.Checked = false;

			if (customColorToolStripMenuItem.Checked) agraphCanvasControl.LineColorMode = 0;
			else if (controlValueToolStripMenuItem.Checked) agraphCanvasControl.LineColorMode = 1;
			else if (integrationAbsoluteToolStripMenuItem.Checked) agraphCanvasControl.LineColorMode = 2;
			else if (integrationRelativeToolStripMenuItem.Checked) agraphCanvasControl.LineColorMode = 3;
			else if (byDepthFromRootLineToolStripMenuItem.Checked) agraphCanvasControl.LineColorMode = 4;

			if (agraphCanvasControl.LineColorMode == 0)		customColorToolStripMenuItem.Checked = true;
			else if (agraphCanvasControl.LineColorMode == 1)	controlValueToolStripMenuItem.Checked = true;
			else if (agraphCanvasControl.LineColorMode == 2)	integrationAbsoluteToolStripMenuItem.Checked = true;
			else if (agraphCanvasControl.LineColorMode == 3)	integrationRelativeToolStripMenuItem.Checked = true;
			else if (agraphCanvasControl.LineColorMode == 4)	byDepthFromRootLineToolStripMenuItem.Checked = true;
		}

		/// <summary>
		/// Same three-step pattern for the radius; LocalityDistance 0 stands for the Inf item.
		/// Example: at 3, clicking Inf unchecks 3, finds neither 3 nor 5 checked, sets 0 and checks
		/// Inf.
		/// </summary>
		private void MainToolBarLocalityCheckState_Click(object sender, System.EventArgs e)
		{
			if (agraphCanvasControl.LocalityDistance == 3)		locality3ToolStripMenuItem.Checked = false;
			else if (agraphCanvasControl.LocalityDistance == 5) locality5ToolStripMenuItem.Checked = false;
			else localityInfToolStripMenuItem.Checked = false;

			if (locality3ToolStripMenuItem.Checked) agraphCanvasControl.LocalityDistance = 3;
			else if (locality5ToolStripMenuItem.Checked) agraphCanvasControl.LocalityDistance = 5;
			else agraphCanvasControl.LocalityDistance = 0;

			if (agraphCanvasControl.LocalityDistance == 3)		locality3ToolStripMenuItem.Checked = true;
			else if (agraphCanvasControl.LocalityDistance == 5) locality5ToolStripMenuItem.Checked = true;
			else localityInfToolStripMenuItem.Checked = true;
		}

		private void MainToolBarUseGreyScale_Click(object sender, System.EventArgs e)
		{
			agraphCanvasControl.UseGreyScale = useGreyScaleToolStripMenuItem.Checked;
		} 

		/// <summary>
		/// Hands the calculation to the control; no repaint is requested here.
		/// </summary>
		private void MainToolBarCalculate_Click(object sender, System.EventArgs e)
		{
			agraphCanvasControl.CalculateLineTempratures();
		}

		/// <summary>
		/// The colour is set through a static call on AgraphLine rather than on this canvas, then
		/// the control repaints. The colour dialog is shared with the faded-colour command, so it
		/// opens on whichever colour was chosen last.
		/// </summary>
		private void MainToolBarShowDefaultCustomColorDialog_Click(object sender, System.EventArgs e)
		{
			DialogResult result = customColorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				AgraphLine.setDefaultLineColor(customColorDialog.Color);
				agraphCanvasControl.Invalidate();
			}
		}

		private void MainToolBarShowFadedColorDialog_Click(object sender, System.EventArgs e)
		{
			DialogResult result = customColorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				AgraphLine.setDeactivatedLineColor(customColorDialog.Color);
				agraphCanvasControl.Invalidate();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only when called from Dispose(), not from a finalizer.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-built layout. It creates the menus and toolbar, wires every handler listed
		/// above (including the Color mode parent and SizeChanged), makes the panel scroll and fill
		/// the window, and starts with Custom color, Inf and Antialias checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineCanvas));
			this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.setToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearBackgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.nodeModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.canvasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
			this.antialiasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
			this.showDisconnectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showMergedLinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showBarriersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
			this.setFadedColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showLineNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showRootMarkerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.doCalculationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.toggleBackgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rotateBackgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.colorModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.customColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.controlValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.integrationAbsoluteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.integrationRelativeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.byDepthFromRootLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.useGreyScaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setDefaultCustomColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.localityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.locality3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.locality5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.localityInfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mainToolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonDrawLine = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonAbout = new System.Windows.Forms.ToolStripButton();
			this.openAgraphFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveAgraphFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.AgraphViewPanel = new System.Windows.Forms.Panel();
			this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
			this.customColorDialog = new System.Windows.Forms.ColorDialog();
			this.mainMenuStrip.SuspendLayout();
			this.mainToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenuStrip
			// 
			this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileToolStripMenuItem,
				this.viewToolStripMenuItem,
				this.toolsToolStripMenuItem});
			this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
			this.mainMenuStrip.Name = "mainMenuStrip";
			this.mainMenuStrip.Size = new System.Drawing.Size(592, 24);
			this.mainMenuStrip.TabIndex = 0;
			this.mainMenuStrip.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.newToolStripMenuItem,
				this.openToolStripMenuItem,
				this.saveToolStripMenuItem,
				this.saveAsToolStripMenuItem,
				this.toolStripMenuItem1,
				this.exportToolStripMenuItem,
				this.importToolStripMenuItem,
				this.toolStripMenuItem2,
				this.setToolStripMenuItem,
				this.clearBackgroundToolStripMenuItem,
				this.toolStripMenuItem3,
				this.nodeModeToolStripMenuItem,
				this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.newToolStripMenuItem.Text = "New";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.MainToolbarNew_Click);
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.openToolStripMenuItem.Text = "Open";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.MainToolbarOpen_Click);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.saveToolStripMenuItem.Text = "Save";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSave_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.saveAsToolStripMenuItem.Text = "Save As..";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSaveAs_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(197, 6);
			// 
			// exportToolStripMenuItem
			// 
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			this.exportToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.exportToolStripMenuItem.Text = "Export";
			this.exportToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarExport_Click);
			// 
			// importToolStripMenuItem
			// 
			this.importToolStripMenuItem.Name = "importToolStripMenuItem";
			this.importToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.importToolStripMenuItem.Text = "Import";
			this.importToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarImport_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(197, 6);
			// 
			// setToolStripMenuItem
			// 
			this.setToolStripMenuItem.Name = "setToolStripMenuItem";
			this.setToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.setToolStripMenuItem.Text = "Set background image";
			this.setToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarSetBackground_Click);
			// 
			// clearBackgroundToolStripMenuItem
			// 
			this.clearBackgroundToolStripMenuItem.Name = "clearBackgroundToolStripMenuItem";
			this.clearBackgroundToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.clearBackgroundToolStripMenuItem.Text = "Clear background image";
			this.clearBackgroundToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarClearBackground_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(197, 6);
			// 
			// nodeModeToolStripMenuItem
			// 
			this.nodeModeToolStripMenuItem.Name = "nodeModeToolStripMenuItem";
			this.nodeModeToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.nodeModeToolStripMenuItem.Text = "Node Mode";
			this.nodeModeToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarNodeMode_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarExit_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.Checked = true;
			this.viewToolStripMenuItem.CheckOnClick = true;
			this.viewToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.zoomAllToolStripMenuItem,
				this.toolStripMenuItem10,
				this.antialiasToolStripMenuItem,
				this.toolStripMenuItem9,
				this.showDisconnectsToolStripMenuItem,
				this.showMergedLinesToolStripMenuItem,
				this.showBarriersToolStripMenuItem,
				this.toolStripMenuItem11,
				this.setFadedColorToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
			this.viewToolStripMenuItem.Text = "View";
			// 
			// zoomAllToolStripMenuItem
			// 
			this.zoomAllToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.allToolStripMenuItem,
				this.windowToolStripMenuItem,
				this.canvasToolStripMenuItem});
			this.zoomAllToolStripMenuItem.Name = "zoomAllToolStripMenuItem";
			this.zoomAllToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
			this.zoomAllToolStripMenuItem.Text = "Zoom";
			// 
			// allToolStripMenuItem
			// 
			this.allToolStripMenuItem.Name = "allToolStripMenuItem";
			this.allToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
			this.allToolStripMenuItem.Text = "All lines";
			this.allToolStripMenuItem.Click += new System.EventHandler(this.MainToolbarZoomAll_Click);
			// 
			// windowToolStripMenuItem
			// 
			this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
			this.windowToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
			this.windowToolStripMenuItem.Text = "Window";
			this.windowToolStripMenuItem.Click += new System.EventHandler(this.MainToolbarZoomWindow_Click);
			// 
			// canvasToolStripMenuItem
			// 
			this.canvasToolStripMenuItem.Name = "canvasToolStripMenuItem";
			this.canvasToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
			this.canvasToolStripMenuItem.Text = "Canvas";
			this.canvasToolStripMenuItem.Click += new System.EventHandler(this.MainToolbarZoomCanvas_Click);
			// 
			// toolStripMenuItem10
			// 
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			this.toolStripMenuItem10.Size = new System.Drawing.Size(171, 6);
			// 
			// antialiasToolStripMenuItem
			// 
			this.antialiasToolStripMenuItem.Checked = true;
			this.antialiasToolStripMenuItem.CheckOnClick = true;
			this.antialiasToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.antialiasToolStripMenuItem.Name = "antialiasToolStripMenuItem";
			this.antialiasToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
			this.antialiasToolStripMenuItem.Text = "Antialias";
			this.antialiasToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarAntiAlias_Click);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.Size = new System.Drawing.Size(171, 6);
			// 
			// showDisconnectsToolStripMenuItem
			// 
			this.showDisconnectsToolStripMenuItem.CheckOnClick = true;
			this.showDisconnectsToolStripMenuItem.Name = "showDisconnectsToolStripMenuItem";
			this.showDisconnectsToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
			this.showDisconnectsToolStripMenuItem.Text = "Show unlinks";
			this.showDisconnectsToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarDrawDisconnected_Click);
			// 
			// showMergedLinesToolStripMenuItem
			// 
			this.showMergedLinesToolStripMenuItem.CheckOnClick = true;
			this.showMergedLinesToolStripMenuItem.Name = "showMergedLinesToolStripMenuItem";
			this.showMergedLinesToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
			this.showMergedLinesToolStripMenuItem.Text = "Show merged lines";
			this.showMergedLinesToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarDrawMerged_Click);
			// 
			// showBarriersToolStripMenuItem
			// 
			this.showBarriersToolStripMenuItem.CheckOnClick = true;
			this.showBarriersToolStripMenuItem.Name = "showBarriersToolStripMenuItem";
			this.showBarriersToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
			this.showBarriersToolStripMenuItem.Text = "Show barriers";
			this.showBarriersToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarDrawBarrier_Click);
			// 
			// toolStripMenuItem11
			// 
			this.toolStripMenuItem11.Name = "toolStripMenuItem11";
			this.toolStripMenuItem11.Size = new System.Drawing.Size(171, 6);
			// 
			// setFadedColorToolStripMenuItem
			// 
			this.setFadedColorToolStripMenuItem.Name = "setFadedColorToolStripMenuItem";
			this.setFadedColorToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
			this.setFadedColorToolStripMenuItem.Text = "Set faded color";
			this.setFadedColorToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarShowFadedColorDialog_Click);
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.showLineNumberToolStripMenuItem,
				this.showRootMarkerToolStripMenuItem,
				this.toolStripMenuItem4,
				this.clearAllToolStripMenuItem,
				this.toolStripMenuItem5,
				this.doCalculationToolStripMenuItem,
				this.toolStripMenuItem6,
				this.toggleBackgroundToolStripMenuItem,
				this.rotateBackgroundToolStripMenuItem,
				this.toolStripMenuItem7,
				this.colorModeToolStripMenuItem,
				this.localityToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.toolsToolStripMenuItem.Text = "Tools";
			// 
			// showLineNumberToolStripMenuItem
			// 
			this.showLineNumberToolStripMenuItem.CheckOnClick = true;
			this.showLineNumberToolStripMenuItem.Name = "showLineNumberToolStripMenuItem";
			this.showLineNumberToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
			this.showLineNumberToolStripMenuItem.Text = "Show line number";
			this.showLineNumberToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarShowLineNr_Click);
			// 
			// showRootMarkerToolStripMenuItem
			// 
			this.showRootMarkerToolStripMenuItem.CheckOnClick = true;
			this.showRootMarkerToolStripMenuItem.Name = "showRootMarkerToolStripMenuItem";
			this.showRootMarkerToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
			this.showRootMarkerToolStripMenuItem.Text = "Show root marker";
			this.showRootMarkerToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarShowRoot_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(205, 6);
			// 
			// clearAllToolStripMenuItem
			// 
			this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
			this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
			this.clearAllToolStripMenuItem.Text = "Clear all";
			this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarClearAll_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(205, 6);
			// 
			// doCalculationToolStripMenuItem
			// 
			this.doCalculationToolStripMenuItem.Name = "doCalculationToolStripMenuItem";
			this.doCalculationToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
			this.doCalculationToolStripMenuItem.Text = "Do calculation";
			this.doCalculationToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarCalculate_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(205, 6);
			// 
			// toggleBackgroundToolStripMenuItem
			// 
			this.toggleBackgroundToolStripMenuItem.Name = "toggleBackgroundToolStripMenuItem";
			this.toggleBackgroundToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
			this.toggleBackgroundToolStripMenuItem.Text = "Hide background image";
			this.toggleBackgroundToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarToggleBackground_Click);
			// 
			// rotateBackgroundToolStripMenuItem
			// 
			this.rotateBackgroundToolStripMenuItem.Name = "rotateBackgroundToolStripMenuItem";
			this.rotateBackgroundToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
			this.rotateBackgroundToolStripMenuItem.Text = "Rotate background image";
			this.rotateBackgroundToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarRotateBackground_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(205, 6);
			// 
			// colorModeToolStripMenuItem
			// 
			this.colorModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.customColorToolStripMenuItem,
				this.controlValueToolStripMenuItem,
				this.integrationAbsoluteToolStripMenuItem,
				this.integrationRelativeToolStripMenuItem,
				this.byDepthFromRootLineToolStripMenuItem,
				this.toolStripMenuItem8,
				this.useGreyScaleToolStripMenuItem,
				this.setDefaultCustomColorToolStripMenuItem});
			this.colorModeToolStripMenuItem.Name = "colorModeToolStripMenuItem";
			this.colorModeToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
			this.colorModeToolStripMenuItem.Text = "Color mode";
			this.colorModeToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarColorModeCheckState_Click);
			// 
			// customColorToolStripMenuItem
			// 
			this.customColorToolStripMenuItem.Checked = true;
			this.customColorToolStripMenuItem.CheckOnClick = true;
			this.customColorToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.customColorToolStripMenuItem.Name = "customColorToolStripMenuItem";
			this.customColorToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.customColorToolStripMenuItem.Text = "Custom color";
			this.customColorToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarColorModeCheckState_Click);
			// 
			// controlValueToolStripMenuItem
			// 
			this.controlValueToolStripMenuItem.CheckOnClick = true;
			this.controlValueToolStripMenuItem.Name = "controlValueToolStripMenuItem";
			this.controlValueToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.controlValueToolStripMenuItem.Text = "Control Value";
			this.controlValueToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarColorModeCheckState_Click);
			// 
			// integrationAbsoluteToolStripMenuItem
			// 
			this.integrationAbsoluteToolStripMenuItem.CheckOnClick = true;
			this.integrationAbsoluteToolStripMenuItem.Name = "integrationAbsoluteToolStripMenuItem";
			this.integrationAbsoluteToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.integrationAbsoluteToolStripMenuItem.Text = "Integration (Absolute)";
			this.integrationAbsoluteToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarColorModeCheckState_Click);
			// 
			// integrationRelativeToolStripMenuItem
			// 
			this.integrationRelativeToolStripMenuItem.CheckOnClick = true;
			this.integrationRelativeToolStripMenuItem.Name = "integrationRelativeToolStripMenuItem";
			this.integrationRelativeToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.integrationRelativeToolStripMenuItem.Text = "Integration (Relative)";
			this.integrationRelativeToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarColorModeCheckState_Click);
			// 
			// byDepthFromRootLineToolStripMenuItem
			// 
			this.byDepthFromRootLineToolStripMenuItem.CheckOnClick = true;
			this.byDepthFromRootLineToolStripMenuItem.Name = "byDepthFromRootLineToolStripMenuItem";
			this.byDepthFromRootLineToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.byDepthFromRootLineToolStripMenuItem.Text = "By depth from root line";
			this.byDepthFromRootLineToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarColorModeCheckState_Click);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.Size = new System.Drawing.Size(198, 6);
			// 
			// useGreyScaleToolStripMenuItem
			// 
			this.useGreyScaleToolStripMenuItem.CheckOnClick = true;
			this.useGreyScaleToolStripMenuItem.Name = "useGreyScaleToolStripMenuItem";
			this.useGreyScaleToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.useGreyScaleToolStripMenuItem.Text = "Use grey scale";
			this.useGreyScaleToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarUseGreyScale_Click);
			// 
			// setDefaultCustomColorToolStripMenuItem
			// 
			this.setDefaultCustomColorToolStripMenuItem.Name = "setDefaultCustomColorToolStripMenuItem";
			this.setDefaultCustomColorToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.setDefaultCustomColorToolStripMenuItem.Text = "Set default custom color";
			this.setDefaultCustomColorToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarShowDefaultCustomColorDialog_Click);
			// 
			// localityToolStripMenuItem
			// 
			this.localityToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.locality3ToolStripMenuItem,
				this.locality5ToolStripMenuItem,
				this.localityInfToolStripMenuItem});
			this.localityToolStripMenuItem.Name = "localityToolStripMenuItem";
			this.localityToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
			this.localityToolStripMenuItem.Text = "Integration radius";
			// 
			// locality3ToolStripMenuItem
			// 
			this.locality3ToolStripMenuItem.CheckOnClick = true;
			this.locality3ToolStripMenuItem.Name = "locality3ToolStripMenuItem";
			this.locality3ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.locality3ToolStripMenuItem.Text = "3";
			this.locality3ToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarLocalityCheckState_Click);
			// 
			// locality5ToolStripMenuItem
			// 
			this.locality5ToolStripMenuItem.CheckOnClick = true;
			this.locality5ToolStripMenuItem.Name = "locality5ToolStripMenuItem";
			this.locality5ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.locality5ToolStripMenuItem.Text = "5";
			this.locality5ToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarLocalityCheckState_Click);
			// 
			// localityInfToolStripMenuItem
			// 
			this.localityInfToolStripMenuItem.Checked = true;
			this.localityInfToolStripMenuItem.CheckOnClick = true;
			this.localityInfToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.localityInfToolStripMenuItem.Name = "localityInfToolStripMenuItem";
			this.localityInfToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.localityInfToolStripMenuItem.Text = "Inf";
			this.localityInfToolStripMenuItem.Click += new System.EventHandler(this.MainToolBarLocalityCheckState_Click);
			// 
			// mainToolStrip
			// 
			this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonDrawLine,
				this.toolStripButtonAbout});
			this.mainToolStrip.Location = new System.Drawing.Point(0, 24);
			this.mainToolStrip.Name = "mainToolStrip";
			this.mainToolStrip.Size = new System.Drawing.Size(592, 25);
			this.mainToolStrip.TabIndex = 1;
			this.mainToolStrip.Text = "toolStrip1";
			// 
			// toolStripButtonDrawLine
			// 
			this.toolStripButtonDrawLine.CheckOnClick = true;
			this.toolStripButtonDrawLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDrawLine.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDrawLine.Image")));
			this.toolStripButtonDrawLine.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDrawLine.Name = "toolStripButtonDrawLine";
			this.toolStripButtonDrawLine.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonDrawLine.Text = "Draw line";
			this.toolStripButtonDrawLine.Click += new System.EventHandler(this.ToolStripDrawLine_Click);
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
			// saveAgraphFileDialog
			// 
			this.saveAgraphFileDialog.DefaultExt = "agx";
			this.saveAgraphFileDialog.Filter = "AGraph files|*.agx";
			this.saveAgraphFileDialog.Title = "Set file name";
			// 
			// AgraphViewPanel
			// 
			this.AgraphViewPanel.AutoScroll = true;
			this.AgraphViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.AgraphViewPanel.Location = new System.Drawing.Point(0, 49);
			this.AgraphViewPanel.Name = "AgraphViewPanel";
			this.AgraphViewPanel.Size = new System.Drawing.Size(592, 559);
			this.AgraphViewPanel.TabIndex = 2;
			// 
			// LineCanvas
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(592, 608);
			this.Controls.Add(this.AgraphViewPanel);
			this.Controls.Add(this.mainToolStrip);
			this.Controls.Add(this.mainMenuStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.mainMenuStrip;
			this.Name = "LineCanvas";
			this.Text = "Agraph - Line mode";
			this.SizeChanged += new System.EventHandler(this.ResizeMainWindow);
			this.mainMenuStrip.ResumeLayout(false);
			this.mainMenuStrip.PerformLayout();
			this.mainToolStrip.ResumeLayout(false);
			this.mainToolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
