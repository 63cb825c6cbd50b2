using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class RemoteSceneTests
{
	static byte[] Data(string name)
	{
		return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", name));
	}

	// A remote asset whose files live in the fresh persistentDataPath.
	static AssetBase Remote(string name)
	{
		AssetBase asset = new AssetBase(name);
		asset.nameFull = name + ".unity3d";
		asset.type = AssetType.Remote;
		return asset;
	}

	[Theory]
	[InlineData("sample.lzma")]
	[InlineData("sample_size.lzma")]
	public void DecompressGivesOriginalBytes(string file)
	{
		Host.Reset();
		string zip = Application.persistentDataPath + "/a_zip", output = Application.persistentDataPath + "/a";
		File.WriteAllBytes(zip, Data(file));
		bool? result = null;
		ManualResetEventSlim done = new ManualResetEventSlim();
		new FileDecompress(zip, output, ok => { result = ok; done.Set(); }).Decompress();
		Assert.True(done.Wait(10000));
		Assert.True(result);
		Assert.Equal(Data("sample.txt"), File.ReadAllBytes(output));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CorruptOrTruncatedEndsWithDecompressError(bool truncate)
	{
		Host.Reset();
		byte[] bytes = Data("sample.lzma");
		if (truncate)
		{
			Array.Resize(ref bytes, bytes.Length / 2);
		}
		else
		{
			bytes[13] = 0xFF; // the range coder's first byte is always 0
		}
		AssetBase asset = Remote("Scene2_1");
		AssetBase finished = null;
		asset.onFinish = a => finished = a;
		File.WriteAllBytes(Application.persistentDataPath + "/Scene2_1.unity3d_zip", bytes);
		asset.Init();
		for (int i = 0; i < 300 && finished == null; i++)
		{
			Thread.Sleep(10);
			Host.Step();
		}
		Assert.Same(asset, finished);
		Assert.Equal(ErrorCode.Decompress, asset.errorCode);
		Assert.False(asset.IsDownloadSuccess);
		Assert.False(File.Exists(asset.namePath));
	}

	[Fact]
	public void InitWithUnpackedFileNeedsNoDownload()
	{
		Host.Reset();
		GamePreferences.Instance.SetDownloadVersion("Scene2_1", 9);
		File.WriteAllBytes(Application.persistentDataPath + "/Scene2_1.unity3d", Data("sample.txt"));
		AssetBase asset = Remote("Scene2_1");
		asset.Init();
		Assert.True(asset.IsDownloadSuccess);
		Assert.False(asset.IsDownloading);
		Assert.Null(asset.fileDecompress);
	}
}
