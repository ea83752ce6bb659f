/*
 * Saves and loads the list of Level records and the Options object as binary files in
 * Application.persistentDataPath. Loads go through a binder that accepts only the save data types.
 * A missing file produces and writes defaults. A stored "Version" in PlayerPrefs that differs from
 * the current version sends the level list through migrateData, which pads it into a 48-entry
 * layout and writes it back. ResetData also clears door, key, skin and tutorial entries in
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveClasses
{
    public List<float> level_scores;

    public void SaveLevel(float score, int level_index)
    {
        // The list must already hold an entry at level_index; the score replaces that entry.
        level_scores[level_index] = score;
    }
}

public static class SaveSystem
{
    /// <summary>
    /// Compared with the PlayerPrefs "Version" key; any difference on load triggers migrateData.
    /// </summary>
    private static int version = 1;
    /// <summary>
    /// Stored in PlayerPrefs as its int value under "Skin".
    /// </summary>
    public enum SkinState {UNAVAILABLE, LOCKED, UNLOCKED, USED };

    //Only the save data types may be read back from disk
    private sealed class SaveBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the type named in the file and returns it only when it is one of the four
            // save types; any other type throws and aborts Deserialize.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if(type == typeof(List<Level>) || type == typeof(Level) || type == typeof(Level[]) || type == typeof(Options))
                return type;
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

    public static void SaveGame(List<Level> levels)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/savegame.qinc";
        // FileMode.Create replaces any existing save completely.
        FileStream stream = new FileStream(path, FileMode.Create);

        formatter.Serialize(stream, levels);
        stream.Close();
    }

    public static List<Level> LoadGame()
    {
        List<Level> data = new List<Level>();
        string path = Application.persistentDataPath + "/savegame.qinc";
        
        if(File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder();
            using FileStream stream = new FileStream(path, FileMode.OpenOrCreate);

            // The as cast yields null when the file holds a different root type.
            data = formatter.Deserialize(stream) as List<Level>;
            stream.Close();

            // GetInt returns -1 when the key was never written, so a save made without a version
            // entry is treated as version -1.
            if(PlayerPrefs.GetInt("Version", -1) != version)
            {
                //Migrate data
                data = migrateData(data);
                SaveGame(data);
            }
        }
        else
        {
            data = CreateNewData();
            Debug.Log("Creating new savegame");
        }

        return data;
    }

    /// <summary>
    /// For version -1, builds 48 entries by inserting blank Levels at indices 7, 11 and 14 and from
    /// 18 onward, shifting old entries up. For example, new index 8 takes old index 7, and new
    /// index 17 takes old 14, so the old list needs at least 15 entries.
    /// </summary>
    public static List<Level> migrateData(List<Level> old_data)
    {
        int current_version = PlayerPrefs.GetInt("Version", -1);
        
        List<Level> newData = new List<Level>(48);
        //Copy old data to new data, but insert new tip rooms

        if(current_version == -1)
        {
            int skips = 0;
            for(int i = 0; i < 48; i++)
            {
                if(i+1 == 8 || i+1 == 12 || i+1 == 15 || i > 17)
                {
                    skips++;
                    //Create new level
                    newData.Add(new Level());
                }
                else
                {
                    Debug.Log("i = " + i);
                    Debug.Log("Score = " + old_data[i - skips].score);
                    newData.Add(old_data[i-skips]);
                }
            }
        }

        // Stamps the current version so the next LoadGame skips migration.
        PlayerPrefs.SetInt("Version", version);

        return newData;
    }

    //For level design purposes
    public static void ResetData()
    {
        //Reset doors, skin, tutorials, how to access
        for(int i = 1; i <= 4; i++)
        {
            PlayerPrefs.SetInt("Door" + i, 0);
        }
        for(int i = 1; i <= 4; i++)
        {
            PlayerPrefs.SetInt(i.ToString(), 0); // Keys
        }
        
        PlayerPrefs.SetInt("Skin", (int)SkinState.UNAVAILABLE);
        PlayerPrefs.SetInt("Tutorial", 0);
        SaveGame(CreateNewData());
    }

    /// <summary>
    /// Creates 40 default Levels, saves them and stamps the current version, so a later load will
    /// not migrate this fresh list.
    /// </summary>
    public static List<Level> CreateNewData()
    {
        List<Level> data = new List<Level>();
        
        for(int i = 0; i < 40; i++)
        {
            data.Add(new Level());
        }

        SaveGame(data);
        PlayerPrefs.SetInt("Version", version);
        return data;
    }

    /// <summary>
    /// Overwrites the options file with an Options built from the constructor defaults.
    /// </summary>
    public static void ResetOptions()
    {
        Options initial_opt = new Options();
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/options.qinc";
        FileStream stream = new FileStream(path, FileMode.Create);
        Debug.Log(path);
        formatter.Serialize(stream, initial_opt);
        stream.Close();
    }

    public static void SaveOptions(Options to_save)   //Save options when exiting pause menu
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/options.qinc";
        FileStream stream = new FileStream(path, FileMode.Create);

        formatter.Serialize(stream, to_save);
        stream.Close();
    }

    /// <summary>
    /// When no file exists, writes the defaults to disk and returns an equal new Options.
    /// </summary>
    public static Options LoadOptions()         //Load options when first entering menus
    {
        Options opt;
        string path = Application.persistentDataPath + "/options.qinc";
        
        if(File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            opt = formatter.Deserialize(stream) as Options;
            stream.Close();
        }
        else
        {
            ResetOptions();
            opt = new Options();
            Debug.Log("Creating new options file");
        }

        return opt;
    }
}
