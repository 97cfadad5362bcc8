/*
 * Drives the line workspace through its private handlers and menu items rather than real input:
 * each test opens line mode from a launcher, draws lines by simulated presses, and checks the line
 * objects, canvas state, written files or rendered pixels. Context-menu helpers press the right
 * button, close the opened strip, and then call the named handler directly, so the handler acts on
 * whatever that press picked. Some tests change static colours on AgraphLine and put them back at
 * the end, since static settings outlive the test.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agraph.Canvas;
using Xunit;

namespace Agraph.Tests
{
    /// <summary>
    /// Line mode as the launcher opens it: LineCanvas with its lineCanvasControl.
    /// </summary>
    public partial class LineModeTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from its own launcher
        /// and an empty line workspace.
        /// </summary>
        protected AgraphEntryPoint entry = new AgraphEntryPoint();
        protected LineCanvas form;
        protected lineCanvasControl canvas;

        /// <summary>
        /// The launcher must be shown and its line-mode handler run before lineModeUI and its
        /// canvas control are fetched.
        /// </summary>
        public LineModeTests()
        {
            entry.Show();
            Ui.Click(entry, "activateLineUI_Click");
            form = entry.lineModeUI;
            canvas = Ui.Get<lineCanvasControl>(form, "agraphCanvasControl");
        }

        public void Dispose()
        {
            entry.nodeModeUI.Dispose();
            entry.lineModeUI.Dispose();
        }

        /// <summary>
        /// Both lists are read from the canvas's private fields on every access rather than cached.
        /// </summary>
        protected ArrayList Lines { get { return Ui.Get<ArrayList>(canvas, "lines"); } }
        protected ArrayList Unions { get { return Ui.Get<ArrayList>(canvas, "unions"); } }

        protected void Press(MouseButtons button, int x, int y)
        {
            // Sends only a mouseDown; moves and releases are sent separately where a test needs
            // them.
            Ui.Call(canvas, "mouseDown", null, Ui.Mouse(button, x, y));
        }

        /// <summary>
        /// The draw-line tool toggles, so it is pressed before and after; the two left presses give
        /// the end points, and the new line is the last entry of Lines.
        /// </summary>
        protected AgraphLine DrawLine(int x1, int y1, int x2, int y2)
        {
            Ui.Item(form, "toolStripButtonDrawLine");
            Press(MouseButtons.Left, x1, y1);
            Press(MouseButtons.Left, x2, y2);
            Ui.Item(form, "toolStripButtonDrawLine");
            return (AgraphLine)Lines[Lines.Count - 1];
        }

        /// <summary>
        /// A right-click on the crossing opens its menu; the item's handler then runs.
        /// </summary>
        protected void OnCrossing(int x, int y, string handler)
        {
            Press(MouseButtons.Right, x, y);
            // Closing the strip keeps it from staying open; the handler is then called directly
            // with the state the right press left.
            Ui.Get<ContextMenuStrip>(canvas, "intersectionMenuStrip").Close();
            Ui.Click(canvas, handler);
        }

        protected void OnLine(int x, int y, string handler)
        {
            Press(MouseButtons.Right, x, y);
            Ui.Get<ContextMenuStrip>(canvas, "lineMenuStrip").Close();
            Ui.Click(canvas, handler);
        }

        protected Bitmap Paint()
        {
            // Renders by calling the private draw handler on a bitmap of the canvas's size, so
            // pixels can be read without the window on screen.
            Bitmap bmp = new Bitmap(canvas.Width, canvas.Height);
            using (Graphics g = Graphics.FromImage(bmp))
                Ui.Call(canvas, "draw", null, new PaintEventArgs(g, new Rectangle(0, 0, canvas.Width, canvas.Height)));
            return bmp;
        }

        protected static bool Has(Bitmap bitmap, Rectangle area, Func<Color, bool> test)
        {
            // Stops at the first pixel that passes; area must lie inside the bitmap, as GetPixel
            // throws outside it.
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (test(bitmap.GetPixel(x, y)))
                        return true;
            return false;
        }

        [Fact]
        public void DrawnLinesThatCrossAreLinked()
        {
            // The diagonals cross at (200,200) and link to each other; the third line, at y=100
            // from x=400, lies past both and gets no link.
            AgraphLine first = DrawLine(100, 100, 300, 300);
            AgraphLine second = DrawLine(100, 300, 300, 100);
            AgraphLine apart = DrawLine(400, 100, 500, 100);

            Assert.Equal(3, Lines.Count);
            Assert.Equal(1, first.nrOfLinks());
            Assert.False(first.isDisconnectedFrom(second));
            Assert.Equal(0, apart.nrOfLinks());
        }

        [Fact]
        public void DraggingAnEndOfTheSelectedLineMovesItsLinks()
        {
            // The horizontal line spans x 100..300 at y=100; the vertical one at x=200 ends at
            // y=60, so at first they do not cross.
            AgraphLine across = DrawLine(100, 100, 300, 100);
            AgraphLine dragged = DrawLine(200, 20, 200, 60);
            // A press on the middle of the second line selects it before one of its ends can be
            // dragged.
            Press(MouseButtons.Left, 200, 40);

            // A press 2 px from the end (200,60) grabs that end; dropping it at (200,150) makes
            // the line cross y=100 and gives one link.
            Press(MouseButtons.Left, 202, 58);
            Ui.Call(canvas, "mouseMove", null, Ui.Mouse(MouseButtons.Left, 200, 150));
            Ui.Call(canvas, "mouseUp", null, Ui.Mouse(MouseButtons.Left, 200, 150));
            Assert.Equal(new PointF(200, 150), dragged.getSecondPoint());
            Assert.Equal(1, across.nrOfLinks());

            // The other end, grabbed near (200,20), drops at (200,120), so the whole line lies
            // below y=100 and both lines lose the link.
            Press(MouseButtons.Left, 199, 21);
            Ui.Call(canvas, "mouseMove", null, Ui.Mouse(MouseButtons.Left, 200, 120));
            Ui.Call(canvas, "mouseUp", null, Ui.Mouse(MouseButtons.Left, 200, 120));
            Assert.Equal(0, across.nrOfLinks());
            Assert.Equal(0, dragged.nrOfLinks());
        }

        [Fact]
        public void LinePropertiesSetNameAndBarrier()
        {
            AgraphLine line = DrawLine(100, 100, 300, 100);
            AgraphLine crossing = DrawLine(200, 50, 200, 150);
            // Control value colouring is switched on so the later calculation gives the segments
            // the matrix indices checked at the end.
            Ui.Item(form, "controlValueToolStripMenuItem");
            bool locked = false;

            // While the properties dialog is open the canvas reports UiLock; the dialog gets a
            // name, the barrier option and OK.
            Ui.Answer(() => OnLine(150, 100, "LineProperties_Click"), f =>
            {
                locked = canvas.UiLock;
                Ui.Get<TextBox>(f, "NameTextBox").Text = "Main street";
                Ui.Click(f, "barrierTrue_Click");
                Ui.Click(f, "Ok_Click");
            });

            Assert.True(locked);
            Assert.False(canvas.UiLock);
            Assert.Equal("Main street", line.Name);
            // As a barrier the line is split into two segments at the crossing with x=200 and is
            // no longer linked there.
            Assert.True(line.Splitter);
            Assert.True(line.isDisconnectedFrom(crossing));
            Assert.Equal(2, line.getNrOfSegments());
            Ui.Answer(() => Ui.Item(form, "doCalculationToolStripMenuItem"));
            Assert.Equal(new[] { 0, 1 }, new[] { line.getMatrixIndex(0), line.getMatrixIndex(1) });
        }

        [Fact]
        public void LineMenuLinksRootColourAndDelete()
        {
            AgraphLine line = DrawLine(100, 100, 300, 100);
            AgraphLine crossing = DrawLine(200, 50, 200, 150);

            // A right press at (150,100) lands on the first line away from the crossing at x=200,
            // so the line menu opens.
            OnLine(150, 100, "disconnectAll_Click");
            Assert.True(line.isDisconnectedFrom(crossing));
            OnLine(150, 100, "connectAll_Click");
            Assert.False(line.isDisconnectedFrom(crossing));
            OnLine(150, 100, "MakeRoot_Click");
            Assert.True(line.IsRoot);

            // The dialog's colour is preset before it opens; confirming copies it into the line's
            // custom colour.
            Ui.Get<ColorDialog>(canvas, "unionColorDialog").Color = Color.Red;
            Ui.Answer(() => OnLine(150, 100, "ShowUnionColorDialog_Click"), Ui.Ok);
            Assert.Equal(Color.Red.ToArgb(), line.CustomColor.ToArgb());

            // Deleting the line also drops its link from the crossing line.
            OnLine(150, 100, "DeleteCurrentLine_Click");
            Assert.DoesNotContain(line, Lines.Cast<AgraphLine>());
            Assert.Equal(0, crossing.nrOfLinks());
        }

        [Fact]
        public void CrossingMenuConnectsMergesAndUnmerges()
        {
            // a crosses b at (200,100) and c crosses b at (200,200); a and c never meet.
            AgraphLine a = DrawLine(100, 100, 300, 100);
            AgraphLine b = DrawLine(200, 50, 200, 250);
            AgraphLine c = DrawLine(150, 200, 350, 200);

            // Toggling connectivity twice at one crossing returns it to linked.
            OnCrossing(200, 100, "ToggleConnectivity_Click");
            Assert.True(a.isDisconnectedFrom(b));
            OnCrossing(200, 100, "ToggleConnectivity_Click");
            Assert.False(a.isDisconnectedFrom(b));

            // Merging at both crossings puts a, b and c in one union, so a and c share it without
            // touching.
            OnCrossing(200, 100, "ToggleUnity_Click");
            OnCrossing(200, 200, "ToggleUnity_Click");
            Assert.Single(Unions);
            Assert.True(a.sameUnionAs(c));
            // On a merged crossing the first menu item reads Unmerge and the entry for removing
            // one line becomes available.
            Press(MouseButtons.Right, 200, 100);
            Assert.Equal("Unmerge", Ui.Get<ToolStripMenuItem>(canvas, "conductivityToolStripMenuItem").Text);
            Assert.True(Ui.Get<ToolStripMenuItem>(canvas, "unmerge1ToolStripMenuItem").Available);

            Ui.Item(form, "showMergedLinesToolStripMenuItem");
            Assert.True(a.DrawMerged);

            // Removing the second line of the b–c crossing takes c out alone, while a and b stay
            // merged.
            OnCrossing(200, 200, "RemoveSecondLineFromUnion_Click");
            Assert.True(c.independent());
            Assert.True(a.sameUnionAs(b));

            // Unmerging the last pair leaves both lines independent and removes the empty union.
            OnCrossing(200, 100, "ToggleUnity_Click");
            Assert.True(a.independent());
            Assert.True(b.independent());
            Assert.Empty(Unions);
        }

        [Fact]
        public void SetSizeResizesTheCanvas()
        {
            // A right press on empty canvas opens the background menu; its set-size handler then
            // shows an EnterSizeDialog.
            Press(MouseButtons.Right, 500, 500);
            Ui.Get<ContextMenuStrip>(canvas, "backgroundMenuStrip").Close();
            Ui.Answer(() => Ui.Click(canvas, "ChangeSize_Click"), f =>
            {
                EnterSizeDialog size = (EnterSizeDialog)f;
                // The entered width and height become the canvas size in pixels.
                size.setCurrentX(3000);
                size.setCurrentY(2500);
                Ui.Ok(f);
            });

            Assert.Equal(new Size(3000, 2500), canvas.Size);
        }

        [Fact]
        public void SavedDrawingOpensTheSame()
        {
            string file = Path.Combine(Ui.TempDir(), "plan.agx");
            AgraphLine a = DrawLine(100, 100, 300, 100);
            AgraphLine b = DrawLine(200, 50, 200, 250);
            AgraphLine c = DrawLine(150, 200, 350, 200);
            // a and c cross b, and the wall at x=320 crosses only c; a–b is then merged, b–c
            // disconnected, the wall made a barrier and c the root.
            AgraphLine wall = DrawLine(320, 50, 320, 250);
            OnCrossing(200, 100, "ToggleUnity_Click");
            OnCrossing(200, 200, "ToggleConnectivity_Click");
            wall.Splitter = true;
            // Splitter is set on the object rather than through the dialog, so
            // regenerateInvalidated is called to bring the wall's segments up to date before
            // saving.
            canvas.regenerateInvalidated();
            // (250,200) lies on c between b and the wall, away from both crossings.
            OnLine(250, 200, "MakeRoot_Click");
            Ui.Item(form, "showRootMarkerToolStripMenuItem");
            Ui.Answer(() => Ui.Item(form, "saveAsToolStripMenuItem"), Ui.File(file));
            // FileName keeps the chosen path without its .agx extension.
            Assert.Equal(Path.Combine(Path.GetDirectoryName(file), "plan"), canvas.FileName);

            Ui.Item(form, "clearAllToolStripMenuItem");
            Ui.Answer(() => Ui.Item(form, "openToolStripMenuItem"), Ui.File(file));

            // Lines reopen in drawing order, so indices 0..3 stand for a, b, c and the wall.
            AgraphLine[] lines = Lines.Cast<AgraphLine>().ToArray();
            Assert.Equal(4, lines.Length);
            Assert.Equal(b.getOriginalSecondPoint(), lines[1].getOriginalSecondPoint());
            Assert.True(lines[0].sameUnionAs(lines[1]));
            Assert.True(lines[1].isDisconnectedFrom(lines[2]));
            Assert.True(lines[2].IsRoot);
            Assert.True(lines[2].DrawRoot);
            Assert.True(lines[3].Splitter);
            Assert.Equal(2, lines[3].getNrOfSegments());
            Assert.Single(Unions);
            Assert.Equal(Path.Combine(Path.GetDirectoryName(file), "plan"), canvas.FileName);
        }

        [Fact]
        public void NewNamesTheDrawingAndSaveWritesBesideIt()
        {
            string dir = Ui.TempDir();
            DrawLine(100, 100, 300, 100);
            // New asks for a file name, empties the drawing and keeps the name without its
            // extension.
            Ui.Answer(() => Ui.Item(form, "newToolStripMenuItem"), Ui.File(Path.Combine(dir, "street.agx")));
            Assert.Empty(Lines);
            Assert.Equal(Path.Combine(dir, "street"), canvas.FileName);

            DrawLine(100, 100, 300, 100);
            // Save uses the stored name with no dialog and writes street.agx beside it.
            Ui.Item(form, "saveToolStripMenuItem");

            Assert.True(File.Exists(Path.Combine(dir, "street.agx")));
            // A cancelled New leaves the drawing and its name.
            Ui.Answer(() => Ui.Item(form, "newToolStripMenuItem"));
            Assert.Single(Lines);
            Assert.Equal(Path.Combine(dir, "street"), canvas.FileName);
        }

        [Fact]
        public void ExportWritesPicturesAndDxfForANamedDrawing()
        {
            string dir = Ui.TempDir();
            Ui.Answer(() => Ui.Item(form, "newToolStripMenuItem"), Ui.File(Path.Combine(dir, "plan.agx")));
            DrawLine(100, 100, 300, 100);
            // Each answer carries a filter index, 1..4 for these pictures in the order of names
            // and formats; 5 below picks DXF.
            string[] names = { "plan.jpg", "plan.bmp", "plan.gif", "plan.tiff" };
            ImageFormat[] formats = { ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Tiff };
            for (int i = 0; i < names.Length; i++)
            {
                Ui.Answer(() => Ui.Item(form, "exportToolStripMenuItem"), Ui.File(Path.Combine(dir, names[i]), i + 1));
                using (Image image = Image.FromFile(Path.Combine(dir, names[i])))
                {
                    // Each picture is in the chosen format and has the canvas's full size.
                    Assert.Equal(formats[i].Guid, image.RawFormat.Guid);
                    Assert.Equal(canvas.Size, image.Size);
                }
            }
            Ui.Answer(() => Ui.Item(form, "exportToolStripMenuItem"), Ui.File(Path.Combine(dir, "plan.dxf"), 5));

            string[] dxf = File.ReadAllLines(Path.Combine(dir, "plan.dxf"));
            // The lines are 0, SECTION, 2, ENTITIES, 0, LINE, 8, 0, 10, 100, 20, 100, 11, 300, so
            // index 5 is the entity type and index 13 the line's second x, written as 300.
            Assert.Equal("LINE", dxf[5]);
            Assert.Equal("300", dxf[13]);
            // Export leaves the drawing's name, so Save still writes beside it.
            Ui.Item(form, "saveToolStripMenuItem");
            Assert.True(File.Exists(Path.Combine(dir, "plan.agx")));
        }

        [Fact]
        public void ImportedDxfLinesShow()
        {
            string file = Path.Combine(Ui.TempDir(), "site.dxf");
            // Two LINE entities in drawing units: a horizontal one from (1000.5,800) to (1400,800)
            // and a vertical one from (1200,700) to (1200,900), crossing at (1200,800).
            File.WriteAllText(file, "  0\nSECTION\n  2\nENTITIES\n  0\nLINE\n  8\n0\n 10\n1000.5\n 20\n800\n 11\n1400\n 21\n800\n"
                + "  0\nLINE\n  8\n0\n 10\n1200\n 20\n700\n 11\n1200\n 21\n900\n  0\nENDSEC\n  0\nEOF\n");

            Ui.Answer(() => Ui.Item(form, "importToolStripMenuItem"), Ui.File(file));

            // The original point keeps the DXF coordinates, while the shown points must lie on the
            // canvas, which grows wider than 400 px.
            AgraphLine[] lines = Lines.Cast<AgraphLine>().ToArray();
            Assert.Equal(2, lines.Length);
            Assert.Equal(new PointF(1000.5f, 800), lines[0].getOriginalFirstPoint());
            Assert.Equal(1, lines[0].nrOfLinks());
            foreach (AgraphLine line in lines)
            {
                Assert.InRange(line.getSecondPoint().X, 0, canvas.Width + 1);
                Assert.InRange(line.getSecondPoint().Y, 0, canvas.Height + 1);
            }
            Assert.True(canvas.Width > 400);

            // An exported DXF has a decimal point and unpadded codes, and imports back, also
            // where the culture's decimal mark is a point.
            string exported = Path.Combine(Path.GetDirectoryName(file), "out.dxf");
            Ui.Answer(() => Ui.Item(form, "exportToolStripMenuItem"), Ui.File(exported, 5));
            Assert.Contains("1000.5", File.ReadAllLines(exported));
            Ui.Item(form, "clearAllToolStripMenuItem");
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The previous culture is put back in finally so later tests keep it.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            try { Ui.Answer(() => Ui.Item(form, "importToolStripMenuItem"), Ui.File(exported)); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            Assert.Equal(2, Lines.Count);
            Assert.Equal(new PointF(1000.5f, 800), ((AgraphLine)Lines[0]).getOriginalFirstPoint());
        }

        [Fact]
        public void OpeningANodeFileSwitchesToNodeMode()
        {
            // Opening a node file from line mode shows it in the node workspace and hides line
            // mode.
            string file = Ui.NodeFile(Ui.TempDir());

            Ui.Answer(() => Ui.Item(form, "openToolStripMenuItem"), Ui.File(file));

            Assert.True(entry.nodeModeUI.Visible);
            Assert.False(form.Visible);
            Assert.Equal(1, Ui.Get<AgraphMainControl>(entry.nodeModeUI, "agraphCanvasControl").NodeCount);
        }

        [Fact]
        public void BackgroundImageShowsHidesScalesAndRotates()
        {
            string file = Path.Combine(Ui.TempDir(), "map.jpg");
            // A 40×20 solid blue picture: at zoom 1 pixel (30,10) lies inside it, and at zoom 2 it
            // covers 80×40, so (70,30) does; blue above 200 allows for JPEG's colour shifts.
            using (Bitmap map = new Bitmap(40, 20))
            {
                using (Graphics g = Graphics.FromImage(map))
                    g.Clear(Color.Blue);
                map.Save(file, ImageFormat.Jpeg);
            }
            Ui.Answer(() => Ui.Item(form, "setToolStripMenuItem"), Ui.File(file));
            Assert.True(Paint().GetPixel(30, 10).B > 200);

            Ui.Click(form, "MainToolbarZoomCanvas_Click");
            canvas.SetZoom(2);
            Assert.True(Paint().GetPixel(70, 30).B > 200);

            // Hiding the background relabels the item and paints white there; the second click
            // shows it again.
            Ui.Item(form, "toggleBackgroundToolStripMenuItem");
            Assert.Equal("Show background image", Ui.Get<ToolStripMenuItem>(form, "toggleBackgroundToolStripMenuItem").Text);
            Assert.Equal(Color.White.ToArgb(), Paint().GetPixel(30, 10).ToArgb());
            Ui.Item(form, "toggleBackgroundToolStripMenuItem");

            // Rotating swaps the image's width and height.
            Ui.Item(form, "rotateBackgroundToolStripMenuItem");
            Assert.Equal(new Size(20, 40), canvas.AgraphBackgroundImage.Size);

            Ui.Item(form, "clearBackgroundToolStripMenuItem");
            Assert.Null(canvas.AgraphBackgroundImage);
        }

        [Fact]
        public void ViewZoomsAndSwitchesWhatIsShown()
        {
            AgraphLine a = DrawLine(100, 100, 200, 100);
            AgraphLine b = DrawLine(150, 50, 150, 150);
            // The form gets a fixed size first because zoom to all scales with the window; canvas
            // zoom then restores the drawn coordinates.
            form.Size = new Size(620, 660);
            Ui.Item(form, "allToolStripMenuItem");
            Assert.Equal(1200, a.getSecondPoint().X, 1);

            Ui.Item(form, "canvasToolStripMenuItem");
            Assert.Equal(new PointF(200, 100), a.getSecondPoint());

            // Window zoom takes two left presses as opposite corners, (100,50) and (200,150);
            // enlarging that area pushes a's right end past x=200.
            Ui.Item(form, "windowToolStripMenuItem");
            Press(MouseButtons.Left, 100, 50);
            Ui.Call(canvas, "mouseMove", null, Ui.Mouse(MouseButtons.None, 200, 150));
            Press(MouseButtons.Left, 200, 150);
            Assert.True(a.getSecondPoint().X > 200);
            Ui.Item(form, "canvasToolStripMenuItem");

            Ui.Item(form, "antialiasToolStripMenuItem");
            Assert.False(canvas.AntiAlias);
            Ui.Item(form, "showDisconnectsToolStripMenuItem");
            Ui.Item(form, "showBarriersToolStripMenuItem");
            Assert.True(a.DrawDisconnect && b.DrawSplitter);
            OnCrossing(150, 100, "ToggleConnectivity_Click");
            // The 5×5 area just before the crossing at (150,100) must hold a marked pixel that is
            // neither white nor of the faded colour, whose green is 200.
            Assert.True(Has(Paint(), new Rectangle(144, 94, 5, 5), p => p.ToArgb() != Color.White.ToArgb() && p.G != 200));

            Ui.Item(form, "showDisconnectsToolStripMenuItem");
            Ui.Get<ColorDialog>(form, "customColorDialog").Color = Color.Green;
            // Green becomes the faded colour, and the pixel at (180,100) on a then shows exactly
            // that colour.
            Ui.Answer(() => Ui.Item(form, "setFadedColorToolStripMenuItem"), Ui.Ok);
            Assert.Equal(Color.Green.ToArgb(), Paint().GetPixel(180, 100).ToArgb());
            // The static faded colour is reset so later tests see the default.
            AgraphLine.setDeactivatedLineColor(Color.FromArgb(200, 200, 200));
        }

        [Fact]
        public void CalculationColoursLinesAndNumbersThem()
        {
            // a at y=100 and the line at y=250 cross both verticals b and c, while the short line
            // at y=180 crosses only b.
            AgraphLine a = DrawLine(100, 100, 400, 100);
            AgraphLine b = DrawLine(150, 50, 150, 300);
            AgraphLine c = DrawLine(350, 50, 350, 300);
            DrawLine(100, 250, 400, 250);
            DrawLine(120, 180, 180, 180);
            // Antialiasing is off so lines keep their exact colours at the sampled pixels.
            canvas.AntiAlias = false;

            Ui.Item(form, "showLineNumberToolStripMenuItem");
            Assert.Equal(Color.White.ToArgb(), Paint().GetPixel(262, 110).ToArgb());
            Ui.Item(form, "controlValueToolStripMenuItem");
            Assert.Equal(1, canvas.LineColorMode);
            Assert.True(Ui.Get<ToolStripMenuItem>(form, "controlValueToolStripMenuItem").Checked);
            Assert.False(Ui.Get<ToolStripMenuItem>(form, "customColorToolStripMenuItem").Checked);
            // The matrix index is set right after the menu item, so choosing it computes the
            // values.
            Assert.NotEqual(-1, a.getMatrixIndex(0));
            Assert.True(Has(Paint(), new Rectangle(250, 104, 40, 12), p => p.R < 128));

            OnLine(250, 100, "MakeRoot_Click");
            Ui.Item(form, "byDepthFromRootLineToolStripMenuItem");
            Ui.Item(form, "showRootMarkerToolStripMenuItem");
            Assert.True(a.DrawRoot);
            Assert.True(Has(Paint(), new Rectangle(250, 86, 12, 12), p => p.R > 128 && p.G < 64));
            // With a as root, a paints (255,8,0), and the line at y=250, two steps away through b
            // or c, paints (82,0,128).
            Assert.Equal(Color.FromArgb(255, 8, 0).ToArgb(), Paint().GetPixel(120, 100).ToArgb());
            Assert.Equal(Color.FromArgb(82, 0, 128).ToArgb(), Paint().GetPixel(250, 250).ToArgb());

            Ui.Item(form, "useGreyScaleToolStripMenuItem");
            // Greyscale turns the root line's colour to white.
            Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), Paint().GetPixel(120, 100).ToArgb());
            Ui.Item(form, "useGreyScaleToolStripMenuItem");

            Ui.Item(form, "integrationAbsoluteToolStripMenuItem");
            Ui.Item(form, "integrationRelativeToolStripMenuItem");
            // The short line at y=180, linked only to b, paints (82,0,128), and b, linked to three
            // lines, paints (255,8,0).
            Assert.Equal(Color.FromArgb(82, 0, 128).ToArgb(), Paint().GetPixel(170, 180).ToArgb());
            Assert.Equal(Color.FromArgb(255, 8, 0).ToArgb(), Paint().GetPixel(150, 280).ToArgb());

            // Locality 3 opens a form that is simply closed, yet the distance is stored; the
            // infinite choice stores 0.
            Ui.Answer(() => Ui.Item(form, "locality3ToolStripMenuItem"), f => f.Close());
            Assert.Equal(3, canvas.LocalityDistance);
            Ui.Item(form, "localityInfToolStripMenuItem");
            Assert.Equal(0, canvas.LocalityDistance);

            Ui.Item(form, "customColorToolStripMenuItem");
            Ui.Get<ColorDialog>(form, "customColorDialog").Color = Color.Blue;
            Ui.Answer(() => Ui.Item(form, "setDefaultCustomColorToolStripMenuItem"), Ui.Ok);
            // Custom colour mode paints lines in the default custom colour; it is reset to
            // (50,50,50) next because the setting is static.
            Assert.Equal(Color.Blue.ToArgb(), Paint().GetPixel(250, 250).ToArgb());
            AgraphLine.setDefaultLineColor(Color.FromArgb(50, 50, 50));

            Ui.Item(form, "doCalculationToolStripMenuItem");
            Ui.Item(form, "clearAllToolStripMenuItem");
            Assert.Empty(Lines);
        }

        [Fact]
        public void AboutNodeModeAndExit()
        {
            // The About button opens exactly one form.
            Form about = Ui.Answer(() => Ui.Item(form, "toolStripButtonAbout")).Single();
            Assert.Equal("About", about.Text);

            Ui.Item(form, "nodeModeToolStripMenuItem");
            Assert.True(entry.nodeModeUI.Visible);
            Assert.False(form.Visible);

            // Exit disposes the line workspace and the launcher too.
            Ui.Item(form, "exitToolStripMenuItem");
            Assert.True(form.IsDisposed);
            Assert.True(entry.IsDisposed);
        }
    }
}
