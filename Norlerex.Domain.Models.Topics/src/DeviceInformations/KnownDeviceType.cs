namespace Norlerex.Domain.Models.Topics.DeviceInformations
{
    /// <summary>
    ///     The known device type.
    /// </summary>
    public enum KnownDeviceType
    {
        /// <summary>
        ///     The unknown.
        /// </summary>
        Unknown, 

        /// <summary>
        ///     The AST 12.
        /// </summary>
        Ast12, 

        /// <summary>
        ///     The ADAPTIVE DFS.
        /// </summary>
        AdaptiveDfs, 

        /// <summary>
        ///     The PKS.
        /// </summary>
        Pks, 

        /// <summary>
        ///     The EDS 330.
        /// </summary>
        Eds330,

        /// <summary>
        ///     The GET.
        /// </summary>
        Get,

        /// <summary>
        /// The members from here on have no explicit values, so each takes the next integer after
        /// Get. Inserting or reordering members would shift every stored or transmitted number.
        /// </summary>
        Ast11,

        Ast40,

        Ast10,

        ComCenterEd,

        Interface330
    }
}
