/*
 * Writes the game's progress and options into one binary file and restores them from it. Save
 * copies the highest opened level, the completed level list and each option field from the
 * GameController and OptionsController singletons into SaveData under string keys, then serializes
 * that object with BinaryFormatter. Load reads the object back and replaces the level progress in
 * GameController. It then rebuilds the options from a fresh OptionsData, whose initial values are
 * the fallbacks for any key the file lacks, and passes them to OptionsController.SetData.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Keeps the opened level, the completed levels and the options in one SaveData file under
/// Application.persistentDataPath.
/// </summary>
public static class SaveLoadController
{
    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.dat"); }
    }

    public static void Save()
    {
        var game = Singleton<GameController>.Instance;
        var options = Singleton<OptionsController>.Instance.CurrentOptions;
        var data = new SaveData();

        data.SetInt("maxOpenedLevel", game.MaxOpenedLevel);
        // The list is flattened into a count plus one key per index: levels [2, 5] give
        // completedCount 2, completed0 2 and completed1 5, which Load reads back in the same
        // order.
        data.SetInt("completedCount", game.completedLevels.Count);
        for (int i = 0; i < game.completedLevels.Count; i++)
        {
            data.SetInt("completed" + i, game.completedLevels[i]);
        }

        data.SetFloat("soundVolume", options.soundVolume);
        data.SetFloat("enviromentVolume", options.enviromentVolume);
        data.SetFloat("brightness", options.brightness);
        data.SetInt("screenWidth", options.screenWidth);
        data.SetInt("screenHeight", options.screenHeight);
        data.SetInt("quality", options.quality);
        data.SetInt("isFullScreen", options.isFullScreen ? 1 : 0);
        data.SetInt("language", options.language);
        data.SetInt("gamepad", options.gamepad);

        // File.Create throws when the folder is missing, so the folder is made first; this does
        // nothing when it already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        using (var stream = File.Create(FilePath))
        {
            new BinaryFormatter().Serialize(stream, data);
        }
    }

    /// <summary>
    /// With no save file the defaults stand.
    /// </summary>
    public static void Load()
    {
        if (!File.Exists(FilePath))
        {
            return;
        }

        SaveData data;
        using (var stream = File.OpenRead(FilePath))
        {
            data = (SaveData)new BinaryFormatter().Deserialize(stream);
        }

        var game = Singleton<GameController>.Instance;
        game.MaxOpenedLevel = data.GetInt("maxOpenedLevel", 0);
        // Cleared first so the file's list replaces the current one instead of being added to it.
        game.completedLevels.Clear();
        for (int i = 0; i < data.GetInt("completedCount", 0); i++)
        {
            game.completedLevels.Add(data.GetInt("completed" + i, 0));
        }

        var options = new OptionsData();
        options.soundVolume = data.GetFloat("soundVolume", options.soundVolume);
        options.enviromentVolume = data.GetFloat("enviromentVolume", options.enviromentVolume);
        options.brightness = data.GetFloat("brightness", options.brightness);
        options.screenWidth = data.GetInt("screenWidth", options.screenWidth);
        options.screenHeight = data.GetInt("screenHeight", options.screenHeight);
        options.quality = data.GetInt("quality", options.quality);
        // The flag is stored as 1 or 0, and any stored number other than 1 reads back as false.
        options.isFullScreen = data.GetInt("isFullScreen", options.isFullScreen ? 1 : 0) == 1;
        options.language = data.GetInt("language", options.language);
        options.gamepad = data.GetInt("gamepad", options.gamepad);
        Singleton<OptionsController>.Instance.SetData(options);
    }
}
