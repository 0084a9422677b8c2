namespace PrinoVex.ISearch.EMLSearch
{
    #region References
    using System;
    using System.Linq;
    using System.Text;
    using UglyToad.PdfPig;
    using UglyToad.PdfPig.Content;
    #endregion

    /// <summary>
    /// Extracts the words of a PDF file, page by page; a PDF without a text layer gives an empty
    /// string.
    /// </summary>
    internal class PDFParser
    {
        private string m_ClassName = "PDFParser";

        internal string Extract(string p_strFilePath)
        {
            StringBuilder l_sbText = new StringBuilder();
            try
            {
                using (PdfDocument l_objDocument = PdfDocument.Open(p_strFilePath))
                {
                    foreach (Page l_objPage in l_objDocument.GetPages())
                    {
                        l_sbText.AppendLine(string.Join(" ", l_objPage.GetWords().Select(w => w.Text)));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> Extract -> FileName:: " + p_strFilePath + " " + ex.StackTrace + ex.Message);
            }
            return l_sbText.ToString().Trim();
        }
    }
}
