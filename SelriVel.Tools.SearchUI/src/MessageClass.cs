/*
 * Holds process-wide static state for the search UI, which other classes read and write directly:
 * colours, images, file and column names, feature flags, paths and the current search mode. The
 * localized message properties look up their text through m_objLocalLibrary with SELECTED_LANGUAGE
 * on every read, so both must be assigned before any of them is used. The class also caches the
 * no-preview image as encoded bytes, and maps the UI's messaging item type onto the search
 * component's type.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SelriVel.Tools.SearchUI.Properties;
using log4net;
using PrinoVex.ISearch;
using SYSLocalLibrary;

#endregion Using directives

namespace SelriVel.Tools.SearchUI
{
    class MessageClass
    {
        public const string CLASS_NAME = "MessageClass";
        public const string STR_SLASH = "\\";
        /// <summary>
        /// Starts as true. Nothing in this class changes it.
        /// </summary>
        internal static bool obj_isCopyDone = true;
        internal static int KeywordLoadCount = 0;
        /// <summary>
        /// Created unsignalled, so any thread that waits on it blocks until Set is called. It then
        /// stays signalled until Reset is called.
        /// </summary>
        internal static System.Threading.ManualResetEvent KeywordLoadEvwnt = new System.Threading.ManualResetEvent(false);
        /// <summary>
        /// Null until some caller assigns a tooltip. Readers must expect null.
        /// </summary>
        internal static ToolTip m_objToolTip = null;
        internal static string PRODUCT_NAME = "PrinoVex Search";

        /// <summary>
        /// Destination  path for xmls / dlls/ files
        /// </summary>
        internal static string str_AppDestinationPath = "";
        /// <summary>
        /// Format string with month first, then day, then a four-digit year, each zero-padded to
        /// its width.
        /// </summary>
        internal static string DateTimeFormat = "MM/dd/yyyy";
        /// <summary>
        /// Null until assigned. Every localization property below dereferences it, so reading one
        /// of them before assignment throws a NullReferenceException.
        /// </summary>
        internal static ClassResourceManager m_objLocalLibrary = null;
        /// <summary>
        /// Passed as the language argument of every GetString call below. Changing it affects the
        /// next read of any message property.
        /// </summary>
        internal static string SELECTED_LANGUAGE = "";
        /// <summary>
        /// Destination  path for Grid Preview images 
        /// </summary>
        internal static string str_AppFilePreviewPath = "";
        internal static string str_SelectedTableForResource = "";
        
        /// <summary>
        /// These flags default to off (unique results) or on (the remove-duplicates and
        /// export-selected buttons). This class only declares them.
        /// </summary>
        internal static bool PerformGlobalSearchOnSingleConcatenatedField = false;

        internal static bool ShowUniqueResults = false;
        internal static bool ShowRemoveDuplicatesButton = true;
        internal static bool ShowExportSelectedButton = true;
        /// <summary>
        /// FromArgb with three components gives fully opaque colours. These are shared instances
        /// used by every form that reads them.
        /// </summary>
        public static Color m_textHighlightColor = System.Drawing.Color.Yellow;
        public static Color m_formBackColor = Color.FromArgb(227, 239, 255);
        public static Color m_HeaderBackColor = Color.FromArgb(191, 219, 255);
        public static Color m_BorderColor = Color.FromArgb(101, 147, 207);
        public static Color m_FilterLabelColor = Color.FromArgb(55, 66, 158);
        public static Color m_ControlHighlightingColor = Color.FromArgb(250, 209, 135);
        /// <summary>
        /// All these images are fetched from the resources when the class is first touched, because
        /// static field initializers run on first access to MessageClass.
        /// </summary>
        public static Image m_ControlHighlightingImage = Resources.BtnHighlight;
        public static Image m_HeaderBackImage = Resources.btnBack;
        public static Image m_CrossButtonImage = Resources.DELETE;
        public static Image m_FormBackImage = Resources.formBackImage;
       
        public static Image m_searchProgressImage = Resources.DELETE;
        public static Image m_searchImage = Resources.search;
        public static Image m_mailIconImage = Resources.Mail_Open;
        public static Image m_AttachmentIconImage = Resources.Attachment;
        public static Image m_CalendarIconImage = Resources.Calendar;
      


        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public static string m_AppStoragePath;
        /// <summary>
        /// Item property names. Note the spelling of the second constant's name, which callers must
        /// use as it stands.
        /// </summary>
        internal const string PropertyName_Attachments = "HasAttachment";
        internal const string PopertyName_Importance = "Importance";
        public static string m_expandQueryBuilder = "Expand Query Builder";
        public static string m_minimizeQueryBuilder = "Minimize Query Builder";
        public static Image m_expandQueryBuilderImage = Resources.expandPanel;
        public static Image m_minimizeQueryBuilderImage = Resources.MinimizePanel;
        
        /// <summary>
        /// Column name kept as a shared value rather than repeated as a literal.
        /// </summary>
        public static string HashCodeColumnName = "EMLHashCode";
        /// <summary>
        /// Declares three feature flags on one line, all false by default.
        /// </summary>
        internal static bool ShowCalendar = false, ShowAttachments = false,ShowContacts=false;
        /// <summary>
        /// Display strings for the available search modes, held as compile-time constants.
        /// </summary>
        internal class SearchModeoptions
        {
            internal const string General_Search = "General Search";
            internal const string Wildcard_Search = "Wildcard Search";
            internal const string Regular_expression_Search = "Regular Expression Search";
            internal const string Stem_Search = "Stem Search";
            internal const string Fuzzy_Search = "Fuzzy Search";
        }
        /// <summary>
        /// File name to store results
        /// </summary>
        public static string m_SavedResultsFileName = "searchResults.txt";
        public static string m_SavedResultsIndexFileName = "SearchResultsIndex.xml";
        public static string m_FiltersXMLFileName = "IndexAttribute.xml";
        public static string m_gridViewHeadersXMLFileName = "GridViewHeaders.xml";
        public static string m_AttachIconPathXML = "AttachmentCategoryIconMapping.xml";
        /// <summary>
        /// Default items per query display count
        /// </summary>
        public static int m_ItemsPerPageCount = 50;
        /// <summary>
        /// Empty until assigned. Callers must handle the empty value.
        /// </summary>
        public static string str_Image_NoPreviewAvailableFilePath = string.Empty;
        /// <summary>
        /// Maximum number of characters kept for an automatic preview: 200.
        /// </summary>
        public static int m_intAutoPreviewMaxChars = 200;
        /// <summary>
        /// Font(string, float) measures the size in points, so this is 8.25-point Tahoma. It is one
        /// shared instance, so disposing it would break every control that uses it.
        /// </summary>
        public static Font m_font = new Font("Tahoma", 8.25F);
        public static ILog m_objLogFile = LogManager.GetLogger("");
        /// <summary>
        /// Directory of the executing assembly's file. It is computed once, at type initialization,
        /// and does not follow later changes to the working directory.
        /// </summary>
        public static string str_DestinationPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Table used for automatic previews, and the column that uniquely identifies an item.
        /// </summary>
        public static string m_AutoPreviewTableName = "Mail";
        public static string m_uniqueKey = "ItemID";

        public static string ATTACHMENT = "ATTACHMENT";
        public static string ITEMTYPE = "ItemType";
        public static string FOLDER_ID = "m_strFolderID";
        public static string READER_ID = "m_strReaderID";
        public static string m_strLoading = "Loading: ";
        /// <summary>
        /// Starts at zero. Any code that shows a count must set it first.
        /// </summary>
        public static int m_intFoundCount = 0;
        public static string m_strNoReults = "No results found.";
        public static string m_strNoSavedReults = "No saved results found.";

        //Search Mode
        public static SearchUserControl.SearchType m_SearchTypeWhenSearchWasClicked = SearchUserControl.SearchType.General;
        /// <summary>
        /// Search mode handed to the search component. It defaults to general search.
        /// </summary>
        public static ISearch.SearchMode m_strSearchMode = ISearch.SearchMode.GENERAL_SEARCH;

        #region Image Palleted Used
        public static Image m_NoPreviewAvailable = Resources.no_preview_available;
        public static Image m_MailsIcon = Resources.Mail_Open;
        public static Image m_ContactIcon = Resources.Contact;
        #endregion

        /// <summary>
        /// Nested holders of tab page name constants. MailViewTabs and AttachmentViewTabs share the
        /// same strings for the normal and hex views.
        /// </summary>
        internal class constants
        {
            public constants() { }

            internal class MailViewTabs
            {
                public MailViewTabs() { }

                internal const string NORMAL_VIEW = "tabPage_NormalView";
                internal const string HEX_VIEW = "tabPage_HexView";
                internal const string PROPERTIES_VIEW = "tabPage_PropertiesView";
                internal const string MESSAGE_HEADER_VIEW = "tabPage_MsgHeaderView";
                internal const string MIME_VIEW = "tabPage_MIMEView";
                internal const string HTML_VIEW = "tabPage_HTMLView";
                internal const string RTF_VIEW = "tabPage_RTFView";
                internal const string ATTACHMENT_VIEW = "tabPage_Attachments";

                internal const string MAIL_VIEW = "tabPageMail";
                internal const string ATTACHMENT = "tabPageAttachment";
            }

            internal static class AttachmentViewTabs
            {
                internal const string NORMAL_VIEW = "tabPage_NormalView";
                internal const string HEX_VIEW = "tabPage_HexView";
                internal const string ATTACHMENT_PROPERTIES = "tabPage_AttachmentProperties";
                internal const string MAIL_PROPERTIES = "tabPage_MailProperties";
                internal const string NORMAL_MAIL_VIEW = "tabPage_NormalMailView";
            }


        }
        #region Localization Strings

        /// <summary>
        /// Each of these getters calls GetString with a fixed key and SELECTED_LANGUAGE on every
        /// read. Nothing is cached, so a language change shows up on the next read.
        /// </summary>
        internal static string M_STRNOSAVEDREULTS { get { return m_objLocalLibrary.GetString("M_STRNOSAVEDREULTS", MessageClass.SELECTED_LANGUAGE); } }
        /// <summary>
        /// The key read here is UTL_MSG_SAVED_SUCCESSFULLY, not the property's own name, so the
        /// resource entry must exist under that key.
        /// </summary>
        internal static string UTIL_MSG_SAVED_SUCCESSFULLY { get { return m_objLocalLibrary.GetString("UTL_MSG_SAVED_SUCCESSFULLY", MessageClass.SELECTED_LANGUAGE); } }
        internal static string UTIL_MSG_ENDDATE_INVALID_RANGE { get { return m_objLocalLibrary.GetString("UTIL_MSG_ENDDATE_INVALID_RANGE", MessageClass.SELECTED_LANGUAGE); } }
        internal static string UTIL_MSG_STARTDATE_INVALID_RANGE { get { return m_objLocalLibrary.GetString("UTIL_MSG_STARTDATE_INVALID_RANGE", MessageClass.SELECTED_LANGUAGE); } }

        internal static string SEARCH_BUSY_MESSAGE { get { return m_objLocalLibrary.GetString("SEARCH_BUSY_MESSAGE", MessageClass.SELECTED_LANGUAGE); } }
        internal static string ANOTHER_RESULT_OPEN { get { return m_objLocalLibrary.GetString("ANOTHER_RESULT_OPEN", MessageClass.SELECTED_LANGUAGE); } }
        internal static string SAVE_SUCCESSFULL { get { return m_objLocalLibrary.GetString("SAVE_SUCCESSFULL", MessageClass.SELECTED_LANGUAGE); } }
        internal static string UTIL_MSG_NO_SAVE_RESULT { get { return m_objLocalLibrary.GetString("UTIL_MSG_NO_SAVE_RESULT", MessageClass.SELECTED_LANGUAGE); } }
        internal static string NO_ITEM_CHECKED_FORSEARCH { get { return m_objLocalLibrary.GetString("NO_ITEM_CHECKED_FORSEARCH", MessageClass.SELECTED_LANGUAGE); } }
        internal static string SAVE_FAIL { get { return m_objLocalLibrary.GetString("SAVE_FAIL", MessageClass.SELECTED_LANGUAGE); } }
        internal static string DUPLICATE_RESULT_NAME { get { return m_objLocalLibrary.GetString("DUPLICATE_RESULT_NAME", MessageClass.SELECTED_LANGUAGE); } }
        internal static string ENTER_RESULT_NAME { get { return m_objLocalLibrary.GetString("ENTER_RESULT_NAME", MessageClass.SELECTED_LANGUAGE); } }
        internal static string SPECIFY_SEARCH_STRING { get { return m_objLocalLibrary.GetString("SPECIFY_SEARCH_STRING", MessageClass.SELECTED_LANGUAGE); } }
        internal static string SPECIFY_TWO_WORDS { get { return m_objLocalLibrary.GetString("SPECIFY_TWO_WORDS", MessageClass.SELECTED_LANGUAGE); } }
        internal static string NO_SAVED_RESULTS_FOUND { get { return m_objLocalLibrary.GetString("NO_SAVED_RESULTS_FOUND", MessageClass.SELECTED_LANGUAGE); } }
        internal static string UTIL_MSG_ALL_FIELDS_ADDED { get { return m_objLocalLibrary.GetString("UTIL_MSG_ALL_FIELDS_ADDED", MessageClass.SELECTED_LANGUAGE); } }
        internal static string UTIL_MSG_FIELD_IN_USE { get { return m_objLocalLibrary.GetString("UTIL_MSG_FIELD_IN_USE", MessageClass.SELECTED_LANGUAGE); } }
        internal static string UTIL_MSG_ENTER_ALL_DETAILS { get { return m_objLocalLibrary.GetString("UTIL_MSG_ENTER_ALL_DETAILS", MessageClass.SELECTED_LANGUAGE); } }
        internal static string UTIL_MSG_INVALD_DATE_FILETER_RANGE { get { return m_objLocalLibrary.GetString("UTIL_MSG_INVALD_DATE_FILETER_RANGE", MessageClass.SELECTED_LANGUAGE); } }

        /// <summary>
        /// Wildcard search flag. It is false until changed by other code.
        /// </summary>
        internal static bool WildCardSearch = false;
        #endregion Localization Strings
        /// <summary>
        /// Lazily built cache. The first read encodes the no-preview resource and keeps the bytes.
        /// If encoding fails, the helper returns null, the cache stays null, and the next read
        /// tries again.
        /// </summary>
        internal static byte[] NoPreviewAvailableBytes
        {
            get
            {
                if (NoPreviewAvailableArr == null)
                {
                    NoPreviewAvailableArr = (imageToByteArray(SelriVel.Tools.SearchUI.Properties.Resources.no_preview_available, ImageFormat.Png));
                }
                return NoPreviewAvailableArr;
            }
        }
        /// <summary>
        /// Backing cache for NoPreviewAvailableBytes. It stays null until the first successful
        /// encoding.
        /// </summary>
        private static byte[] NoPreviewAvailableArr = null;
        /// <summary>
        /// Encodes an image into a byte array, using the image's own RawFormat when it is one of
        /// the listed formats and DefaultFormat otherwise. For example, a bitmap created in memory
        /// has RawFormat MemoryBmp, which matches no branch, so NoPreviewAvailableBytes would get
        /// it encoded as PNG. It returns null for a null image, and also returns null after logging
        /// on any exception.
        /// </summary>
        private static byte[] imageToByteArray(Image imageIn, System.Drawing.Imaging.ImageFormat DefaultFormat)
        {
            try
            {
                if (imageIn != null)
                {
                    System.IO.MemoryStream ms = new MemoryStream();
                    // PNG is tested first and saved with the image's own RawFormat object.
                    if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                    { imageIn.Save(ms, imageIn.RawFormat); }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Emf);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Exif))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Exif);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Icon);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Tiff);
                    }
                    else
                    {
                        imageIn.Save(ms, DefaultFormat);
                    }
                    // ToArray copies only the bytes written so far, not the stream's whole buffer
                    // capacity.
                    return ms.ToArray();
                }
                else
                    return null;
            }
            catch (Exception exp)
            {
                // Logs the class and method names with the exception. Execution then falls through
                // to return null, so callers cannot tell a failure from a null input.
                SearchUserControl.LogError(CLASS_NAME, "imageToByteArray", exp);
            }
            return null;
        }

        /// <summary>
        ///  Here return the type of messaging from PrinoVex.ISearch.ISearch.MessagingItemType according to the current product.
        /// </summary>
        /// <param name="messagingItemType">The PC Messaging Item Type</param>
        /// <returns>Corresponding Messaging Item Type According to Product for calling Search Component</returns>
        public static ISearch.MessagingItemType GetMessagingTypeOfISearch(SelriVel.Tools.SearchUI.MessagingItemType messagingItemType)
        {
            // Maps by comparing enum member names after lowercasing both sides, so the two enums
            // only need matching names, ignoring case. For example, the local CALENDAR lowers to
            // "calendar", matches the search component's CALENDAR, and maps to it. Any name other
            // than mail, notes, skype or calendar keeps the ALL default.
            ISearch.MessagingItemType isType = ISearch.MessagingItemType.ALL;
            if (messagingItemType.ToString().ToLower() == PrinoVex.ISearch.ISearch.MessagingItemType.MAIL.ToString().ToLower())
            {
                isType = ISearch.MessagingItemType.MAIL;
            }
            else if (messagingItemType.ToString().ToLower() == PrinoVex.ISearch.ISearch.MessagingItemType.NOTES.ToString().ToLower())
            {
                isType = ISearch.MessagingItemType.NOTES;
            }
            else if (messagingItemType.ToString().ToLower() == PrinoVex.ISearch.ISearch.MessagingItemType.SKYPE.ToString().ToLower())
            {
                isType = ISearch.MessagingItemType.SKYPE;
            }
            else if (messagingItemType.ToString().ToLower() == PrinoVex.ISearch.ISearch.MessagingItemType.CALENDAR.ToString().ToLower() ||
                messagingItemType.ToString().ToLower() == MessagingItemType.CALENDAR.ToString().ToLower())
            {
                isType = ISearch.MessagingItemType.CALENDAR;
            }
            return isType;
        }

        /// <summary>
        /// Null until it is built elsewhere. Any reader must check for null before looking up a
        /// column's image.
        /// </summary>
        internal static Dictionary<string, System.Drawing.Image> m_HeaderColNamesAndTheirImages = null;
       
    }
}
