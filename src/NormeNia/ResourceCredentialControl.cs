using System;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Picks the stored login a resource connects with. The empty first entry stands for the
    /// login found by the resource's path.
    /// </summary>
    internal class ResourceCredentialControl : UserControl
    {
        private readonly ComboBox credentialBox;

        public ResourceCredentialControl()
        {
            this.credentialBox = new ComboBox();
            this.credentialBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.credentialBox.Dock = DockStyle.Fill;
            this.Controls.Add(this.credentialBox);

            // The control is never lower than its list box.
            this.MinimumSize = new System.Drawing.Size(0, this.credentialBox.PreferredHeight);
        }

        /// <summary>
        /// Reads the stored logins again; the chosen one stays chosen while it is still there.
        /// </summary>
        internal void UpdateResourceList()
        {
            string chosen = this.GetResourceName();

            this.credentialBox.Items.Clear();
            this.credentialBox.Items.Add(string.Empty);
            foreach (Credential credential in ListCopier<Credential>.CopyListLocked(AppContext.backupManager.credentials).OrderBy(credential => credential.Name, StringComparer.CurrentCultureIgnoreCase))
            {
                this.credentialBox.Items.Add(credential.Name);
            }

            this.credentialBox.SelectedIndex = 0;
            this.SetResourceName(chosen);
        }

        /// <summary>
        /// Chooses the stored login of that name; a name no login has changes nothing. The list is
        /// read on first use.
        /// </summary>
        internal void SetResourceName(string name)
        {
            if (this.credentialBox.Items.Count == 0)
            {
                this.UpdateResourceList();
            }

            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            foreach (object item in this.credentialBox.Items)
            {
                if (string.Compare((string)item, name, true) == 0)
                {
                    this.credentialBox.SelectedItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// The name of the chosen login, empty for the one found by path.
        /// </summary>
        internal string GetResourceName()
        {
            return this.credentialBox.SelectedItem as string ?? string.Empty;
        }
    }
}
