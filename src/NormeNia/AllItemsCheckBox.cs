using System;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Three-state "check all" box: it shows whether none, some or all items of a list are
    /// checked, and checks or unchecks them all when clicked.
    /// </summary>
    internal class AllItemsCheckBox : CheckBox
    {
        internal delegate int ItemCountGetter();

        internal delegate int CheckedCountGetter();

        internal delegate void CheckStateSetter(bool isChecked);

        internal ItemCountGetter GetNumItems;

        internal CheckedCountGetter GetNumItemsSelected;

        internal CheckStateSetter SelectItems;

        /// <summary>
        /// Shown instead of the box's own text while every item is checked.
        /// </summary>
        internal string TextWhenChecked = string.Empty;

        private string textWhenNotChecked;

        public AllItemsCheckBox()
        {
            // The state follows the list, so a click must not cycle it on its own.
            this.AutoCheck = false;
        }

        /// <summary>
        /// Sets the state from the item counts. With setItems true the items are also set to
        /// match the resulting state.
        /// </summary>
        internal void Initialize(bool setItems)
        {
            int count = this.GetNumItems != null ? this.GetNumItems() : 0;
            int checkedCount = this.GetNumItemsSelected != null ? this.GetNumItemsSelected() : 0;

            CheckState state;
            if (checkedCount <= 0 || count <= 0)
            {
                state = CheckState.Unchecked;
            }
            else if (checkedCount >= count)
            {
                state = CheckState.Checked;
            }
            else
            {
                state = this.ThreeState ? CheckState.Indeterminate : CheckState.Unchecked;
            }

            this.CheckState = state;
            this.ShowStateText();

            if (setItems && this.SelectItems != null)
            {
                this.SelectItems(state == CheckState.Checked);
            }
        }

        private void ShowStateText()
        {
            if (this.textWhenNotChecked == null)
            {
                this.textWhenNotChecked = this.Text;
            }

            bool useCheckedText = this.CheckState == CheckState.Checked && !string.IsNullOrEmpty(this.TextWhenChecked);
            this.Text = useCheckedText ? this.TextWhenChecked : this.textWhenNotChecked;
        }

        /// <summary>
        /// A click on a fully checked box unchecks every item; any other state checks them all.
        /// The state is then read back from the list. The Click handlers run first, so a list
        /// that they load again keeps the ticks set here.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            bool checkAll = this.CheckState != CheckState.Checked;
            base.OnClick(e);

            if (this.SelectItems != null)
            {
                this.SelectItems(checkAll);
                this.Initialize(false);
            }
            else
            {
                this.CheckState = checkAll ? CheckState.Checked : CheckState.Unchecked;
                this.ShowStateText();
            }
        }
    }
}
