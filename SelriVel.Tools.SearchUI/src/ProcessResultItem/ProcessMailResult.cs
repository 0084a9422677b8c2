namespace SelriVel.Tools.SearchUI.ProcessResultItem
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Windows.Forms;

    using TORTEZA.SysMessagingItems;

    /// <summary>
    /// CLASS_NAME = "ProcessMailResult";
    /// </summary>
    internal class ProcessMailResult : ProcessResultItem
    {
        /// <summary>
        /// CLASS_NAME = "ProcessMailResult";
        /// </summary>
        private const string CLASS_NAME = "ProcessMailResult";

        /// <summary>
        /// This function retrieves the value of the particular field from the given object.
        /// From sender whoever 
        /// </summary>
        /// <param name="p_objectToInsert"></param>
        /// <param name="p_propertyName"></param>
        /// <returns>It returns property name then trys to inset value in property</returns>
        protected override object tryGetPropertyValue(object p_objectToInsert, string p_propertyName)
        {
            // An empty string, not null, is returned for a missing name or a failed lookup, so the
            // sender column shows blank text.
            object objResult = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(p_propertyName))
                    return objResult;

                // The comparison ignores case, so "SenderEmailAddress" and "senderemailaddress"
                // both route to GetFromValue.
                if (p_propertyName.ToUpper() == "SENDEREMAILADDRESS")
                    return GetFromValue(p_objectToInsert);

                return base.tryGetPropertyValue(p_objectToInsert, p_propertyName);
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "tryGetPropertyValue", excep);
            }
            return objResult;
        }

        /// <summary>
        /// This Function is Responsible for Get FromValue 
        /// </summary>
        /// <param name="p_objToAdd"></param>
        /// <returns>returns string value of name or address</returns>
        private string GetFromValue(object p_objToAdd)
        {
            string strValue = string.Empty;
            Mail mailItem = null;
            try
            {
                if (!(p_objToAdd is Mail))
                    return strValue;

                mailItem = (Mail)p_objToAdd;

                // The address wins over the name; the name is used only when the address is null
                // or empty, and an empty string results when both are.
                if (!string.IsNullOrEmpty(mailItem.SenderEmailAddress))
                    strValue = mailItem.SenderEmailAddress;
                else if (!string.IsNullOrEmpty(mailItem.SenderName))
                    strValue = mailItem.SenderName;
            }

            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetFromValue", excep);
            }
            finally
            {
                p_objToAdd = null;
                mailItem = null;
            }
            return strValue;
        }


        /// <summary>
        /// This function is used for to fetch particular object from 
        /// </summary>
        /// <param name="p_index"></param>
        /// <param name="p_objResult"></param>
        /// <param name="p_objToAdd"></param>
        /// <returns>It returns Whether it is rech One process or not ?</returns>
        internal override bool TryFetchObject(int p_index, out object p_objResult, out object p_objToAdd)
        {
            bool res = false;
            p_objResult = null;
            p_objToAdd = null;
            try
            {
                // The base fetch runs first; the file cleanup below acts on whatever object it
                // handed back, even when it returned false.
                res = base.TryFetchObject(p_index, out p_objResult, out p_objToAdd);

                if (p_objToAdd != null && (p_objToAdd is Mail))
                {
                    string filePath = (p_objToAdd as Mail).m_strEMLFilePath;
                    if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                    {
                        FileInfo fileInfo = new FileInfo(filePath);
                        // Only message files in the destination folder are deleted, so files
                        // elsewhere on disk are left in place; the comparison is exact and
                        // case-sensitive on the directory text.
                        if (fileInfo.DirectoryName.Equals(MessageClass.str_DestinationPath))
                        {
                            // The file is removed as soon as the object is fetched, so anything
                            // needing the file path afterwards will find it gone.
                            DeleteFile(filePath);
                        }
                    }
                    filePath = null;
                }
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "TryFetchObject", excep);
                res = false;
            }
            return res;
        }

        /// <summary>
        /// This Function is Responsible for Delete File 
        /// </summary>
        /// <param name="FilePath"></param>
        internal void DeleteFile(string FilePath)
        {
            try
            {
                // check that the file exists before you delete it
                if (File.Exists(FilePath))
                {
                    // Any failure to delete, such as a locked file, is swallowed without logging,
                    // and the file is left behind.
                    File.Delete(FilePath);
                }
            }
            catch (Exception)
            {
            }
        }        

        /// <summary>
        /// This function is used to Check or Uncheck all items of the given Table Page.
        /// </summary>
        /// <param name="p_TabPage"></param>
        /// <param name="p_CheckState"></param>
        /// <returns>It returns Information About Check Or Uncheck</returns>
        internal void CheckOrUncheckAll(TabPage p_TabPage, bool p_CheckState)
        {
            try
            {
                // get the result view behind the given page
                TreeListViewForResults ucListViewForResults = p_TabPage.Controls[0] as TreeListViewForResults;

                // A null list is first replaced by a new one so later clicks take the else branch.
                if (ucListViewForResults.m_DataTableWithPaging.CheckedRows == null)
                {
                    if (p_CheckState) // check the operation
                    {
                        // With no list yet, checking fills it from GetCheckedItems for MAIL items,
                        // not from m_CheckRowIDForMail.
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList(GetCheckedItems(PrinoVex.ISearch.ISearch.MessagingItemType.MAIL));
                    }
                    else // Uncheck
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList();
                    }
                }
                else
                {
                    if (p_CheckState) // If user pressed check, then fill all the items to the array.
                    {
                        // The old list is cleared before being replaced; any other holder of that
                        // same list object sees it empty.
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows.Clear();
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList(GetCheckedItems(PrinoVex.ISearch.ISearch.MessagingItemType.MAIL));
                    }
                    else // clear the array
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows.Clear();
                    }
                }

                // now update the rows in the current viewpage.
                for (int intRow = 0; intRow < ucListViewForResults.m_treeListView.Rows.Count; intRow++)
                {
                    try
                    {
                        if (p_CheckState)
                        {
                            // One bad row is logged and skipped so the remaining rows still get
                            // their check state.
                            ucListViewForResults.m_treeListView.Rows[intRow].Cells[(int)TreeListViewForResults.COLINDEX.CHECKSTATE].Value = CheckState.Checked;
                        }
                        else
                        {
                            ucListViewForResults.m_treeListView.Rows[intRow].Cells[(int)TreeListViewForResults.COLINDEX.CHECKSTATE].Value = CheckState.Unchecked;
                        }
                    }
                    catch (Exception excep)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "CheckOrUncheckAll", excep);
                    }
                }

                // Update repaints invalidated areas now and Refresh forces a full redraw so the
                // new check states show at once.
                ucListViewForResults.m_treeListView.Update();
                ucListViewForResults.m_treeListView.Refresh();
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "CheckOrUncheckAll", excep);
            }
        }

        /// <summary>
        /// This function is used to Check or Uncheck all items of the given Table Page.
        /// </summary>
        /// <param name="p_TabPage"></param>
        /// <param name="p_CheckState"></param>
        /// <returns>It returns Information About Check Or Uncheck</returns>
        internal void CheckAllMultiSelected(TabPage p_TabPage, bool p_CheckState)
        {
            try
            {
                // get the result view behind the given page
                TreeListViewForResults ucListViewForResults = p_TabPage.Controls[0] as TreeListViewForResults;

                if (ucListViewForResults.m_DataTableWithPaging.CheckedRows == null)
                {
                    if (p_CheckState) // check the operation
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList(GetCheckedItems(PrinoVex.ISearch.ISearch.MessagingItemType.MAIL));
                    }
                    else // Uncheck
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList();
                    }
                }
                else
                {
                    if (p_CheckState) // If user pressed check, then fill all the items to the array.
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows.Clear();
                        // Unlike CheckOrUncheckAll, an existing list is refilled from
                        // m_CheckRowIDForMail, the stored row IDs, rather than from
                        // GetCheckedItems.
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList(m_CheckRowIDForMail);
                    }
                    else // clear the array
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows.Clear();
                    }
                }

                // now update the rows in the current viewpage.
                for (int intRow = 0; intRow < ucListViewForResults.m_treeListView.Rows.Count; intRow++)
                {
                    try
                    {
                        if (p_CheckState)
                        {
                            ucListViewForResults.m_treeListView.Rows[intRow].Cells[(int)TreeListViewForResults.COLINDEX.CHECKSTATE].Value = CheckState.Checked;
                        }
                        else
                        {
                            ucListViewForResults.m_treeListView.Rows[intRow].Cells[(int)TreeListViewForResults.COLINDEX.CHECKSTATE].Value = CheckState.Unchecked;
                        }
                    }
                    catch (Exception excep)
                    {
                        // Errors are logged under the name CheckOrUncheckAll, so log entries from
                        // both methods look alike.
                        SearchUserControl.LogError(CLASS_NAME, "CheckOrUncheckAll", excep);
                    }
                }

                ucListViewForResults.m_treeListView.Update();
                ucListViewForResults.m_treeListView.Refresh();
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "CheckOrUncheckAll", excep);
            }
        }

        /// <summary>
        /// This function is used to get the "MessagingItemType".
        /// </summary>
        /// <returns>It returns type of the messaing item and us MAIL</returns>
        internal override MessagingItemType GetType()
        {
            return MessagingItemType.MAIL;
        }
    }
}
