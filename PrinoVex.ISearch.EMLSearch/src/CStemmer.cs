/*
 * Reduces a search string to one stemmed term by running it through a Lucene 4.8 analysis chain
 * that tokenizes, lowercases, drops English stop words and applies Porter stemming.
 */
namespace PrinoVex.ISearch.EMLSearch
{
    #region References
    using System;
    using System.IO;
    using Lucene.Net.Analysis;
    using Lucene.Net.Analysis.TokenAttributes;
    using Lucene.Net.Analysis.Core;
    using Lucene.Net.Analysis.En;
    using Lucene.Net.Util;

    using Lucene.Net.Analysis.Standard;

    #endregion

    internal class CStemmer
    {
        public string GetStem(string p_strSearchString)
        {
            // StandardTokenizer(version, reader)
            TextReader document = null;
            TokenStream tokenizer = null;
            string itemSerachString = "";


            document = new StringReader(p_strSearchString);

            // Each wrapper consumes the stream before it, so tokens are lowercased before the
            // stop-word check and stemmed last.
            tokenizer = new StandardTokenizer(LuceneVersion.LUCENE_48, document);

            tokenizer = new StandardFilter(LuceneVersion.LUCENE_48, tokenizer); tokenizer = new LowerCaseFilter(LuceneVersion.LUCENE_48, tokenizer);
            tokenizer = new StopFilter(LuceneVersion.LUCENE_48, tokenizer, StopAnalyzer.ENGLISH_STOP_WORDS_SET);
            tokenizer = new PorterStemFilter(tokenizer);

            ICharTermAttribute termAtt = tokenizer.GetAttribute<ICharTermAttribute>();
            // Lucene requires Reset before the first IncrementToken and End before Dispose.
            tokenizer.Reset();
            while (tokenizer.IncrementToken())
            {
                // Each token overwrites the previous one, so only the last surviving token is
                // returned: "Running Dogs" gives "dog", and "the" gives "".
                itemSerachString = termAtt.ToString();
            }
            tokenizer.End();
            tokenizer.Dispose();
            return itemSerachString;
        }
    }
}
