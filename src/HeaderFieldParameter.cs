/*
 * Holds one header parameter as a name/value pair set once by the constructor and exposed through
 * read-only properties.
 */
namespace CymeFen
{
    public class HeaderFieldParameter
    {
        private string m_Name;

        private string m_Value;

        public HeaderFieldParameter(string parameterName, string parameterValue)
        {
            this.m_Name = "";
            this.m_Value = "";
            // These overwrite the empty defaults, so a null argument leaves the field null.
            this.m_Name = parameterName;
            this.m_Value = parameterValue;
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
        }

        public string Value
        {
            get
            {
                return this.m_Value;
            }
        }
    }
}
