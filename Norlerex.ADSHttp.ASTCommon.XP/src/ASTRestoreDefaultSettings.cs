using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Structs;


namespace Norlerex.ADSHttp.ASTCommon.XP
{
	/// <summary>
	/// Both restore variants report failure unless a derived controller overrides them.
	/// </summary>
	public class AstRestoreDefaultSettings
	{
		public virtual bool Restore(bool withNetwork)
		{
			return false;
		}

		public virtual bool RestoreIndividual(string filePath, uint indexOffset)
		{
			return false;
		}
	}
}
