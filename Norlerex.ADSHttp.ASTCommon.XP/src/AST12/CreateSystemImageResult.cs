/*
 * Holds a single integer error code as a settable property.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.AST12 {
    public class CreateSystemImageResult {
        #region Properties

        public int ErrorCode {
            get; set;
        }

        #endregion
    }
}
