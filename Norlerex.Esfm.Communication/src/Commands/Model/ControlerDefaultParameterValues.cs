/*
 * Holds a mutable, unvalidated set of controller defaults: a movement mode, seven unsigned 16-bit
 * motion and force settings, and three double settings for the two areas and in-position.
 */
namespace Norlerex.Esfm.Communication.Commands.Model;

public class  ControlerDefaultParameterValues 
{
    public MovementMode MovementMode { get; set; }
    
    public ushort Speed { get; set; }
    
    public ushort Acceleration { get; set; }
    
    public ushort Deceleration { get; set; }
    
    public ushort PushingForce { get; set; }
    
    public ushort TriggerLevel { get; set; }
    
    public ushort PushingSpeed { get; set; }
    
    public ushort MovingForce { get; set; }
    
    public double Area1 { get; set; }
    
    public double Area2 { get; set; }
    
    public double InPosition { get; set; }
}
