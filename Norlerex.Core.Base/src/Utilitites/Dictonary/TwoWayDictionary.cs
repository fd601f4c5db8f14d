/*
 * Keeps a one-to-one mapping that can be read in both directions by holding two dictionaries,
 * which AddMapping updates together. TwoWayDictionary compares values with their default equality.
 * TwoWayDictionaryCaseInSensitive ignores case only when looking up a key by its string value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Core.Base.Utilitites.Dictonary;

public class TwoWayDictionary<Key, Value> : ITwoWayDictionary<Key, Value>
{
    private readonly Dictionary<Key, Value> ByKey = new();

    private readonly Dictionary<Value, Key> ByValue = new();

    /// <summary>
    /// Each Add throws ArgumentException on a duplicate, so a key or a value can be mapped only
    /// once. If the key is new but the value is already mapped, the first Add has already stored
    /// the key in ByKey before the second one throws.
    /// </summary>
    public void AddMapping(Key key, Value value)
    {
        ByKey.Add(key, value);
        ByValue.Add(value, key);
    }

    /// <summary>
    /// Removes the key from ByKey, then finds the ByValue entry whose stored key equals it and
    /// removes that entry by its value. A key that was never added changes nothing.
    /// </summary>
    public void RemoveMapping(Key key)
    {
        if (ByKey.ContainsKey(key))
        {
            ByKey.Remove(key);
        }

        if (ByValue.ContainsValue(key))
        {
            var valueToKey = ByValue.FirstOrDefault(x => x.Value.Equals(key)).Key;
            if (valueToKey is null)
            {
                return;
            }
            if (!ByValue.ContainsKey(valueToKey))
            {
                return;
            }

            ByValue.Remove(valueToKey);
        }
    }

    public bool HasKey(Key key)
    {
        if (key is null)
        {
            return false;
        }

        return ByKey.ContainsKey(key);
    }

    public bool HasValue(Value value)
    {
        if (value is null)
        {
            return false;
        }

        return ByValue.ContainsKey(value);
    }

    public Value GetValue(Key key)
    {
        return ByKey[key];
    }

    public Key GetKey(Value value)
    {
        return ByValue[value];
    }


    public List<Key> GetKeys()
    {
        return ByKey.Keys.ToList();
    }

    public List<Value> GetValues()
    {
        // Reads values from ByKey, so they come in the same order as GetKeys.
        return ByKey.Values.ToList();
    }
}

public class TwoWayDictionaryCaseInSensitive<Key> : ITwoWayDictionary<Key, string>
{
    private readonly Dictionary<Key, string> ByKey = new();

    private readonly Dictionary<string, Key> ByValue = new(StringComparer.OrdinalIgnoreCase);

    public void AddMapping(Key key, string value)
    {
        ByKey.Add(key, value);
        ByValue.Add(value, key);
    }

    public bool HasKey(Key key)
    {
        if (key is null)
        {
            return false;
        }

        return ByKey.ContainsKey(key);
    }

    public bool HasValue(string value)
    {
        if (value is null)
        {
            return false;
        }

        return ByValue.ContainsKey(value);
    }

    public string GetValue(Key key)
    {
        return ByKey[key];
    }

    public Key GetKey(string value)
    {
        return ByValue[value];
    }

    /// <summary>
    /// Adds only a reverse entry, so an extra spelling resolves to the key through GetKey and
    /// HasValue while GetValue still returns the first string. A spelling that differs from an
    /// existing value only by case throws.
    /// </summary>
    public void AddOptionalMapping(Key key, string value)
    {
        ByValue.Add(value, key);
    }
}
