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
    /// Drives the program's modal windows as a person would: a click opens a window, and each
    /// window that opens is answered in turn (controls set, buttons clicked).
    /// </summary>
    internal static class DialogDriver
    {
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

        internal static T Get<T>(object owner, string name)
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

        internal static void Click(object owner, string buttonField)
        {
            Get<Button>(owner, buttonField).PerformClick();
        }

        internal static void Command(MainForm main, string text)
        {
            ToolStrip strip = Get<ToolStrip>(main, "toolStrip");
            strip.Items.Cast<ToolStripItem>().Single(item => item.Text == text).PerformClick();
        }
    }

    /// <summary>
    /// A program started on its own data folder, with the main window shown.
    /// </summary>
    internal sealed class RunningProgram : IDisposable
    {
        internal readonly string Root;
        internal readonly MainForm Main;

        internal RunningProgram()
        {
            Root = Path.Combine(Path.GetTempPath(), "nn-ui-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            AppContext.Initialize();
            Main = new MainForm();
            Main.Show();
            Application.DoEvents();
        }

        internal string Folder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
        }

        public void Dispose()
        {
            Main.Close();
            Main.Dispose();
            AppContext.Shutdown(true);
        }
    }
}
