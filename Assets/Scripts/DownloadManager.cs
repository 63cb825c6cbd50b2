/*
 * Fetches queued remote assets one after another in a single coroutine, so one WWW request runs at
 * a time. Download marks an asset busy and clears its error and unpack flags; the coroutine
 * reports progress each frame, writes the bytes to the zip or final path, records DOWNLOAD_VERSION
 * for the asset's name, then starts unpacking or reports success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Downloads remote assets one at a time; zip files are then unpacked by the asset.
public class DownloadManager : Singleton<DownloadManager>
{
	public const int DOWNLOAD_VERSION = 9;

	private Queue<AssetBase> queue = new Queue<AssetBase>();

	private bool isRunning;

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	public void Download(AssetBase asset)
	{
		// A repeat request for an asset already queued or loading is dropped.
		if (asset.IsDownloading)
		{
			return;
		}
		asset.IsDownloading = true;
		asset.errorCode = ErrorCode.None;
		asset.IsCompressFinish = false;
		queue.Enqueue(asset);
		// isRunning keeps a second coroutine from starting while the queue drains.
		if (!isRunning)
		{
			isRunning = true;
			StartCoroutine(DownloadQueue());
		}
	}

	private IEnumerator DownloadQueue()
	{
		while (queue.Count > 0)
		{
			AssetBase asset = queue.Dequeue();
			Debug.Log("download: " + asset.url);
			asset.downloadThread = new WWW(asset.url);
			while (!asset.downloadThread.isDone)
			{
				asset.UpdateDownloadProgress();
				yield return null;
			}
			asset.UpdateDownloadProgress();
			WWW www = asset.downloadThread;
			asset.downloadThread = null;
			asset.IsDownloading = false;
			try
			{
				if (!string.IsNullOrEmpty(www.error))
				{
					throw new IOException(www.error);
				}
				File.WriteAllBytes(asset.IsZipFile ? asset.namePathZip : asset.namePath, www.bytes);
				GamePreferences.Instance.SetDownloadVersion(asset.name, DOWNLOAD_VERSION);
			}
			catch (Exception ex)
			{
				Debug.Log("download failed: " + asset.url + " " + ex.Message);
				asset.errorCode = ErrorCode.Failed;
				// On failure the queue moves on to the next asset.
				continue;
			}
			if (asset.IsZipFile)
			{
				// IsDownloadSuccess is set once the unpacked file is there (AssetBase.DecompressFinish).
				asset.StartDecompress();
			}
			else
			{
				asset.OnDownloadSuccess();
				asset.OnFinished();
			}
		}
		isRunning = false;
	}
}
