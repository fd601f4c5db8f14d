/*
 * Declares a key-value map that supports lookup in both directions, from key to value and back.
 */
namespace Norlerex.Core.Base.Utilitites.Dictonary;

public interface ITwoWayDictionary<Key, Value>
{
    public void AddMapping(Key key, Value value);
    
    public bool HasKey(Key key);
    
    public bool HasValue(Value value);
    
    public Value GetValue(Key key);
    
    public Key GetKey(Value value);
}
