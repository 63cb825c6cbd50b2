// Stand-in for the Adunion4Unity ad/pay SDK: adverts and analytics only log; payments and videos answer the game next frame, as the native side does.
using UnityEngine;

// Lives on its own kept GameObject, so Host.Reset ends it (and a test's answerPaid) with the rest.
public class Adunion4Unity : MonoBehaviour
{
	private static Adunion4Unity mInstance;

	// Only a test's own code sets it: the payment then answers paid.
	public bool answerPaid;
	private int payId;

	public static Adunion4Unity Instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("Adunion4Unity");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<Adunion4Unity>();
			}
			return mInstance;
		}
	}

	public void Pay(string sku)
	{
		Debug.Log("Adunion4Unity Pay " + sku);
		payId++;
		Host.SendMessageLater("AdPayCallback", "handleResult", (answerPaid ? "1," : "0,") + payId + "," + sku);
	}

	public bool IsVideoReady()
	{
		return true;
	}

	// The video is always watched to the end.
	public void ShowVideo()
	{
		Debug.Log("Adunion4Unity ShowVideo");
		Host.SendMessageLater("AdVedioCallBack", "handleResult", "1");
	}

	public void ShowFullScreenAd(string id)
	{
		Debug.Log("Adunion4Unity ShowFullScreenAd " + id);
	}

	public void ShowMoreGames()
	{
		Debug.Log("Adunion4Unity ShowMoreGames");
	}

	public void Rate()
	{
		Debug.Log("Adunion4Unity Rate");
	}

	public void ShowFeatureView()
	{
		Debug.Log("Adunion4Unity ShowFeatureView");
	}

	public void HideFeatureView()
	{
		Debug.Log("Adunion4Unity HideFeatureView");
	}

	public bool IsFullScreenSmallReady()
	{
		return false;
	}

	public void ShowFullScreenSmall()
	{
		Debug.Log("Adunion4Unity ShowFullScreenSmall");
	}

	public void HideFullScreenSmall()
	{
		Debug.Log("Adunion4Unity HideFullScreenSmall");
	}

	public bool IsFullScreenSmallShowing()
	{
		return false;
	}

	public void LogEvent(string name, string key, string value)
	{
		Debug.Log("Adunion4Unity LogEvent " + name + " " + key + "=" + value);
	}
}
