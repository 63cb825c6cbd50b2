/*
 * Keeps a list of shader parameter sets, keyed by index, in a lazily created singleton. It loads
 * the list once from the shaderDataNew text resource and writes the whole list to a file under
 * Assets/Resources after every SaveParameter. The text holds a count line followed by nine lines
 * per entry in a fixed field order, which LoadData and SaveData must keep in step. ShaderReaderNew
 * looks entries up by index to apply them to materials.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ShaderParametersNew
{
	public int index;

	public Color mainColor;

	public Color specColor;

	public Vector2 specOffset;

	public float specRange;

	public float shininess;

	public float reflAmount;

	public float rimPower;

	public float shlightingScale;
}
public class ShaderDataNewManager
{
	public const int ITEM_COUNT = 9;

	public static string fileName = "shaderDataNew";

	public static string filePath = "Assets/Resources/" + fileName + ".txt";

	private static ShaderDataNewManager _instance;

	private StreamWriter writer;

	private StreamReader reader;

	private List<ShaderParametersNew> shaderDataList = new List<ShaderParametersNew>();

	private string setupFileText = string.Empty;

	public static ShaderDataNewManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ShaderDataNewManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Runs only through Instance, and LoadData fills the list before the getter returns.
	/// </summary>
	private ShaderDataNewManager()
	{
		if (_instance != null)
		{
			Debug.LogWarning("Already has ShaderDataManager object.");
			return;
		}
		_instance = this;
		LoadData();
	}

	public ShaderParametersNew GetShaderParameter(int index)
	{
		for (int i = 0; i < shaderDataList.Count; i++)
		{
			if (shaderDataList[i].index == index)
			{
				return shaderDataList[i];
			}
		}
		return null;
	}

	public bool HaveShaderParameter(int index)
	{
		for (int i = 0; i < shaderDataList.Count; i++)
		{
			if (shaderDataList[i].index == index)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Starts at the entry count plus one and steps up to the first index no entry uses. With
	/// indices 1 and 3, the count is 2, candidate 3 is taken, and 4 is returned. The loop ends
	/// because at most count indices can be taken, and a value at or below count is never returned
	/// even when free.
	/// </summary>
	public int GetAvailableColorIndex()
	{
		int count = shaderDataList.Count;
		int candidate = count + 1;
		while (true)
		{
			bool isFree = true;
			for (int i = 0; i < count; i++)
			{
				if (shaderDataList[i].index == candidate)
				{
					isFree = false;
					break;
				}
			}
			if (!isFree)
			{
				candidate++;
				continue;
			}
			break;
		}
		return candidate;
	}

	public void SaveParameter(ShaderParametersNew item)
	{
		if (item == null)
		{
			return;
		}
		bool exists = false;
		for (int i = 0; i < shaderDataList.Count; i++)
		{
			if (shaderDataList[i].index == item.index)
			{
				exists = true;
				break;
			}
		}
		if (!exists)
		{
			shaderDataList.Add(item);
			SaveData();
			return;
		}
		// Replacing removes the first entry with this index and appends the new one, so the entry
		// moves to the end of the list and of the saved file.
		Debug.Log("colorIndex=" + item.index + "is already exist!, replacing it now!");
		for (int j = 0; j < shaderDataList.Count; j++)
		{
			if (shaderDataList[j].index == item.index)
			{
				shaderDataList.RemoveAt(j);
				break;
			}
		}
		shaderDataList.Add(item);
		SaveData();
	}

	private void LoadData()
	{
		XLoadFromFile(true);
		string[] lines = setupFileText.Split('\n');
		shaderDataList.Clear();
		// A missing resource leaves setupFileText empty, and an empty or one-line text yields no
		// entries.
		if (lines.Length <= 1)
		{
			return;
		}
		// Entries are read by the count on the first line, so the empty piece after SaveData's
		// final newline is ignored; a count larger than the lines present throws while indexing
		// here.
		int itemCount = int.Parse(lines[0]);
		for (int i = 0; i < itemCount; i++)
		{
			ShaderParametersNew shaderParametersNew = new ShaderParametersNew();
			shaderParametersNew.index = Utils.parseInt(lines[i * ITEM_COUNT + 1]);
			shaderParametersNew.mainColor = Utils.StringToColor(lines[i * ITEM_COUNT + 2]);
			shaderParametersNew.specColor = Utils.StringToColor(lines[i * ITEM_COUNT + 3]);
			shaderParametersNew.specOffset = Utils.StringToVector2(lines[i * ITEM_COUNT + 4]);
			shaderParametersNew.specRange = Utils.parseFloat(lines[i * ITEM_COUNT + 5]);
			shaderParametersNew.shininess = Utils.parseFloat(lines[i * ITEM_COUNT + 6]);
			shaderParametersNew.reflAmount = Utils.parseFloat(lines[i * ITEM_COUNT + 7]);
			shaderParametersNew.rimPower = Utils.parseFloat(lines[i * ITEM_COUNT + 8]);
			shaderParametersNew.shlightingScale = Utils.parseFloat(lines[i * ITEM_COUNT + 9]);
			shaderDataList.Add(shaderParametersNew);
		}
	}

	private void SaveData()
	{
		int count = shaderDataList.Count;
		// One line for the count plus nine per entry.
		string[] lines = new string[count * ITEM_COUNT + 1];
		lines[0] = string.Empty + count;
		for (int i = 0; i < shaderDataList.Count; i++)
		{
			ShaderParametersNew shaderParametersNew = shaderDataList[i];
			lines[i * ITEM_COUNT + 1] = string.Empty + shaderParametersNew.index;
			lines[i * ITEM_COUNT + 2] = Utils.ColorToString(shaderParametersNew.mainColor);
			lines[i * ITEM_COUNT + 3] = Utils.ColorToString(shaderParametersNew.specColor);
			lines[i * ITEM_COUNT + 4] = Utils.Vector2ToString(shaderParametersNew.specOffset);
			lines[i * ITEM_COUNT + 5] = string.Empty + shaderParametersNew.specRange;
			lines[i * ITEM_COUNT + 6] = string.Empty + shaderParametersNew.shininess;
			lines[i * ITEM_COUNT + 7] = string.Empty + shaderParametersNew.reflAmount;
			lines[i * ITEM_COUNT + 8] = string.Empty + shaderParametersNew.rimPower;
			lines[i * ITEM_COUNT + 9] = string.Empty + shaderParametersNew.shlightingScale;
		}
		setupFileText = string.Empty;
		for (int j = 0; j < lines.Length; j++)
		{
			lines[j] += "\n";
			setupFileText += lines[j];
		}
		// StreamWriter replaces the file's previous contents with the full list each time.
		XSaveToFile(filePath);
		Debug.Log("save success!");
	}

	private bool XLoadFromFile(bool checkIfNotExist)
	{
		try
		{
			TextAsset textAsset = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
			setupFileText = textAsset.text;
			return true;
		}
		catch (Exception ex)
		{
			Debug.Log(ex.StackTrace);
		}
		return false;
	}

	private bool XSaveToFile(string filePath)
	{
		writer = new StreamWriter(filePath);
		writer.Write(setupFileText);
		writer.Close();
		return true;
	}
}
