using System.Collections.Generic;
using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic {
	/// <summary>
	/// Internal logic service
	/// </summary>
	[ApiPath("/internallogic")]
	public interface IInternalLogicService {
		/// <summary>
		/// Gets all sequences reduced
		/// </summary>
		/// <returns></returns>
		[ApiMethod(ApiMethod.Get)]
		Task<List<InternalLogicCurrentProgramReduced>> GetAllSequences();

		/// <summary>
		/// Gets the sequence with the selected sequence id
		/// </summary>
		/// <param name="programId">The programId we want to get</param>
		/// <returns>An Object of type InternalLogicProgram</returns>
		[ApiPath("/internallogic/{sequenceid}")]
		[ApiMethod(ApiMethod.Get)]
		Task<InternalLogicCurrentProgram> Get ( string programId );

		/// <summary>
		/// Gets the template of a single template Id
		/// </summary>
		/// <param name="templateId">the programId</param>
		/// <returns>A Program</returns>
		[ApiPath("/internallogic/template/{templateid}")]
		[ApiMethod(ApiMethod.Get)]
		Task<InternalLogicCurrentProgram> GetTemplate(string templateId);

		/// <summary>
		/// Creates or updates a single program
		/// </summary>
		/// <param name="program">A Single program to create or update</param>
		/// <returns>The created or updated program</returns>
		[ApiMethod(ApiMethod.Post)]
		Task<InternalLogicCurrentProgram> CreateOrUpdate ( InternalLogicCurrentProgram program );

		/// <summary>
		/// Gets all available programs
		/// </summary>
		/// <returns>A List with all existing programs (not reduced)</returns>
		[ApiPath("/internallogic/programs")]
		[ApiMethod(ApiMethod.Get)]
		Task<List<InternalLogicProgram>> GetAllPrograms();

		/// <summary>
		/// Gets the sequence of screwings validation
		/// </summary>
		/// <returns>A InternalLogicSequenceOfScrewingsValidation object with all available programs</returns>
		[ApiPath("/internallogic/sequencevalidation")]
		[ApiMethod(ApiMethod.Get)]
		Task<SequenceValidation> GetSequenceValidation();

		/// <summary>
		/// Gets all available templates which can be translated from the current board
		/// </summary>
		/// <returns>A List with all supported templates</returns>
		[ApiPath("/internallogic/availabletemplates")]
		[ApiMethod(ApiMethod.Get)]
		Task<List<AvailableTemplate>> GetAvailableTemplates();

		/// <summary>
		/// Deletes a single sequence by its sequence Id
		/// </summary>
		/// <param name="sequenceId">the sequence id</param>
		/// <returns></returns>
		[ApiPath("/internallogic/{sequenceid}")]
		[ApiMethod(ApiMethod.Delete)]
		Task DeleteSequence( string sequenceId );

		/// <summary>
		/// Gets all inputs and outputs according to the program name.
		/// </summary>
		/// <returns>The Inputs/Outputs</returns>
		[ApiPath("/internallogic/inputsoutputs")]
		[ApiMethod(ApiMethod.Get)]
		Task<InternalLogicInputsOutputs> GetAllInputsOutputs ();

		/// <summary>
		/// Update one Input/Output
		/// </summary>
		/// <param name="inputsOutputs">The Inputs/Output to update</param>
		/// <returns>The changed Input/Output</returns>
		[ApiPath("/internallogic/inputsoutputs")]
		[ApiMethod(ApiMethod.Post)]
		Task<InternalLogicInputsOutputs> UpdateInputsOutputs ( InternalLogicInputsOutputs inputsOutputs );

		/// <summary>
		/// Deletes all screwing sequences which are configured
		/// </summary>
		/// <returns></returns>
		[ApiMethod(ApiMethod.Delete)]
		Task DeleteAllInternalLogic();
		}
	}
