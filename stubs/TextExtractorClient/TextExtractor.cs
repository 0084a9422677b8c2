// Stand-in for TextExtractorClient.TextExtractor, the client of a text-extraction (WCF) service that is not
// available here: it reads the file as text.
using System;
using System.IO;

namespace TextExtractorClient
{
    public class TextExtractor
    {
        public string ExtractTextFromFile(string p_strFilePath, ref string p_strError)
        {
            try
            {
                return File.ReadAllText(p_strFilePath);
            }
            catch (Exception ex)
            {
                p_strError = ex.Message;
                return "";
            }
        }

        public void close()
        {
        }
    }
}
