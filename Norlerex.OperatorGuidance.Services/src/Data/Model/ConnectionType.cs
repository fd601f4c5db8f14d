namespace Norlerex.OperatorGuidance.Services.Data.Model
{
    /// <summary>
    /// Selects the protocol and controller family used to reach the tool. The choice affects which
    /// tool enable handler applies.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// The network über AST 5
        /// </summary>
        NetworkAst5,
        
        /// <summary>
        /// The network über AST 11
        /// </summary>
        NetworkAst11,
        
        /// <summary>
        /// The network über AST 12
        /// </summary>
        NetworkAst12,
        
        /// <summary>
        /// The network über comcenter ed
        /// </summary>
        NetworkComcenterEd,
        
        /// <summary>
        /// The network AST 40
        /// </summary>
        NetworkAst40,

        /// <summary>
        /// No controller connection
        /// </summary>
        None
    }
}
