using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene of the build: it loads the base scene over itself and adds what the base scene
/// holds beyond its fields: the popup manager, the top bar on its star button, the bundle download
/// that checks the cached versions before the logo ends, the network manager that asks the server
/// time from launch, the item catalogue the outfits read, and the stats table the first events are
/// sent with. Lazily made managers then live under the base scene (scene 1).
/// </summary>
public class GameStart : MonoBehaviour
{
	public static void Run()
	{
		SceneManager.LoadScene("GameStart", LoadSceneMode.Single);
	}

	void Start()
	{
		SceneManager.LoadScene(Strings.BASE_SCENE, LoadSceneMode.Additive);
		GameObject baseRoot = BaseScene.Instance.gameObject;
		baseRoot.AddComponent<PopupManager>();
		BaseScene.Instance.starBtn.AddComponent<TopBarManager>();
		baseRoot.AddComponent<BundleDownload>();
		baseRoot.AddComponent<NetworkManager>();
		baseRoot.AddComponent<ItemManager>();
		baseRoot.AddComponent<StatsInfoManager>();
	}
}
