/*
 * Builds a DataTable whose columns come from an object's public fields and from header entries in
 * an XML file, then fills its rows by reflection from two source objects. CreateDataTable defines
 * the schema. It adds an optional leading bool "CheckAll" column, then one object column per
 * public field of the full-values object, then one column per header entry whose name is a public
 * property of the partial-values object. createDataRow and InsertValuesInDataTableRow fill each
 * new row from a field first and fall back to a property. Row methods act on m_dataTable, which
 * must be assigned first. Failures are logged through SearchUserControl.LogError and come back as
 * false or null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
namespace SelriVel.Tools.SearchUI
{
     public class ClassDataTable
    {
        /// <summary>
        /// Used as the source tag in every log call made by this class.
        /// </summary>
        private static readonly string CLASS_NAME = "ClassDataTable";
        /// <summary>
        /// The table every row method works on. While it is null, createDataRow returns null and no
        /// row is added.
        /// </summary>
        protected System.Data.DataTable m_dataTable;
        /// <summary>
        /// When true, CreateDataTable adds the "CheckAll" column first and
        /// InsertValuesInDataTableRow writes column 0 from getCheckBoxValue, so the two must agree
        /// that index 0 is that column.
        /// </summary>
        private bool m_addCheckBoxColumn;
        /// <summary>
        /// HEADER check-all CHECKBOX IS CLICKED
        /// </summary>
        private bool m_checkAll;

        public bool AddCheckBoxColumn
        {
            get { return m_addCheckBoxColumn; }
            set { m_addCheckBoxColumn = value; }
        }

        /// <summary>
        /// HEADER CHECKBOX IS CLICKED.
        /// </summary>
        public bool CheckAll
        {
            get { return m_checkAll; }
            set { m_checkAll = value; }
        }

        protected System.Data.DataTable DataTableForBinding
        {
            get { return m_dataTable; }
            set { m_dataTable = value; }
        }

        /// <summary>
        /// Fills every column of a row created by NewRow. Columns whose name is a key in
        /// MessageClass.m_HeaderColNamesAndTheirImages are image columns. Every other column takes
        /// a public field of p_objToInsertWithAllValues and falls back to a public property of
        /// p_objWithPartialValues. A null value leaves the column default. An exception in one
        /// column is logged and the loop goes on, so one bad column does not drop the row. False is
        /// returned only when something outside the loop throws, such as the column 0 write.
        /// Example: column "Subject" with field Subject = "Hi" stores "Hi".
        /// </summary>
        internal bool InsertValuesInDataTableRow(ref System.Data.DataRow p_dataRow, object p_objToInsertWithAllValues, object p_objWithPartialValues)
        {
            object objectToInsert = null;
            try
            {
                objectToInsert = p_objWithPartialValues;
                if (AddCheckBoxColumn)
                {
                    // Column 0 is taken to be the check column that CreateDataTable adds first.
                    p_dataRow[0] = getCheckBoxValue(p_objToInsertWithAllValues);
                }
                foreach (System.Data.DataColumn dataColumn in p_dataRow.Table.Columns)
                {
                    string columnName = dataColumn.ColumnName;
                    bool bIsColumnNameInHeaderFile = false;
                    try
                    {
                        object objectToAdd = null;

                        // With no map, or an empty one, every column falls through to the plain
                        // field and property path below.
                        if (MessageClass.m_HeaderColNamesAndTheirImages != null && MessageClass.m_HeaderColNamesAndTheirImages.Count > 0
                            && MessageClass.m_HeaderColNamesAndTheirImages.ContainsKey(columnName))
                        {
                            // Once a column is found in the map, the plain path is skipped even
                            // for objects that are not Mail items, so for those the column keeps
                            // its default value.
                            bIsColumnNameInHeaderFile = true;
                            objectToAdd = MessageClass.m_HeaderColNamesAndTheirImages[columnName];

                            // only for MAIL type
                            if (p_objWithPartialValues.GetType() == typeof(TORTEZA.SysMessagingItems.Mail))
                            {
                                // The Mail property named like the column is turned into text and
                                // parsed as a bool. A missing property gives null,
                                // Convert.ToString turns that into "", and "" or any text other
                                // than true/True leaves isAttached false.
                                bool isAttached;
                                bool.TryParse(Convert.ToString(tryGetPropertyValue(p_objWithPartialValues, columnName)), out isAttached);

                                Image image = null;
                                // A true flag stores the mapped image as bytes. A false flag
                                // stores null, so the cell holds no image.
                                if (isAttached)
                                {
                                    if (objectToAdd != null)
                                    {
                                        image = (Image)objectToAdd;
                                    }
                                    if (objectToAdd != null)
                                    {
                                        // The image's own raw format is passed as the fallback
                                        // format for imageToByteArray.
                                        objectToAdd = imageToByteArray(image, image.RawFormat);
                                    }
                                }
                                else
                                {
                                    objectToAdd = null;
                                }
                                p_dataRow[dataColumn] = objectToAdd;
                            }
                        }

                        // if the column name is not defined in the xml file then show it normally.
                        if (!bIsColumnNameInHeaderFile)
                        {
                            if (p_objToInsertWithAllValues != null)
                            {
                                // A field that exists but holds null counts the same as a missing
                                // field, so the property lookup below still runs.
                                objectToAdd = tryGetFieldValue(p_objToInsertWithAllValues, columnName);
                            }

                            // no check for datacolumn as partial value object donot include field
                            if (objectToAdd == null)
                            {
                                objectToAdd = tryGetPropertyValue(objectToInsert, columnName);
                            }

                            // Skipping null keeps the column's DefaultValue, which is the empty
                            // string for the field and string columns made by CreateDataTable.
                            if (objectToAdd != null)
                            {
                                p_dataRow[dataColumn] = objectToAdd;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "InsertValuesInDataTableRow:  dataColumn: " + columnName, e);
                    }
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "InsertValuesInDataTableRow", e);
                return false;
            }
            finally
            {
                objectToInsert = null;
                p_objWithPartialValues = null;
            }
            return true;
        }

        /// <summary>
        /// Converts image into the byte array.
        /// </summary>
        /// <param name="imageIn"></param>
        /// <returns></returns>
        private static byte[] imageToByteArray(Image imageIn, ImageFormat DefaultFormat)
        {
            try
            {
                if (imageIn != null)
                {
                    var ms = new MemoryStream();
                    if (imageIn.RawFormat.Equals(ImageFormat.Png))
                    {
                        imageIn.Save(ms, imageIn.RawFormat);
                    }
                    if (imageIn.RawFormat.Equals(ImageFormat.Bmp))
                    {
                        imageIn.Save(ms, ImageFormat.Bmp);
                    }
                    else if (imageIn.RawFormat.Equals(ImageFormat.Emf))
                    {
                        imageIn.Save(ms, ImageFormat.Emf);
                    }
                    else if (imageIn.RawFormat.Equals(ImageFormat.Exif))
                    {
                        imageIn.Save(ms, ImageFormat.Exif);
                    }
                    else if (imageIn.RawFormat.Equals(ImageFormat.Gif))
                    {
                        imageIn.Save(ms, ImageFormat.Gif);
                    }
                    else if (imageIn.RawFormat.Equals(ImageFormat.Icon))
                    {
                        imageIn.Save(ms, ImageFormat.Icon);
                    }
                    else if (imageIn.RawFormat.Equals(ImageFormat.Jpeg))
                    {
                        imageIn.Save(ms, ImageFormat.Jpeg);
                    }
                    else if (imageIn.RawFormat.Equals(ImageFormat.Png))
                    {
                        imageIn.Save(ms, ImageFormat.Png);
                    }
                    else if (imageIn.RawFormat.Equals(ImageFormat.Tiff))
                    {
                        imageIn.Save(ms, ImageFormat.Tiff);
                    }
                    else
                    {
                        // Used for raw formats outside the list above. InsertValuesInDataTableRow
                        // passes the image's own RawFormat here.
                        imageIn.Save(ms, DefaultFormat);
                    }

                    // ToArray returns all bytes written, whatever the stream's current position.
                    return ms.ToArray();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "imageToByteArray", e);
                return null;
            }
            finally
            {
                imageIn = null;
            }
        }

        /// <summary>
        /// Get CheckBox's Value . Default Value is false.
        /// </summary>
        /// <param name="p_objToInsertWithAllValues"></param>
        /// <returns></returns>
        protected virtual bool getCheckBoxValue(object p_objToInsertWithAllValues)
        {
            try
            {
                if (CheckAll)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "getCheckBoxValue", e);
                return false;
            }
            finally
            {
                p_objToInsertWithAllValues = null;
            }
        }

        /// <summary>
        /// Returns value from property
        /// </summary>
        /// <param name="p_objectToInsert"></param>
        /// <param name="p_propertyName"></param>
        /// <returns></returns>
        protected virtual object tryGetPropertyValue(object p_objectToInsert, string p_propertyName)
        {
            object value = null;
            try
            {
                PropertyInfo prop = GetProperty(p_objectToInsert, p_propertyName);

                if (null != prop && string.Equals(p_propertyName, prop.Name, StringComparison.OrdinalIgnoreCase))
                {
                    value = prop.GetValue(p_objectToInsert, null);
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "tryGetPropertyValue", e);
            }
            return value;
        }

        /// <summary>
        /// Returns value from field
        /// </summary>
        /// <param name="p_objectToInsert"></param>
        /// <param name="p_fieldName"></param>
        /// <returns></returns>
        protected virtual object tryGetFieldValue(object p_objectToInsert, string p_fieldName)
        {
            object value = null;
            try
            {
                FieldInfo field = p_objectToInsert.GetType().GetField(p_fieldName);

                if (null != field && string.Equals(p_fieldName, field.Name, StringComparison.OrdinalIgnoreCase))
                {
                    value = field.GetValue(p_objectToInsert);
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "tryGetFieldValue", e);
            }
            return value;
        }

        /// <summary>
        /// Add passed object to the data table
        /// </summary>
        /// <param name="p_objResult">Object to display its property in the grid view</param>
        /// <param name="p_objToAdd"></param>
        protected void AddDataTableRow(object p_objResult, object p_objToAdd, out bool p_success)
        {
            p_success = false;
            try
            {
                try
                {
                    //Create a new row from the table.
                    System.Data.DataRow dataRow = createDataRow(p_objResult, p_objToAdd);

                    //If the dataRow is not null then add it to the table.
                    if (dataRow != null)
                    {
                        //Add the row to the data table.
                        m_dataTable.Rows.Add(dataRow);
                        p_success = true;
                    }
                }
                catch (Exception e)
                {
                    SearchUserControl.LogError(CLASS_NAME, "AddDataTableRow", e);
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddDataTableRow", e);
            }
            finally
            {
                p_objResult = null;
                p_objToAdd = null;
            }
        }

        /// <summary>
        /// Create a new row for the passed object. If the properties of the object are not added in the Columns property of the table then null is returned.
        /// </summary>
        /// <param name="p_objResult"></param>
        /// <param name="p_objToAdd"></param>
        /// <returns></returns>
        protected System.Data.DataRow createDataRow(object p_objResult, object p_objToAdd)
        {
            System.Data.DataRow dataRow = null;
            try
            {
                if (m_dataTable == null)
                {
                    return dataRow;
                }

                //Create a new row.
                dataRow = m_dataTable.NewRow();

                //Set the column values from object to be added.
                if (InsertValuesInDataTableRow(ref dataRow, p_objResult, p_objToAdd))
                {
                    return dataRow;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "createDataRow", e);
                return null;
            }
            finally
            {
                // The return value is already captured when finally runs, so nulling the local
                // does not change what the caller gets.
                dataRow = null;
            }
        }

        /// <summary>
        /// Remove the row from the specified index.
        /// </summary>
        /// <param name="p_index"></param>
        /// <returns></returns>
        protected bool RemoveRowAt(int p_index)
        {
            bool isSuccess = false;
            try
            {
                m_dataTable.Rows.RemoveAt(p_index);
                isSuccess = true;
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "RemoveRowAt", e);
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Insert a row at the specified index.
        /// </summary>
        /// <param name="p_objResult"></param>
        /// <param name="p_objToAdd"></param>
        /// <param name="p_index"></param>
        /// <returns></returns>
        protected bool InsertRowAt(object p_objResult, object p_objToAdd, int p_index)
        {
            bool isSuccess = false;
            try
            {
                try
                {
                    //Create a row out of both objects.
                    System.Data.DataRow dataRow = createDataRow(p_objResult, p_objToAdd);

                    //If the dataRow was created successfully.
                    if (dataRow != null)
                    {
                        //Insert the row at the specified index.
                        m_dataTable.Rows.InsertAt(dataRow, p_index);
                        isSuccess = true;
                    }
                }
                catch (Exception e)
                {
                    SearchUserControl.LogError(CLASS_NAME, "InsertRowAt", e);
                    isSuccess = false;
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "InsertRowAt", e);
                isSuccess = false;
            }
            finally
            {
                p_objResult = null;
                p_objToAdd = null;
            }
            return isSuccess;
        }

        /// <summary>
        /// Creates a table out of the passed object.
        /// </summary>
        /// <param name="p_objWithPartialValues"></param>
        /// <returns></returns>
        internal virtual System.Data.DataTable CreateDataTable(object p_objWithAllValues, object p_objWithPartialValues, out Dictionary<string, GridViewHeaderDetails> p_dictionary)
        {
            //Create a new data table.
            string strResultType = p_objWithPartialValues.GetType().Name;
            System.Data.DataTable dataTable = new System.Data.DataTable(strResultType);
            p_dictionary = null;

            //Create a new column.
            System.Data.DataColumn dataColumn = null;

            //Should add a check box column?
            if (m_addCheckBoxColumn)
            {
                //create and add a new column for the check box.
                dataColumn = new System.Data.DataColumn("CheckAll", typeof(bool));
                dataColumn.DefaultValue = null;
                dataTable.Columns.Add(dataColumn);
                dataColumn = null;
            }

            try
            {
                if (p_objWithAllValues != null)
                {
                    // Each public field becomes an untyped column named like the field, which is
                    // the name InsertValuesInDataTableRow later looks up.
                    foreach (FieldInfo property in p_objWithAllValues.GetType().GetFields())
                    {
                        dataColumn = new System.Data.DataColumn(property.Name, typeof(object));
                        dataColumn.DefaultValue = string.Empty;
                        dataTable.Columns.Add(dataColumn);
                        dataColumn = null;
                    }
                }

                //Read the configuration XML file for headers.
                p_dictionary = ReadXML(strResultType);
                //Iterate over all the headers.
                foreach (var keyValuePair in p_dictionary)
                {
                    // A header whose name already exists as a field column makes Columns.Add
                    // throw. That entry is logged and skipped, and the remaining headers still get
                    // columns.
                    try
                    {
                        //If the results object has a property matching the header.
                        if (HasProperty(p_objWithPartialValues, keyValuePair.Key))
                        {
                            // Only "string" and "byte[]" are recognised in any letter case. Any
                            // other DataType text gives a string column.
                            System.Type columnDataType = GetType(keyValuePair.Value.DataType);
                            dataColumn = new System.Data.DataColumn(keyValuePair.Key, columnDataType);
                            //Set DefaultValue for prevent crash while add new row.
                            if (columnDataType == typeof(string))
                                dataColumn.DefaultValue = string.Empty;
                            else if (columnDataType == typeof(byte[]))
                                dataColumn.DefaultValue = null;
                            else
                                dataColumn.DefaultValue = string.Empty;


                            dataTable.Columns.Add(dataColumn);
                            dataColumn = null;
                        }
                    }
                    catch (Exception e)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "CreateDataTable", e);
                    }
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "CreateDataTable", e);
            }
            finally
            {
            }
            return dataTable;
        }

        /// <summary>
        /// Get all columns Datatypes
        /// </summary>
        /// <param name="ColumnType"></param>
        /// <returns></returns>
        private System.Type GetType(string ColumnType)
        {
            Type returntype = null;
            try
            {
                switch (ColumnType.ToLower())
                {
                    case "string":
                        returntype = typeof(string);
                        break;
                    case "byte[]":
                        returntype = typeof(byte[]);
                        break;
                    default:
                        returntype = typeof(string);
                        break;
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetType", e);
            }
            return returntype;
        }

        /// <summary>
        /// Reads the file GridViewHeaders.xml and fetches the headers list.
        /// </summary>
        /// <param name="p_name">Result type name whose headers are read.</param>
        /// <returns></returns>
        private Dictionary<string, GridViewHeaderDetails> ReadXML(string p_name)
        {
            //Create a new dictionary for all the headers.
            Dictionary<string, GridViewHeaderDetails> dictionary = new Dictionary<string, GridViewHeaderDetails>();
            try
            {
                string strReadText = new TORTEZA.MailExaminerCommon.FileProtection().DecryptXMLFile(MessageClass.m_gridViewHeadersXMLFileName);
                if (!string.IsNullOrEmpty(strReadText))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strReadText);

                    //foreach result node in the xml.
                    foreach (XmlNode node in xmlDoc.SelectNodes("Headers//" + p_name + "/Property"))
                    {
                        //Create a new GridviewHeader object.
                        GridViewHeaderDetails headerDetails = new GridViewHeaderDetails();
                        headerDetails.ColumnDispName = node.InnerText;
                        headerDetails.ColumnName = node.Attributes["name"].Value;
                        headerDetails.DataType = node.Attributes["DataType"].Value;
                        dictionary.Add(node.Attributes["name"].Value, headerDetails);
                        headerDetails = null;
                    }
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "ReadXMLError in reading XML file (\"GridViewHeaders.xml\") at path" + MessageClass.m_gridViewHeadersXMLFileName, e);
            }

            //Return the dictionary
            return dictionary;
        }

        /// <summary>
        /// Checks if the passed object has property or not.
        /// </summary>
        /// <param name="objectToCheck"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public bool HasProperty(object objectToCheck, string propertyName)
        {
            try
            {
                var v = GetProperty(objectToCheck, propertyName);
                return v != null; // null means has not the property.
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "HasProperty", e);
                return false;
            }
        }

        /// <summary>
        /// Returns the property of the passed object.
        /// </summary>
        /// <param name="objectToCheck"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public PropertyInfo GetProperty(object objectToCheck, string propertyName)
        {
            try
            {
                if (objectToCheck == null)
                {
                    return null;
                }
                return objectToCheck.GetType().GetProperty(propertyName);
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetProperty", e);
                return null;
            }
        }

        #region Nested Classes

        /// <summary>
        /// Holds one header entry from the XML. ColumnName comes from the name attribute (also the
        /// dictionary key), ColumnDispName from the inner text, and DataType is raw text that
        /// GetType interprets.
        /// </summary>
        public class GridViewHeaderDetails
        {
            internal string ColumnName;
            internal string ColumnDispName;
            internal string DataType;
        }

        #endregion
    }
}
