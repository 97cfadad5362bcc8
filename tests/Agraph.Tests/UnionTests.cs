/*
 * Tests line unions together with the line canvas's lookups and file loading. Crossing lines are
 * merged into unions, split apart, made to leave and fused, and the union's barrier flag and
 * matrix indices are checked. mergeUnion returns a new union only when neither line had one.
 * Joining an existing union, or fusing two, returns null and leaves one of the two unions
 * inactive.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agraph.Canvas;
using Agraph.Tools;
using Xunit;

namespace Agraph.Tests
{
    /// <summary>
    /// The rules line mode rests on: unions, the drawing surface's lookups and the line file.
    /// </summary>
    public partial class LineModeTests
    {
        /// <summary>
        /// Five lines, each crossing only the one before and the one after it.
        /// </summary>
        AgraphLine[] Zigzag()
        {
            // The crossings fall at 100, 20, then 100, 100, then 200, 100 and 200, 200, so each
            // line touches only its neighbours in the array.
            return new[]
            {
                DrawLine(10, 20, 110, 20), DrawLine(100, 10, 100, 110), DrawLine(90, 100, 210, 100),
                DrawLine(200, 90, 200, 210), DrawLine(190, 200, 310, 200)
            };
        }

        [Fact]
        public void MergingFormsJoinsAndFusesUnions()
        {
            AgraphLine[] l = Zigzag();
            AgraphUnion first = l[0].mergeUnion(l[1]);
            Assert.NotNull(first);
            // l[2] joins the existing union, so no new union is returned.
            Assert.Null(l[2].mergeUnion(l[1]));
            AgraphUnion second = l[3].mergeUnion(l[4]);

            Assert.Null(l[2].mergeUnion(l[3]));

            Assert.True(first.isActive() != second.isActive());
            AgraphUnion kept = first.isActive() ? first : second;
            Assert.Equal(new uint[] { 1, 2, 3, 4, 5 }, kept.getIds().Cast<uint>().OrderBy(i => i));
            Assert.All(l, line => Assert.True(line.sameUnionAs(l[0])));
        }

        [Fact]
        public void SplittingKeepsUnionsOfTwoOrMoreAndFreesSingleLines()
        {
            AgraphLine[] l = Zigzag();
            AgraphUnion union = l[0].mergeUnion(l[1]);
            l[1].mergeUnion(l[2]);
            l[2].mergeUnion(l[3]);

            // Splitting the run 0-1-2-3 between 1 and 2 keeps 0 and 1 in the old union and returns
            // a new union holding 2 and 3.
            AgraphUnion split = l[1].splitUnion(l[2]);
            Assert.True(split.isMember(l[2]) && split.isMember(l[3]));
            Assert.True(union.isMember(l[0]) && union.isMember(l[1]) && !union.isMember(l[2]));

            l[3].mergeUnion(l[4]);
            // Taking 2 out of 2-3-4 leaves it alone, so it is freed and no new union is returned,
            // while 3 and 4 stay together.
            Assert.Null(l[2].splitUnion(l[3]));
            Assert.True(l[2].independent());
            Assert.True(l[3].sameUnionAs(l[4]));

            // A split that leaves two single lines frees both of them and deactivates the union.
            Assert.Null(l[0].splitUnion(l[1]));
            Assert.True(l[0].independent() && l[1].independent());
            Assert.False(union.isActive());
        }

        [Fact]
        public void LinesJoinedAroundACircleCannotBeSeparated()
        {
            // a and b cross at 60, 60, and c crosses both of them, closing a loop; tail crosses
            // only c, at 100, 40.
            AgraphLine a = DrawLine(10, 10, 110, 110);
            AgraphLine b = DrawLine(10, 110, 110, 10);
            AgraphLine c = DrawLine(10, 40, 110, 40);
            AgraphLine tail = DrawLine(100, 30, 100, 50);
            a.mergeUnion(b);
            a.mergeUnion(c);
            c.mergeUnion(tail);

            // a and b stay linked through c, so they cannot be separated, while tail hangs on c
            // alone.
            Assert.False(a.canSeparateFrom(b));
            Assert.True(c.canSeparateFrom(tail));
        }

        [Fact]
        public void ALineLeavingItsUnionFreesALoneLastLine()
        {
            AgraphLine[] l = Zigzag();
            AgraphUnion union = l[0].mergeUnion(l[1]);
            l[1].mergeUnion(l[2]);

            l[2].leaveAndUpdateUnion();
            Assert.True(l[2].independent());
            Assert.True(l[0].sameUnionAs(l[1]));

            // When the second-to-last line leaves, the last line is freed too and the union is
            // deactivated.
            l[1].leaveAndUpdateUnion();
            Assert.True(l[0].independent());
            Assert.False(union.isActive());
        }

        [Fact]
        public void MergingABarrierMakesTheUnionABarrier()
        {
            AgraphLine[] l = Zigzag();
            l[1].Splitter = true;
            // Merging a barrier line makes the union a barrier, and clearing the union's flag
            // clears its members' flags as well.
            AgraphUnion union = l[0].mergeUnion(l[1]);

            Assert.True(union.Splitter);
            Assert.True(l[0].Splitter);
            union.Splitter = false;
            Assert.False(l[1].Splitter);
        }

        [Fact]
        public void MergedLinesCountAsOneLineOfTheGraph()
        {
            AgraphLine[] l = Zigzag();
            OnCrossing(100, 20, "ToggleUnity_Click");
            Ui.Item(form, "controlValueToolStripMenuItem");

            // Uniting the crossing of l[0] and l[1] gives both one matrix index, so the five lines
            // map to the four indices 0 to 3.
            Assert.Equal(l[0].getMatrixIndex(0), l[1].getMatrixIndex(0));
            Assert.Equal(new[] { 0, 0, 1, 2, 3 }, l.Select(line => line.getMatrixIndex(0)));

            // Depth from the last line counts the merged pair as one line, three steps away.
            OnLine(250, 200, "MakeRoot_Click");
            Ui.Item(form, "byDepthFromRootLineToolStripMenuItem");
            System.Func<AgraphLine, int> colour = line => Ui.Get<Color>(line.getSegment(0), "temperatureColor").ToArgb();
            // The root gets 255, 8, 0, the next line gets another colour, and the merged pair,
            // farthest away, gets 82, 0, 128.
            Assert.Equal(Color.FromArgb(255, 8, 0).ToArgb(), colour(l[4]));
            Assert.Equal(Color.FromArgb(254, 255, 65).ToArgb(), colour(l[3]));
            Assert.Equal(Color.FromArgb(82, 0, 128).ToArgb(), colour(l[1]));
        }

        [Fact]
        public void LookupsFindTheLineOrTheCrossingUnderTheMouse()
        {
            AgraphLine a = DrawLine(100, 100, 300, 100);
            AgraphLine b = DrawLine(200, 50, 200, 150);
            CanvasDrawer drawer = Ui.Get<CanvasDrawer>(canvas, "canvasItems");

            // 150, 102 is two pixels off a and still finds it; 150, 120 finds nothing.
            Assert.Same(a, drawer.findAtPosition(150, 102));
            Assert.Null(drawer.findAtPosition(150, 120));
            // Near the crossing both lines come back in drawing order; on a alone, only one line
            // does.
            Assert.Equal(new object[] { a, b }, drawer.findIntersection(201, 101).Cast<object>());
            Assert.Single(drawer.findIntersection(250, 100));

            // A right-click on empty canvas opens the background menu.
            Press(MouseButtons.Right, 150, 120);
            Assert.True(Ui.Get<ContextMenuStrip>(canvas, "backgroundMenuStrip").Visible);
            Ui.Get<ContextMenuStrip>(canvas, "backgroundMenuStrip").Close();
        }

        [Fact]
        public void FileNameIsKeptWithoutExtensionAndSurvivesALoad()
        {
            string dir = Ui.TempDir();
            canvas.FileName = Path.Combine(dir, "plan.v2.agx");
            // Only the last extension is stripped, so plan.v2.agx keeps plan.v2.
            Assert.Equal(Path.Combine(dir, "plan.v2"), canvas.FileName);

            string map = Path.Combine(dir, "map.jpg");
            using (Bitmap bitmap = new Bitmap(20, 20))
                bitmap.Save(map, ImageFormat.Jpeg);
            string file = Ui.LineFile(dir, map);
            using (FileStream stream = File.OpenRead(file))
            {
                AgraphFileStream agx = new AgraphFileStream(new FileInfo(file), stream);
                // The stream is read before the form loads from it, and the canvas then takes its
                // file name and background from the file.
                agx.LoadFromDisk();
                form.LoadFromAgraphStreamer(agx);
            }

            Assert.Equal(Path.Combine(dir, "streets"), canvas.FileName);
            Assert.NotNull(canvas.AgraphBackgroundImage);
            Assert.Single(Lines);
        }
    }
}
