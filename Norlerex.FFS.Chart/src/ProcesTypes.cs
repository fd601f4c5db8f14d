namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// Process Version of the Chart
    /// </summary>
    public enum ProcesTypes : uint
    {
        /// <summary>
        /// Unknown
        /// </summary>
        [DisplayNameLocalized("@TEXT_UNKNOWN")]
        Unknown = 0,
        /// <summary>
        /// FlowForm, DIN 32.525
        /// </summary>
        [DisplayNameLocalized("@TEXT_FlowForm")]
        FlowForm = 1,
        /// <summary>
        /// FlowPush
        /// </summary>
        [DisplayNameLocalized("@TEXT_FlowPush")]
        FlowPush = 2,
        /// <summary>
        /// Push Fastener Plus
        /// </summary>
        [DisplayNameLocalized("@TEXT_PushFastenerPlus")]
        FlowPusPlus = 3,
        /// <summary>
        /// General Purpose AST Process Type.
        /// </summary>
        [DisplayNameLocalized("@TEXT_ASTXX (Graph10-View V0)")]
        AST1 = 10000,
        /// <summary>
        /// General Purpose AST Process Type.
        /// </summary>
        [DisplayNameLocalized("@TEXT_ASTXX")]
        AST2 = 20000,
        /// <summary>
        /// General Purpose AST Process Type.
        /// </summary>
        [DisplayNameLocalized("@TEXT_ASTXX (Graph10-View V2)")]
        AST3 = 30000,
        /// <summary>
        /// General Purpose AST Process Type.
        /// </summary>
        [DisplayNameLocalized("@TEXT_ASTXX (Graph10-Overlay V0)")]
        AST4 = 40000,
        /// <summary>
        /// General Purpose AST Process Type.
        /// </summary>
        [DisplayNameLocalized("@TEXT_ASTXX (Graph10-Overlay V2)")]
        AST5 = 50000,
    }
}
