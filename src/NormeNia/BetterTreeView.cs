/*
 * Draws node labels itself: a selected label gets the system highlight while the tree has focus
 * and an orchid fill otherwise, and the tree still draws lines, glyphs and indentation. It also
 * intercepts one reflected notify message and discards exceptions from its base handling.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace NormeNia
  {
  public class BetterTreeView : TreeView
    {
    private const int ReflectMessage = 0x2000;
    /// <summary>
    /// WndProc compares m.Msg with ReflectMessage + NotifyMessage to pick out notify messages
    /// reflected back to this control.
    /// </summary>
    private const int NotifyMessage = 78;

    /// <summary>
    /// Sequential layout lets Marshal.PtrToStructure map the fields, in declaration order, from the
    /// pointer in LParam.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct NotifyHeader
      {
      public IntPtr HwndFrom;
      public IntPtr IdFrom;
      public int Code;
      }

    private enum WindowMessage : int
      {
      Notify = 78,
      }

    private enum NotifyCode : uint
      {
      Null = 0x0,
      Click = 0xFFFFFFFE,
      CustomDraw = 0xFFFFFFF4,
      DoubleClick = 0xFFFFFFFD,
      KillFocus = 0xFFFFFFF8,
      RightClick = 0xFFFFFFFB,
      RightDoubleClick = 0xFFFFFFFA,
      Return = 0xFFFFFFFC,
      SetCursor = 0xFFFFFFEF,
      Unnamed9 = 0xFFFFFFF9,
      }

    /// <summary>
    /// Fills the background of the selected node while the tree lacks focus; Dispose releases it.
    /// </summary>
    private SolidBrush _SelectedBrush = new SolidBrush(Color.Orchid);

    public BetterTreeView()
      {
      // OwnerDrawText leaves lines, glyphs and indentation to the tree; OnDrawNode draws the
      // label's background and text.
      DrawMode = TreeViewDrawMode.OwnerDrawText;
      }


    protected override void OnDrawNode(DrawTreeNodeEventArgs e)
      {
      // Returns without drawing for missing arguments, nodes without a handle, invisible nodes and
      // nodes under a collapsed parent, so the label is not painted on that call.
      if (e == null || e.Node == null || e.Node.Handle == IntPtr.Zero || e.Node.IsVisible == false ||
         e.Graphics == null || !(e.Node.Parent == null || e.Node.Parent.IsExpanded))
        return;

      bool selected = (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected;

      bool treeViewHasFocus = e.Node.TreeView.Focused;

      // Only selected nodes get a background fill here.
      if (selected)
        e.Graphics.FillRectangle(treeViewHasFocus ? SystemBrushes.Highlight : _SelectedBrush, e.Bounds);

      // Uses the node font when one is set and the tree font otherwise. Selected text uses
      // HighlightText on both the highlight and the orchid fill.
      TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? e.Node.TreeView.Font, e.Bounds,
        selected ? SystemColors.HighlightText : e.Node.ForeColor, TextFormatFlags.VerticalCenter);
      }

    protected override void Dispose(bool disposing)
      {
      // Nulling the brush makes a second Dispose call skip it.
      if (_SelectedBrush != null)
        {
        _SelectedBrush.Dispose();
        _SelectedBrush = null;
        }

      base.Dispose(disposing);
      }

    protected override void WndProc(ref Message m)
      {
      bool isUpDown = false;

      // The header is read from LParam only when the message number matches, and its code is
      // compared with -12.
      if (m.Msg == ReflectMessage + NotifyMessage &&
          ((NotifyHeader) Marshal.PtrToStructure(m.LParam, typeof(NotifyHeader))).Code == -12)
        {

        // Base handling of this message runs inside the try, any exception from it is discarded,
        // and the flag keeps the message from reaching base.WndProc a second time below.
        try
          {
          base.WndProc(ref m);
          }
        catch (Exception) { }

        isUpDown = true;
        }

      // All other messages get normal handling exactly once.
      if (!isUpDown)
        base.WndProc(ref m);
      }


    }
  }
