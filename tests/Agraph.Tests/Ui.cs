using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using Agraph.Canvas;
using Agraph.Tools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Agraph.Tests
{
    /// <summary>
    /// Drives the program's forms as a user does: their own handlers, mouse events and modal
    /// dialogs, which are answered from a timer while they are open.
    /// </summary>
    static class Ui
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethods(All).First(x => x.Name == method && x.GetParameters().Length == args.Length);
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static void Click(object target, string handler)
        {
            Call(target, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Clicks a menu item or tool button of the form, as a user does.
        /// </summary>
        public static void Item(object form, string item)
        {
            Get<ToolStripItem>(form, item).PerformClick();
        }

        public static T Get<T>(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, All);
                if (f != null)
                    return (T)f.GetValue(target);
            }
            throw new MissingFieldException(field);
        }

        public static MouseEventArgs Mouse(MouseButtons button, int x, int y)
        {
            return new MouseEventArgs(button, 1, x, y, 0);
        }

        /// <summary>
        /// Runs the action and hands each modal form it opens to the next answer, again and again
        /// while it stays open; forms beyond the answers are closed. Returns the forms opened.
        /// </summary>
        public static List<Form> Answer(Action action, params Action<Form>[] answers)
        {
            List<Form> seen = new List<Form>();
            Dictionary<Form, int> ticks = new Dictionary<Form, int>();
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || !f.Visible || before.Contains(f))
                        continue;
                    if (!seen.Contains(f))
                    {
                        seen.Add(f);
                        ticks[f] = 0;
                    }
                    if (ticks[f]++ % 4 != 1)
                        continue;
                    int index = seen.IndexOf(f);
                    if (index < answers.Length)
                        answers[index](f);
                    else
                        f.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        /// <summary>
        /// Answers a file dialog with a path and, when given, the 1-based file type.
        /// </summary>
        public static Action<Form> File(string path, int filterIndex = 0)
        {
            return f =>
            {
                List<Control> controls = f.Controls.Cast<Control>().ToList();
                if (filterIndex > 0)
                    controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDownList).SelectedIndex = filterIndex - 1;
                controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
        }

        public static void Ok(Form f)
        {
            f.DialogResult = DialogResult.OK;
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "agraph-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A binary line file with one line from (10,10) to (90,10) and the given background.
        /// </summary>
        public static string LineFile(string dir, string background = "")
        {
            string file = Path.Combine(dir, "streets.agx");
            using (FileStream stream = System.IO.File.Create(file))
            {
                AgraphFileStream agx = new AgraphFileStream(new FileInfo(file), stream);
                agx.addBool(false);
                agx.addInt(0);
                agx.addBool(true);
                agx.addString(background);
                agx.addInt(800);
                agx.addInt(600);
                agx.addInt(1);
                agx.addInt(0);
                agx.addAgraphLine(new AgraphLine(new PointF(10, 10), new PointF(90, 10), 1, 1));
                agx.SaveToDisk();
            }
            return file;
        }

        /// <summary>
        /// An XML node file with one node.
        /// </summary>
        public static string NodeFile(string dir)
        {
            string file = Path.Combine(dir, "graph.agx");
            System.IO.File.WriteAllText(file, "<AGraph><header version=\"0,3\"/><node index=\"0\" posX=\"50\" posY=\"50\" text=\"LcNoName\" code=\"0\" "
                + "red=\"1\" green=\"2\" blue=\"3\" active=\"True\" nodeIsRoot=\"False\"/></AGraph>");
            return file;
        }
    }
}
