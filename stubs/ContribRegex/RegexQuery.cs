// Stand-in for Contrib.Regex.RegexQuery (the Lucene.Net 3.0.3 contrib query, not served for Lucene.Net 4.8):
// a query on one field whose terms match a .NET regular expression (Regex.IsMatch on each indexed term).
using System.Text.RegularExpressions;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Util;

namespace Contrib.Regex
{
    public class RegexQuery : MultiTermQuery
    {
        private readonly Term m_objTerm;

        public RegexQuery(Term p_objTerm) : base(p_objTerm.Field)
        {
            m_objTerm = p_objTerm;
        }

        protected override TermsEnum GetTermsEnum(Terms p_objTerms, AttributeSource p_objAtts)
        {
            return new RegexTermsEnum(p_objTerms.GetEnumerator(), new System.Text.RegularExpressions.Regex(m_objTerm.Text));
        }

        public override string ToString(string p_strField)
        {
            return (m_objTerm.Field == p_strField ? "" : m_objTerm.Field + ":") + "/" + m_objTerm.Text + "/";
        }

        public override bool Equals(object obj)
        {
            RegexQuery l_objOther = obj as RegexQuery;
            return l_objOther != null && base.Equals(obj) && m_objTerm.Equals(l_objOther.m_objTerm);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ m_objTerm.GetHashCode();
        }

        private sealed class RegexTermsEnum : FilteredTermsEnum
        {
            private readonly System.Text.RegularExpressions.Regex m_objRegex;

            public RegexTermsEnum(TermsEnum p_objTermsEnum, System.Text.RegularExpressions.Regex p_objRegex) : base(p_objTermsEnum, false)
            {
                m_objRegex = p_objRegex;
            }

            protected override AcceptStatus Accept(BytesRef p_objTerm)
            {
                return m_objRegex.IsMatch(p_objTerm.Utf8ToString()) ? AcceptStatus.YES : AcceptStatus.NO;
            }
        }
    }
}
