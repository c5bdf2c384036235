/*
 * Shows one randomly chosen text entry with a category icon in a thin bar, and opens a category
 * page when the text or icon is clicked. The constructor builds the child controls and makes a
 * first pick. After that, the rotation timer calls ShowRandomAd each time it fires, but the timer
 * runs only after SetBarVisible(true), which RefreshSettings reaches, has enabled it. ShowRandomAd
 * stores the chosen position in currentIndex, and OnAdClick reads it, so a click targets the entry
 * last shown. An entry's category value is also its index into categoryPages and into the
 * categoryImages list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    public class AdBarControl : UserControl
    {
        /// <summary>
        /// Values 0 to 9 are positions in both categoryPages and categoryImages.Images. Adding a
        /// category therefore needs a page entry and an image at the same position. Hidden is -1,
        /// so it lies outside both.
        /// </summary>
        private enum AdCategory : int
        {
            /// <summary>
            /// Same value as NoCategory. ShowRandomAd keeps redrawing while the pick has this
            /// category, and none of the entries below use it.
            /// </summary>
            Hidden = -1,
            General = 0,
            Privacy = 1,
            Security = 2,
            Backup = 3,
            Storage = 4,
            Network = 5,
            Display = 6,
            Sync = 7,
            Updates = 8,
            Tips = 9
        }
        /// <summary>
        /// Pairs a display text with the category that selects its icon and its page.
        /// </summary>
        private class AdBarEntry
        {
            internal AdCategory Category;
            internal string Text;
            internal AdBarEntry(AdCategory category, string text)
            {
                Category = category;
                Text = text;
            }
        }
        /// <summary>
        /// Stays -1 until the first successful pick; OnAdClick indexes entries with it and ignores
        /// a click made before any pick.
        /// </summary>
        private int currentIndex = -1;
        /// <summary>
        /// One instance serves the whole life of the bar, so successive ticks draw from the same
        /// sequence.
        /// </summary>
        private Random random = new Random();
        /// <summary>
        /// Ten items in enum order: index 0 belongs to General and index 9 to Tips. ShowRandomAd
        /// uses the item for the tooltip and OnAdClick uses it for the address, so reordering this
        /// array changes both.
        /// </summary>
        private string[] categoryPages = new string[]
        {
            a.Messages.gtk(),
            a.Messages.gtl(),
            a.Messages.gtm(),
            a.Messages.gtn(),
            a.Messages.gto(),
            a.Messages.gtp(),
            a.Messages.gtq(),
            a.Messages.gtr(),
            a.Messages.gts(),
            a.Messages.gtt()
        };
        /// <summary>
        /// Marks an entry that ShowRandomAd must not display.
        /// </summary>
        private const AdCategory NoCategory = AdCategory.Hidden;
        /// <summary>
        /// There are 131 entries and the draw is uniform by index, so a category's share of display
        /// time follows its entry count. Updates has 28 entries (17, plus 11 after the Tips block),
        /// which is about 21% of picks. Storage and Tips have 6 each, about 4.6%.
        /// </summary>
        private AdBarControl.AdBarEntry[] entries = new AdBarControl.AdBarEntry[]
        {
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gtu()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gtv()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gtw()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gtx()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gty()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gtz()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gua()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gub()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.guc()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gud()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.General, a.Messages.gue()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.guf()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.gug()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.guh()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.gui()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.guj()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.guk()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.gul()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.gum()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.gun()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.guo()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.gup()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.guq()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.gur()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Privacy, a.Messages.gus()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gut()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.guu()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.guv()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.guw()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gux()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.guy()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.guz()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gva()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvb()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvc()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvd()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gve()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvf()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvg()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvh()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvi()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvj()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvk()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Security, a.Messages.gvl()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvm()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvn()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvo()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvp()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvq()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvr()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvs()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvt()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvu()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvv()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvw()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvx()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvy()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gvz()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gwa()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gwb()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gwc()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gwd()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gwe()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Backup, a.Messages.gwf()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Storage, a.Messages.gwg()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Storage, a.Messages.gwh()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Storage, a.Messages.gwi()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Storage, a.Messages.gwj()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Storage, a.Messages.gwk()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Storage, a.Messages.gwl()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Network, a.Messages.gwm()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Network, a.Messages.gwn()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Network, a.Messages.gwo()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Network, a.Messages.gwp()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Network, a.Messages.gwq()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Network, a.Messages.gwr()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Network, a.Messages.gws()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Display, a.Messages.gwt()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Display, a.Messages.gwu()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Display, a.Messages.gwv()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Display, a.Messages.gww()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Display, a.Messages.gwx()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Display, a.Messages.gwy()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Display, a.Messages.gwz()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxa()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxb()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxc()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxd()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxe()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxf()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxg()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxh()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxi()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxj()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxk()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxl()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Sync, a.Messages.gxm()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxn()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxo()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxp()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxq()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxr()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxs()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxt()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxu()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxv()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxw()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxx()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxy()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gxz()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gya()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyb()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyc()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyd()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Tips, a.Messages.gye()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Tips, a.Messages.gyf()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Tips, a.Messages.gyg()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Tips, a.Messages.gyh()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Tips, a.Messages.gyi()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Tips, a.Messages.gyj()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyk()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyl()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gym()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyn()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyo()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyp()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyq()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyr()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gys()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyt()),
            new AdBarControl.AdBarEntry(AdBarControl.AdCategory.Updates, a.Messages.gyu())
        };
        /// <summary>
        /// InitializeComponent has to run first because ShowRandomAd uses the picture box, image
        /// list and tooltip that it creates. The first pick replaces the placeholder text and
        /// tooltips set there.
        /// </summary>
        public AdBarControl()
        {
            InitializeComponent();
            ShowRandomAd();
        }
        /// <summary>
        /// The chained assignment gives Visible and the timer the same value, so a hidden bar stops
        /// rotating and showing the bar restarts it.
        /// </summary>
        private void SetBarVisible(bool visible)
        {
            Visible = rotationTimer.Enabled = visible;
        }
        /// <summary>
        /// Call this after the shared settings change. Nothing else in this class enables
        /// rotationTimer, so the bar does not rotate until this method, or SetBarVisible, turns it
        /// on.
        /// </summary>
        internal void RefreshSettings()
        {
            toolTip.Active = App.Archiving.AppContext.settings.ShowToolTips;
            SetBarVisible(App.Archiving.AppContext.settings.ShowTipBar);
        }
        /// <summary>
        /// Picks an entry and updates the label, the icon and both tooltips together, so they
        /// always describe the same entry.
        /// </summary>
        internal void ShowRandomAd()
        {
            // In the designer this returns before touching random or the controls, which leaves
            // currentIndex at -1 and the designer placeholder content in place.
            if (App.Archiving.AppContext.IsDesignTime)
            {
                return;
            }
            do
            {
                // random.Next(entries.Length) yields 0 to Length-1, so every entry, including the
                // last, can be chosen.
                currentIndex = random.Next(entries.Length);
            }
            while (currentIndex == -1 || entries[currentIndex].Category == NoCategory);
            AdBarControl.AdBarEntry entry = entries[currentIndex];
            // The picture box's current image is disposed before the next one is assigned. The
            // first time through, that is the resource image loaded in InitializeComponent.
            adPictureBox.Image?.Dispose();
            // Casting the category gives the image position: a Security entry (2) shows
            // categoryImages.Images[2]. The loop above keeps Hidden (-1) away from this index.
            adPictureBox.Image = categoryImages.Images[(int)entry.Category];
            adLabel.Text = entry.Text;
            // The label and the icon get the identical text, so hovering either one names the same
            // category page.
            string toolTipText = a.Messages.gyv() + categoryPages[(int)entry.Category] + a.Messages.gmv();
            toolTip.SetToolTip(adLabel, toolTipText);
            toolTip.SetToolTip(adPictureBox, toolTipText);
        }
        /// <summary>
        /// Stops rotation without hiding the bar. A later SetBarVisible(true) starts the timer
        /// again.
        /// </summary>
        internal void StopRotation()
        {
            rotationTimer.Stop();
        }
        /// <summary>
        /// Fires every 600000 ms, which is 10 minutes, as set in InitializeComponent.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            ShowRandomAd();
        }
        /// <summary>
        /// Wired to both the label and the picture box, so clicking either one opens the same page.
        /// </summary>
        private void OnAdClick(object sender, EventArgs e)
        {
            // This case arises when ShowRandomAd returned early at design time.
            if (currentIndex < 0)
            {
                return;
            }
            AdBarControl.AdBarEntry entry = entries[currentIndex];
            // The address is a fixed prefix followed by the category page of the shown entry.
            string url = a.Messages.gyw() + categoryPages[(int)entry.Category];
            try
            {
                // Any exception from starting the process is caught and discarded, so a failed
                // launch leaves the bar as it was.
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The components container holds the ImageList, ToolTip and Timer created with it, so
        /// disposing it releases them. The label and picture box are children in Controls and are
        /// handled by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Owner of the non-visual parts: categoryImages, toolTip and rotationTimer.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label adLabel;
        private ToolTip toolTip;
        private PictureBox adPictureBox;
        private ImageList categoryImages;
        private Timer rotationTimer;
        /// <summary>
        /// Designer layout. The label is anchored on all four sides, so it stretches with the bar
        /// and clips long text with an ellipsis, while the 33 px icon stays fixed at the left. The
        /// ImageList is loaded from the resource stream and keys are set for positions 0 to 9,
        /// matching the ten categories. The timer interval is set here, but the timer is left
        /// disabled. BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the setup so layout
        /// runs once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(AdBarControl));
            adLabel = new Label();
            adPictureBox = new PictureBox();
            categoryImages = new ImageList(components);
            toolTip = new ToolTip(components);
            rotationTimer = new Timer(components);
            ((System.ComponentModel.ISupportInitialize)adPictureBox).BeginInit();
            SuspendLayout();
            adLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            adLabel.AutoEllipsis = true;
            adLabel.BackColor = SystemColors.Info;
            adLabel.BorderStyle = BorderStyle.FixedSingle;
            adLabel.Cursor = Cursors.Hand;
            adLabel.ForeColor = SystemColors.HotTrack;
            adLabel.Location = new Point(37, 2);
            adLabel.Name = a.Messages.gyx();
            adLabel.Padding = new Padding(3, 0, 0, 0);
            adLabel.Size = new Size(480, 33);
            adLabel.TabIndex = 3;
            adLabel.Text = a.Messages.gvi();
            adLabel.TextAlign = ContentAlignment.MiddleLeft;
            adLabel.Click += OnAdClick;
            toolTip.SetToolTip(adLabel, a.Messages.gyy());
            adPictureBox.Cursor = Cursors.Hand;
            adPictureBox.Image = (Image)resources.GetObject(a.Messages.gyz());
            adPictureBox.InitialImage = null;
            adPictureBox.Location = new Point(2, 2);
            adPictureBox.Margin = new Padding(0);
            adPictureBox.Name = a.Messages.gza();
            adPictureBox.Size = new Size(33, 32);
            adPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            adPictureBox.TabIndex = 2;
            adPictureBox.TabStop = false;
            adPictureBox.Click += OnAdClick;
            toolTip.SetToolTip(adPictureBox, a.Messages.gyy());
            categoryImages.ImageStream = (ImageListStreamer)resources.GetObject(a.Messages.gzb());
            categoryImages.TransparentColor = Color.Transparent;
            categoryImages.Images.SetKeyName(0, a.Messages.gzc());
            categoryImages.Images.SetKeyName(1, a.Messages.gzd());
            categoryImages.Images.SetKeyName(2, a.Messages.gze());
            categoryImages.Images.SetKeyName(3, a.Messages.gzf());
            categoryImages.Images.SetKeyName(4, a.Messages.gzg());
            categoryImages.Images.SetKeyName(5, a.Messages.gzh());
            categoryImages.Images.SetKeyName(6, a.Messages.gzi());
            categoryImages.Images.SetKeyName(7, a.Messages.gzj());
            categoryImages.Images.SetKeyName(8, a.Messages.gzk());
            categoryImages.Images.SetKeyName(9, a.Messages.gzl());
            rotationTimer.Interval = 600000;
            rotationTimer.Tick += OnTimerTick;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(adLabel);
            Controls.Add(adPictureBox);
            Name = a.Messages.gzm();
            Size = new Size(518, 36);
            ((System.ComponentModel.ISupportInitialize)adPictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
