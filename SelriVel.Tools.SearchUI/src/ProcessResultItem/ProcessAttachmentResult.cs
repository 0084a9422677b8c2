namespace SelriVel.Tools.SearchUI.ProcessResultItem
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Windows.Forms;

    using TORTEZA.SysMessagingItems;
    using PrinoVex.ISearch;

    /// <summary>
    /// Processes the attachment results of a search.
    /// </summary>
    public class ProcessAttachmentResult : ProcessResultItem
    {
        /// <summary>
        /// CLASS_NAME = "ProcessAttachmentResult";
        /// </summary>
        private const string CLASS_NAME = "ProcessAttachmentResult";

        /// <summary>
        /// Ways of adding the extension to a file name
        /// </summary>
        private enum enum_AddExtensionType
        {
            CHECK_AND_ADD_DEFAULT = 0,
            REPLACE_ANY_WAY = 1,
        }

        /// <summary>
        /// This function retrieves the value of the particular field from the given object.
        /// </summary>
        /// <param name="p_objectToInsert"></param>
        /// <param name="p_propertyName"></param>
        /// <returns>Value of the Particular Field</returns>
        protected override object tryGetPropertyValue(object p_objectToInsert, string p_propertyName)
        {
            object objResult = null;
            try
            {
                if (string.IsNullOrEmpty(p_propertyName))
                    return objResult;

                // Property names are matched ignoring case; FILENAME and FILESIZE get computed
                // values and all others go to the base lookup.
                switch (p_propertyName.ToUpper())
                {
                    case "FILENAME":
                        return GetFileNameForEmbededFile(p_objectToInsert);
                    case "FILESIZE":
                        return CalCulateSizeOfAttachment(p_objectToInsert);
                    default:
                        return base.tryGetPropertyValue(p_objectToInsert, p_propertyName);
                }
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "tryGetPropertyValue", excep);
            }
            // Null, not an empty string, is returned for a missing name or a failure, unlike the
            // mail result.
            return objResult;
        }

        /// <summary>
        /// This function calculate the size of attchment in EMbedded as well as normal format
        /// </summary>
        /// <param name="p_objToAdd"></param>
        /// <returns>Return Size of Attachment for embedded es Well as Normal Format</returns>
        private string CalCulateSizeOfAttachment(object p_objToAdd)
        {
            Attachment attachment = null;
            // The size is text in whole kilobytes, and "0" is the result for anything that is not
            // an attachment.
            string strValue = "0";
            try
            {
                if (!(p_objToAdd is Attachment))
                    return strValue;

                attachment = (Attachment)p_objToAdd;

                if (attachment.IsEmbeded)
                {
                    Mail mailItem = null;
                    try
                    {
                        if (attachment.EmbeddedMessage is Mail)
                        {
                            mailItem = (Mail)attachment.EmbeddedMessage;
                            // Embedded mails use integer division with no rounding up, so a
                            // 900-byte message shows "0" while a 2,560-byte one shows "2".
                            return Convert.ToString(mailItem.Size / 1024);
                        }
                    }
                    finally
                    {
                        mailItem = null;
                    }
                }
                else
                {
                    if (attachment.FileSize == 0)
                        return strValue;
                    // Non-empty files below one kilobyte show "1" rather than "0"; for example 300
                    // bytes gives "1" and 5,000 bytes gives "4".
                    return (Convert.ToString(attachment.FileSize / 1024)) == "0"
                        ? "1" : Convert.ToString(attachment.FileSize / 1024);
                }
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "CalCllateSizeOfAttachment", excep);
                return strValue;
            }
            finally
            {
                p_objToAdd = null;
                attachment = null;
            }
            // An embedded attachment whose message is not a Mail reaches here and shows "0".
            return strValue;
        }

        /// <summary>
        /// This Function is Responible for Getting File Name Desided On Embeeded File
        /// </summary>
        /// <param name="p_objToAdd"></param>
        /// <returns>Return the File name For Embedded Messages</returns>
        private string GetFileNameForEmbededFile(object p_objToAdd)
        {
            string strValue = string.Empty;
            Attachment attachment = null;
            try
            {
                if (p_objToAdd == null)
                    return strValue;

                if (!(p_objToAdd is Attachment))
                {
                    string p = "Can not handle attachment of type : " + p_objToAdd.GetType()?.ToString();
                    SearchUserControl.LogError(CLASS_NAME, "GetFileNameForEmbededFile", new Exception(p));
                    p = null;
                    return strValue;
                }

                attachment = (Attachment)p_objToAdd;

                strValue = attachment.FileName;
                // If File Name is Empty Than Rename it To Default Name
                // After that add the extension and then return the file
                if (string.IsNullOrEmpty(strValue))
                    strValue = "Untitled";

                if (attachment.IsEmbeded)
                {
                    // For embedded messages ".eml" is always appended to the last path part, so
                    // "report.msg" becomes "report.msg.eml".
                    strValue = InitializeFileName(strValue, enum_AddExtensionType.REPLACE_ANY_WAY);
                    // Since the name was set to "Untitled" when empty, this fallback to the mail
                    // subject only runs when InitializeFileName returns empty; the cast throws if
                    // the embedded message is not a Mail.
                    if (string.IsNullOrEmpty(strValue))
                    {
                        strValue = ((Mail)attachment.EmbeddedMessage).Subject;
                        strValue = InitializeFileName(strValue, enum_AddExtensionType.CHECK_AND_ADD_DEFAULT);
                    }
                }
                return strValue;
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetFileNameForEmbededFile", excep);
                return strValue;
            }
            finally
            {
                p_objToAdd = null;
                attachment = null;
            }
        }

        /// <summary>
        /// Add the file extension and return the complete file name
        /// </summary>
        /// <param name="p_fileName"></param>
        /// <param name="p_addExtensionType"></param>
        /// <returns>Returns the file name after adding extension values</returns>        
        private string InitializeFileName(string p_fileName, enum_AddExtensionType p_addExtensionType)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_fileName))
                {
                    // Trailing null characters are trimmed first so they neither remain in the
                    // name nor affect the extension check.
                    p_fileName = p_fileName.TrimEnd(new char[] { '\0' });
                    p_fileName = RemoveInvalidCharsFromFileName(p_fileName);
                    switch (p_addExtensionType)
                    {
                        case enum_AddExtensionType.CHECK_AND_ADD_DEFAULT:
                            // CHECK_AND_ADD_DEFAULT adds ".eml" only when there is no extension,
                            // so "Notes.txt" stays as is and "Notes" becomes "Notes.eml".
                            if (string.IsNullOrEmpty(Path.GetExtension(p_fileName)))
                            {
                                p_fileName = p_fileName + ".eml";
                            }
                            break;
                        case enum_AddExtensionType.REPLACE_ANY_WAY:
                            p_fileName = (Path.GetFileName(p_fileName) + ".eml");
                            break;
                    }
                }
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "InitializeFileName", excep);
            }
            // Null or empty input comes back unchanged, and on an exception the partly processed
            // name is returned.
            return p_fileName;
        }

        /// <summary>
        /// Remove the illegal invalid charactor form file name
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>Returns a sring type without invalid charactor.</returns>
        public string RemoveInvalidCharsFromFileName(string filename)
        {
            String sanitizedname = filename;
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                sanitizedname = sanitizedname.Replace(c, '_');
            }

            // Names are cut to 250 characters after replacement, which can drop an extension
            // already on a long name; a null name throws here.
            if (sanitizedname.Length > 250)
                sanitizedname = sanitizedname.Substring(0, 250);
            return sanitizedname;
        }

        /// <summary>
        ///  This function is used to Check or Uncheck all items of the given Table Page.
        /// </summary>
        /// <param name="p_TabPage"></param>
        /// <param name="p_CheckState"></param>
        internal void CheckOrUncheckAll(TabPage p_TabPage, bool p_CheckState)
        {
            try
            {
                // intCount is set but never read; m_ResultArray being null makes the whole call
                // fail into the log.
                int intCount = m_ResultArray.Count;
                // get the result view behind the given page
                TreeListViewForResults ucListViewForResults = p_TabPage.Controls[0] as TreeListViewForResults;

                if (ucListViewForResults.m_DataTableWithPaging.CheckedRows == null)
                {
                    if (p_CheckState) // If user pressed check, then fill all the items to the array.
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList(GetCheckedItems(PrinoVex.ISearch.ISearch.MessagingItemType.ATTACHMENT));
                    }
                    else // clear the array
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList();
                    }
                }
                else
                {
                    if (p_CheckState) // If user pressed check, then fill all the items to the array.
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows.Clear();
                        // An existing list is refilled from m_CheckRowIDForAttachment, while a
                        // missing list is filled from GetCheckedItems for ATTACHMENT.
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList(m_CheckRowIDForAttachment);
                    }
                    else // clear the array
                    {
                        ucListViewForResults.m_DataTableWithPaging.CheckedRows.Clear();
                    }
                }

                // now update the rows in the current viewpage.
                for (int i = 0; i < ucListViewForResults.m_treeListView.Rows.Count; i++)
                {
                    // Unlike the mail version there is no per-row catch, so one failing row stops
                    // the rest and skips the redraw.
                    if (p_CheckState)
                    {
                        ucListViewForResults.m_treeListView.Rows[i].Cells[(int)TreeListViewForResults.COLINDEX.CHECKSTATE].Value = CheckState.Checked;
                    }
                    else
                    {
                        ucListViewForResults.m_treeListView.Rows[i].Cells[(int)TreeListViewForResults.COLINDEX.CHECKSTATE].Value = CheckState.Unchecked;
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
        /// This function is used to Check or Uncheck all items of the given Table Page.
        /// </summary>
        internal void CheckOrUncheckAllResultArray(TabPage p_TabPage)
        {
            ArrayList checkedArray = null;
            bool found = false;
            try
            {
                // get the result view behind the given page
                TreeListViewForResults ucListViewForResults = p_TabPage.Controls[0] as TreeListViewForResults;

                if (ucListViewForResults.m_DataTableWithPaging.CheckedRows == null)
                {
                    // If the list is null then create a new list
                    ucListViewForResults.m_DataTableWithPaging.CheckedRows = new ArrayList();
                }

                checkedArray = ucListViewForResults.m_DataTableWithPaging.CheckedRows;


                // The toggle direction is judged by the first result only: if its ID is in the
                // list all result IDs are removed, otherwise all are added.
                if (checkedArray.Count != 0)
                {
                    // An empty m_ResultArray throws here when the list is not empty, and the outer
                    // catch ends the call silently.
                    PrinoVex.ISearch.ISearch.Result currentResult = m_ResultArray[0];
                    if (checkedArray.Contains(currentResult.ItemID))
                        found = true;
                    else
                        found = false;
                }

                if (found == true)
                {
                    foreach (PrinoVex.ISearch.ISearch.Result resultTemp in m_ResultArray)
                    {
                        try
                        {
                            if (checkedArray.Contains(resultTemp.ItemID))
                                checkedArray.Remove(resultTemp.ItemID);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    foreach (PrinoVex.ISearch.ISearch.Result resultTemp in m_ResultArray)
                    {
                        try
                        {
                            // Contains before Add keeps each ID in the list only once.
                            if (!checkedArray.Contains(resultTemp.ItemID))
                                checkedArray.Add(resultTemp.ItemID);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This function is used to get the "MessagingItemType".
        /// </summary>
        /// <returns>It returns type of the messaing item and us ATTACHMENT</returns>
        internal override MessagingItemType GetType()
        {
            return MessagingItemType.ATTACHMENT;
        }
    }
}
