using UnityEngine;

/// <summary>
/// Loading scene controller: loads a downloaded scene's bundle first, then the scene GameHelper.SCENE_NEXT names.
/// </summary>
public class SceneLoading : MonoBehaviour
{
	private void Start()
	{
		AssetBase asset = AssetManager.Instance.GetAsset(GameHelper.SCENE_NEXT);
		if (asset != null)
		{
			asset.Load();
		}
		Application.LoadLevel(GameHelper.SCENE_NEXT);
	}
}
