using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Norlerex.Language
{
	public class LanguageSwitcher
	{
		/// <summary>
		/// One shared table for the whole program. Its constructor reads
		/// ScrewingGraph.Params.language, so that setting must be in place before this class is
		/// first used.
		/// </summary>
		static LanguageTexts texts = new LanguageTexts();
		public static string CultureName;

		public static LanguageTexts AST40LangTexts
		{
			get {return texts;}
		}
		
		/// <summary>
		/// Translation
		/// </summary>
		public static string TranslateText(string text)
		{
		    return texts.GetLangString(text);
		}
		
		/// <summary>
		/// Sprache des Formulars einstellen
		/// </summary>
		public static void SetLanguage(Form form)
		{
			ComponentResourceManager resources = new ComponentResourceManager(form.GetType());  //erstellt den ResourceManager
			ApplyResourceToControl(resources, form);      //setzt die Sprache für das Formular
			// The form title is a resource string passed through the language table; a missing
			// resource gives null, which GetLangString turns into "".
			form.Text = TranslateText(resources.GetString("$this.Text"));  //setzt den Text des Formulars
		}
		
		/// <summary>
		/// Sprache der Usercontrol einstellen
		/// </summary>
		public static void SetLanguage(UserControl contr)
		{
			ComponentResourceManager resources = new ComponentResourceManager(contr.GetType());  //erstellt den ResourceManager
			ApplyResourceToControl(resources, contr);      //setzt die Sprache für das Formular
			try
			{
				// Any exception while setting the control text is swallowed, leaving the earlier
				// text in place.
				contr.Text = resources.GetString(contr.Name+".Text");  //setzt den Text des Formulars
			}
			catch
			{}

		}
		
		/// <summary>
		/// Sprache der Controls einstellen
		/// </summary>
		public static void SetLanguage(Control con)
		{
			ComponentResourceManager resources = new ComponentResourceManager(con.GetType());  //erstellt den ResourceManager
			ApplyResourceToControl(resources, con);      //setzt die Sprache für den control
						try
			{
				con.Text = resources.GetString(con.Name+".Text");  //setzt den Text des Formulars
			}
			catch
			{}
		}
		
		/// <summary>
		/// Sprache des Controls einstellen
		/// </summary>
		private static void ApplyResourceToControl(ComponentResourceManager resources, Control control)
		{
			foreach (Control item in control.Controls)
			{
				try
				{
					// Children are translated first, and an exception in one child is logged and
					// the loop moves on to the next.
					ApplyResourceToControl(resources, item);
					string Text = item.Text;
					if((Text!=null) & (Text!=""))
					{
						// A text beginning with "@" is a list of ids. For example "@12@34" splits
						// into "12" and "34", and each "@12" and "@34" is replaced by its
						// translation. An id not found yields null, which removes its token.
						if(Text.Substring(0,1)=="@")
						{
							string[] identifier=Text.Substring(1).Split('@');

							foreach (string id in identifier) 
							{
								item.Text=item.Text.Replace("@"+id,texts.GetTextByID(id));
							}
						}
					}
				}
				catch (Exception ex)
				{
					Console.Write("Languageswitcher->Exception: '{0}'\n", ex.Message); 
				}
			}
		}


	}
}
