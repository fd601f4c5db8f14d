using System.Collections.Generic;
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.AvailableLanguages.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.AvailableLanguages {
	/// <summary>
	/// Access the available languages
	/// </summary>
	public interface IAvailableLanguagesService {
		/// <summary>
		/// Loads all available languages as single language.
		/// </summary>
		/// <returns>All available languages as single language</returns>
		Task<List<SingleLanguage>> GetAvailableLanguages ( );
		}
	}
