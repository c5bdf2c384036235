/*
 * Shows a LegendItem as a bordered label whose BackColor holds the legend color. SetItem loads the
 * color, the text and a tooltip from the item. Double-click and the context menu change only the
 * label color, through a named-color dialog, a ColorDialog, the item default or the system control
 * color. PushColor later copies that color into CurrentItem and reports whether it changed.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using App.Archiving;

namespace NormeNia
  {
  public class ColorLegendControl : UserControl
    {
    /// <summary>
    /// Set by SetItem; PushColor, ResetColor and the customize handler read its members, so SetItem
    /// must supply an item before they run.
    /// </summary>
    internal LegendItem CurrentItem;

    // ***************************************
    //  PRIVATE MEMBERS
    // ***************************************    

    // REQUIRED designer variable.
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label;
    private System.Windows.Forms.ToolTip labelToolTip;
    private System.Windows.Forms.ContextMenuStrip labelContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem compareFromAsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem customizeToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem selectCompareFromColorToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem resetColorToolStripMenuItem;
    /// <summary>
    /// Reused for each pick and seeded with the current color; AnyColor and FullOpen are set in
    /// InitializeComponent.
    /// </summary>
    private System.Windows.Forms.ColorDialog legendColorDialog;

    /// <summary>Initialize the ColorLegendControl.</summary>
    public ColorLegendControl()
      {
      InitializeComponent();
      }

    /// <summary>
    /// Writes the label color back only when it differs from the item color and returns true in
    /// that case. Color equality also compares whether a color is named, so Color.Red and
    /// Color.FromArgb(255, 0, 0) count as different and still trigger a write.
    /// </summary>
    internal bool PushColor()
      {
      bool colorChanged = false;

      if (CurrentItem.Color != LegendColor)
        {
        CurrentItem.Color = LegendColor;
        colorChanged = true;
        }

      return colorChanged;
      }

    /// <summary>Expose the BackColor of the label.</summary>
    [Category("Legend"), Browsable(true)]
    public Color LegendColor
      {
      // No separate field holds the color; the label BackColor is the only stored value, so
      // reading and writing this property go straight to the label.
      get
        {
        return label.BackColor;
        }
      set
        {
        label.BackColor = value;
        }
      }

    /// <summary>Expose the Text of the label.</summary>
    [Category("Legend"), Browsable(true)]
    public string LegendText
      {
      get
        {
        return label.Text;
        }
      set
        {
        label.Text = value;
        }
      }

    /// <summary>Expose the TextAlign of the label.</summary>
    [Category("Legend"), Browsable(true)]
    public ContentAlignment TextAlign
      {
      get
        {
        return label.TextAlign;
        }
      set
        {
        label.TextAlign = value;
        }
      }

    /// <summary>Load the ColorLegenControl.</summary>
    protected override void OnLoad(EventArgs e)
      {
      base.OnLoad(e);

      // The menu handlers are attached at load, so the menu items do nothing before the control
      // loads; the label double-click is wired in InitializeComponent.
      selectCompareFromColorToolStripMenuItem.Click += selectCompareFromColorToolStripMenuItem_Click;
      resetColorToolStripMenuItem.Click += resetColorToolStripMenuItem_Click;
      compareFromAsToolStripMenuItem.Click += compareFromAsToolStripMenuItem_Click;
      customizeToolStripMenuItem.Click += customizeToolStripMenuItem_Click;
      }

    internal void SetItem(LegendItem legendItem)
      {
      CurrentItem = legendItem;
      // CurrentItem is read here only when it is set, so a null item gives no item tooltip text.
      string tooltip = CurrentItem != null ? CurrentItem.ToolTipText : null;

      // For an item with ToolTipText "Free space" the tooltip becomes "Free space", a newline,
      // then the hint. With a null or blank text, concatenating onto the null string leaves only
      // the hint.
      if (!string.IsNullOrWhiteSpace(tooltip))
        tooltip += Environment.NewLine;

      tooltip += Messages.LegendToolTipHint;

      labelToolTip.SetToolTip(label, tooltip);

      // A null item keeps the color and text from before.
      if (CurrentItem != null)
        {
        LegendColor = CurrentItem.Color;
        LegendText = CurrentItem.Text;
        }

      SetToolTipActive();
      }

    internal void ResetColor()
      {
      // Changes only the label; CurrentItem keeps its old color until PushColor.
      LegendColor = CurrentItem.DefaultColor;
      }

    private void label_DoubleClick(object sender, EventArgs e)
      {
      ChooseNamedColor();
      }

    private void resetColorToolStripMenuItem_Click(object sender, EventArgs e)
      {
      ChooseNamedColor();
      }

    private void ChooseNamedColor()
      { 
      // A new dialog each time, preselected with the current color; the label changes only on OK.
      NamedColorDialog namedColorDialog = new NamedColorDialog();

      namedColorDialog.SelectItem(LegendColor);

      if (namedColorDialog.ShowDialog(FindForm()) == DialogResult.OK)
        LegendColor = namedColorDialog.GetColor();
      }

    private void selectCompareFromColorToolStripMenuItem_Click(object sender, EventArgs e)
      {
      ChooseColor();
      }

    private void ChooseColor()
      {
      // Seeding the dialog with the current color means Cancel leaves the label unchanged.
      legendColorDialog.Color = LegendColor;

      if (legendColorDialog.ShowDialog(FindForm()) == DialogResult.OK)
        LegendColor = legendColorDialog.Color;
      }

    private void customizeToolStripMenuItem_Click(object sender, EventArgs e)
      {
      LegendColor = CurrentItem.DefaultColor;
      }

    private void compareFromAsToolStripMenuItem_Click(object sender, EventArgs e)
      {
      LegendColor = SystemColors.Control;
      }

    internal void SetToolTipActive()
      {
      // The setting is read only at call time, so callers repeat this call after ShowToolTips
      // changes.
      labelToolTip.Active = App.Archiving.AppContext.settings.ShowToolTips;
      }

    // ***************************************
    //  PRIVATE METHODS
    // ***************************************    

    /// <summary>Clean up any resources being used.</summary>
    protected override void Dispose(bool disposing)
      {
      // The components container owns the tooltip and the context menu strip created with it in
      // InitializeComponent.
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
      }

    /// <summary>Required method for designer support. Do not modify the contents of this method with the code editor.</summary>
    private void InitializeComponent()
      {
      this.components = new System.ComponentModel.Container();
      this.label = new System.Windows.Forms.Label();
      this.labelContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.resetColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.selectCompareFromColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.customizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.compareFromAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.labelToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.legendColorDialog = new System.Windows.Forms.ColorDialog();
      this.labelContextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // label
      // 
      this.label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.label.ContextMenuStrip = this.labelContextMenuStrip;
      this.label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.label.Location = new System.Drawing.Point(0, 0);
      this.label.Name = "label";
      this.label.Size = new System.Drawing.Size(80, 21);
      this.label.TabIndex = 0;
      this.label.Text = "Sample Text";
      this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.label.DoubleClick += new System.EventHandler(this.label_DoubleClick);
      // 
      // labelContextMenuStrip
      // 
      this.labelContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetColorToolStripMenuItem,
            this.selectCompareFromColorToolStripMenuItem,
            this.customizeToolStripMenuItem,
            this.compareFromAsToolStripMenuItem});
      this.labelContextMenuStrip.Name = "labelContextMenuStrip";
      this.labelContextMenuStrip.ShowImageMargin = false;
      this.labelContextMenuStrip.Size = new System.Drawing.Size(151, 92);
      // 
      // resetColorToolStripMenuItem
      // 
      this.resetColorToolStripMenuItem.Name = "resetColorToolStripMenuItem";
      this.resetColorToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
      this.resetColorToolStripMenuItem.Text = "Compare From As";
      // 
      // selectCompareFromColorToolStripMenuItem
      // 
      this.selectCompareFromColorToolStripMenuItem.Name = "selectCompareFromColorToolStripMenuItem";
      this.selectCompareFromColorToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
      this.selectCompareFromColorToolStripMenuItem.Text = "Legacy Color";
      // 
      // customizeToolStripMenuItem
      // 
      this.customizeToolStripMenuItem.Name = "customizeToolStripMenuItem";
      this.customizeToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
      this.customizeToolStripMenuItem.Text = "Customize";
      // 
      // compareFromAsToolStripMenuItem
      // 
      this.compareFromAsToolStripMenuItem.Name = "compareFromAsToolStripMenuItem";
      this.compareFromAsToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
      this.compareFromAsToolStripMenuItem.Text = "Default To";
      // 
      // legendColorDialog
      // 
      this.legendColorDialog.AnyColor = true;
      this.legendColorDialog.FullOpen = true;
      this.legendColorDialog.ShowHelp = true;
      // 
      // ColorLegendControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.label);
      this.Name = "ColorLegendControl";
      this.Size = new System.Drawing.Size(80, 21);
      this.labelContextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);

      }
    }
  }
