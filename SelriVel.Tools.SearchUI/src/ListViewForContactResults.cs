/*
 * Shows contact search results by placing a contact grid inside the lower panel of the base
 * results control, while the base keeps the found-count header and its buttons. The paging table
 * passed in must be a contact result. Its create-table event is answered with the grid's own
 * DataTable, and each row it adds is pushed into the grid as a contact item. When the first row
 * arrives, and whenever the grid asks for a contact, the host is told to show progress and to
 * start a preview. Selection queries for toolbar actions are answered from the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using SysMessagingItems = TORTEZA.SysMessagingItems;
using SysMessagingPreviewList = SysFramework.Widgets.SysMessagingPreviewList;
using ProcessResultItem = SelriVel.Tools.SearchUI.ProcessResultItem;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// control to show the results for Contact 
    /// </summary>
    public class ListViewForContactResults : ListViewForResults
    {
        /// <summary>
        /// Used as the class label in every error log; the constructor also passes it as the method
        /// name.
        /// </summary>
        private const string CLASS_NAME = "ListViewForContactResults";
        /// <summary>
        /// Listview for contacts
        /// </summary>
        private SysMessagingPreviewList.Contacts.ContactListView m_contactListView;

        /// <summary>
        /// constructor to initialize ListViewForResult control
        /// </summary>
        /// <param name="p_dataTableWithPaging"></param>
        public ListViewForContactResults(DataTableWithPaging p_dataTableWithPaging)
            : base(p_dataTableWithPaging)
        {
            // Any failure is caught and logged. If the table is not a ProcessContactResult, the
            // as-cast yields null, so the grid is already added but no table events are hooked.
            try
            {
                // The base constructor has already built the header and the two-row layout; this
                // only creates this class's own component container.
                InitializeComponent();
                m_contactListView = new SysMessagingPreviewList.Contacts.ContactListView();
                m_contactListView.Dock = DockStyle.Fill;
                // Removing before adding keeps this instance's handler attached at most once.
                m_contactListView.OnFetchingContact -= new SysMessagingPreviewList.Contacts.ContactListView.FetchContactObject(m_contactListView_OnFetchingContact);
                m_contactListView.OnFetchingContact += new SysMessagingPreviewList.Contacts.ContactListView.FetchContactObject(m_contactListView_OnFetchingContact);
                // panelListView is the lower, fill-sized cell of the base layout.
                panelListView.Controls.Add(m_contactListView);

                (p_dataTableWithPaging as SelriVel.Tools.SearchUI.ProcessResultItem.ProcessContactResult).OnCreateDataTable -= new ProcessResultItem.ProcessContactResult.EventCreateDataTable(ListViewForContactResults_OnCreateDataTable);
                (p_dataTableWithPaging as SelriVel.Tools.SearchUI.ProcessResultItem.ProcessContactResult).OnAddDataTableRow -= new DataTableWithPaging.EventAddDataTableRow(ListViewForContactResults_OnAddDataTableRow);

                (p_dataTableWithPaging as SelriVel.Tools.SearchUI.ProcessResultItem.ProcessContactResult).OnCreateDataTable += new ProcessResultItem.ProcessContactResult.EventCreateDataTable(ListViewForContactResults_OnCreateDataTable);
                (p_dataTableWithPaging as SelriVel.Tools.SearchUI.ProcessResultItem.ProcessContactResult).OnAddDataTableRow += new DataTableWithPaging.EventAddDataTableRow(ListViewForContactResults_OnAddDataTableRow);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }
     

        #region Listview resultitem methods

        /// <summary>
        /// rest control contents
        /// </summary>
        internal override void Reset()
        {
            try
            {
                // Grid rows are cleared before the base blanks the count label and disables the
                // buttons.
                m_contactListView.Remove_All_Rows_FromDT();

                base.Reset();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Reset", ex);
            }
        }

        internal override void OnLanguageChanged(string p_language)
        {
            try
            {
                // Without a window handle Invoke cannot be used, so the call is dropped.
                if (!IsHandleCreated) return;

                if (this.InvokeRequired)
                {
                    // Re-runs this override on the UI thread; the virtual call lands back here,
                    // not in the base.
                    Invoke(new delegate_LanguageChanged(this.OnLanguageChanged), new object[] { p_language });
                    return;
                }
                else
                {
                    try
                    {
                        // The base header texts are refreshed first, then the grid's own labels.
                        base.OnLanguageChanged(p_language);
                        if (m_contactListView != null)
                        {
                            m_contactListView.ChangeLanguage((object)p_language);
                        }
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "OnLanguageChanged", ex);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                p_language = null;
            }
        }

        #endregion

        #region event handler for listview

        /// <summary>
        /// event handler to get the object of row to download the file
        /// </summary>
        /// <param name="p_obj"></param>
        private object m_contactListView_OnFetchingContact(object p_obj)
        {
            // Stays null if no host answers OnResultRequest or a step throws, and that null is
            // what the grid receives.
            object item = null;
            try
            {
                // Order matters: progress is shown, the host maps the grid's key to the full
                // result item, then the preview starts on this same thread with that item.
                m_OnShowProcessing(m_DataTableWithPaging.TableName);
                m_OnResultRequest(p_obj, out item);

                m_OnStartItemPreview(item);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_contactListView_OnFetchingContact", ex);
            }
            return item;
        }

        /// <summary>
        /// event handler to get the newly added datatable row to activate the view when it used by the fetchdatatable to add initial row
        /// </summary>
        /// <param name="p_objToAdd"></param>
        private bool ListViewForContactResults_OnAddDataTableRow(object p_objToAdd, Dictionary<string, object> p_extraColumns, int p_index)
        {
            try
            {
                if (m_contactListView != null)
                {
                    // A non-contact object fails this cast and the exception is logged, so that
                    // row is skipped.
                    m_contactListView.AddContact((SysMessagingItems.ContactItem)p_objToAdd);
                    // A count of exactly 1 means this is the first row, so the first contact is
                    // previewed automatically; later rows only extend the grid.
                    if (m_contactListView.ContactDataTable.Rows.Count == 1)
                    {
                        m_OnShowProcessing(m_DataTableWithPaging.TableName);
                        // The preview is queued on the thread pool so adding rows is not held up
                        // by it.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(m_OnStartItemPreview), p_objToAdd);
                    }
                    m_contactListView.UpdateGrid();
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ListViewForContactResults_OnCreateDataTable", ex);
            }
            // Always false, whatever happened above.
            return false;
        }


        /// <summary>
        /// event handler to get the created datatable by the DataTableWithPaging class
        /// </summary>
        private DataTable ListViewForContactResults_OnCreateDataTable(object p_objWithPartialValues)
        {
            try
            {
                // this is to set the context menu (which has to be set ater initialize component
                m_contactListView.ContextMenuStrip = this.m_GridViewContextMenu;

                if (m_contactListView != null)
                {
                    // Returning the grid's own table makes the paging class fill the same
                    // DataTable the grid shows.
                    return m_contactListView.ContactDataTable;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ListViewForContactResults_OnCreateDataTable", ex);
            }
            // The paging class gets null if the grid is missing or setting the menu threw.
            return null;
        }
        #endregion

        /// <summary>
        /// method which gets the itemlist selected by the tool bar button
        /// </summary>
        /// <returns></returns>
        internal override ArrayList GetSelectedItemObjects()
        {
            // This is also the value returned if the grid call throws, so callers never receive
            // null.
            System.Collections.ArrayList p_selectedItem = new System.Collections.ArrayList();

            try
            {
                p_selectedItem = m_contactListView.GetSelectedContactArrayList(true);

                if (p_selectedItem == null)
                    p_selectedItem = new ArrayList();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "addTreeListRow", ex);
            }

            return p_selectedItem;
        }

        /// <summary>
        /// method to get the current selected item from the contact list
        /// </summary>
        internal override ArrayList GetCurrentSelectedItemObject()
        {
            System.Collections.ArrayList p_selectedItem = new System.Collections.ArrayList();
            try
            {
                p_selectedItem = new ArrayList();
                // At most one row: the result holds that row's ContactID value, or stays empty
                // when no row is current.
                DataRow row = m_contactListView.Get_Current_Selected_Row();

                if (row != null)
                {
                    p_selectedItem.Add(row["ContactID"]);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getCurrentSelectedItemObject", ex);
            }

            return p_selectedItem;
        }


        protected override void Dispose(bool disposing)
        {
            // Disposes only this class's container; base.Dispose then handles the base's own
            // fields and child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
