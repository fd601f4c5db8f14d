/*
 * Holds mutable, unvalidated controller limits: stroke bounds, default in-position and origin
 * offset as doubles, and maximum speed, acceleration and force as unsigned 16-bit values.
 */
namespace Norlerex.Esfm.Communication.Commands.Model;

public class  ControlerParameterLimits 
{
    public double StrokePlus { get; set; }
    public double StrokeMinus { get; set; }

    public ushort MaxSpeed { get; set; }
    
    public ushort MaxAccDcc { get; set; }

    public double DefaultInPosition { get; set; }

    public double OrigOffset { get; set; }
    
    public ushort MaxForce { get; set; }
}
