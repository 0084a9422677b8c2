/*
 * Checks and stores the input of a ProximitySearch view, then turns it into a QueryBuilderClass
 * with a single filter. Validate must run first: it copies the search text and the distance into
 * shared fields, and GenerateQueryBuilderClass only reads those fields. If Validate has never
 * stored them, the query uses an empty word list and a distance of -1.
 */
using System;

namespace SelriVel.Tools.SearchUI.Classes
{
    class ProximitySearchPresenter
    {
        private const string CLASS_NAME = "ProximitySearchPresenter";
        private SelriVel.Tools.SearchUI.UserControls.ProximitySearch m_ProximitySearch = null;
        /// <summary>
        /// Raw search text, stored only when it contains at least two space-separated words.
        /// </summary>
        internal string m_strWordList = ("");
        /// <summary>
        /// Distance, stored only when it is zero or more. It stays -1 until then and keeps its
        /// previous value when a later check fails.
        /// </summary>
        internal decimal m_strDistanceValue = -1;

        public ProximitySearchPresenter(SelriVel.Tools.SearchUI.UserControls.ProximitySearch p_ProximitySearch)
        {
            m_ProximitySearch = p_ProximitySearch;
        }

        /// <summary>
        /// Returns false with an alert when the text is empty or has fewer than two words, and
        /// false without an alert for a negative distance. The split uses only the space character,
        /// so "alpha  beta" counts as two words, while two words joined by a tab count as one. When
        /// called off the UI thread, it calls itself through Invoke. An exception is logged and the
        /// value held at that point is returned, which is true if nothing had changed it.
        /// </summary>
        internal bool Validate()
        {
            bool validate = true;
            try
            {
                if (m_ProximitySearch.InvokeRequired)
                {
                    validate = (bool)m_ProximitySearch.Invoke(new NoParamDelegateWithBooleanReturnType(Validate));
                }
                else
                {
                    if (!String.IsNullOrEmpty(m_ProximitySearch.textBox_ProximityGlobalSearch.Text))
                    {
                        string sSearch = m_ProximitySearch.textBox_ProximityGlobalSearch.Text;
                        string[] stringWords = sSearch.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (stringWords.Length >= 2)
                        {
                            validate = true;
                            // The whole text is kept rather than the split words, so extra spaces
                            // reach the filter unchanged.
                            m_strWordList = sSearch;
                        }
                        else
                        {
                            validate = false;
                            SysFramework.Tools.SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.SPECIFY_TWO_WORDS, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.ERROR);
                        }

                        // The distance is read and checked even when the word check has failed,
                        // but a negative value sets the result to false without showing an alert.
                        // Mono's NumericUpDown can leave a typed distance out of its Value (every
                        // other edit), so the typed text is read; Value when it is no number.
                        decimal dDistanceValue;
                        if (!decimal.TryParse(m_ProximitySearch.numericUpDown_Distance.Text, out dDistanceValue))
                        {
                            dDistanceValue = m_ProximitySearch.numericUpDown_Distance.Value;
                        }
                        if (dDistanceValue >= 0)
                        {
                            m_strDistanceValue = dDistanceValue;
                        }
                        else
                        {
                            validate = false;
                        }
                    }
                    else
                    {
                        validate = false;
                        SysFramework.Tools.SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.SPECIFY_SEARCH_STRING, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.ERROR);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("ProximitySearchPresenter->Validate:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearchPresenter->Validate:: StackTrace:'" + ex.StackTrace + "'");

            }
            return validate;
        }

        private delegate bool NoParamDelegateWithBooleanReturnType();

        /// <summary>
        /// Adds one text filter on the field "All" with the stored word list and with the distance
        /// as text. decimal.ToString follows the current culture, so 2.5 may become "2,5".
        /// </summary>
        internal QueryBuilderClass GenerateQueryBuilderClass()
        {
            QueryBuilderClass queryBuilderclass = null;
            try
            {
                queryBuilderclass = new QueryBuilderClass();
                queryBuilderclass.AddTextFilterToFiltersList("All", m_strWordList, m_strDistanceValue.ToString(), "1", MessagingItemType.MAIL, FilterType.None);
                queryBuilderclass.m_globalFilter = m_strWordList;
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("ProximitySearchPresenter->GenerateQueryBuilderClass:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearchPresenter->GenerateQueryBuilderClass:: StackTrace:'" + ex.StackTrace + "'");

            }
            return queryBuilderclass;
        }
    }
}
