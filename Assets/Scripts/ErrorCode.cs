/// <summary>
/// An asset's errorCode; DownloadManager resets it to None and sets Failed on error.
/// </summary>
public enum ErrorCode
{
	None,
	Failed,
	Decompress
}
