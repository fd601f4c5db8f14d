using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Leerlaufstromabgleich.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Leerlaufstromabgleich {
	/// <summary>
	/// Access to the leerlaufstromabgleich service
	/// </summary>
	public interface ILeerlaufstromabgleichService {
		/// <summary>
		/// Starts the leerlaufstromabgleich
		/// </summary>
		/// <returns></returns>
		Task Start();

		/// <summary>
		/// Resets the leerlaufstromabgleich to its inital state
		/// </summary>
		/// <returns></returns>
		Task Reset();

		/// <summary>
		/// Determines if the leerlaufstromabgleich is running
		/// </summary>
		/// <returns></returns>
		Task<LeerlaufstromabgleichStatus> IsRunning();

		/// <summary>
		/// Reads the result of the leerlaufstromabgleich
		/// </summary>
		/// <returns></returns>
		Task<LeerlaufstromabgleichReadResult> ReadResult();

		/// <summary>
		/// Writes the result of the leerlaufstromabgleich
		/// </summary>
		Task WriteResult(LerrlaufstromabgleichWriteResult writeResult);
		}
	}
