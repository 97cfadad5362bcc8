/*
 * Tests the launcher: its two mode buttons, files dropped onto it, and a file given on the command
 * line. Each in-process test uses a fresh AgraphEntryPoint, whose node and line workspaces are
 * disposed afterwards. The command-line test starts the program under mono as a separate process
 * and finds and clicks its windows with xdotool, so it needs a display and both tools on the path.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace Agraph.Tests
{
    public class LauncherTests : IDisposable
    {
        AgraphEntryPoint entry = new AgraphEntryPoint();

        /// <summary>
        /// Disposes both workspaces owned by the launcher after every test.
        /// </summary>
        public void Dispose()
        {
            entry.nodeModeUI.Dispose();
            entry.lineModeUI.Dispose();
        }

        [Fact]
        public void ButtonsOpenTheirWorkspaceAndHideTheLauncher()
        {
            entry.Show();
            Ui.Get<Button>(entry, "NodeModeButton").PerformClick();
            Assert.True(entry.nodeModeUI.Visible);
            Assert.False(entry.Visible);

            // Shown again because the first click hid the launcher.
            entry.Show();
            Ui.Get<Button>(entry, "LineModeButton").PerformClick();
            Assert.True(entry.lineModeUI.Visible);
            Assert.False(entry.Visible);
        }

        static bool Shows(string title)
        {
            // xdotool search exits with status 0 only when a visible window's name matches the
            // anchored title exactly; output is read to the end before waiting so the child cannot
            // block on a full pipe.
            Process search = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name \"^" + title + "$\"") { UseShellExecute = false, RedirectStandardOutput = true });
            search.StandardOutput.ReadToEnd();
            search.WaitForExit();
            return search.ExitCode == 0;
        }

        static void Click(string title, int x, int y)
        {
            // Moves the pointer to x,y inside the first matching window (%1) and left-clicks, then
            // waits a second for the program to react.
            Process.Start("xdotool", "search --onlyvisible --name \"^" + title + "$\" mousemove --window %1 " + x + " " + y + " click 1").WaitForExit();
            System.Threading.Thread.Sleep(1000);
        }

        [Fact]
        public void FileOnTheCommandLineOpensInItsWorkspace()
        {
            string dir = Ui.TempDir();
            string program = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Agraph.exe");
            // Each run pairs a file with the exact title of the workspace that should open for it.
            foreach (string[] run in new[] { new[] { Ui.LineFile(dir), "Agraph - Line mode" }, new[] { Ui.NodeFile(dir), "Agraph - Node mode" } })
            {
                Process agraph = Process.Start(new ProcessStartInfo("mono", "\"" + program + "\" \"" + run[0] + "\"") { UseShellExecute = false });
                try
                {
                    // Polls for up to 60 seconds while the separate mono process starts.
                    DateTime end = DateTime.Now.AddSeconds(60);
                    while (!Shows(run[1]) && DateTime.Now < end)
                        System.Threading.Thread.Sleep(250);
                    Assert.True(Shows(run[1]));
                    // The launcher's window, titled Agraph 1.2, must stay hidden when a file is
                    // given.
                    Assert.False(Shows("Agraph 1.2"));
                    // File > Save: a menu click must not bring the launcher back.
                    Click(run[1], 20, 10);
                    // Coordinates are pixels relative to the window, so they depend on the menu's
                    // layout.
                    Click(run[1], 66, 84);
                    Assert.False(Shows("Agraph 1.2"));
                }
                finally
                {
                    // Runs even after a failed assertion so no instance outlives the test.
                    agraph.Kill();
                    agraph.WaitForExit();
                }
            }
        }

        [Fact]
        public void DroppedAgxFileOpensInNodeModeAndOthersGetAMessage()
        {
            string dir = Ui.TempDir();
            entry.Show();
            // drop passes the given paths as a FileDrop payload to the private dragDropAgraph
            // handler and yields the forms that appear, as an array.
            Func<string[], Form[]> drop = files => Ui.Answer(() => Ui.Call(entry, "dragDropAgraph", null,
                new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy))).ToArray();

            // Rejected drops each raise one message form, named by its title, and leave the
            // launcher showing.
            Assert.Equal("Too many files", Assert.Single(drop(new[] { Ui.NodeFile(dir), Ui.LineFile(dir) })).Text);
            Assert.Equal("Wrong file format", Assert.Single(drop(new[] { System.IO.Path.Combine(dir, "plan.txt") })).Text);
            Assert.True(entry.Visible);

            // One .agx file opens in node mode with no message form and one node loaded.
            Assert.Empty(drop(new[] { Ui.NodeFile(dir) }));
            Assert.True(entry.nodeModeUI.Visible);
            Assert.False(entry.Visible);
            Assert.Equal(1, Ui.Get<AgraphMainControl>(entry.nodeModeUI, "agraphCanvasControl").NodeCount);
            // Save writes to graph.agx, the dropped file, which after Clear all holds no node
            // element.
            Ui.Item(entry.nodeModeUI, "clearAllToolStripMenuItem");
            Ui.Item(entry.nodeModeUI, "saveToolStripMenuItem");
            Assert.DoesNotContain("<node", System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "graph.agx")));
        }
    }
}
