/*
 * Tests remote level assets: download, progress and errors on the career screen, unpacking, and
 * reuse of files already unpacked. Serve points HttpClient's default proxy at a loopback listener.
 * Its thread answers one request and records the request line, which a proxy receives with the
 * full URL. Dispose puts back the proxy captured when the test instance was made and stops the
 * listener. Until steps frames while the download and unpacking threads work. The lower tests
 * drive AssetBase and FileDecompress directly on files written to the run's persistentDataPath.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class RemoteSceneTests : IDisposable
{
	const string Item = "PanelClip/Grid/ui_mission_0";

	IWebProxy proxy = HttpClient.DefaultProxy;

	TcpListener server;

	/// <summary>
	/// Set by the server thread and read by the test after the download has begun.
	/// </summary>
	string request;

	public void Dispose()
	{
		HttpClient.DefaultProxy = proxy;
		server?.Stop();
	}

	// A server on this machine, reached through the proxy setting, answering the first request.
	void Serve(Action<Stream> answer)
	{
		// Port 0 lets the system pick a free port.
		server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		new Thread(() =>
		{
			try
			{
				using (TcpClient client = server.AcceptTcpClient())
				{
					StreamReader reader = new StreamReader(client.GetStream());
					request = reader.ReadLine();
					// Headers are skipped up to the blank line so the answer follows the whole
					// request.
					while (!string.IsNullOrEmpty(reader.ReadLine()))
					{
					}
					// When the listener is stopped before any request, AcceptTcpClient throws and
					// the thread ends quietly.
					answer(client.GetStream());
				}
			}
			catch (Exception)
			{
			}
		}) { IsBackground = true }.Start();
	}

	static void Write(Stream stream, string text)
	{
		stream.Write(Encoding.ASCII.GetBytes(text));
	}

	static string Label(string path)
	{
		GameObject go = Host.Find(path);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	// Frames until done, for up to 10 s of wall time (the download and unpacking run in threads).
	static void Until(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.ElapsedMilliseconds < 10000)
		{
			Thread.Sleep(5);
			Host.Step();
		}
		// Asserting once more reports a timeout as a failure.
		Assert.True(done());
	}

	// The career screen on season 2 (remote scenes), unlocked as a bought season is.
	static void Season2()
	{
		TestGame.Start(1);
		// The season is unlocked first so btSeasonNext can move the career screen to season index
		// 1.
		GamePreferences.Instance.SetSeasonUnlocked(1);
		TestGame.Click("btSeasonNext");
	}

	[Fact]
	public void RemoteLevelDownloadsThenShowsStarsAndLoadsItsBundle()
	{
		byte[] file = Data("sample.lzma");
		ManualResetEventSlim rest = new ManualResetEventSlim();
		Serve(stream =>
		{
			// The header promises the full length but only half is sent, so the download holds at
			// 50% until rest is set, or for 10 s.
			Write(stream, "HTTP/1.1 200 OK\r\nContent-Length: " + file.Length + "\r\n\r\n");
			stream.Write(file, 0, file.Length / 2);
			rest.Wait(10000);
			stream.Write(file, file.Length / 2, file.Length - file.Length / 2);
		});
		Season2();
		Until(() => Label(Item + "/textDownload/textPercentage") == "50%");
		Assert.EndsWith("cdn.example/v01/Scene2_1.unity3d_zip HTTP/1.1", request);
		Assert.False(TestGame.Shown(Item + "/stars/star1"));
		// Clicking a level that is still downloading keeps the career screen.
		TestGame.Click("ui_mission_0");
		Assert.Equal(UIModeCareerState.StateName, TestGame.State());
		rest.Set();
		Until(() => TestGame.Shown(Item + "/stars/star1"));
		Assert.False(TestGame.Shown(Item + "/textDownload/textPercentage"));
		AssetBase asset = AssetManager.Instance.GetAsset("Scene2_1");
		Assert.True(asset.IsDownloadSuccess);
		TestGame.Click("ui_mission_0");
		Host.Run(0.5f);
		Assert.Equal("Scene2_1", Application.loadedLevelName);
		// The bundle's data is the unpacked sample, compared byte for byte.
		Assert.Equal(Data("sample.txt"), asset.content.data);
		// A second load keeps the bundle already open.
		AssetBundle bundle = asset.content;
		Assert.True(asset.Load());
		Assert.Same(bundle, asset.content);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FailedDownloadShowsError(bool notFound)
	{
		Serve(stream => Write(stream, "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n\r\n"));
		if (!notFound)
		{
			// With the listener stopped, the connection is refused; both this and the 404 end in
			// ErrorCode.Failed.
			server.Stop();
		}
		Season2();
		Until(() => Label(Item + "/textDownload/textPercentage") == "Error");
		Assert.Equal(ErrorCode.Failed, AssetManager.Instance.GetAsset("Scene2_1").errorCode);
		TestGame.Click("ui_mission_0");
		Assert.Equal(UIModeCareerState.StateName, TestGame.State());
	}
	static byte[] Data(string name)
	{
		return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", name));
	}

	// A remote asset whose files live in the fresh persistentDataPath.
	static AssetBase Remote(string name)
	{
		// The unpacked file is nameFull, and the download sits beside it with "_zip" added.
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
		// The callback reports success. The event lets the test wait up to 10 s for it.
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
			// Cutting the file to half its bytes ends the stream early.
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
		// With the zip already on disk, Init goes straight to unpacking.
		asset.Init();
		// Up to 300 frames, 10 ms apart, wait for onFinish.
		for (int i = 0; i < 300 && finished == null; i++)
		{
			Thread.Sleep(10);
			Host.Step();
		}
		Assert.Same(asset, finished);
		Assert.Equal(ErrorCode.Decompress, asset.errorCode);
		Assert.False(asset.IsDownloadSuccess);
		// After the error no unpacked file remains.
		Assert.False(File.Exists(asset.namePath));
	}

	[Fact]
	public void InitWithUnpackedFileNeedsNoDownload()
	{
		Host.Reset();
		// With a download version recorded and the unpacked file present, Init counts the asset as
		// downloaded and creates no decompressor.
		GamePreferences.Instance.SetDownloadVersion("Scene2_1", 9);
		File.WriteAllBytes(Application.persistentDataPath + "/Scene2_1.unity3d", Data("sample.txt"));
		AssetBase asset = Remote("Scene2_1");
		asset.Init();
		Assert.True(asset.IsDownloadSuccess);
		Assert.False(asset.IsDownloading);
		Assert.Null(asset.fileDecompress);
	}
}
