using System.Collections.Generic;
using UnityEngine;

// The downloadable (remote) scenes, one initialised AssetBase per scene name.
public class AssetManager
{
	private static AssetManager instance;

	private string dataPath = Application.persistentDataPath;

	private Dictionary<string, AssetBase> assets = new Dictionary<string, AssetBase>();

	public static AssetManager Instance
	{
		get
		{
			// A new data folder (the host's fresh run) knows no assets yet.
			if (instance == null || instance.dataPath != Application.persistentDataPath)
			{
				instance = new AssetManager();
			}
			return instance;
		}
	}

	public AssetBase GetAsset(string sceneName)
	{
		if (Var.IsSceneLocal(sceneName))
		{
			return null;
		}
		AssetBase asset;
		if (!assets.TryGetValue(sceneName, out asset))
		{
			asset = new AssetBase(sceneName);
			asset.nameFull = sceneName + ".unity3d";
			asset.type = AssetType.Remote;
			asset.Init();
			assets[sceneName] = asset;
		}
		return asset;
	}
}
