/*
 * Loads a comma-separated text table embedded in the executing assembly and uses it to look up
 * texts in the current language. The constructor must run in a fixed order. It loads the table,
 * copies it, gives the original a primary key on the first column and the copy a key on the
 * second, then calls Initialize to choose the language column held in CultureName. GetLangString
 * looks rows up by the first column and GetTextByID by the second, so both depend on CultureName
 * naming a real column. GetTorqueUnitLabel is separate and needs no table.
 */
using System;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Text;

using Norlerex.Schraubkurve;

namespace Norlerex.Language
{
	public class LanguageTexts
	{
		private string CultureName;
		private string[] m_availLangs;
		private DataTable m_LanguageTexts;
		private DataTable m_LanguageIDTexts;
		bool m_initialized;
		
		#region Constructor
		/// <summary>
		/// Language texts constructor
		/// </summary>
		public LanguageTexts()
		{
			string appLang = ScrewingGraph.Params.language;
			char seperator = ',';
			m_LanguageTexts = LoadDataTable("Languagetexts.csv", seperator);
			m_LanguageTexts.TableName = "LanguageText";
			// With CaseSensitive off, later Rows.Find lookups on the key columns ignore letter
			// case.
			m_LanguageTexts.CaseSensitive = false;
			// The copy is taken before any primary key is set, so each table can be given its own
			// key column below.
			m_LanguageIDTexts = m_LanguageTexts.Copy();
			// Rows.Find needs a primary key; the first column is the key for GetLangString.
			m_LanguageTexts.PrimaryKey = new DataColumn[] { m_LanguageTexts.Columns[0] };
			// The second column is the key for GetTextByID.
			m_LanguageIDTexts.PrimaryKey = new DataColumn[] { m_LanguageIDTexts.Columns[1] };
			Initialize();
		}
		#endregion

        #region LoadDataTable

        /// <summary>
        /// Load text from a csv file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        private DataTable LoadDataTable(string path, char seperator)
        {
            System.Reflection.Assembly exeAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            // Manifest resource names begin with the assembly's simple name, which is the part of
            // FullName before the first comma, so the resource looked up is "<simple
            // name>.Languagetexts.csv".
            string strName = exeAssembly.FullName.Substring(0, exeAssembly.FullName.IndexOf(","));
            Stream csvStream = exeAssembly.GetManifestResourceStream(strName + "." + path);

            DataTable myTable = null;

            if (csvStream != null)
            {
                myTable = new DataTable();
                myTable.CaseSensitive = false;
                StreamReader sr = new StreamReader(csvStream, Encoding.UTF8);
                int index = 0;

                try
                {
                    // first row is all column names
                    string lineWithColumnNames = sr.ReadLine();

                    // Fields are split on every separator character; quotes are removed, not
                    // honoured, so a separator inside a quoted field starts a new column.
                    string[] arr = lineWithColumnNames.Split(seperator);
                    foreach (string columnName in arr)
                    {
                        string cleanedColumnName = columnName.Replace(@"\", "");  // omit all occurences of character '\'
                        cleanedColumnName = cleanedColumnName.Replace("\"", "");
                        DataColumn dataColumn = new DataColumn(cleanedColumnName.Trim(), System.Type.GetType("System.String"));
                        // The first two columns act as lookup keys, so their values must be unique
                        // across all rows.
                        if (index == 0 || index == 1)
                            dataColumn.Unique = true;
                        dataColumn.ReadOnly = true;
                        myTable.Columns.Add(dataColumn);
                        index++;
                    }

                    // now read the file in line per line
                    while (sr.Peek() > -1)
                    {
                        string lineWithData = sr.ReadLine();
                        // Backslashes and quotes are stripped from the whole line before it is
                        // split.
                        lineWithData = lineWithData.Replace(@"\", "");	// Zeichen '\' allen ausblenden
                        lineWithData = lineWithData.Replace("\"", "");  // es kommen dauernd Namen in ""
                        arr = lineWithData.Split(seperator);
                        // sometimes, a line is incomplete...handle exception and continue reading next line
                        try
                        {
                            // A row with more fields than columns, or one that repeats a value in
                            // either key column, throws here and is skipped, so reading continues
                            // with the next line.
                            myTable.Rows.Add(arr);
                        }
                        catch
                        {
                            index++;
                        }
                    }
                }
                finally
                {
                    //close the stream reader
                    sr = null;
                }
            }
            else
            {
                // With no embedded resource there is no table, so the constructor fails with this
                // exception.
                throw new Exception(@"ManifestResourceStream ""ast40texts.csv"" not found.");
            }
            return myTable;
        }
		
		#endregion

		#region SetLanguageString

		private string setLanguageString()
		{
			string availLang = ScrewingGraph.Params.language;
			int k;
			for ( k = 0; k < m_availLangs.Length; k++)
			{
				// Every column name is compared to the configured language, ignoring case, and
				// this includes the two key columns.
				if ( string.Compare(m_availLangs[k], availLang, StringComparison.OrdinalIgnoreCase )==0)
				{
					// On a match CultureName keeps the configured spelling. That still works as a
					// column index because DataTable column lookup by name ignores case when no
					// exact match exists.
					CultureName = availLang; 
					return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				}
			}
			// lang is fixed to "de", so the chain below sets CultureName to "Deutsch" and returns
			// "de".
			string lang = "de";
			if ( lang == "de" )
				CultureName = "Deutsch";
			else if ( lang == "en" )
				CultureName = "English";
			else if ( lang == "it" )
				CultureName = "Italiano";
			else if ( lang == "fr")
				CultureName = "Français";
			else if ( lang == "sv" )
				CultureName = "Svenska";
			else if ( lang == "pt" )
				CultureName = "Português";
			else if ( lang == "es" )
				CultureName = "Español";
			else if ( lang == "sl" )
				CultureName = "Slovenščina";
			else if ( lang == "pl")
				CultureName = "Polski";
			else if ( lang == "fi")
				CultureName = "Suomi";
			else if ( lang == "nl")
				CultureName = "Nederland"; 
			else if ( lang == "cs")
				CultureName = "Česky";
			else if ( lang == "ro")
				CultureName = "Română";
			else
			{
				lang = "en";
				CultureName = "English";
			}
			return lang;
		}

		#endregion

		private void Initialize()
		{
			// The array is sized only once, from the column count at first initialization.
			if ( m_availLangs == null )
				m_availLangs = new string[m_LanguageTexts.Columns.Count];
			
			int j = 0;
			foreach ( DataColumn dcol in m_LanguageTexts.Columns )
			{
				m_availLangs[j] = dcol.ColumnName;
				j++;
			}
			setLanguageString();
			
			m_initialized = true;
		}

		#region GetTextByID

		/// <summary>
		/// Returns the text according to the set language and the identifier.
		/// </summary>
		public string GetTextByID(string identifier)
		{
			try
			{
				// If the identifier is not in the second column, the method falls through and
				// returns null.
				DataRow row = m_LanguageIDTexts.Rows.Find(identifier);
				if (row != null)
				{
					// A DBNull cell, or a CultureName that is not a column, throws here. The error
					// is shown in a message box and null is returned.
					string langText = (string)row[CultureName];
					if ( langText != "" )
					{
						return langText;
					}
					else
					{
						// When the current language's cell is empty, the English column is the
						// fallback, and the identifier itself is the last resort.
						langText = (string)row["English"];
						if ( langText != "" )
						{
							return langText;
						}
						else
						{
							return identifier;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);		
			}
			
			return null;
		}

		#endregion
		
		#region GetLangString

		/// <summary>
		///Text in der verwendeten Sprache zurückgeben
		/// </summary>
		/// <param name="nmbrToGet">Sprachnummer</param>
		/// <returns>Text in der verwendeten Sprache</returns>
		public string GetLangString(int nmbrToGet)
		{
		    // The number is looked up as its decimal text, e.g. 42 as "42" in the first column.
		    return GetLangString(Convert.ToString(nmbrToGet));
		}
		
		/// <summary>
		/// Text in der verwendeten Sprache zurückgeben
		/// </summary>
		/// <param name="nrToGet">Suchstring</param>
		/// <returns>Text in der verwendeten Sprache</returns>
		public string GetLangString(string nrToGet)
		{
			if( !m_initialized )
				Initialize();
			
		    // A null key yields an empty string, not null, unlike GetTextByID.
		    if(nrToGet == null)
		    {
		        return "";
		    }
		    
		    if (CultureName.Length != 0)
		    {
		    	if (!(m_LanguageTexts.Columns.Contains(CultureName)))
		    	{
		    		Console.Write("Languageswitcher::GetLangString -> Sprache '{0}' nicht gefunden", CultureName);
		    	}
		    	else
		    	{
			        try
			        {
			            DataRow row = m_LanguageTexts.Rows.Find(nrToGet);
			            
			            if (row != null)
			            {
			                string langText = (string)row[CultureName];
			                if (langText != "")
			                {
			                    return langText;
			                }
			                else
			                {
			                    return nrToGet;
			                }
			            }
			        }
			        catch
			        {
			        	
			        }
		        }
		    }
		    // Every failure path, whether an empty CultureName, a missing language column, an
		    // unknown key or an exception, returns the key unchanged.
		    return nrToGet;
		}
		
		#endregion
		
		public static string GetTorqueUnitLabel(ushort unit)
		{
			string Label = "?";
			
			switch(unit)
			{
				case 0:
					// The unit codes 0 to 2 map to labels joined by a bullet character (U+2022);
					// any other code gives "?".
					Label = "N" + "\u2022" + "m";
					break;
				case 1:
					Label = "ft" + "\u2022" + "lb";
					break;
				case 2:
					Label = "in" + "\u2022" + "lb";
					break;
			}
			return Label;
		}
	}
}
