/*
 * Registers an authentication handler for MEF. A key/value pair written to it is passed to the
 * injected device's ReAuthenticate, with the value converted to a secure string.
 */
using System.ComponentModel.Composition;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.DCON.Common.Infrastructure;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Structs;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTAuthenticate))]
    public class Ast12Authenticate : ASTAuthenticate
    {
        private readonly AST12Device Ast12;

        [ImportingConstructor]
        public Ast12Authenticate(AST12Device ast12) : base(null, null)
        {
            Ast12 = ast12;
        }

        public override AdsErrorCode WriteValue(ST_StringKeyValuePair data)
        {
            Ast12.ReAuthenticate(data.Key, data.Value.ToSecure());
            // Ok comes back whenever ReAuthenticate returns normally. If ReAuthenticate throws,
            // the exception propagates to the caller instead of becoming an error code.
            return AdsErrorCode.Ok;
        }
    }
}
