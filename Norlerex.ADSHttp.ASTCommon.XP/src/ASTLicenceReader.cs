/*
 * Licence reader on ASTData whose Load and Convert do nothing and whose REST API licence check
 * reports false unless a derived class overrides it.
 */
using Norlerex.DCON.Server;
using System.IO;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    public class ASTLicenceReader : ASTData, IASTLicenceReader
    {
        protected ASTLicenceReader() { }

        public ASTLicenceReader(string aURL, string aReadPostData) : base(aURL, aReadPostData) { }

		public virtual bool CheckIsRestApiLicenseAvailable() => false;

		#region Overrides
		public override void Load(uint aGroup, uint aIndex) { }
		#endregion Overrides

		protected override void Convert(MemoryStream ms) { }

    }
}
