using Norlerex.Smart.Services.Infrastructure.Exceptions;

namespace Norlerex.Smart.Services.Hardware.Procedure.General.Rest.Model;

/// <summary>
/// Errors which are transmitted via the rest opc ua api
/// </summary>
public class OpcUaServerError
{
    /// <summary>
    /// The error message which is located in FailureContent if succeeded is set false
    /// </summary>
    public string? ErrorMessage { get; set; }
}
