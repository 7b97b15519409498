using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Runs a command as a ribbon click does (through the host), on a model written by the test,
    /// and answers its dialogs from a timer.
    /// </summary>
    static class Host
    {
        public static Document Model(string elements, string attributes = "")
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<Document " + attributes + ">" + elements + "</Document>");
            return Document.Load(path);
        }

        public static Result Run(string addin, string className, Document doc, params Action<Form>[] dialogs)
        {
            Queue<Action<Form>> steps = new Queue<Action<Form>>(dialogs);
            HashSet<Form> seen = new HashSet<Form>();
            Exception failure = null;
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !seen.Contains(f));
                if (form == null || steps.Count == 0) return;
                seen.Add(form);
                Action<Form> step = steps.Dequeue();
                // Posted, so that the timer goes on ticking while the step waits on a dialog. A
                // failed assertion closes the dialog and is thrown again once the command returns.
                form.BeginInvoke((Action)(() =>
                {
                    try { step(form); }
                    catch (Exception ex) { failure = failure ?? ex; form.Close(); }
                }));
            };
            timer.Start();
            string message = "";
            try
            {
                return Revit.Program.Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, addin + ".addin"), className, doc, ref message);
            }
            finally
            {
                timer.Dispose();
                if (failure != null) throw failure;
                Assert.Empty(steps);
            }
        }

        public static T Get<T>(this Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Press(this Form form, string name)
        {
            form.Get<Button>(name).PerformClick();
        }

        public static Action<Form> Message(string caption)
        {
            return f => { Assert.Equal(caption, f.Text); f.Close(); };
        }

        /// <summary>
        /// Answers a Save or Open file dialog with the path; asserts the proposed file name if given.
        /// </summary>
        public static Action<Form> FileDialog(string path, string proposed = null)
        {
            return f =>
            {
                ComboBox name = f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (proposed != null) Assert.Equal(proposed, name.Text);
                name.Text = path;
                f.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
        }

        public static Action<Form> FolderDialog(string path)
        {
            return f =>
            {
                var owner = f.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                ((FolderBrowserDialog)owner.GetValue(f)).SelectedPath = path;
                f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            };
        }

        public static string Output(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter sw = new StringWriter();
            Console.SetOut(sw);
            try { action(); } finally { Console.SetOut(old); }
            return sw.ToString();
        }
    }
}
