using Norlerex.Smart.Services.Shared.DataAnnotations;
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Smart.Services.Hardware.Procedure.Settings.Model;

public class ProcedureSetting 
{
    [Required]
    public bool AutoStartServer { get; set; }

    /// <summary>
    /// Port 0 to 65535 covers the whole unsigned 16-bit TCP port range.
    /// </summary>
    [Required]
    [Range(0, 65535)]
    public int ServerPort { get; set; }

    [IpAddress]
    [MaxLength(255)] //max length can be of 253 chars, but we provide 255, to make it future proof
    public string IpAddressOrHostname { get; set; }
}
