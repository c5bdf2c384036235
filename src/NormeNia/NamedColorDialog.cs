using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Dialog listing the named colours with a swatch each; OK returns the chosen colour.
    /// </summary>
    internal class NamedColorDialog : BaseForm
    {
        private readonly ListBox colorList = new ListBox();

        private readonly Button okButton = new Button();

        private readonly Button cancelButton = new Button();

        public NamedColorDialog()
        {
            this.colorList.DrawMode = DrawMode.OwnerDrawFixed;
            this.colorList.ItemHeight = 18;
            this.colorList.IntegralHeight = false;
            this.colorList.Dock = DockStyle.Fill;
            this.colorList.DrawItem += this.OnDrawColorItem;
            this.colorList.DoubleClick += this.OnColorDoubleClick;

            foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
            {
                Color color = Color.FromKnownColor(known);
                if (!color.IsSystemColor && color.A == 255)
                {
                    this.colorList.Items.Add(color);
                }
            }

            this.okButton.DialogResult = DialogResult.OK;

            this.Controls.Add(this.colorList);
            this.AddOkCancelButtons(this.okButton, this.cancelButton);
            this.SetDialogFrame(new Size(240, 347), FormBorderStyle.SizableToolWindow);
        }

        /// <summary>
        /// Selects the entry with the same colour value; a colour without a name is added at the
        /// top of the list.
        /// </summary>
        internal void SelectItem(Color color)
        {
            for (int i = 0; i < this.colorList.Items.Count; i++)
            {
                if (((Color)this.colorList.Items[i]).ToArgb() == color.ToArgb())
                {
                    this.colorList.SelectedIndex = i;
                    return;
                }
            }

            this.colorList.Items.Insert(0, color);
            this.colorList.SelectedIndex = 0;
        }

        internal Color GetColor()
        {
            return this.colorList.SelectedItem is Color ? (Color)this.colorList.SelectedItem : Color.Empty;
        }

        private void OnDrawColorItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
            {
                return;
            }

            Color color = (Color)this.colorList.Items[e.Index];
            Rectangle swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 28, e.Bounds.Height - 4);
            using (SolidBrush brush = new SolidBrush(color))
            {
                e.Graphics.FillRectangle(brush, swatch);
            }
            e.Graphics.DrawRectangle(SystemPens.WindowFrame, swatch);

            string name = color.IsNamedColor ? color.Name : ColorTranslator.ToHtml(color);
            TextRenderer.DrawText(e.Graphics, name, e.Font, new Point(swatch.Right + 6, e.Bounds.Top + 2), e.ForeColor);
            e.DrawFocusRectangle();
        }

        private void OnColorDoubleClick(object sender, EventArgs e)
        {
            if (this.colorList.SelectedIndex >= 0)
            {
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
