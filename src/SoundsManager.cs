/*
 * A singleton that holds the list of sound configs and looks them up by id or by category.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundsManager : Singleton<SoundsManager>
{
    public List<SoundConfig> Configs;

    public SoundConfig GetConfigById(string id)
    {
        // Returns the first config with this id, or null, which SoundsController logs as a missing
        // sound.
        return Configs.Find((c) => c.id == id);
    }

    public List<SoundConfig> GetConfigsByCategory(string category)
    {
        return Configs.FindAll((c)=>c.category == category);
    }

    public List<string> GetCategoryList()
    {
        // The set drops repeated categories, so each appears once in the result.
        HashSet<string> hash = new HashSet<string>();

        Configs.ForEach((c) =>
        {
            hash.Add(c.category);
        });

        return new List<string>(hash);
    }
}
