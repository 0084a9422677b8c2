using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SelriVel.Tools.SearchUI
{
    /// ---------------------------------------------------------------
    /// CLASS NAME: MultimapDictionary
    /// <summary>
    /// Purpose: Creating dictionary with multiple values
    /// </summary>
    ///----------------------------------------------------------------
    [Serializable]
    class MultimapDictionary
    {
         private const String CLASS_NAME = "MultimapDictionary";
        private int m_count;
        /// <summary>
        /// Each key maps to a list of values in insertion order. Duplicate values under one key are
        /// kept. Keys use the default string comparer, which is case-sensitive.
        /// </summary>
        private Dictionary<string, ArrayList> m_dictionary;

        /// ---------------------------------------------------------------
        /// Name: Count
        /// <summary>
        /// Purpose: To give the number of keys
        /// </summary>
        ///----------------------------------------------------------------
        public int Count
        {
            // Counts keys, not values. For example, "a"→{1,2} and "b"→{3} give 2.
            get { return m_dictionary.Count; }
        }
        
        /// ---------------------------------------------------------------
        /// Name: ObjMultimapDictionary
        /// <summary>
        /// Purpose: gets or sets the underlying dictionary
        /// </summary>
        ///----------------------------------------------------------------
        public Dictionary<String, ArrayList> ObjMultimapDictionary
        {
            get { return m_dictionary; }
            // The instance keeps the caller's own dictionary, not a copy, so a change through
            // either reference is seen by both. An assigned dictionary may bring in empty lists.
            set { m_dictionary = value; }
        }

        /// ---------------------------------------------------------------
        /// Name: MultimapDictionary()
        /// <summary>
        /// Purpose: constructor for MultimapDictionary
        /// </summary>
        ///----------------------------------------------------------------
        public MultimapDictionary()
        {
            try
            {
                m_dictionary = new Dictionary<string, ArrayList>();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, ex);
            }

        }
        /// ---------------------------------------------------------------
        /// Name: ~MultimapDictionary()
        /// <summary>
        /// Purpose: destructor for MultimapDictionary
        /// </summary>
        ///----------------------------------------------------------------
        ~MultimapDictionary()
        {
            try
            {
                m_dictionary = null;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Destructor MultimapDictionary", ex);
            }
        }

        /// ---------------------------------------------------------------
        /// Name: Add()
        /// <summary>
        /// Purpose: Add the key and values to dictionary
        /// </summary>
        /// <param name="p_key">key</param>
        /// <param name="p_value">value</param>
        ///----------------------------------------------------------------
        public void Add(String p_key, object p_value)
        {
            try
            {
                ArrayList tmpArr;

                // The list for a key is created when its first value is added. A null key makes
                // the lookup throw; the error is logged and nothing is added.
                if (!m_dictionary.TryGetValue(p_key, out tmpArr))
                {
                    tmpArr = new ArrayList();
                    m_dictionary.Add(p_key, tmpArr);
                }

                tmpArr.Add(p_value);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Add", ex);
            }
        }
        /// ---------------------------------------------------------------
        /// Name: AddRange()
        /// <summary>
        /// Purpose: Add the key and values to dictionary
        /// </summary>
        /// <param name="p_key">key</param>
        /// <param name="p_values">values</param>
        ///----------------------------------------------------------------
        public void AddRange(String p_key, ArrayList p_values)
        {
            try
            {
                ArrayList tmpArr;

                if (!m_dictionary.TryGetValue(p_key, out tmpArr))
                {
                    tmpArr = new ArrayList();
                    m_dictionary.Add(p_key, tmpArr);
                }
                // If p_values is null, the key has already been added with an empty list by the
                // time the loop throws.
                foreach (object p_value in p_values)
                {
                    tmpArr.Add(p_value);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Add", ex);
            }
        }
        /// ---------------------------------------------------------------
        /// Name: Remove()
        /// <summary>
        /// Purpose:Removes the key and values from the dictionary
        /// </summary>
        /// <param name="p_key">key</param>
        /// <param name="p_value">value</param>
        ///----------------------------------------------------------------
        public void Remove(String p_key, object p_value)
        {
            try
            {
                ArrayList tmpArr;
                if (m_dictionary.TryGetValue(p_key, out tmpArr))
                {
                    // ArrayList.Remove drops only the first element equal by Equals, so a value
                    // added twice needs two calls.
                    tmpArr.Remove(p_value);
                    // Dropping the key once its list is empty keeps Count equal to the number of
                    // keys that still hold values.
                    if (tmpArr.Count == 0)
                    {
                        m_dictionary.Remove(p_key);
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Remove", ex);
            }
        }
        /// ---------------------------------------------------------------
        /// Name: TryGetValue()
        /// <summary>
        /// Purpose: To get the list of values by providing the key
        /// </summary>
        /// <param name="p_key">key</param>
        /// <returns>arraylist of values</returns>
        ///----------------------------------------------------------------
        public Boolean TryGetValue(String p_key, out ArrayList p_valueList)
        {
            Boolean b_ValueObtained = false;
            p_valueList = new ArrayList();
            
            try
            {
                // On a miss, the lookup sets p_valueList to null, replacing the empty list above.
                // For a null key, the lookup throws and the caller gets false with the empty list.
                // On a hit, the stored list itself is returned, so changes made to it change the
                // dictionary.
                if (m_dictionary.TryGetValue(p_key, out p_valueList))
                {
                    b_ValueObtained = true;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "TryGetValue", ex);
            }
            return b_ValueObtained;
        }

    }
}
