using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SelriVel.UI.MailPreview;

namespace SysFramework.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Base of the item previews: a tab control with the item's normal view (header lines and the
    /// body, with the search hits highlighted) and its properties. The body goes through
    /// OnGetHighlightedHtmlBody, which marks hits as span elements with a background colour; the
    /// view shows the text in a RichTextBox with those spans in that colour and in bold.
    /// </summary>
    public class SysPreviewTabControl : UserControl
    {
        #region Nested types

        /// <summary>
        /// Which tabs a preview shows.
        /// </summary>
        public struct TabsVisibilityDetails
        {
            public bool AttachmentView;
            public bool CalendarPropertiesView;
            public bool CommentsView;
            public bool ContactView;
            public bool ContactPropertyView;
            public bool AttachmentPropertiesView;
            public bool EmailHopView;
            public bool HexView;
            public bool HTMLView;
            public bool MailPropertiesView;
            public bool MessageHeaderView;
            public bool MIMEView;
            public bool NormalMailView;
            public bool RTFView;
            public bool HierarchicalView;
            public bool CalendarView;
        }

        public delegate object RequestItem(object p_itemID);
        public delegate string GetHighlightedHtmlBody(string p_body);
        public delegate Dictionary<string, HighlightTokens[]> delegate_OnGetHighlightTokens();
        public delegate void HideProcessing(string p_itemType);
        public delegate void ShowProcessing(string p_itemType);
        public delegate void NonHtmlBodyFound(string p_body);
        public delegate HighlightTokens[] GetHighlightingTokesForField(string FieldName, string FieldValue);

        #endregion

        #region Events

        public event RequestItem OnRequestItem;
        public event GetHighlightedHtmlBody OnGetHighlightedHtmlBody;
        public event delegate_OnGetHighlightTokens OnGetHighlightTokens;
        public event HideProcessing OnHideProcessing;
        public event ShowProcessing OnShowProcessing;
        public event NonHtmlBodyFound onNonHtmlBodyFound;
        public event GetHighlightingTokesForField onGetHighlightingTokesForField;

        #endregion

        #region Members

        public static string Image_NoPreviewAvailableFilePath;
        public static string AppDestinationPath;
        public static string PreviewFolderPath;

        public TabsVisibilityDetails TabsVisibility;

        protected TabControl m_tabControl;
        protected TabPage m_tabPageNormalView;
        protected TabPage m_tabPagePropertiesView;
        protected SplitContainer m_splitContainer;
        protected TextBox m_txtHeader;
        protected RichTextBox m_rtbBody;
        protected TextBox m_txtProperties;

        /// <summary>
        /// The highlighted body last shown, drawn again when the body box gets its window.
        /// </summary>
        private string m_strBodyHtml;

        private static readonly Regex s_regexSpan = new Regex("<span[^>]*background-color:\\s*([#A-Za-z0-9]+)[^>]*>(.*?)</span>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex s_regexBreak = new Regex("<br\\s*/?>|</p>|</div>|</tr>", RegexOptions.IgnoreCase);
        private static readonly Regex s_regexTag = new Regex("<[^>]*>", RegexOptions.Singleline);
        private static readonly Regex s_regexHead = new Regex("<(head|style|script)[^>]*>.*?</\\1>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        #endregion

        public SysPreviewTabControl()
        {
            m_txtHeader = new TextBox() { Name = "txtHeader", Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, BackColor = SystemColors.Window };
            m_rtbBody = new RichTextBox() { Name = "rtbBody", ReadOnly = true, Dock = DockStyle.Fill, BackColor = SystemColors.Window };
            // Mono's RichTextBox drops the formatting given before its window exists, as when an
            // item is shown before the preview is put on screen; it is given again once it exists.
            m_rtbBody.HandleCreated += delegate { m_rtbBody.BeginInvoke(new MethodInvoker(delegate { ShowHighlightedHtml(m_strBodyHtml); })); };
            m_splitContainer = new SplitContainer() { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, FixedPanel = FixedPanel.Panel1 };
            m_splitContainer.Panel1.Controls.Add(m_txtHeader);
            m_splitContainer.Panel2.Controls.Add(m_rtbBody);
            m_txtProperties = new TextBox() { Name = "txtProperties", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, BackColor = SystemColors.Window };

            m_tabPageNormalView = new TabPage("Normal View") { Name = "tabPage_NormalView" };
            m_tabPageNormalView.Controls.Add(m_splitContainer);
            m_tabPagePropertiesView = new TabPage("Properties") { Name = "tabPage_PropertiesView" };
            m_tabPagePropertiesView.Controls.Add(m_txtProperties);
            m_tabControl = new TabControl() { Name = "tabControlPreview", Dock = DockStyle.Fill };
            m_tabControl.TabPages.Add(m_tabPageNormalView);
            m_tabControl.TabPages.Add(m_tabPagePropertiesView);
            this.Controls.Add(m_tabControl);
            this.Size = new Size(500, 500);
            m_splitContainer.SplitterDistance = 90;
        }

        #region Properties

        /// <summary>
        /// The preview works on the UI thread and is never busy between calls.
        /// </summary>
        public bool IsBusy
        {
            get { return false; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the item; null clears the view.
        /// </summary>
        public virtual void SetObjectToView(object p_objItem)
        {
            if (p_objItem == null)
            {
                m_txtHeader.Text = string.Empty;
                m_strBodyHtml = null;
                m_rtbBody.Clear();
                m_txtProperties.Text = string.Empty;
                return;
            }
            m_txtProperties.Text = GetPropertiesText(p_objItem);
        }

        /// <summary>
        /// The normal view is always shown; the properties tab when any properties view is on.
        /// </summary>
        public void ShowTabs(TabsVisibilityDetails p_objTabsVisibility)
        {
            bool l_blProperties = p_objTabsVisibility.MailPropertiesView || p_objTabsVisibility.AttachmentPropertiesView ||
                p_objTabsVisibility.CalendarPropertiesView || p_objTabsVisibility.ContactPropertyView;
            if (l_blProperties && !m_tabControl.TabPages.Contains(m_tabPagePropertiesView))
                m_tabControl.TabPages.Add(m_tabPagePropertiesView);
            else if (!l_blProperties && m_tabControl.TabPages.Contains(m_tabPagePropertiesView))
                m_tabControl.TabPages.Remove(m_tabPagePropertiesView);
        }

        public void OnLanguageChanged(string p_strLanguage)
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Shows header lines and a body; an HTML body is shown as its text. The hits come from
        /// OnGetHighlightedHtmlBody, when a handler is attached.
        /// </summary>
        protected void ShowText(string p_strHeader, string p_strBody, bool p_blHtmlBody)
        {
            m_txtHeader.Text = p_strHeader ?? string.Empty;
            string l_strBody = p_strBody ?? string.Empty;
            if (!p_blHtmlBody && onNonHtmlBodyFound != null)
                onNonHtmlBodyFound(l_strBody);

            // The body is passed on as HTML: plain text is escaped and its line breaks become <br>.
            string l_strHtml = p_blHtmlBody ? s_regexHead.Replace(l_strBody.Replace("\r\n", "\n").Replace("\n", " "), string.Empty)
                                            : WebUtility.HtmlEncode(l_strBody).Replace("\r\n", "\n").Replace("\n", "<br>");
            if (OnGetHighlightedHtmlBody != null)
            {
                string l_strHighlighted = OnGetHighlightedHtmlBody(l_strHtml);
                if (!string.IsNullOrEmpty(l_strHighlighted) || string.IsNullOrEmpty(l_strHtml))
                    l_strHtml = l_strHighlighted;
            }
            ShowHighlightedHtml(l_strHtml);
        }

        /// <summary>
        /// Public fields and readable properties of the item, one per line.
        /// </summary>
        protected static string GetPropertiesText(object p_objItem)
        {
            StringBuilder l_sbText = new StringBuilder();
            foreach (FieldInfo l_objField in p_objItem.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                l_sbText.AppendLine(l_objField.Name + ": " + Convert.ToString(l_objField.GetValue(p_objItem)));
            foreach (PropertyInfo l_objProperty in p_objItem.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (l_objProperty.GetIndexParameters().Length > 0 || l_objProperty.PropertyType == typeof(byte[]))
                    continue;
                object l_objValue = null;
                try { l_objValue = l_objProperty.GetValue(p_objItem, null); }
                catch (Exception) { }
                l_sbText.AppendLine(l_objProperty.Name + ": " + Convert.ToString(l_objValue));
            }
            return l_sbText.ToString();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes the text of the HTML into the body box and colours the spans that mark hits.
        /// </summary>
        private void ShowHighlightedHtml(string p_strHtml)
        {
            m_strBodyHtml = p_strHtml;
            StringBuilder l_sbText = new StringBuilder();
            List<KeyValuePair<Point, Color>> l_lstHits = new List<KeyValuePair<Point, Color>>();
            string l_strHtml = s_regexBreak.Replace(p_strHtml ?? string.Empty, "\n");
            int l_iPos = 0;
            foreach (Match l_objMatch in s_regexSpan.Matches(l_strHtml))
            {
                l_sbText.Append(HtmlToText(l_strHtml.Substring(l_iPos, l_objMatch.Index - l_iPos)));
                string l_strHit = HtmlToText(l_objMatch.Groups[2].Value);
                Color l_objColor = Color.Yellow;
                try { l_objColor = ColorTranslator.FromHtml(l_objMatch.Groups[1].Value); }
                catch (Exception) { }
                l_lstHits.Add(new KeyValuePair<Point, Color>(new Point(l_sbText.Length, l_strHit.Length), l_objColor));
                l_sbText.Append(l_strHit);
                l_iPos = l_objMatch.Index + l_objMatch.Length;
            }
            l_sbText.Append(HtmlToText(l_strHtml.Substring(l_iPos)));

            m_rtbBody.Clear();
            m_rtbBody.Text = l_sbText.ToString();
            foreach (KeyValuePair<Point, Color> l_objHit in l_lstHits)
            {
                m_rtbBody.Select(l_objHit.Key.X, l_objHit.Key.Y);
                m_rtbBody.SelectionBackColor = l_objHit.Value;
                // Mono's RichTextBox draws no background colour; the hit is also set in bold.
                m_rtbBody.SelectionFont = new Font(m_rtbBody.Font, FontStyle.Bold);
            }
            m_rtbBody.Select(0, 0);
        }

        private static string HtmlToText(string p_strHtml)
        {
            return WebUtility.HtmlDecode(s_regexTag.Replace(p_strHtml, string.Empty));
        }

        #endregion
    }
}
