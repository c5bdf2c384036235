/*
 * Shows a button that opens a ColumnsPopup of six backup-set columns, each keyed by its
 * BackupSetColumns value cast to uint. On each click it builds a new popup, raises ColumnsNeeded
 * so the owner can update CurrentColumns, and then loads that value into the popup state. When an
 * item is clicked, the popup state is cast back into CurrentColumns and ColumnsChanged reports it.
 * The tooltip follows the ShowToolTips setting each time SetToolTipActive is called.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NormeNia
  {
  public class BackupSetColumnsButton : UserControl
    {
    // ***************************************
    //  PRIVATE MEMBERS
    // ***************************************
    
    // REQUIRED designer variable.
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Button columnsButton;
    /// <summary>
    /// Created with the components container in InitializeComponent, so Dispose releases it with
    /// that container.
    /// </summary>
    private System.Windows.Forms.ToolTip columnsButtonToolTip;

    // ***************************************
    //  PUBLIC MEMBERS
    // ***************************************    
    
    /// <summary>Currently selected backup set columns.</summary>
    internal BackupSetColumns CurrentColumns = BackupSetColumns.All;

    /// <summary>Initialize the BackupSetColumnsButton.</summary>
    public BackupSetColumnsButton()
      {
      InitializeComponent();
      }

    private void columnsButton_Click(object senderObject, System.EventArgs e)
      {
      // A new popup is built and subscribed on every click.
      ColumnsPopup columnsPopup = new ColumnsPopup();

      // The uint ids passed here and ClickableItemState below both use the BackupSetColumns
      // values, which lets the state convert back to BackupSetColumns in columnsPopup_ItemClicked.
      columnsPopup.AddClickableItem((uint) BackupSetColumns.InfoColumn, Messages.InfoColumn, Messages.InfoColumnToolTip);
      columnsPopup.AddClickableItem((uint) BackupSetColumns.BackupSetNameColumn, Messages.BackupSetNameColumn, Messages.BackupSetNameColumnToolTip);
      columnsPopup.AddClickableItem((uint) BackupSetColumns.PathColumn, Messages.PathColumn, Messages.PathColumnToolTip);
      columnsPopup.AddClickableItem((uint) BackupSetColumns.StatusColumn, Messages.StatusColumn, Messages.StatusColumnToolTip);
      columnsPopup.AddClickableItem((uint) BackupSetColumns.LastUpdateTimeColumn, Messages.LastUpdateTimeColumn, Messages.LastUpdateTimeColumnToolTip);
      columnsPopup.AddClickableItem((uint) BackupSetColumns.BackupSetSizeColumn, Messages.BackupSetSizeColumn, Messages.BackupSetSizeColumnToolTip);

      columnsPopup.Font = Font;
      columnsPopup.ItemClicked += columnsPopup_ItemClicked;
      columnsPopup.AddToolStripItem(columnsButton);
      // Raised before the state is copied so handlers can update CurrentColumns first; moving it
      // after the next line would show the popup with the old selection.
      OnColumnsNeeded();
      columnsPopup.ClickableItemState = (uint) CurrentColumns;
      // The setting is read when the popup opens, so each popup follows the value current at that
      // moment.
      columnsPopup.ShowToolTips(App.Archiving.AppContext.settings.ShowToolTips);
      columnsPopup.Show(FindForm());
      }

    private void columnsPopup_ItemClicked(object sender, EventArgs e)
      {
      // The sender is the popup subscribed in columnsButton_Click.
      ColumnsPopup columnsPopup = sender as ColumnsPopup;

      // Stored before the event is raised, so ColumnsChanged handlers that read CurrentColumns see
      // the new value.
      CurrentColumns = (BackupSetColumns) columnsPopup.ClickableItemState;

      OnColumnsChanged(CurrentColumns);
      }

    /// <summary>Define the trigger for the ColumnsNeeded event.</summary>
    [System.ComponentModel.CategoryAttribute("Miscellaneous"), System.ComponentModel.DescriptionAttribute("Fired when owner must set columns.")]
    public event EventHandler<EventArgs> ColumnsNeeded;

    /// <summary>Fire the ColumnsNeeded event.</summary>
    private void OnColumnsNeeded()
      {
      // With no subscriber, nothing is raised and CurrentColumns keeps its current value.
      ColumnsNeeded?.Invoke(this, new EventArgs());
      }

    /// <summary>Define the trigger for the ColumnsChanged event.</summary>
    [System.ComponentModel.CategoryAttribute("Miscellaneous"), System.ComponentModel.DescriptionAttribute("Fired when columns have been changed.")]
    public event EventHandler<BackupSetColumnsEventArgs> ColumnsChanged;

    /// <summary>Fire the columnsChanged event.</summary>
    private void OnColumnsChanged(BackupSetColumns bsc)
      {
      ColumnsChanged?.Invoke(this, new BackupSetColumnsEventArgs(bsc));
      }

    internal void SetToolTipActive()
      {
      // The setting is read only here, so the method must be called again after ShowToolTips
      // changes.
      columnsButtonToolTip.Active = App.Archiving.AppContext.settings.ShowToolTips;
      }

    // ***************************************
    //  PRIVATE METHODS
    // ***************************************    

    /// <summary>Clean up any resources being used.</summary>
    protected override void Dispose(bool disposing)
      {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
      }

    /// <summary>Required method for designer support. Do not modify the contents of this method with the code editor.</summary>
    private void InitializeComponent()
      {
      this.components = new System.ComponentModel.Container();
      this.columnsButton = new System.Windows.Forms.Button();
      this.columnsButtonToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // columnsButton
      // 
      this.columnsButton.AutoSize = true;
      this.columnsButton.Location = new System.Drawing.Point(0, 0);
      this.columnsButton.Name = "columnsButton";
      this.columnsButton.Size = new System.Drawing.Size(57, 23);
      this.columnsButton.TabIndex = 0;
      this.columnsButton.Text = "Ʌ | V";
      this.columnsButtonToolTip.SetToolTip(this.columnsButton, "Columns");
      this.columnsButton.UseVisualStyleBackColor = true;
      this.columnsButton.Click += new System.EventHandler(this.columnsButton_Click);
      // 
      // BackupSetColumnsButton
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.columnsButton);
      this.Name = "BackupSetColumnsButton";
      this.Size = new System.Drawing.Size(57, 23);
      this.ResumeLayout(false);
      this.PerformLayout();

      }
    }
  }
