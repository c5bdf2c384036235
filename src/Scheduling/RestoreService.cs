using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scheduling
{
    /// <summary>
    /// Keeps the settings of the views, opens views, and saves and restores their layouts with
    /// the session.
    /// </summary>
    internal static class RestoreService
    {
        private const char ViewSeparator = '\u00B6';

        private static readonly List<ViewSettings> views = new List<ViewSettings>();

        /// <summary>
        /// Registers view settings; each ViewSettings registers itself when made new.
        /// </summary>
        internal static void Register(ViewSettings settings)
        {
            lock (views)
            {
                if (!views.Contains(settings)) views.Add(settings);
            }
        }

        /// <summary>
        /// The window that owns dialogs raised by background jobs: the active form, else the main
        /// window.
        /// </summary>
        internal static IWin32Window GetDialogOwner()
        {
            return Form.ActiveForm ?? (IWin32Window)NormeNia.MainForm.Instance;
        }

        internal static void OpenView(ViewSettings settings)
        {
            Register(settings);
            if (IsOpen(settings))
            {
                settings.CurrentView.Activate();
                return;
            }
            NormeNia.View view = settings.CreateView();
            view.Show();
        }

        /// <summary>
        /// The settings of the given view kind that the session holds, or new ones.
        /// </summary>
        internal static T GetSettings<T>(Func<T> create) where T : ViewSettings
        {
            foreach (ViewSettings settings in ListCopier<ViewSettings>.CopyListLocked(views))
            {
                if (settings is T) return (T)settings;
            }
            return create();
        }

        /// <summary>
        /// The open views whose settings are of the given type.
        /// </summary>
        internal static IEnumerable<NormeNia.View> GetViews(Type settingsType)
        {
            List<NormeNia.View> result = new List<NormeNia.View>();
            foreach (ViewSettings settings in ListCopier<ViewSettings>.CopyListLocked(views))
            {
                if (settings.GetType() == settingsType && IsOpen(settings))
                {
                    result.Add(settings.CurrentView);
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the archive explorer on the run, with the entry selected when one is given.
        /// </summary>
        internal static NormeNia.ArchiveExplorerView Restore(App.Archiving.BackupArchive run, App.Archiving.FileEntry entry)
        {
            Nodes.ArchiveExplorerViewSettings settings = new Nodes.ArchiveExplorerViewSettings { BackupSetName = run.BackupSet.Name, ArchiveTimestamp = run.BaseName };
            OpenView(settings);
            NormeNia.ArchiveExplorerView view = (NormeNia.ArchiveExplorerView)settings.CurrentView;
            view.NavigateTo(run, entry);
            return view;
        }

        /// <summary>
        /// Opens the archive explorer on the run and restores all its files to their places: the
        /// explorer selects the run's folder, and its restore of the selected folder takes every
        /// file under it.
        /// </summary>
        internal static void Restore(App.Archiving.BackupArchive run)
        {
            Restore(run, null).RestoreSelectedButton_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// The layouts of the open views and, for each view kind, of the settings GetSettings
        /// hands out (the first registered), open or not. Other closed views are left out.
        /// </summary>
        internal static string SaveState()
        {
            List<string> parts = new List<string>();
            List<ViewSettings> all = ListCopier<ViewSettings>.CopyListLocked(views);
            foreach (ViewSettings settings in all)
            {
                if (IsOpen(settings) || all.Find(other => other.GetType() == settings.GetType()) == settings)
                {
                    // A view stores its place in its settings when closed; an open one is saved
                    // where it stands now.
                    if (IsOpen(settings) && settings.CurrentView.WindowState == FormWindowState.Normal)
                    {
                        settings.Geometry = new WindowGeometry(settings.CurrentView.Size, settings.CurrentView.Location);
                    }

                    string text = ViewSettings.GetSettingsName(settings);
                    if (!string.IsNullOrEmpty(text)) parts.Add(text);
                }
            }
            return string.Join(ViewSeparator.ToString(), parts);
        }

        /// <summary>
        /// Reads the text written by SaveState(); unknown view kinds are skipped.
        /// </summary>
        internal static void LoadState(string text)
        {
            // The session replaces the layouts held so far.
            lock (views) views.Clear();
            foreach (string part in text.Split(new[] { ViewSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                ViewSettings settings = ViewSettings.Parse(part);
                if (settings != null) Register(settings);
            }
        }

        private static bool IsOpen(ViewSettings settings)
        {
            return settings.CurrentView != null && !settings.CurrentView.IsDisposed;
        }
    }
}
