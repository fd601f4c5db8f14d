using Norlerex.DCON.Server;
using System.IO;

namespace Norlerex.ADSHttp.ASTCommon.XP.Internal
{
    /// <summary>
    /// Abstract class to setting the calibration data into the Ast.
    /// </summary>
    public abstract class AstToolCalibration : ASTData
    {
        /// <summary>
        /// Convert ignores the response, so derived classes only need to implement
        /// SetCalibrationValue.
        /// </summary>
        protected AstToolCalibration(string aUrl, string aReadPostData) : base(aUrl, aReadPostData)
        {
        }

        /// <summary>
        /// Sets the calibration data into an AST.
        /// </summary>
        /// <param name="parameterName">The calibration parameter name</param>
        /// <param name="newValue">The new storage value</param>
        /// <returns>Is the setting success or not</returns>
        public abstract AdsErrorCode SetCalibrationValue(string parameterName, string newValue);

        protected override void Convert(MemoryStream ms)
        {
        }
    }
}
