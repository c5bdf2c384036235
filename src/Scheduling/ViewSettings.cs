using System;
using System.Drawing;

namespace Scheduling
{
    internal abstract class ViewSettings
    {
        protected const char SectionSeparator = '§';
        
        internal NormeNia.View CurrentView;

        internal WindowGeometry Geometry = new WindowGeometry(new Size(750, 700), new Point(150, 150));

        private const string HistoryLogSettingsName = "HistoryLogViewSettings";

        private const string WindowGeometryKey = "windowGeometry";

        private const string BackupJournalSettingsName = "BackupJournalViewSettings";

        private const string ArchiveExplorerSettingsName = "ArchiveExplorerViewSettings";

        private const string SearchFilesSettingsName = "SearchFilesViewSettings";

        private const string VerifyFilesSettingsName = "VerifyFilesViewSettings";

        private const string SearchFilesHelpSettingsName = "SearchFilesHelpViewSettings";

        private const string FileExcludeFilterHelpSettingsName = "FileExcludeFilterHelpViewSettings";

        internal ViewSettings()
        {
            RestoreService.Register(this);
        }
        
        internal static ViewSettings Parse(string text)
        {
            ViewSettings result = null;
            string settingsName;
            string settingsText;

            if (KeyValueParser.GetNameValueExpressionParts(text, out settingsName, out settingsText))
            {
                if (settingsName == a.Messages.jmb())
                {
                    result = new Nodes.BackupJournalViewSettings(settingsText);
                }
                else if (settingsName == a.Messages.jmc())
                {
                    result = new Nodes.ArchiveExplorerViewSettings(settingsText);
                }
                else if (settingsName == a.Messages.jmd())
                {
                    result = new Nodes.SearchFilesViewSettings(settingsText);
                }
                else if (settingsName == a.Messages.jme())
                {
                    result = new Nodes.VerifyFilesViewSettings(settingsText);
                }
                else if (settingsName == a.Messages.jmf())
                {
                    result = new Nodes.HistoryLogViewSettings(settingsText);
                }
                else if (settingsName == a.Messages.jmg())
                {
                    result = new Nodes.RichTextViewSettings(settingsText);
                }
                else if (settingsName == a.Messages.jmh())
                {
                    result = new Nodes.HelpTextViewSettings(settingsText);
                }
            }

            return result;
        }

        internal static string GetSettingsName(ViewSettings settings)
        {
            string result = string.Empty;

            if (settings is Nodes.BackupJournalViewSettings)
            {
                result = a.Messages.jmb();
            }
            else if (settings is Nodes.ArchiveExplorerViewSettings)
            {
                result = a.Messages.jmc();
            }
            else if (settings is Nodes.SearchFilesViewSettings)
            {
                result = a.Messages.jmd();
            }
            else if (settings is Nodes.VerifyFilesViewSettings)
            {
                result = a.Messages.jme();
            }
            else if (settings is Nodes.HistoryLogViewSettings)
            {
                result = a.Messages.jmf();
            }
            else if (settings is Nodes.RichTextViewSettings)
            {
                result = a.Messages.jmg();
            }
            else if (settings is Nodes.HelpTextViewSettings)
            {
                result = a.Messages.jmh();
            }

            if (!string.IsNullOrEmpty(result))
            {
                result = result + a.Messages.grx() + settings.Serialize();
            }

            return result;
        }

        internal ViewSettings(string text)
        {
            string[] parts = text.Split(new[] { SectionSeparator });

            foreach (string element in parts)
            {
                string key;
                string value;

                if (KeyValueParser.GetNameValueExpressionParts(element, out key, out value))
                {
                    if (key == a.Messages.jmi())
                    {
                        this.Geometry = new WindowGeometry(value);
                    }
                }
            }
        }

        internal virtual string Serialize()
        {
            string result = string.Empty;

            result += a.Messages.jmj() + this.Geometry.ToText();

            return result;
        }

        internal virtual bool IsAvailable()
        {
            return true;
        }

        internal abstract string Name();

        internal abstract Type ViewType();

        internal abstract NormeNia.View CreateView();
    }
}

namespace Nodes
{
    internal class RichTextViewSettings : Scheduling.ViewSettings
    {
        internal override string Name()
        {
            return a.Messages.lgk();
        }

        internal override Type ViewType()
        {
            return typeof(NormeNia.RichTextView);
        }

        internal override NormeNia.View CreateView()
        {
            NormeNia.RichTextView view = new NormeNia.RichTextView();

            view.Text = a.Messages.lgl();

            view.Settings = this;
            view.DisplayText = a.Messages.lgm();

            this.CurrentView = view;

            return CurrentView;
        }

        internal RichTextViewSettings()
        {
        }

        internal RichTextViewSettings(string text) : base(text)
        {
        }
    }

    internal class HelpTextViewSettings : Scheduling.ViewSettings
    {
        internal override string Name()
        {
            return a.Messages.lgn();
        }

        internal override Type ViewType()
        {
            return typeof(NormeNia.RichTextView);
        }

        internal override NormeNia.View CreateView()
        {
            NormeNia.RichTextView view = new NormeNia.RichTextView();

            view.Text = a.Messages.lgo();

            view.Settings = this;
            view.DisplayText = a.Messages.lgp();

            this.CurrentView = view;

            return CurrentView;
        }

        internal HelpTextViewSettings()
        {
        }

        internal HelpTextViewSettings(string text) : base(text)
        {
        }
    }

    internal abstract class NumberedViewSettings : Scheduling.ViewSettings
    {
        internal override string Name()
        {
            return this.ViewNumber.ToString();
        }

        private const string ViewNumberKey = "viewNumber";

        internal int ViewNumber = 1;

        internal NumberedViewSettings()
        {
        }

        internal NumberedViewSettings(string text) : base(text)
        {
            string[] parts = text.Split(new[] { SectionSeparator });

            foreach (string element in parts)
            {
                string key;
                string value;

                if (Scheduling.KeyValueParser.GetNameValueExpressionParts(element, out key, out value))
                {
                    if (key == a.Messages.lfk())
                    {
                        this.ViewNumber = int.Parse(value);
                    }
                }
            }
        }

        internal override string Serialize()
        {
            return base.Serialize() + a.Messages.lfl() +
                this.ViewNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    internal class HistoryLogViewSettings : Scheduling.ViewSettings
    {
        internal override string Name()
        {
            return a.Messages.kpb();
        }

        internal override Type ViewType()
        {
            return typeof(NormeNia.HistoryLogView);
        }

        internal override NormeNia.View CreateView()
        {
            this.CurrentView = new NormeNia.HistoryLogView();
            CurrentView.Settings = this;

            return CurrentView;
        }

        internal HistoryLogViewSettings()
        {
        }

        internal HistoryLogViewSettings(string text) : base(text)
        {
        }
    }

    internal class BackupJournalViewSettings : Scheduling.ViewSettings
    {
        internal override string Name()
        {
            return a.Messages.kkk();
        }

        internal override Type ViewType()
        {
            return typeof(NormeNia.BackupJournalView);
        }

        internal override NormeNia.View CreateView()
        {
            this.CurrentView = new NormeNia.BackupJournalView();
            CurrentView.Settings = this;

            return CurrentView;
        }

        internal BackupJournalViewSettings()
        {
        }

        internal BackupJournalViewSettings(string text) : base(text)
        {
        }
    }

    internal class VerifyFilesViewSettings : Scheduling.ViewSettings
    {
        internal override string Name()
        {
            return a.Messages.ler();
        }

        internal override Type ViewType()
        {
            return typeof(NormeNia.VerifyFilesView);
        }

        internal override NormeNia.View CreateView()
        {
            this.CurrentView = new NormeNia.VerifyFilesView();
            CurrentView.Settings = this;

            return CurrentView;
        }

        internal VerifyFilesViewSettings()
        {
        }

        internal VerifyFilesViewSettings(string text) : base(text)
        {
        }
    }

    internal class SearchFilesViewSettings : Scheduling.ViewSettings
    {
        internal override string Name()
        {
            return a.Messages.kya();
        }

        internal override Type ViewType()
        {
            return typeof(NormeNia.SearchFilesView);
        }

        internal override NormeNia.View CreateView()
        {
            this.CurrentView = new NormeNia.SearchFilesView();
            CurrentView.Settings = this;

            return CurrentView;
        }

        private const string LastNamedQueryKey = "lastNamedQuery";

        private const string LatestFilesOnlyKey = "latestFilesOnly";

        private const string MatchAnyKey = "matchAny";

        private const string MatchCaseKey = "matchCase";

        private const string SearchPanelHeightKey = "searchPanelHeight";

        private const string SimpleSearchKey = "simpleSearch";

        private const string SimpleSearchFilePathKey = "simpleSearch_FilePath";

        private const string SimpleSearchUseFromFileLastWriteTimeKey = "simpleSearch_UseFromFileLastWriteTime";

        private const string SimpleSearchFromFileLastWriteTimeKey = "simpleSearch_FromFileLastWriteTime";

        private const string SimpleSearchUseToFileLastWriteTimeKey = "simpleSearch_UseToFileLastWriteTime";

        private const string SimpleSearchToFileLastWriteTimeKey = "simpleSearch_ToFileLastWriteTime";

        private const string SimpleSearchUseFromFileArchivedTimeKey = "simpleSearch_UseFromFileArchivedTime";

        private const string SimpleSearchFromFileArchivedTimeKey = "simpleSearch_FromFileArchivedTime";

        private const string SimpleSearchUseToFileArchivedTimeKey = "simpleSearch_UseToFileArchivedTime";

        private const string SimpleSearchToFileArchivedTimeKey = "simpleSearch_ToFileArchivedTime";

        private const string SimpleSearchUseFromLengthKey = "simpleSearch_UseFromLength";

        private const string SimpleSearchFromLengthKey = "simpleSearch_FromLength";

        private const string SimpleSearchUseToLengthKey = "simpleSearch_UseToLength";

        private const string SimpleSearchToLengthKey = "simpleSearch_ToLength";

        private const string SimpleSearchLengthUnitsKey = "simpleSearch_LengthUnits";

        internal string QueryName = string.Empty;

        internal bool UseFromFileLastWriteTimeEnabled = true;

        internal string SimpleSearchFilePath = string.Empty;

        internal DateTime FromFileLastWriteTime = DateTime.MinValue;

        internal DateTime ToFileLastWriteTime = DateTime.MinValue;

        internal DateTime FromFileArchivedTime = DateTime.MinValue;

        internal DateTime ToFileArchivedTime = DateTime.MinValue;

        internal bool UseFromFileLastWriteTime = false;

        internal bool UseToFileLastWriteTime = false;

        internal bool UseFromFileArchivedTime = false;

        internal int NumericOption = 0;

        internal bool UseFromLength;

        internal bool UseToLength;

        internal bool UseFromFileArchivedTimeFlag;

        internal bool UseToFileArchivedTime;

        internal bool UseToFileLastWriteTimeFlag;

        internal int FromLengthUnits;

        internal bool MatchAnyFlag;

        internal int SearchPanelHeight;

        internal string LengthUnits = a.Messages.jjg();

        internal NormeNia.ExplorerFileColumns FileColumns = NormeNia.ExplorerFileColumns.All;

        internal SearchFilesViewSettings()
        {
        }

        internal SearchFilesViewSettings(string text) : base(text)
        {
            string[] parts = text.Split(new[] { SectionSeparator });

            foreach (string element in parts)
            {
                string key;
                string value;

                if (Scheduling.KeyValueParser.GetNameValueExpressionParts(element, out key, out value))
                {
                    if (key == a.Messages.lfm())
                    {
                        this.QueryName = Scheduling.KeyValueParser.Unescape(value).Trim();
                    }
                    else if (key == a.Messages.lfn())
                    {
                        this.UseFromFileLastWriteTime = bool.Parse(value);
                    }
                    else if (key == a.Messages.lfo())
                    {
                        this.UseToFileLastWriteTime = bool.Parse(value);
                    }
                    else if (key == a.Messages.lfp())
                    {
                        this.UseFromFileArchivedTime = bool.Parse(value);
                    }
                    else if (key == a.Messages.lfq())
                    {
                        this.NumericOption = int.Parse(value);
                    }
                    else if (key == a.Messages.lfr())
                    {
                        this.UseFromFileLastWriteTimeEnabled = bool.Parse(value);
                    }
                    else if (key == a.Messages.lfs())
                    {
                        this.SimpleSearchFilePath = Scheduling.KeyValueParser.Unescape(value).Trim();
                    }
                    else if (key == a.Messages.lft())
                    {
                        this.UseFromLength = bool.Parse(value);
                    }
                    else if (key == a.Messages.lfu())
                    {
                        this.FromFileLastWriteTime = Scheduling.KeyValueParser.ParseDate(value);
                    }
                    else if (key == a.Messages.lfv())
                    {
                        this.UseToLength = bool.Parse(value);
                    }
                    else if (key == a.Messages.lfw())
                    {
                        this.ToFileLastWriteTime = Scheduling.KeyValueParser.ParseDate(value);
                    }
                    else if (key == a.Messages.lfx())
                    {
                        this.UseFromFileArchivedTimeFlag = bool.Parse(value);
                    }
                    else if (key == a.Messages.lfy())
                    {
                        this.FromFileArchivedTime = Scheduling.KeyValueParser.ParseDate(value);
                    }
                    else if (key == a.Messages.lfz())
                    {
                        this.UseToFileArchivedTime = bool.Parse(value);
                    }
                    else if (key == a.Messages.lga())
                    {
                        this.ToFileArchivedTime = Scheduling.KeyValueParser.ParseDate(value);
                    }
                    else if (key == a.Messages.lgb())
                    {
                        this.UseToFileLastWriteTimeFlag = bool.Parse(value);
                    }
                    else if (key == a.Messages.lgc())
                    {
                        this.FromLengthUnits = int.Parse(value);
                    }
                    else if (key == a.Messages.lgd())
                    {
                        this.MatchAnyFlag = bool.Parse(value);
                    }
                    else if (key == a.Messages.lge())
                    {
                        this.SearchPanelHeight = int.Parse(value);
                    }
                    else if (key == a.Messages.lgf())
                    {
                        this.LengthUnits = value;
                    }
                    else if (key == a.Messages.lgu())
                    {
                        this.FileColumns = Scheduling.KeyValueParser.ParseEnum<NormeNia.ExplorerFileColumns>(value);
                    }
                }
            }
        }

        internal override string Serialize()
        {
            return base.Serialize() +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfm(), Scheduling.KeyValueParser.Escape(this.QueryName.Trim())) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfn(), this.UseFromFileLastWriteTime) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfo(), this.UseToFileLastWriteTime) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfp(), this.UseFromFileArchivedTime) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfq(), this.NumericOption) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfr(), this.UseFromFileLastWriteTimeEnabled) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfs(), Scheduling.KeyValueParser.Escape(this.SimpleSearchFilePath.Trim())) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lft(), this.UseFromLength) +
                a.Messages.lgg() +
                Scheduling.KeyValueParser.FormatDate(this.FromFileLastWriteTime) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfv(), this.UseToLength) +
                a.Messages.lgh() +
                Scheduling.KeyValueParser.FormatDate(this.ToFileLastWriteTime) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfx(), this.UseFromFileArchivedTimeFlag) +
                a.Messages.lgi() +
                Scheduling.KeyValueParser.FormatDate(this.FromFileArchivedTime) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfz(), this.UseToFileArchivedTime) +
                a.Messages.lgj() +
                Scheduling.KeyValueParser.FormatDate(this.ToFileArchivedTime) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lgb(), this.UseToFileLastWriteTimeFlag) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lgc(), this.FromLengthUnits) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lgd(), this.MatchAnyFlag) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lge(), this.SearchPanelHeight) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lgf(), this.LengthUnits) +
                a.Messages.hiw() +
                Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lgu(), this.FileColumns);
        }
    }

    internal class ArchiveExplorerViewSettings : Scheduling.ViewSettings
    {
        internal string BackupSetName;

        internal string ArchiveTimestamp;

        internal bool FlatView = false;

        internal bool ShowFileCounts = true;

        internal NormeNia.ExplorerSearchType SearchType;

        internal bool MatchCase;

        internal NormeNia.ExplorerFileColumns FileColumns = NormeNia.ExplorerFileColumns.All;

        private const string BackupSetNameKey = "backupSetName";

        private const string ArchiveTimestampKey = "archiveTimestamp";

        private const string FlatViewKey = "flatView";

        private const string ShowFileCountsKey = "showFileCounts";

        private const string SearchTypeKey = "searchType";

        private const string MatchCaseKey = "matchCase";

        private const string FileColumnsKey = "fileColumns";

        internal override string Name()
        {
            return BackupSetName;
        }

        internal override Type ViewType()
        {
            return typeof(NormeNia.ArchiveExplorerView);
        }

        internal override NormeNia.View CreateView()
        {
            this.CurrentView = new NormeNia.ArchiveExplorerView();
            CurrentView.Settings = this;

            return CurrentView;
        }

        public ArchiveExplorerViewSettings()
        {
        }

        internal override bool IsAvailable()
        {
            bool result = false;

            NormeNia.BackupSet backupSet =
                App.Archiving.AppContext.backupManager.FindBackupSetByName(this.BackupSetName);

            if (backupSet != null)
            {
                result = backupSet.GetArchiveNames().Contains(this.ArchiveTimestamp);
            }

            return result;
        }

        internal ArchiveExplorerViewSettings(string text) : base(text)
        {
            string[] parts = text.Split(new[] { SectionSeparator });

            foreach (string element in parts)
            {
                string key;
                string value;

                if (Scheduling.KeyValueParser.GetNameValueExpressionParts(element, out key, out value))
                {
                    if (key == a.Messages.lgq())
                    {
                        this.BackupSetName = Scheduling.KeyValueParser.Unescape(value);
                    }
                    else if (key == a.Messages.hlt())
                    {
                        this.ArchiveTimestamp = value;
                    }
                    else if (key == a.Messages.lgr())
                    {
                        this.FlatView = bool.Parse(value);
                    }
                    else if (key == a.Messages.lgs())
                    {
                        this.ShowFileCounts = bool.Parse(value);
                    }
                    else if (key == a.Messages.lgt())
                    {
                        this.SearchType = Scheduling.KeyValueParser.ParseEnum<NormeNia.ExplorerSearchType>(value);
                    }
                    else if (key == a.Messages.lfp())
                    {
                        this.MatchCase = bool.Parse(value);
                    }
                    else if (key == a.Messages.lgu())
                    {
                        this.FileColumns = Scheduling.KeyValueParser.ParseEnum<NormeNia.ExplorerFileColumns>(value);
                    }
                }
            }
        }

        internal override string Serialize()
        {
            return base.Serialize() +
                a.Messages.lgv() + Scheduling.KeyValueParser.Escape(this.BackupSetName) +
                a.Messages.lgw() + this.ArchiveTimestamp +
                a.Messages.lgx() + this.FlatView.ToString() +
                a.Messages.lgy() + this.ShowFileCounts.ToString() +
                a.Messages.hiw() + Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lgt(), this.SearchType) +
                a.Messages.hiw() + Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lfp(), this.MatchCase) +
                a.Messages.hiw() + Scheduling.KeyValueParser.GetNameValueExpression(a.Messages.lgu(), this.FileColumns)
                ;
        }
    }
}

namespace Scheduling
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ImageResources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal ImageResources()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("\u1680.\u204C", typeof(ImageResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Icon MainIcon()
        {
            object obj = ResourceManager.GetObject(a.Messages.jmk(), resourceCulture);
            return ((System.Drawing.Icon)(obj));
        }
        
        internal static System.Drawing.Bitmap ArchiveBitmap()
        {
            object obj = ResourceManager.GetObject(a.Messages.jml(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap BackupBitmap()
        {
            object obj = ResourceManager.GetObject(a.Messages.jmm(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }

        internal static System.Drawing.Bitmap VerifyBitmap()
        {
            object obj = ResourceManager.GetObject(a.Messages.jmn(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap SearchBitmap()
        {
            object obj = ResourceManager.GetObject(a.Messages.jmo(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Bitmap HelpBitmap()
        {
            object obj = ResourceManager.GetObject(a.Messages.jmp(), resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        internal static System.Drawing.Icon AlertIcon()
        {
            object obj = ResourceManager.GetObject(a.Messages.jmq(), resourceCulture);
            return ((System.Drawing.Icon)(obj));
        }
    }
}

namespace Scheduling
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed class AppSettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static AppSettings defaultInstance = ((AppSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AppSettings())));

        public static AppSettings Default()
        {
            return defaultInstance;
        }

        public AppSettings()
        {
        }
    }
}
