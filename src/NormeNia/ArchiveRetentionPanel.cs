/*
 * Edits one ArchiveRetentionRule through four radio buttons and their numeric inputs, and converts
 * in both directions. SetRule records read-only mode, loads the controls from a rule (or clears
 * them for null) and then refreshes which inputs are editable. GetRule builds a new rule object
 * from whatever is currently selected. Every radio change reruns UpdateEnabledState, so only the
 * chosen option's inputs accept edits.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace NormeNia
{
    public class ArchiveRetentionPanel : UserControl
    {
        public ArchiveRetentionPanel()
        {
            InitializeComponent();
            // GetRule later passes this text to Enum.Parse, so the combo must hold the name of a
            // SpaceLimit.SpaceUnit member when the space option is read.
            spaceUnitComboBox.SelectedItem = SpaceLimit.SpaceUnit.MB.ToString();
        }

        /// <summary>
        /// Returns null when no radio is checked, which is the state SetRule(null, ...) leaves
        /// behind. The decimal values are cast to int: for example, space 10 with MB selected
        /// yields UnitCount 10 and Unit MB.
        /// </summary>
        internal ArchiveRetentionRule GetRule()
        {
            ArchiveRetentionRule rule = null;
            if (allRadioButton.Checked)
            {
                rule = new AllArchiveRetentionRule();
            }
            else if (countRadioButton.Checked)
            {
                CountArchiveRetentionRule countRule = new CountArchiveRetentionRule();
                countRule.Count = (int)countUpDown.Value;
                rule = countRule;
            }
            else if (timeRadioButton.Checked)
            {
                TimeArchiveRetentionRule timeRule = new TimeArchiveRetentionRule();
                timeRule.Days = (int)daysUpDown.Value;
                rule = timeRule;
            }
            else if (spaceRadioButton.Checked)
            {
                SpaceArchiveRetentionRule spaceRule = new SpaceArchiveRetentionRule();
                spaceRule.Limit.UnitCount = (int)spaceUpDown.Value;
                // Enum.Parse throws if the selected text is null or is not a member name of
                // SpaceLimit.SpaceUnit.
                spaceRule.Limit.Unit = (SpaceLimit.SpaceUnit)
                    Enum.Parse(typeof(SpaceLimit.SpaceUnit), spaceUnitComboBox.SelectedItem as string);
                rule = spaceRule;
            }
            return rule;
        }

        /// <summary>
        /// isReadOnly is stored first because each Checked assignment below raises CheckedChanged
        /// and runs UpdateEnabledState with it. The final call covers the case where the radio that
        /// is checked did not change.
        /// </summary>
        internal void SetRule(ArchiveRetentionRule rule, bool readOnly)
        {
            isReadOnly = readOnly;
            if (rule != null)
            {
                if (rule is AllArchiveRetentionRule)
                {
                    allRadioButton.Checked = true;
                }
                else if (rule is CountArchiveRetentionRule)
                {
                    countRadioButton.Checked = true;
                    CountArchiveRetentionRule countRule = rule as CountArchiveRetentionRule;
                    countUpDown.Value = (decimal)countRule.Count;
                }
                else if (rule is TimeArchiveRetentionRule)
                {
                    timeRadioButton.Checked = true;
                    TimeArchiveRetentionRule timeRule = rule as TimeArchiveRetentionRule;
                    daysUpDown.Value = (decimal)timeRule.Days;
                }
                else if (rule is SpaceArchiveRetentionRule)
                {
                    spaceRadioButton.Checked = true;
                    SpaceArchiveRetentionRule spaceRule = rule as SpaceArchiveRetentionRule;
                    spaceUpDown.Value = (decimal)spaceRule.Limit.UnitCount;
                    spaceUnitComboBox.SelectedItem = spaceRule.Limit.Unit.ToString();
                }
            }
            else
            {
                // Clearing every radio makes GetRule return null. The inputs go back to 1 and the
                // unit to the combo's first listed item.
                allRadioButton.Checked = false;
                countRadioButton.Checked = false;
                countUpDown.Value = 1M;
                timeRadioButton.Checked = false;
                daysUpDown.Value = 1M;
                spaceRadioButton.Checked = false;
                spaceUpDown.Value = 1M;
                spaceUnitComboBox.SelectedItem = a.Messages.gzn();
            }
            UpdateEnabledState();
        }

        /// <summary>
        /// Each input is disabled first and then only the checked option's inputs are re-enabled,
        /// unless read-only. The All option has no inputs, so choosing it leaves them all disabled.
        /// </summary>
        private void UpdateEnabledState()
        {
            daysUpDown.Enabled = false;
            countUpDown.Enabled = false;
            daysUpDown.Enabled = false;
            spaceUpDown.Enabled = false;
            spaceUnitComboBox.Enabled = false;
            if (countRadioButton.Checked)
            {
                countUpDown.Enabled = !isReadOnly;
            }
            else if (timeRadioButton.Checked)
            {
                daysUpDown.Enabled = !isReadOnly;
            }
            else if (spaceRadioButton.Checked)
            {
                spaceUpDown.Enabled = !isReadOnly;
                spaceUnitComboBox.Enabled = !isReadOnly;
            }
            timeRadioButton.Enabled = spaceRadioButton.Enabled
                = countRadioButton.Enabled = allRadioButton.Enabled = !isReadOnly;
        }

        private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledState();
        }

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
        /// Set only by SetRule. When true, the radios and inputs stay disabled whatever is
        /// selected.
        /// </summary>
        private bool isReadOnly;
        private IContainer components;
        private GroupBox retentionGroupBox;
        private Label daysLabel;
        private BetterNumericUpDown daysUpDown;
        private Label countLabel;
        private BetterNumericUpDown countUpDown;
        private RadioButton countRadioButton;
        private RadioButton timeRadioButton;
        private RadioButton allRadioButton;
        private ComboBox spaceUnitComboBox;
        private BetterNumericUpDown spaceUpDown;
        private RadioButton spaceRadioButton;
        private Label spaceLabel;
        /// <summary>
        /// The designer sets count and days to 1–1000 and space to 1–1024, so GetRule's int casts
        /// stay in range.
        /// </summary>
        private void InitializeComponent()
        {
            retentionGroupBox = new GroupBox();
            spaceLabel = new Label();
            spaceUnitComboBox = new ComboBox();
            spaceUpDown = new BetterNumericUpDown();
            spaceRadioButton = new RadioButton();
            daysLabel = new Label();
            daysUpDown = new BetterNumericUpDown();
            countLabel = new Label();
            countUpDown = new BetterNumericUpDown();
            countRadioButton = new RadioButton();
            timeRadioButton = new RadioButton();
            allRadioButton = new RadioButton();
            retentionGroupBox.SuspendLayout();
            ((ISupportInitialize)spaceUpDown).BeginInit();
            ((ISupportInitialize)daysUpDown).BeginInit();
            ((ISupportInitialize)countUpDown).BeginInit();
            SuspendLayout();
            retentionGroupBox.Controls.Add(spaceLabel);
            retentionGroupBox.Controls.Add(spaceUnitComboBox);
            retentionGroupBox.Controls.Add(spaceUpDown);
            retentionGroupBox.Controls.Add(spaceRadioButton);
            retentionGroupBox.Controls.Add(daysLabel);
            retentionGroupBox.Controls.Add(daysUpDown);
            retentionGroupBox.Controls.Add(countLabel);
            retentionGroupBox.Controls.Add(countUpDown);
            retentionGroupBox.Controls.Add(countRadioButton);
            retentionGroupBox.Controls.Add(timeRadioButton);
            retentionGroupBox.Controls.Add(allRadioButton);
            retentionGroupBox.Dock = DockStyle.Fill;
            retentionGroupBox.Location = new System.Drawing.Point(0, 0);
            retentionGroupBox.Name = a.Messages.gzo();
            retentionGroupBox.Size = new System.Drawing.Size(330, 144);
            retentionGroupBox.TabIndex = 4;
            retentionGroupBox.TabStop = false;
            retentionGroupBox.Text = a.Messages.gzp();
            spaceLabel.AutoSize = true;
            spaceLabel.Location = new System.Drawing.Point(104, 122);
            spaceLabel.Name = a.Messages.gzq();
            spaceLabel.Size = new System.Drawing.Size(203, 13);
            spaceLabel.TabIndex = 13;
            spaceLabel.Text = a.Messages.gzr();
            spaceUnitComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            spaceUnitComboBox.FormattingEnabled = true;
            spaceUnitComboBox.Items.AddRange(new object[] {
            a.Messages.gzn(),
            a.Messages.gzs()});
            spaceUnitComboBox.Location = new System.Drawing.Point(263, 98);
            spaceUnitComboBox.Name = a.Messages.gzt();
            spaceUnitComboBox.Size = new System.Drawing.Size(44, 21);
            spaceUnitComboBox.TabIndex = 12;
            spaceUpDown.Location = new System.Drawing.Point(209, 98);
            spaceUpDown.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            spaceUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            spaceUpDown.Name = a.Messages.gzu();
            spaceUpDown.Size = new System.Drawing.Size(48, 20);
            spaceUpDown.TabIndex = 11;
            spaceUpDown.TextAlign = HorizontalAlignment.Right;
            spaceUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            spaceRadioButton.AutoSize = true;
            spaceRadioButton.Location = new System.Drawing.Point(30, 98);
            spaceRadioButton.Name = a.Messages.gzv();
            spaceRadioButton.Size = new System.Drawing.Size(171, 17);
            spaceRadioButton.TabIndex = 10;
            spaceRadioButton.TabStop = true;
            spaceRadioButton.Text = a.Messages.gzw();
            spaceRadioButton.UseVisualStyleBackColor = true;
            spaceRadioButton.CheckedChanged += OnRadioButtonCheckedChanged;
            daysLabel.AutoSize = true;
            daysLabel.Location = new System.Drawing.Point(263, 73);
            daysLabel.Name = a.Messages.gzx();
            daysLabel.Size = new System.Drawing.Size(50, 13);
            daysLabel.TabIndex = 6;
            daysLabel.Text = a.Messages.gzy();
            daysUpDown.Location = new System.Drawing.Point(210, 69);
            daysUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            daysUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            daysUpDown.Name = a.Messages.gzz();
            daysUpDown.Size = new System.Drawing.Size(48, 20);
            daysUpDown.TabIndex = 5;
            daysUpDown.TextAlign = HorizontalAlignment.Right;
            daysUpDown.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            countLabel.AutoSize = true;
            countLabel.Location = new System.Drawing.Point(133, 47);
            countLabel.Name = a.Messages.haa();
            countLabel.Size = new System.Drawing.Size(167, 13);
            countLabel.TabIndex = 3;
            countLabel.Text = a.Messages.hab();
            countUpDown.Location = new System.Drawing.Point(81, 43);
            countUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            countUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            countUpDown.Name = a.Messages.hac();
            countUpDown.Size = new System.Drawing.Size(48, 20);
            countUpDown.TabIndex = 2;
            countUpDown.TextAlign = HorizontalAlignment.Right;
            countUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            countRadioButton.AutoSize = true;
            countRadioButton.Location = new System.Drawing.Point(30, 45);
            countRadioButton.Name = a.Messages.had();
            countRadioButton.Size = new System.Drawing.Size(50, 17);
            countRadioButton.TabIndex = 1;
            countRadioButton.TabStop = true;
            countRadioButton.Text = a.Messages.hae();
            countRadioButton.UseVisualStyleBackColor = true;
            countRadioButton.CheckedChanged += OnRadioButtonCheckedChanged;
            timeRadioButton.AutoSize = true;
            timeRadioButton.Location = new System.Drawing.Point(30, 71);
            timeRadioButton.Name = a.Messages.haf();
            timeRadioButton.Size = new System.Drawing.Size(177, 17);
            timeRadioButton.TabIndex = 4;
            timeRadioButton.TabStop = true;
            timeRadioButton.Text = a.Messages.hag();
            timeRadioButton.UseVisualStyleBackColor = true;
            timeRadioButton.CheckedChanged += OnRadioButtonCheckedChanged;
            allRadioButton.AutoSize = true;
            allRadioButton.Location = new System.Drawing.Point(30, 19);
            allRadioButton.Name = a.Messages.hah();
            allRadioButton.Size = new System.Drawing.Size(106, 17);
            allRadioButton.TabIndex = 0;
            allRadioButton.TabStop = true;
            allRadioButton.Text = a.Messages.hai();
            allRadioButton.UseVisualStyleBackColor = true;
            allRadioButton.CheckedChanged += OnRadioButtonCheckedChanged;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(retentionGroupBox);
            MinimumSize = new System.Drawing.Size(330, 120);
            Name = a.Messages.haj();
            Size = new System.Drawing.Size(330, 144);
            retentionGroupBox.ResumeLayout(false);
            retentionGroupBox.PerformLayout();
            ((ISupportInitialize)spaceUpDown).EndInit();
            ((ISupportInitialize)daysUpDown).EndInit();
            ((ISupportInitialize)countUpDown).EndInit();
            ResumeLayout(false);
        }
    }
}
