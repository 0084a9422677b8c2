namespace TORTEZA.DeclaredEnums
{
    /// <summary>
    /// A UI language, held as its name (MessageClass.SELECTED_LANGUAGE) and handed to the
    /// localisation library as that name.
    /// </summary>
    public struct LANGUAGE
    {
        private readonly string m_strName;

        public LANGUAGE(string p_strName)
        {
            m_strName = p_strName;
        }

        public static implicit operator LANGUAGE(string p_strName)
        {
            return new LANGUAGE(p_strName);
        }

        public static implicit operator string(LANGUAGE p_Language)
        {
            return p_Language.m_strName;
        }

        public override string ToString()
        {
            return m_strName;
        }
    }
}
