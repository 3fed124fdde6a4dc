using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene of the build: it loads the base scene over itself and adds the popup manager
/// that the base scene holds. Lazily made managers then live under the base scene (scene 1).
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
		BaseScene.Instance.gameObject.AddComponent<PopupManager>();
	}
}
