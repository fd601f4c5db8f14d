/*
 * Holds a display string and a name, both given to the constructor and exposed through read-only
 * properties; nothing in the class changes them afterwards.
 */
namespace Norlerex.UI.Language
{
    public class ProgramLanguageDataSource
    {
        private string m_displayStr;
        private string m_Name;

        public ProgramLanguageDataSource(string DisplayString, string Name)
        {
            m_displayStr = DisplayString;
            m_Name = Name;
        }

        public string DisplayString
        {
            get { return m_displayStr; }
        }


        public string Name
        {
            get { return m_Name; }
        }
    }
}
