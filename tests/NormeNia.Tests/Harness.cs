using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Archiving;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    /// <summary>
    /// What the tests share: reading a control's field, letting the window thread run, and
    /// answering the windows the program opens as a person would.
    /// </summary>
    internal static class Harness
    {
        /// <summary>
        /// The value of the owner's field of that name, declared on its type or a base type.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            while (type != null)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
                type = type.BaseType;
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        internal static void Pump(int milliseconds = 50)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
            while (DateTime.Now < end);
        }

        /// <summary>
        /// Lets the window thread run while the condition holds, for at most the given time.
        /// </summary>
        internal static void WaitWhile(Func<bool> busy, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            do Pump(20); while (busy() && DateTime.Now < end);
            Pump(50);
        }

        /// <summary>
        /// Answers every window of the type that opens, on the UI thread, until disposed.
        /// </summary>
        internal static IDisposable AnswerEvery<T>(Action<T> answer, Func<T, bool> match = null) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible && (match == null || match(form)));
                if (dialog != null) answer(dialog);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Closes the message boxes that open, and keeps their texts.
        /// </summary>
        internal static IDisposable AnswerMessages(List<string> texts)
        {
            return AnswerEvery<Form>(box =>
            {
                texts.Add(MessageText(box));
                box.Close();
            }, form => form.GetType().Name.Contains("MessageBox"));
        }

        /// <summary>
        /// Runs the click; each modal window that opens meanwhile is given to the next answer.
        /// Fails when a window opens with no answer left, or an answer is left unused.
        /// </summary>
        internal static void Answer(Action click, params Action<Form>[] answers)
        {
            var known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var queue = new Queue<Action<Form>>(answers);
            var opened = new List<Form>();
            var started = DateTime.Now;
            object self = new object();
            Exception failure = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (active.Peek() != self)
                {
                    return;
                }
                Form window = Application.OpenForms.Cast<Form>().LastOrDefault(form => !known.Contains(form) && form.Visible && form.IsHandleCreated);
                if (DateTime.Now - started > TimeSpan.FromSeconds(30))
                {
                    failure = failure ?? new TimeoutException("a window stayed open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(form => form.GetType().Name + (form.Visible ? "+" : "-") + MessageText(form))));
                    opened.Concat(new[] { window }).Where(form => form != null).Reverse().ToList().ForEach(form => form.Close());
                    return;
                }
                if (window == null)
                {
                    return;
                }
                known.Add(window);
                opened.Add(window);
                if (answering || queue.Count == 0)
                {
                    failure = failure ?? new InvalidOperationException("unexpected window " + window.GetType().Name + ": " + MessageText(window));
                    window.Close();
                    return;
                }
                answering = true;
                Action<Form> answer = queue.Dequeue();
                // The answer runs from the window's own message loop, so this timer keeps watching
                // for windows the answer did not expect.
                window.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        answer(window);
                    }
                    catch (Exception ex)
                    {
                        failure = failure ?? ex;
                        window.Close();
                    }
                    finally
                    {
                        answering = false;
                    }
                }));
            };
            active.Push(self);
            bool outerAnswering = answering;
            answering = false;
            timer.Start();
            try
            {
                click();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
                active.Pop();
                answering = outerAnswering;
            }
            if (failure != null)
            {
                throw new Xunit.Sdk.XunitException("while answering a window: " + failure);
            }
            Assert.Empty(queue);
        }

        private static readonly Stack<object> active = new Stack<object>();

        private static bool answering;

        /// <summary>
        /// The text of a message box (Mono's message box window keeps it in a field).
        /// </summary>
        internal static string MessageText(Form form)
        {
            FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? form.Text : (string)field.GetValue(form);
        }

        /// <summary>
        /// An answer for a message box: checks its text and closes it with the result.
        /// </summary>
        internal static Action<Form> MessageBox(string expected, DialogResult result)
        {
            return form =>
            {
                Assert.Contains(expected, MessageText(form));
                form.DialogResult = result;
            };
        }

        internal static void Click(object owner, string buttonField)
        {
            Field<Button>(owner, buttonField).PerformClick();
        }

        internal static void Command(MainForm main, string text)
        {
            ToolStrip strip = Field<ToolStrip>(main, "toolStrip");
            strip.Items.Cast<ToolStripItem>().Single(item => item.Text == text).PerformClick();
        }
    }

    /// <summary>
    /// The program started on a data folder of its own, in a new temp folder; Dispose shuts it down.
    /// </summary>
    internal class TestProgram : IDisposable
    {
        internal readonly string Root;
        private bool running;

        internal TestProgram()
        {
            Root = Path.Combine(Path.GetTempPath(), "nn-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            Start();
        }

        internal string Folder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
        }

        private readonly List<string> servers = new List<string>();

        /// <summary>
        /// Makes the folder /server/share that serves the share \\server\share; the server's folder
        /// goes when the program ends.
        /// </summary>
        internal string Share(string server, string share)
        {
            servers.Add(Path.Combine("/", server));
            return Directory.CreateDirectory(Path.Combine("/", server, share)).FullName;
        }

        /// <summary>
        /// Starts the program (again) on its data folder.
        /// </summary>
        internal void Start()
        {
            AppContext.Initialize();
            running = true;
        }

        /// <summary>
        /// Shuts the program down, saving the session.
        /// </summary>
        internal void Shutdown()
        {
            running = false;
            AppContext.Shutdown(true);
        }

        /// <summary>
        /// Ends the session (saving it) and starts it again from the saved file; the views still
        /// open close in between, as they do when the program ends.
        /// </summary>
        internal void Restart()
        {
            Shutdown();
            foreach (Form form in Application.OpenForms.OfType<View>().ToList())
            {
                form.Close();
            }
            Start();
        }

        /// <summary>
        /// A backup set of the source folder that keeps its archives in the target folder,
        /// attached to the manager.
        /// </summary>
        internal static BackupSet AttachSet(string name, BackupSet.ArchiveType kind, string source, string target)
        {
            BackupSet set = new BackupSet(AppContext.backupManager) { Name = name, StorageType = kind };
            set.Sources.Add(new BackupItem(source, BackupItemType.Directory));
            MountTarget resource = BackupManager.ResourceFromPath(target);
            set.SetMountTarget(resource);
            set.RelativeStoragePath = target.Substring(resource.GetPath().Length).TrimStart(Path.DirectorySeparatorChar);
            AppContext.backupManager.AttachBackupSet(set, true);
            return set;
        }

        public virtual void Dispose()
        {
            if (running)
            {
                Shutdown();
            }
            servers.ForEach(server => Directory.Delete(server, true));
        }
    }

    /// <summary>
    /// A program started on its own data folder, with the main window shown.
    /// </summary>
    internal sealed class RunningProgram : TestProgram
    {
        internal readonly MainForm Main;

        internal RunningProgram()
        {
            Main = new MainForm();
            Main.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Selects the set of that name in the main window's list.
        /// </summary>
        internal void SelectSet(string name)
        {
            DataGridView grid = Harness.Field<DataGridView>(Main, "setGrid");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(row => ((BackupSet)row.Tag).Name == name).Cells[0];
            Application.DoEvents();
        }

        public override void Dispose()
        {
            Main.Close();
            Main.Dispose();
            base.Dispose();
        }
    }
}
