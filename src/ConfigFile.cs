/*
 * Keeps the game settings in one JSON file under the persistent data path. Config holds the values
 * and their defaults, and JsonUtility turns it to and from text. Each Set and Get reads the whole
 * file, and Set then writes it all back. Every call needs the file to exist already, because
 * reading a missing file throws.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class Config
{
	public float FOV;
	public int SSR;
	public bool AO;
	public bool bloom;
	public bool outline;
	public float atmosphereQuality;
	public float renderDistance;
	public float grassDensity;
	public float mouseSensitivity;
	public Config()
	{
		FOV = 0;
		SSR = 3;
		AO = true;
		bloom = true;
		outline = false;
		atmosphereQuality = 0.5f;
		renderDistance = 0.5f;
		grassDensity = 0f;
		mouseSensitivity = 1f;
	}
}
public class ConfigFile
{
	/// <summary>
	/// Built once, when the class is first used; MainMenuMain.Start writes a default Config here if
	/// no file exists.
	/// </summary>
	public static string ConfigPath = Application.persistentDataPath + "/config.dat";
    public static Config Read()
    {
		return JsonUtility.FromJson<Config>(File.ReadAllText(ConfigPath));
	}
    /// <summary>
    /// The cast must match the field's type exactly: passing a boxed int 90 for FOV throws
    /// InvalidCastException, so pass 90f. A value the switch does not list still rewrites the file
    /// unchanged.
    /// </summary>
    public static void Set(CS vari, object value)
    {
		Config cfg = Read();
		switch (vari)
		{
			case CS.FOV:
				cfg.FOV = (float)value;
				break;
			case CS.SSR:
				cfg.SSR = (int)value;
				break;
			case CS.AO:
				cfg.AO = (bool)value;
				break;
			case CS.Bloom:
				cfg.bloom = (bool)value;
				break;
			case CS.Outline:
				cfg.outline = (bool)value;
				break;
			case CS.AtmosphereQuality:
				cfg.atmosphereQuality = (float)value;
				break;
			case CS.RenderDistance:
				cfg.renderDistance = (float)value;
				break;
			case CS.GrassDensity:
				cfg.grassDensity = (float)value;
				break;
			case CS.MouseSensitivity:
				cfg.mouseSensitivity = (float)value;
				break;
			default:
				break;
		}

		File.WriteAllText(ConfigPath, JsonUtility.ToJson(cfg));
	}
	public static object Get(CS vari)
	{
		Config cfg = Read();
		switch (vari)
		{
			case CS.FOV:
				return cfg.FOV;
			case CS.SSR:
				return cfg.SSR;
			case CS.AO:
				return cfg.AO;
			case CS.Bloom:
				return cfg.bloom;
			case CS.Outline:
				return cfg.outline;
			case CS.AtmosphereQuality:
				return cfg.atmosphereQuality;
			case CS.RenderDistance:
				return cfg.renderDistance;
			case CS.GrassDensity:
				return cfg.grassDensity;
			case CS.MouseSensitivity:
				return cfg.mouseSensitivity;
			default:
				// Unlisted values come back as a boxed int 0, whatever type the caller expects.
				return 0;
		}
	}
}
