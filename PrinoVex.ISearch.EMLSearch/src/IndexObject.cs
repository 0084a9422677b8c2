/*
 * Pairs an open Lucene index writer with the directory it writes to.
 */
using Lucene.Net.Index;
using Lucene.Net.Store;
using System.Runtime.CompilerServices;

namespace PrinoVex.ISearch.EMLSearch
{
    class IndexObject
    {
        internal IndexWriter m_Writer;
        internal Directory m_Directory;
    }
}
