using System.Security.Claims;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Http;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Security {
	/// <summary>
	/// Access to the sign in user service
	/// </summary>
	public interface ISignInService {
		/// <summary>
		/// Sign in user to application
		/// </summary>
		/// <param name="userId">User id</param>
		/// <param name="context">Http context object</param>
		Task SignIn ( string userId , HttpContext context );

		/// <summary>
		/// Sign out user from application
		/// </summary>
		/// <param name="context">Http context object</param>
		/// <returns></returns>
		Task SignOut ( HttpContext context );
		}
	}
