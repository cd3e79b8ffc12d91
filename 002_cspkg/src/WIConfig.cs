/*
 * Reads key=value settings from the app data text resource into one dictionary, once, when
 * GetConfig is first called, and serves them as strings, ints or bools. The static version helpers
 * and the flag getters all go through that single instance. The typed getters parse the stored
 * string and fall back to a default, and SetProperty adds or replaces entries in the same
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's settings. They are read once from the text resource Config/app_config (lines of
/// key=value, '#' starting a comment) and can be overridden at run time with SetProperty.
/// </summary>
public class WIConfig
{
    public const string ConfigResourcePath = "Config/app_config";

    private static WIConfig instance;

    private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

    public static WIConfig GetConfig()
    {
        if (instance == null)
        {
            instance = new WIConfig();
            // Load is called only here, once per process. If the resource is missing it only
            // warns, so the dictionary stays empty and every getter falls back to its default.
            instance.Load(ConfigResourcePath);
        }
        return instance;
    }

    public static string GetAppVersion()
    {
        return GetConfig().GetProperty("app_version") ?? string.Empty;
    }

    public static string GetAppBuildID()
    {
        return GetConfig().GetProperty("app_build_id") ?? string.Empty;
    }

    private void Load(string resourcePath)
    {
        TextReader reader = null;
        WICore.GetTextReaderFromAppData(out reader, null, resourcePath);
        if (reader == null)
        {
            WICore.GeneralWarning(string.Format("WIConfig: settings file {0} not found, using defaults", resourcePath));
            return;
        }

        string line;
        while ((line = reader.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            int separator = line.IndexOf('=');
            // A separator of 0 means an empty key and -1 means there is no '='; both kinds of line
            // are skipped. Key and value are trimmed, and a repeated key keeps its last value, so
            // ' debug = True ' stores key debug with value True.
            if (separator <= 0)
            {
                continue;
            }
            properties[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
        }
        reader.Close();
    }

    /// <summary>
    /// Returns null when the key is not set.
    /// </summary>
    public string GetProperty(string key)
    {
        string value;
        return properties.TryGetValue(key, out value) ? value : null;
    }

    public int GetPropertyInt(string key, int defaultValue)
    {
        int value;
        return int.TryParse(GetProperty(key), out value) ? value : defaultValue;
    }

    private bool GetPropertyBool(string key, bool defaultValue)
    {
        bool value;
        // As in the int getter, a missing key gives null, which fails the parse and yields the
        // default. bool.TryParse accepts only true or false, in any case, so a value of 1 or yes
        // also yields the default.
        return bool.TryParse(GetProperty(key), out value) ? value : defaultValue;
    }

    public void SetProperty(string key, string value)
    {
        properties[key] = value;
    }

    public bool IsDebug()
    {
        return GetPropertyBool("debug", false);
    }

    public bool IsCreateAllIslandTypeForTest()
    {
        return GetPropertyBool("worldmap_create_allislandtypes", false);
    }

    public bool IsWorldMapDisplayTestIslands()
    {
        return GetPropertyBool("worldmap_create_localislands", false);
    }
}
