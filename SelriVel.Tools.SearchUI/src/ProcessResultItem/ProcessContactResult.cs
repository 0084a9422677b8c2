namespace SelriVel.Tools.SearchUI.ProcessResultItem
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using TORTEZA.SysMessagingItems;
    /// <summary>
    /// CLASS_NAME = "ProcessContactResult";
    /// </summary>
    internal class ProcessContactResult : ProcessResultItem
    {
        /// <summary>
        /// CLASS_NAME = "ProcessContactResult";
        /// </summary>
        private const string CLASS_NAME = "ProcessContactResult";

        /// <summary>
        /// Events for get all columns from funtion
        /// </summary>
        internal event EventCreateDataTable OnCreateDataTable;

        /// <summary>
        /// Return types of all extra here function enables all extra columns
        /// </summary> 
        internal delegate DataTable EventCreateDataTable(object p_objWithPartialValues);

        /// <summary>
        ///  Events Delegate.
        /// </summary> 
        internal event CreateView OnCreateView;

        /// <summary>
        ///  Events Delegate.
        /// </summary> 
        internal delegate void CreateView(DataTableWithPaging p_dataTableWithPaging);

        /// <summary>
        /// Gets and returns the type.
        /// </summary>
        /// <returns>The type of the type.</returns>
        internal override MessagingItemType GetType()
        {
            return MessagingItemType.CONTACTITEM;
        }

        /// <summary>
        /// This is for Creating Rows for Contact
        /// </summary>
        /// <param name="p_objWithAllValues"></param>
        /// <param name="p_objWithPartialValues"></param>
        /// <param name="p_dictionary"> Dictionary of the data type</param>
        /// <returns>The function return the type of the created table.</returns>        
        internal override DataTable CreateDataTable(object p_objWithAllValues, object p_objWithPartialValues, out Dictionary<string, ClassDataTable.GridViewHeaderDetails> p_dictionary)
        {
            DataTable dataTableGenerated = null;
            p_dictionary = null;
            try
            {
                // The table is built only on the first call; later calls only raise OnCreateView,
                // so the handler of OnCreateDataTable runs once per instance while m_dataTable
                // stays set.
                if (m_dataTable == null)
                {
                    // The table takes the runtime type name of the partial-values object, so a
                    // null object throws here and the call returns null after logging.
                    string strClassName = p_objWithPartialValues.GetType().Name;
                    m_dataTable = new DataTable(strClassName);
                    m_dataTable.TableName = strClassName;

                    // OnCreateView is raised before OnCreateDataTable, so view handlers see this
                    // instance before any generated table exists.
                    if (OnCreateView != null)
                        OnCreateView(this);

                    if (OnCreateDataTable != null)
                    {
                        dataTableGenerated = OnCreateDataTable(p_objWithPartialValues);
                    }
                    // With no handler attached, dataTableGenerated stays null and the method
                    // returns null even though m_dataTable was created.
                    if (dataTableGenerated != null)
                    {
                        // The generated table is renamed to match the runtime type name, whatever
                        // name the handler gave it.
                        dataTableGenerated.TableName = strClassName;
                    }
                }
                else
                {
                    if (OnCreateView != null)
                        OnCreateView(this);
                }
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "CreateDataTable", excep);
                // On failure the caller gets whatever table was produced before the exception, or
                // null, with p_dictionary still null.
                return dataTableGenerated;
            }
            finally
            {
                // These clear only the local copies of the parameters; the caller's objects are
                // untouched.
                p_objWithAllValues = null;
                p_objWithPartialValues = null;
            }

            return dataTableGenerated;
        }

        /// <summary>
        /// This function is for Creating Row And Adding in DataTable
        /// </summary>
        /// <param name="p_objResult"></param>
        /// <param name="p_objToAdd"></param> 
        /// <param name="p_index"></param> 
        /// <returns>The function returns whether the row is added to the datatable.</returns>
        protected override bool AddDataTableRow(object p_objResult, object p_objToAdd, int p_index)
        {
            bool boolResult = false;
            Dictionary<string, object> p_dictionaryOfextraColumnValues = null;
            string strFieldName = null;
            object valueForField = null;
            try
            {
                p_dictionaryOfextraColumnValues = new Dictionary<string, object>();
                // The field-name list is taken once from the first object added and reused for
                // every later row, so later objects of another type still use the first object's
                // names.
                if (ColumnsToHide == null)
                    ColumnsToHide = getAllFieldNames(p_objToAdd);

                foreach (string stringColumn in ColumnsToHide)
                {
                    try
                    {
                        strFieldName = stringColumn;
                        // Values are read from p_objResult while the names came from p_objToAdd,
                        // so both must expose the same field names.
                        valueForField = tryGetFieldValue(p_objResult, stringColumn);
                        // A duplicate field name throws on Add; the inner catch logs it and moves
                        // on, keeping the first value.
                        p_dictionaryOfextraColumnValues.Add(strFieldName, valueForField);
                    }
                    catch (Exception excep)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "AddDataTableRow, adding extraColumns.", excep);
                    }
                    finally
                    {
                        strFieldName = null;
                        valueForField = null;
                    }
                }

                // m_OnAddDataTableRow decides whether the row is added; any exception here reports
                // false.
                boolResult = m_OnAddDataTableRow(p_objToAdd, p_dictionaryOfextraColumnValues, p_index);
            }
            catch (Exception excep)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddDataTableRow", excep);
                boolResult = false;
            }
            finally
            {
                p_objResult = null;
                p_objToAdd = null;
                p_dictionaryOfextraColumnValues = null;
            }
            return boolResult;
        }
    }
}
