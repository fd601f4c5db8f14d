using System.Collections.Generic;

using Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Infrastructure {
	/// <summary>
	/// Access to the internal logic translation provider
	/// </summary>
	public interface IInternalLogicTranslationProvider {
		/// <summary>
		/// Translates software sequences to board sequences
		/// </summary>
		/// <param name="programs">All available programs which can be translated</param>
		/// <returns>Returns the translated software programs</returns>
		List<InternalLogicProgram> TranslateWhatWeCan ( List<InternalLogicProgram> programs );

		/// <summary>
		/// Translates a single software sequence to board sequences
		/// </summary>
		/// <param name="program">The sequence to translate</param>
		/// <returns>Returns the translated software sequence</returns>
		InternalLogicCurrentProgram TranslateWhatWeCanForSequence( InternalLogicCurrentProgram program );
		}
	}
