namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Which of the search control's tool-strip buttons the host shows. Every button is shown
    /// unless the host switches it off.
    /// </summary>
    public class SearchUserControlDisplayOptions
    {
        public bool btnOpenSearchSavedResult = true;
        public bool btnSaveSearchResult = true;
        public bool btnCloseSearchResult = true;
        public bool btnAutoPreview = true;
        public bool btnLookFor = true;
        public bool btnAddKeywords = true;
        public bool btnRemoveDuplicates = true;
    }
}
