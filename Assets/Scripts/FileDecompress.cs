using System;
using System.IO;
using System.Threading;
using SevenZip.Compression.LZMA;
using UnityEngine;

// Unpacks an "LZMA alone" file (5 property bytes, 8-byte size, the stream) on a worker thread.
public class FileDecompress
{
	private string zipPath;

	private string outPath;

	private Action<bool> onFinish;

	public FileDecompress(string zipPath, string outPath, Action<bool> onFinish)
	{
		this.zipPath = zipPath;
		this.outPath = outPath;
		this.onFinish = onFinish;
	}

	public void Decompress()
	{
		// The callback reaches the main thread through the Loom, made here on the main thread.
		Loom.Initialize();
		Thread thread = new Thread(Run);
		thread.IsBackground = true;
		thread.Start();
	}

	private void Run()
	{
		bool isOK = true;
		try
		{
			using (FileStream input = File.OpenRead(zipPath))
			using (FileStream output = File.Create(outPath))
			{
				byte[] header = new byte[13];
				if (input.Read(header, 0, 13) != 13)
				{
					throw new IOException("lzma header too short");
				}
				Decoder decoder = new Decoder();
				decoder.SetDecoderProperties(header);
				decoder.Code(input, output, input.Length - 13, BitConverter.ToInt64(header, 5));
			}
		}
		catch (Exception ex)
		{
			Debug.Log("decompress failed: " + zipPath + " " + ex.Message);
			isOK = false;
			File.Delete(outPath);
		}
		onFinish(isOK);
	}
}
