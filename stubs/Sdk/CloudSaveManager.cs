// Stand-in for the maker's sign-in and cloud save (CloudSaveManager): signs in locally; the save is a file beside the prefs. Answers come on the next frame.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class CloudSaveManager : MonoBehaviour
{
	public static event Action<bool> ActionLogin;
	public static event Action<string, string, long> ActionGameLoadSuccess;
	public static event Action ActionGameLoadEmpty;
	public static event Action ActionGameLoadFail;

	static CloudSaveManager()
	{
		Engine.OnReset += () => { ActionLogin = null; ActionGameLoadSuccess = null; ActionGameLoadEmpty = null; ActionGameLoadFail = null; };
	}

	bool mLogin;

	static string SavePath { get { return Path.Combine(Application.persistentDataPath, "cloudsave.txt"); } }

	public bool IsLogin() { return mLogin; }

	public void Login()
	{
		mLogin = true;
		StartCoroutine(NextFrame(() => { if (ActionLogin != null) ActionLogin(true); }));
	}

	public void Logout() { mLogin = false; }

	// Only a signed-in player's data reaches the cloud.
	public void Save(string data)
	{
		if (!mLogin)
		{
			Debug.Log("CloudSaveManager: not signed in, not saved");
			return;
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, data);
	}

	public void Load()
	{
		StartCoroutine(NextFrame(LoadNow));
	}

	void LoadNow()
	{
		string data = null;
		DateTime time = DateTime.MinValue;
		bool failed = !mLogin;
		if (mLogin && File.Exists(SavePath))
		{
			try
			{
				data = File.ReadAllText(SavePath);
				time = File.GetLastWriteTime(SavePath);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { failed = true; }
		}
		if (failed) { if (ActionGameLoadFail != null) ActionGameLoadFail(); }
		else if (string.IsNullOrEmpty(data)) { if (ActionGameLoadEmpty != null) ActionGameLoadEmpty(); }
		else if (ActionGameLoadSuccess != null)
			ActionGameLoadSuccess(data, time.ToString("yyyy-MM-dd HH:mm:ss"), new DateTimeOffset(time).ToUnixTimeSeconds());
	}

	IEnumerator NextFrame(Action _answer)
	{
		yield return null;
		_answer();
	}
}
