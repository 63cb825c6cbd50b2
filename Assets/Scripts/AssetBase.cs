/*
 * Tracks one asset bundle through locating, download state, optional zip decompression, loading
 * and unloading. Init works out the paths and, for remote assets, the URL and whether a usable
 * file is already on disk. StartDecompress unpacks the zip into namePath and reports through
 * DecompressFinish, which hands onFinish to Loom. Load then opens namePath as a bundle for
 * LoadAsset and LoadMainAsset, so Init must run before Load.
 */
using System;
using UnityEngine;

public class AssetBase
{
	public string name;

	public string nameFull;

	public string nameZip;

	public string namePath;

	public string namePathZip;

	public string url;

	public AssetType type;

	public bool IsZipFile = true;

	public bool isLoaded;

	public AssetBundle content;

	public bool IsDownloading;

	public bool IsDownloadSuccess;

	public bool IsRemoveFromQueueNeed;

	public float downloadProgress;

	public WWW downloadThread;

	public Action<AssetBase> onFinish;

	public FileDecompress fileDecompress;

	public bool IsCompressFinish;

	public ErrorCode errorCode;

	private bool isDecompressing;

	public AssetBase(string name)
	{
		this.name = name;
	}

	public AssetBase()
	{
	}

	public void Init()
	{
		// Init needs nameFull and type set beforehand, because every path and URL below is built
		// from them.
		nameZip = nameFull + "_zip";
		if (type == AssetType.Local)
		{
			namePathZip = Utils.GetStreamingAssetsPath() + nameZip;
			namePath = Utils.GetStreamingAssetsPath() + nameFull;
			// Local bundles ship with the app, so they count as downloaded without any check on
			// disk.
			IsDownloadSuccess = true;
		}
		else if (type == AssetType.Remote)
		{
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
			{
				url = "http://cdn.example/pc/" + (Var.DOWNLOAD_zip_file ? nameZip : nameFull);
				IsZipFile = Var.DOWNLOAD_zip_file;
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				url = "http://cdn.example/v01/" + (Var.DOWNLOAD_zip_file ? nameZip : nameFull);
				IsZipFile = Var.DOWNLOAD_zip_file;
			}
			namePath = Application.persistentDataPath + "/" + nameFull;
			namePathZip = Application.persistentDataPath + "/" + nameZip;
			// A stored version that differs from the current download version deletes only the
			// unpacked file, so a zip still present is unpacked again by the branch below.
			if (GamePreferences.Instance.GetDownloadVersion(name) != DownloadManager.DOWNLOAD_VERSION)
			{
				Utils.DeleteFile(namePath);
			}
			if (Utils.CheckFileExist(namePath))
			{
				IsDownloadSuccess = true;
			}
			else if (Utils.CheckFileExist(namePathZip))
			{
				IsDownloadSuccess = true;
				StartDecompress();
			}
			else
			{
				IsDownloadSuccess = false;
			}
		}
	}

	public bool Load()
	{
		if (isLoaded)
		{
			return true;
		}
		try
		{
			content = AssetBundle.CreateFromFile(namePath);
			Debug.Log("assetbase load: [" + content + "]  " + namePath);
		}
		catch (Exception)
		{
			// The file that failed to open is deleted, so a later Init no longer finds it and
			// treats the asset as not downloaded.
			Debug.Log(name + "asset May be some erro,need delete file");
			Utils.DeleteFile(namePath);
			return false;
		}
		isLoaded = content != null;
		return isLoaded;
	}

	public void UnLoad(bool isForce)
	{
		if (content != null)
		{
			content.Unload(isForce);
			UnityEngine.Object.Destroy(content);
			content = null;
			isLoaded = false;
			Resources.UnloadUnusedAssets();
		}
	}

	public UnityEngine.Object LoadAsset(string name, Type type)
	{
		UnityEngine.Object asset = null;
		try
		{
			asset = content.Load(name, type);
		}
		catch (Exception)
		{
			return null;
		}
		return asset;
	}

	public UnityEngine.Object LoadMainAsset()
	{
		return content.mainAsset;
	}

	public void UpdateDownloadProgress()
	{
		if (downloadThread != null)
		{
			downloadProgress = downloadThread.progress;
		}
	}

	public void OnDownloadSuccess()
	{
		Debug.Log("assetbase on download finished!");
		IsDownloadSuccess = true;
	}

	public void OnFinished()
	{
		Debug.Log("assetbase on finished!");
		try
		{
			if (onFinish != null)
			{
				onFinish(this);
			}
		}
		catch (Exception ex)
		{
			Debug.Log(ex.StackTrace);
		}
	}

	public void DecompressFinish(bool isOK)
	{
		if (!isOK)
		{
			errorCode = ErrorCode.Decompress;
		}
		IsDownloadSuccess = isOK;
		IsCompressFinish = true;
		isDecompressing = false;
		fileDecompress = null;
		Debug.Log(name + "assetbase decompress finished: " + isOK);
		Action finishCallback = delegate
		{
			if (onFinish != null)
			{
				onFinish(this);
			}
		};
		// Unlike OnFinished, the callback is not called here but handed to Loom.QueueOnMainThread,
		// and this method does not catch exceptions from it.
		Loom.QueueOnMainThread(finishCallback);
		GC.Collect();
	}

	public void StartDecompress()
	{
		// The two flags stop a second call from starting another decompression while one runs, or
		// after one has finished on this instance.
		if (!isDecompressing && !IsCompressFinish)
		{
			isDecompressing = true;
			Debug.Log("assetbase decompress" + namePath + "->" + namePathZip);
			IsCompressFinish = false;
			if (Utils.CheckFileExist(namePath))
			{
				Utils.DeleteFile(namePath);
			}
			fileDecompress = new FileDecompress(namePathZip, namePath, DecompressFinish);
			fileDecompress.Decompress();
		}
	}
}
