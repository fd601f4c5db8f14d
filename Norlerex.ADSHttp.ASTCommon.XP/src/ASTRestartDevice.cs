namespace Norlerex.ADSHttp.ASTCommon.XP
{
	/// <summary>
	/// Base for a device restart. The default reports the restart as not supported.
	/// </summary>
	public abstract class ASTRestartDevice
	{
		protected ASTRestartDevice()
		{
		}

		/// <summary>
		/// Run the restart procedure immediately
		/// </summary>
		/// <returns>TRUE: if the restart procedure was run without error, FALSE: if failed or not supported</returns>
		public virtual bool RestartNow()
		{
			return false;
		}
	}
}
