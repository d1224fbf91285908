/*
 * Keeps named integers and floats in two separate dictionaries, so one name can hold one value of
 * each kind. Getters fall back to the caller's default, and setters insert or overwrite.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SaveData
{
    public Dictionary<string, int> intValues = new Dictionary<string, int>();
    public Dictionary<string, float> floatValues = new Dictionary<string, float>();


    /// <summary>
    /// A missing name returns defaultValue without storing it.
    /// </summary>
    public int GetInt(string name, int defaultValue)
    {
        if (intValues.ContainsKey(name))
            return intValues[name];

        return defaultValue;
    }

    public float GetFloat(string name, float defaultValue)
    {
        if (floatValues.ContainsKey(name))
            return floatValues[name];

        return defaultValue;
    }

    /// <summary>
    /// Overwrites an existing entry instead of letting Add throw on a duplicate name.
    /// </summary>
    public void SetInt(string name, int value)
    {
        if (intValues.ContainsKey(name))
            intValues[name] = value;
        else
            intValues.Add(name, value);
    }

    public void SetFloat(string name, float value)
    {
        if (floatValues.ContainsKey(name))
            floatValues[name] = value;
        else
            floatValues.Add(name, value);
    }
}
