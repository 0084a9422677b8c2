/*
 * Shows found contacts in a grid bound to a six-column table that callers fill through AddContact
 * or ContactDataTable and empty with Remove_All_Rows_FromDT. Each row starts unchecked and carries
 * its contact ID in a hidden column. When the grid's current row changes, that row's ID goes to
 * OnFetchingContact; GetSelectedContactArrayList collects the IDs of checked rows or of all rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;

namespace SysFramework.Widgets.SysMessagingPreviewList.Contacts
{
    /// <summary>
    /// The list of found contacts: a grid over ContactDataTable with a check box per row. Picking a
    /// row asks the owner for the contact through OnFetchingContact.
    /// </summary>
    public class ContactListView : UserControl
    {
        /// <summary>
        /// Shared by the table and the grid columns generated from it; the ID lookups and the check
        /// test rely on these names matching.
        /// </summary>
        private const string COLUMN_CHECK = "Check";
        private const string COLUMN_CONTACT_ID = "ContactID";

        /// <summary>
        /// This control ignores the returned object; only the call matters here.
        /// </summary>
        public delegate object FetchContactObject(object p_objContactID);
        public event FetchContactObject OnFetchingContact;

        private DataTable m_dtContacts;
        private DataGridView m_dataGridView;

        public ContactListView()
        {
            m_dtContacts = new DataTable("ContactItem");
            // Column order matters: AddContact passes its values by position in this order.
            m_dtContacts.Columns.Add(COLUMN_CHECK, typeof(bool));
            m_dtContacts.Columns.Add(COLUMN_CONTACT_ID, typeof(object));
            m_dtContacts.Columns.Add("Name", typeof(string));
            m_dtContacts.Columns.Add("Company", typeof(string));
            m_dtContacts.Columns.Add("Email", typeof(string));
            m_dtContacts.Columns.Add("Phone", typeof(string));

            m_dataGridView = new DataGridView();
            m_dataGridView.Dock = DockStyle.Fill;
            m_dataGridView.AllowUserToAddRows = false;
            m_dataGridView.AllowUserToDeleteRows = false;
            m_dataGridView.RowHeadersVisible = false;
            m_dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_dataGridView.MultiSelect = false;
            m_dataGridView.DataSource = m_dtContacts;
            // The grid creates its columns from the table while binding, so the ID column can only
            // be hidden once binding completes; Contains guards against a binding without that
            // column.
            m_dataGridView.DataBindingComplete += delegate
            {
                if (m_dataGridView.Columns.Contains(COLUMN_CONTACT_ID))
                    m_dataGridView.Columns[COLUMN_CONTACT_ID].Visible = false;
            };
            m_dataGridView.SelectionChanged += new EventHandler(m_dataGridView_SelectionChanged);
            this.Controls.Add(m_dataGridView);
        }

        /// <summary>
        /// The table the grid shows; the result paging adds its rows here.
        /// </summary>
        public DataTable ContactDataTable
        {
            get { return m_dtContacts; }
        }

        public void AddContact(ContactItem p_objContact)
        {
            if (p_objContact == null)
                return;
            // Example: FirstName "Ann" with an empty LastName gives "Ann " trimmed to "Ann"; both
            // empty give an empty name. The check cell starts false.
            m_dtContacts.Rows.Add(false, p_objContact.Contact_ID, (p_objContact.FirstName + " " + p_objContact.LastName).Trim(),
                p_objContact.CompanyName, p_objContact.Email1Address, p_objContact.BusinessTelephoneNumber);
        }

        public void Remove_All_Rows_FromDT()
        {
            m_dtContacts.Rows.Clear();
        }

        public void UpdateGrid()
        {
            // From another thread the refresh is queued on the UI thread and the call returns
            // without waiting for it.
            if (m_dataGridView.InvokeRequired)
                m_dataGridView.BeginInvoke(new MethodInvoker(m_dataGridView.Refresh));
            else
                m_dataGridView.Refresh();
        }

        public void ChangeLanguage(object p_objLanguage)
        {
        }

        /// <summary>
        /// The contact IDs of the checked rows; with p_blCheckedOnly false, of all rows.
        /// </summary>
        public ArrayList GetSelectedContactArrayList(bool p_blCheckedOnly)
        {
            ArrayList l_lstIDs = new ArrayList();
            foreach (DataRow l_objRow in m_dtContacts.Rows)
            {
                // The bool test skips DBNull cells. Example: rows checked true, false and DBNull
                // give one ID when p_blCheckedOnly is true, three when false.
                if (!p_blCheckedOnly || (l_objRow[COLUMN_CHECK] is bool && (bool)l_objRow[COLUMN_CHECK]))
                    l_lstIDs.Add(l_objRow[COLUMN_CONTACT_ID]);
            }
            return l_lstIDs;
        }

        public DataRow Get_Current_Selected_Row()
        {
            // Null when nothing is current or the row is not bound to a DataRowView.
            if (m_dataGridView.CurrentRow == null)
                return null;
            DataRowView l_objRowView = m_dataGridView.CurrentRow.DataBoundItem as DataRowView;
            return l_objRowView == null ? null : l_objRowView.Row;
        }

        private void m_dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            DataRow l_objRow = Get_Current_Selected_Row();
            // With no subscriber or no current row, a selection change does nothing.
            if (l_objRow != null && OnFetchingContact != null)
                OnFetchingContact(l_objRow[COLUMN_CONTACT_ID]);
        }
    }
}
