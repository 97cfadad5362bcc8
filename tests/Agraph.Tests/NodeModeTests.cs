/*
 * Drives node mode end to end: the launcher opens NodeCanvas, and each test clicks menu items,
 * presses the mouse and holds keys on its AgraphMainControl. It then reads the canvas's items list
 * and the files it writes. With snapping on, nodes land on the centres of 100-pixel grid cells, so
 * a press at cell * 100 + 10 ends up at cell * 100 + 50. Each test starts from a fresh launcher,
 * and both mode windows are disposed afterwards, so no graph or file name carries over from one
 * test into the next.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Agraph.Canvas;
using Xunit;

namespace Agraph.Tests
{
    /// <summary>
    /// Node mode as the launcher opens it: NodeCanvas with its AgraphMainControl.
    /// </summary>
    public class NodeModeTests : IDisposable
    {
        AgraphEntryPoint entry = new AgraphEntryPoint();
        NodeCanvas form;
        AgraphMainControl canvas;

        public NodeModeTests()
        {
            entry.Show();
            Ui.Click(entry, "activateNodeUI_Click");
            // Both fields are taken from the launcher after node mode is opened, so each test
            // works on the window that click brought up.
            form = entry.nodeModeUI;
            canvas = Ui.Get<AgraphMainControl>(form, "agraphCanvasControl");
        }

        public void Dispose()
        {
            // Only the two mode windows are disposed here; the launcher itself is left as it is.
            entry.nodeModeUI.Dispose();
            entry.lineModeUI.Dispose();
        }

        /// <summary>
        /// Nodes and connectors share one items list; each view filters it by type and keeps list
        /// order, which the index and position assertions rely on.
        /// </summary>
        Node[] Nodes { get { return Ui.Get<ArrayList>(canvas, "items").OfType<Node>().ToArray(); } }
        Connector[] Connectors { get { return Ui.Get<ArrayList>(canvas, "items").OfType<Connector>().ToArray(); } }

        void Press(MouseButtons button, int x, int y)
        {
            Ui.Call(canvas, "OnMouseDown", Ui.Mouse(button, x, y));
        }

        void Hold(Keys key, Action action)
        {
            // Control is paired with ControlKey and Shift with any other key, so key-down carries
            // the modifier flag as well as the key; key-up gets the bare key.
            Keys modifier = key == Keys.ControlKey ? Keys.Control : Keys.Shift;
            Ui.Call(canvas, "keyDown", null, new KeyEventArgs(key | modifier));
            action();
            Ui.Call(canvas, "keyUp", null, new KeyEventArgs(key));
        }

        /// <summary>
        /// Nodes at the centres of the given grid cells, each linked to the one before.
        /// </summary>
        void Chain(params int[] cells)
        {
            // The first click turns the node tool on, and the second, after the presses, turns it
            // off again.
            Ui.Item(form, "toolStripButtonNewNode");
            Hold(Keys.ControlKey, () =>
            {
                // Cells come in x, y pairs: Chain(1, 1, 2, 1) presses at 110, 110 and 210, 110,
                // giving linked nodes at 150, 150 and 250, 150.
                for (int i = 0; i < cells.Length; i += 2)
                    Press(MouseButtons.Left, cells[i] * 100 + 10, cells[i + 1] * 100 + 10);
            });
            Ui.Item(form, "toolStripButtonNewNode");
            // Dropping the selection lets the next Chain call start with an unlinked first node.
            canvas.unselectCurrentSelected();
        }

        [Fact]
        public void NodeToolDrawsSnappedNodesChainsAndStars()
        {
            Ui.Item(form, "toolStripButtonNewNode");
            // 237, 412 falls in cell 2, 4 and snaps to its centre at 250, 450.
            Press(MouseButtons.Left, 237, 412);
            // Node 0 stays unlinked. Under Ctrl each new node links to the one before (1-2), while
            // under Shift both new nodes link back to node 2, giving the star 2-3 and 2-4.
            Hold(Keys.ControlKey, () =>
            {
                Press(MouseButtons.Left, 320, 120);
                Press(MouseButtons.Left, 420, 120);
            });
            Hold(Keys.ShiftKey, () =>
            {
                Press(MouseButtons.Left, 420, 220);
                Press(MouseButtons.Left, 520, 120);
            });

            Assert.Equal(new[] { new Point(250, 450), new Point(350, 150), new Point(450, 150), new Point(450, 250), new Point(550, 150) },
                Nodes.Select(n => n.CenterPoint));
            Assert.Equal(new[] { "1-2", "2-3", "2-4" }, Connectors.Select(c => c.FirstNode.Index + "-" + c.SecondNode.Index));
        }

        [Fact]
        public void ConnectionToolLinksTwoNodesOnce()
        {
            Chain(1, 1);
            Chain(3, 1);
            Ui.Item(form, "toolStripButtonNewConnection");
            Press(MouseButtons.Left, 150, 150);
            Press(MouseButtons.Left, 350, 150);
            // The second pair presses the same two nodes in the opposite order. The canvas still
            // holds one connector, and the connection tool stays selected.
            Press(MouseButtons.Left, 350, 150);
            Press(MouseButtons.Left, 150, 150);

            Assert.Single(Connectors);
            Assert.Equal(DRAW_STATE.CONNECTOR, canvas.DrawState);
            Assert.False(Ui.Get<ToolStripButton>(form, "toolStripButtonNewNode").Checked);
        }

        [Fact]
        public void DraggedNodeLandsMidCell()
        {
            Chain(1, 1, 2, 1);
            Press(MouseButtons.Left, 150, 150);
            // While the button is held the node follows the mouse exactly, and snapping waits for
            // mouse up.
            Ui.Call(canvas, "OnMouseMove", Ui.Mouse(MouseButtons.Left, 310, 420));
            Assert.Equal(new Point(310, 420), Nodes[0].CenterPoint);
            Ui.Call(canvas, "OnMouseUp", Ui.Mouse(MouseButtons.Left, 310, 420));

            Assert.Equal(new Point(350, 450), Nodes[0].CenterPoint);
            // After snapping to 350, 450, the connector runs to node 1 at 250, 150, and its
            // midpoint is 300, 300.
            Assert.True(Connectors[0].Hit(new Point(300, 300)));
        }

        [Fact]
        public void NodeMenuNamesNumbersColoursRootsDeactivatesAndDeletes()
        {
            Chain(1, 1, 2, 1, 3, 1);
            Node first = Nodes[0];
            // The right-click picks the first node and opens the node menu; the menu is closed so
            // the handlers below act on that node.
            Press(MouseButtons.Right, 150, 150);
            Ui.Get<ContextMenuStrip>(canvas, "nodeMenuStrip").Close();

            Ui.Answer(() => Ui.Click(canvas, "SetNodeName_Click"), f =>
            {
                ((RenameItemDialog)f).setCurrentDialogText("Hall");
                Ui.Ok(f);
            });
            Assert.Equal("Hall", first.Text);
            Ui.Answer(() => Ui.Click(canvas, "SetNodeNumber_Click"), f =>
            {
                ((EnterNumberDialog)f).setDialogNumber(2);
                Ui.Ok(f);
            });
            // Giving the first node number 2 moves the other nodes down to 0 and 1, keeping their
            // order.
            Assert.Equal(new[] { 2, 0, 1 }, Nodes.Select(n => n.Index));
            Ui.Click(canvas, "SetNodeColorRed_Click");
            Assert.Equal(Color.FromArgb(255, 57, 30), first.FillColor);
            Ui.Click(canvas, "MakeRoot_Click");
            Assert.True(first.isRoot);

            // The same item toggles: the first click deactivates the node and its connector, and
            // the second reactivates them.
            Ui.Answer(() => Ui.Click(canvas, "ActivateNode_Click"));
            Assert.False(first.IsActive);
            Assert.False(Connectors[0].IsActive);
            Ui.Click(canvas, "ActivateNode_Click");
            Assert.True(Connectors[0].IsActive);

            Press(MouseButtons.Right, 250, 150);
            Ui.Get<ContextMenuStrip>(canvas, "nodeMenuStrip").Close();
            // Deleting the middle node removes both its connectors, and the remaining numbers 2
            // and 1 become 1 and 0 in list order.
            Ui.Answer(() => Ui.Click(canvas, "DeleteDrawable_Click"));
            Assert.Equal(new[] { 1, 0 }, Nodes.Select(n => n.Index));
            Assert.Empty(Connectors);
        }

        [Fact]
        public void ConnectorMenuDeletesTheConnector()
        {
            Chain(1, 1, 3, 1);
            // 250, 151 is one pixel off the connector between 150, 150 and 350, 150, still close
            // enough to hit it and open the connector menu.
            Press(MouseButtons.Right, 250, 151);
            Assert.True(Ui.Get<ContextMenuStrip>(canvas, "conectorMenuStrip").Visible);
            Ui.Get<ContextMenuStrip>(canvas, "conectorMenuStrip").Close();

            // Exactly one form appears while the connector is deleted, and both nodes are left in
            // place.
            Form warning = Ui.Answer(() => Ui.Click(canvas, "DeleteDrawable_Click")).Single();

            Assert.Empty(Connectors);
            Assert.Equal(2, Nodes.Length);
            Assert.IsType<AGraphWarningDialog>(warning);
        }

        [Fact]
        public void SavedGraphOpensTheSame()
        {
            string dir = Ui.TempDir();
            Chain(1, 1, 2, 1, 3, 1);
            Nodes[1].Text = "Hall";
            Nodes[2].isRoot = true;
            // The grid is switched off before saving and is expected to be off again after the
            // file is reopened.
            Ui.Item(form, "showGridToolStripMenuItem");
            Ui.Answer(() => Ui.Item(form, "saveAsToolStripMenuItem"), Ui.File(Path.Combine(dir, "house.agx")));
            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(dir, "house.agx"));
            // The header's version attribute is written with a comma decimal.
            Assert.Equal("0,3", xml.SelectSingleNode("/AGraph/header/@version").Value);
            // New, cancelled, then Save keeps the graph in its file.
            Ui.Answer(() => Ui.Item(form, "newToolStripMenuItem"));
            Ui.Item(form, "saveToolStripMenuItem");
            Assert.Equal(3, Nodes.Length);
            Assert.Contains("<node", File.ReadAllText(Path.Combine(dir, "house.agx")));

            // The second New, with other.agx, empties the canvas.
            Ui.Answer(() => Ui.Item(form, "newToolStripMenuItem"), Ui.File(Path.Combine(dir, "other.agx")));
            Assert.Empty(Nodes);
            Ui.Answer(() => Ui.Item(form, "openToolStripMenuItem"), Ui.File(Path.Combine(dir, "house.agx")));

            // Reopening restores the positions, the name, the root flag and both connectors with
            // their node indices.
            Assert.Equal(new[] { new Point(150, 150), new Point(250, 150), new Point(350, 150) }, Nodes.Select(n => n.CenterPoint));
            Assert.Equal("Hall", Nodes[1].Text);
            Assert.True(Nodes[2].isRoot);
            Assert.Equal(new[] { "0-1", "1-2" }, Connectors.Select(c => c.FirstNode.Index + "-" + c.SecondNode.Index));
            Assert.False(canvas.ShowGrid);

            Nodes[0].Text = "Porch";
            // Save after Open writes back to the opened file, as the Porch name shows.
            Ui.Item(form, "saveToolStripMenuItem");
            Assert.Contains("Porch", File.ReadAllText(Path.Combine(dir, "house.agx")));

            // A file name with no extension, as the command line can give, opens with no error.
            File.Copy(Path.Combine(dir, "house.agx"), Path.Combine(dir, "house"));
            Assert.Empty(Ui.Answer(() => entry.loadNodeMode(Path.Combine(dir, "house"))));
            // The canvas keeps just the name house, without the directory.
            Assert.Equal("house", Ui.Get<string>(canvas, "fileName"));
        }

        [Fact]
        public void ExportWritesThePicture()
        {
            string dir = Ui.TempDir();
            Chain(1, 1, 2, 1);
            ImageFormat[] formats = { ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Tiff };
            for (int i = 0; i < formats.Length; i++)
            {
                string file = Path.Combine(dir, "graph" + i);
                // i + 1 pairs each pass with the matching entry of formats, counted from 1.
                Ui.Answer(() => Ui.Item(form, "exportToolStripMenuItem"), Ui.File(file, i + 1));
                // The written file carries its own extension, so it is found by its prefix.
                string written = Directory.GetFiles(dir, "graph" + i + "*").Single();
                using (Image image = Image.FromFile(written))
                {
                    Assert.Equal(formats[i].Guid, image.RawFormat.Guid);
                    // The picture has the chosen format and the canvas's exact size.
                    Assert.Equal(canvas.Size, image.Size);
                }
            }
        }

        [Fact]
        public void OpeningALineFileSwitchesToLineMode()
        {
            string file = Ui.LineFile(Ui.TempDir());

            Ui.Answer(() => Ui.Item(form, "openToolStripMenuItem"), Ui.File(file));

            // Opening a line-mode file from node mode hides this window, shows line mode and loads
            // the file's single line there.
            Assert.True(entry.lineModeUI.Visible);
            Assert.False(form.Visible);
            Assert.Single(Ui.Get<ArrayList>(Ui.Get<lineCanvasControl>(entry.lineModeUI, "agraphCanvasControl"), "lines"));
        }

        [Fact]
        public void BackgroundIsScaledClearedAndRotated()
        {
            string file = Path.Combine(Ui.TempDir(), "plan.jpg");
            using (Bitmap plan = new Bitmap(80, 40))
            {
                using (Graphics g = Graphics.FromImage(plan))
                    g.Clear(Color.Blue);
                plan.Save(file, ImageFormat.Jpeg);
            }
            // On a 400 by 300 canvas, the 80 by 40 plan keeps its 2:1 shape and scales to 400 by
            // 200. So 390, 190 is blue and 390, 210, just below the plan, is white, while the
            // bitmap itself is canvas sized.
            canvas.Size = new Size(400, 300);

            Ui.Answer(() => Ui.Item(form, "setBackgroundToolStripMenuItem"), Ui.File(file));
            Bitmap background = (Bitmap)canvas.BackgroundImage;
            Assert.Equal(new Size(400, 300), background.Size);
            Assert.True(background.GetPixel(390, 190).B > 200);
            Assert.Equal(Color.White.ToArgb(), background.GetPixel(390, 210).ToArgb());

            Ui.Item(form, "rotateToolStripMenuItem");
            // Rotating swaps width and height.
            Assert.Equal(new Size(300, 400), canvas.BackgroundImage.Size);
            Ui.Item(form, "clearBackgroundToolStripMenuItem");
            Assert.Null(canvas.BackgroundImage);
            // This rotate runs with no background and asserts nothing; the test fails only if it
            // throws.
            Ui.Item(form, "rotateToolStripMenuItem");
        }

        [Fact]
        public void ToolsSwitchTheViewAndClear()
        {
            Chain(1, 1, 2, 1);
            Ui.Item(form, "showGridToolStripMenuItem");
            Ui.Item(form, "snapToGridToolStripMenuItem");
            Ui.Item(form, "showNodeNumberToolStripMenuItem");
            Ui.Item(form, "showRootMarkerToolStripMenuItem");
            // Each of these settings starts on, so one click turns it off, and the nodes drop
            // their number and root markers too.
            Assert.False(canvas.ShowGrid || canvas.SnapToGrid || canvas.ShowNumbers || canvas.ShowRoot);
            Assert.False(Nodes[0].DrawNumber || Nodes[0].DrawRoot);

            Ui.Item(form, "toolStripButtonNewNode");
            Press(MouseButtons.Left, 237, 412);
            // With snapping off, the node keeps the exact press point.
            Assert.Equal(new Point(237, 412), Nodes[2].CenterPoint);

            Ui.Item(form, "clearConnectionsToolStripMenuItem");
            Assert.Empty(Connectors);
            Assert.Equal(3, Nodes.Length);
            Ui.Item(form, "toolStripButtonNewNode");
            Press(MouseButtons.Left, 237, 412);
            // The second press lands on the node already at 237, 412; clearing everything is
            // expected to drop that selection as well, so the index reads -1.
            Ui.Item(form, "clearAllToolStripMenuItem");
            Assert.Empty(Nodes);
            Assert.Equal(-1, canvas.GetselectedNodeIndex());
        }

        [Fact]
        public void CalculationWritesTheChosenReportsBesideTheGraph()
        {
            string dir = Ui.TempDir();
            Chain(1, 1, 2, 1, 3, 1);
            Ui.Answer(() => Ui.Item(form, "saveAsToolStripMenuItem"), Ui.File(Path.Combine(dir, "house.agx")));
            // These two items add the distance and connection reports to the summary.
            Ui.Item(form, "outputInternalDistancesToolStripMenuItem");
            Ui.Item(form, "outputConnectionsToolStripMenuItem");

            Ui.Item(form, "doCalculationToolStripMenuItem");

            // Reports are written beside the graph, named after the graph file plus a suffix, and
            // print comma decimals.
            string summary = File.ReadAllText(Path.Combine(dir, "house.agx_summary.html"));
            Assert.Contains("<td>1,00</td>", summary);
            Assert.Contains("house.agx_summary.html", summary);
            string distance = File.ReadAllText(Path.Combine(dir, "house.agx_distance.html"));
            Assert.Contains("<td>2</td>", distance);
            Assert.Contains("<td> = 0,67</td>", distance);
            Assert.Contains("<b>NCn</b>", File.ReadAllText(Path.Combine(dir, "house.agx_connections.html")));
        }

        [Fact]
        public void ColourModesRecolourTheNodes()
        {
            // Four nodes in a row: as in the analyzer test, the inner nodes have control value 1.5
            // and the ends 0.5.
            Chain(1, 1, 2, 1, 3, 1, 4, 1);
            Func<Node, Color> colour = n => Ui.Get<Color>(n, "temperatureColor");

            Ui.Item(form, "controlValueToolStripMenuItem");
            // Within a mode, the node with the highest value gets 255, 8, 0 and the lowest gets
            // 82, 0, 128; choosing a mode also clears the custom colour check.
            Assert.Equal(Color.FromArgb(255, 8, 0), colour(Nodes[1]));
            Assert.Equal(Color.FromArgb(82, 0, 128), colour(Nodes[0]));
            Assert.False(Ui.Get<ToolStripMenuItem>(form, "customColorToolStripMenuItem").Checked);

            Ui.Item(form, "integrationToolStripMenuItem");
            Ui.Item(form, "integrationRelativeToolStripMenuItem");
            Assert.Equal(Color.FromArgb(255, 8, 0), colour(Nodes[2]));
            Assert.Equal(Color.FromArgb(82, 0, 128), colour(Nodes[3]));

            // With node 0 as root, the root takes the top colour and the far end, three steps
            // away, the bottom one; grey scale then turns the root white.
            Nodes[0].isRoot = true;
            Ui.Item(form, "byDepthFromRootNodeToolStripMenuItem");
            Assert.Equal(Color.FromArgb(255, 8, 0), colour(Nodes[0]));
            Assert.Equal(Color.FromArgb(82, 0, 128), colour(Nodes[3]));
            Ui.Item(form, "useGreyScaleToolStripMenuItem");
            Assert.Equal(Color.FromArgb(255, 255, 255), colour(Nodes[0]));

            Ui.Item(form, "toolStripButtonNewNode");
            Ui.Answer(() => Ui.Item(form, "customColorToolStripMenuItem"));
            // An unlinked node is added under custom colour; the next mode change warns once and
            // flags that node as unconnected.
            Press(MouseButtons.Left, 150, 350);
            Form warning = Ui.Answer(() => Ui.Item(form, "controlValueToolStripMenuItem")).Single();
            Assert.IsType<AGraphWarningDialog>(warning);
            Assert.True(Ui.Get<bool>(Nodes[4], "showUnconnected"));
        }

        [Fact]
        public void GreyScaleDrawsAnUnreachableNodeBlackAndEqualLinesWhite()
        {
            Chain(1, 1, 2, 1, 3, 1);
            Ui.Item(form, "toolStripButtonNewNode");
            // The fourth node, at 150, 350, is linked to nothing, and in grey integration it is
            // drawn black.
            Press(MouseButtons.Left, 150, 350);
            Ui.Answer(() =>
            {
                Ui.Item(form, "useGreyScaleToolStripMenuItem");
                Ui.Item(form, "integrationToolStripMenuItem");
            });
            Assert.Equal(Color.Black.ToArgb(), Ui.Get<Color>(Nodes[3], "temperatureColor").ToArgb());

            Ui.Item(form, "lineModeToolStripMenuItem");
            lineCanvasControl lineCanvas = Ui.Get<lineCanvasControl>(entry.lineModeUI, "agraphCanvasControl");
            Ui.Item(entry.lineModeUI, "toolStripButtonDrawLine");
            // Each two presses draw one line, here a horizontal and a vertical line crossing at
            // 300, 200. Both get the same value, and grey scale draws such equal lines white.
            foreach (Point p in new[] { new Point(100, 200), new Point(500, 200), new Point(300, 100), new Point(300, 400) })
                Ui.Call(lineCanvas, "mouseDown", null, Ui.Mouse(MouseButtons.Left, p.X, p.Y));
            Ui.Item(entry.lineModeUI, "controlValueToolStripMenuItem");
            Ui.Item(entry.lineModeUI, "useGreyScaleToolStripMenuItem");
            Assert.All(Ui.Get<ArrayList>(lineCanvas, "lines").Cast<AgraphLine>(),
                l => Assert.Equal(Color.White.ToArgb(), Ui.Get<Color>(l.getSegment(0), "temperatureColor").ToArgb()));
        }

        [Fact]
        public void SetNodeColorColoursEveryNode()
        {
            Chain(1, 1, 2, 1);
            Ui.Item(form, "grayToolStripMenuItem");
            // These items colour every node, not just a selected one.
            Assert.All(Nodes, n => Assert.Equal(Color.FromArgb(154, 154, 154), n.FillColor));
            Ui.Item(form, "lightGrayToolStripMenuItem");
            Assert.All(Nodes, n => Assert.Equal(Color.LightGray, n.FillColor));
            Ui.Item(form, "whiteToolStripMenuItem");
            Assert.All(Nodes, n => Assert.Equal(Color.White, n.FillColor));
        }

        [Fact]
        public void AboutLineModeAndExit()
        {
            // The about click brings up a single form.
            Form about = Ui.Answer(() => Ui.Item(form, "toolStripButtonAbout")).Single();
            Assert.Equal("About", about.Text);

            Ui.Item(form, "lineModeToolStripMenuItem");
            Assert.True(entry.lineModeUI.Visible);
            Assert.False(form.Visible);

            // Exit closes the node window and the launcher with it.
            Ui.Item(form, "exitToolStripMenuItem");
            Assert.True(form.IsDisposed);
            Assert.True(entry.IsDisposed);
        }
    }
}
