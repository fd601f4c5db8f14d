using System.Threading.Tasks;

using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security.Model;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security {
	/// <summary>
	/// Access to the user authentication service
	/// </summary>
	public interface IAuthenticationService {
		/// <summary>
		/// Authenticate a user
		/// </summary>
		/// <param name="userCredentails">User credentails</param>
		/// <returns>Authentication result</returns>
		Task<UserAuthenticationResult> Authenticate( UserCredentails userCredentails );
		}
	}
