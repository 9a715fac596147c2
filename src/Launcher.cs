/*
 * Boots the client in three steps. It reads the bundled config from StreamingAssets, then a fresh
 * copy from the configured remote resource URL, then calls Bootstrap.StartGame. Remote steps run
 * as coroutines with a frame-time timeout, and on timeout or error they show GameError with a
 * callback that restarts that step. Escape asks for confirmation before quitting.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Reflection;

/// <summary>
/// 游戏入口
/// </summary>
public class Launcher : MonoBehaviour
{
	/// <summary>
	/// The same file name is appended to both the local StreamingAssets path and the remote
	/// resource URL.
	/// </summary>
	string gameConfigUrl = "/GameConfig360.txt";

	string mChannelName = "360";

	static MsgSelectHandler ly;

	string game_dll = "gamedll.dll";

	void Awake()
	{
		// Don't destroy
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		
		UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;   
		Application.targetFrameRate = 30;

		
		DataPool.Instance.ChannelName = mChannelName;
		
	}

	void Start()
	{
		CALVADOR.Debugger.Log("StartGame....");

		StartCoroutine(LoadingGameConfig());
	}

	public void OnDestroy()
	{
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{

			MessageBox.MsgBox(L10N.Localize("\u786e\u5b9a\u8981\u9000\u51fa\uff1f")
				, true
				, (ok) =>
				{
					if (ok)
					{
						Quit();
					}
				}
				, 0f);
		}
	}

	IEnumerator LoadingGameConfig()
	{
		var configUri = new System.Uri(Application.streamingAssetsPath + gameConfigUrl);
		var request = new WWW(configUri.AbsoluteUri);
		yield return request;

		// A local load error is only logged, and the chain stops without a retry prompt.
		if (!string.IsNullOrEmpty(request.error))
		{
			Debug.LogError(string.Format("loading error {0}...{1}", request.error, request.url));
			Debug.Log("内部资源解析出错，请尝试重新安装.");
			
			yield break;
		}
		
		
		// LocalVer stays 0 if parsing the local file throws.
		DataPool.Instance.LocalVer = "0";
		GameConfig.Init(request.text);
		// LocalVer and both asset base URLs come from the local config only. The later remote Init
		// does not reassign them.
		DataPool.Instance.LocalVer = GameConfig.version;
		CALVADOR.WebAssetManager.PhotoBaseUrl = GameConfig.photoDownloadBaseUrl;
		CALVADOR.WebAssetManager.ResourceBaseUrl = GameConfig.PlatformResURL;
		LoadRemoteGameConfig();
		
	}
	
	void LoadRemoteGameConfig()
	{
		StartCoroutine(LoadingRemoteConfig());
		
	}
	
	IEnumerator LoadingRemoteConfig(){
		// Integer Random.Range excludes the upper bound, giving 1 to 65534. The random query makes
		// each request URL differ, so a cached copy is not reused.
		string RandString = "?"+UnityEngine.Random.Range(1,65535).ToString();
		var configUri = new System.Uri(GameConfig.resourceUrl  + gameConfigUrl+RandString);
		
		var request = new WWW(configUri.AbsoluteUri);
		
		float timeOut = 0.0f;
		
		while(!request.isDone)
		{
			yield return null;
			
			// Time.deltaTime is scaled frame time, so the 10 second limit counts game time between
			// frames.
			timeOut += Time.deltaTime;
			
			if(timeOut > 10.0f)
			{
				Debug.LogError(string.Format("loading {0} , time out..",request.url));
				// The retry callback starts a new coroutine with a new request, and this coroutine
				// ends.
				GameError.OnGameError(LoadRemoteGameConfig, L10N.Localize("\u8bf7\u6c42\u8d85\u65f6\uff0c\u70b9\u51fb\u201c\u786e\u8ba4\u201d\u6309\u94ae\u91cd\u8bd5."));
				request.Dispose();
				yield break;
			}
		}


		
		yield return request;

		
		if (!string.IsNullOrEmpty(request.error))
		{
			Debug.LogError(string.Format("loading error {0}...{1}", request.error, request.url));
			GameError.OnGameError(LoadRemoteGameConfig, L10N.Localize("\u8d44\u6e90\u52a0\u8f7d\u51fa\u9519\uff0c\u8bf7\u68c0\u67e5\u7f51\u7edc\u8fde\u63a5."));			
			
			yield break;
		}
		
		try
		{
			
			
			// A malformed remote file throws here, which leads to the retry prompt instead of
			// starting the game.
			GameConfig.Init(request.text);

		}
		catch(Exception ex)
		{
			Debug.LogException(ex);
			
			GameError.OnGameError(LoadRemoteGameConfig,L10N.Localize("\u8d44\u6e90\u52a0\u8f7d\u51fa\u9519\uff0c\u8bf7\u91cd\u65b0\u68c0\u67e5\u7f51\u7edc\u8fde\u63a5."));
		
			
			yield break;
		}
		
	
		LoadGameLib();
	}

	void LoadRemoteResourceList()
	{
		Debug.Log("<color=red>开始下载远程资源列表</color>");
		StartCoroutine(LoadingRemoteResourceList());
	}

	IEnumerator LoadingRemoteResourceList()
	{
		
		var configUri = new Uri(GameConfig.ResourceListURL);
		
		var request = new WWW(configUri.AbsoluteUri);
		
		float timeOut = 0.0f;
		
		while(!request.isDone)
		{
			yield return null;
			
			timeOut += Time.deltaTime;
			
			// Uses a shorter 5 second limit. On success the asset table is loaded before the game
			// library starts.
			if(timeOut > 5.0f)
			{
				Debug.LogError(string.Format("loading {0} , time out..",request.url));
				GameError.OnGameError(LoadRemoteResourceList, L10N.Localize("\u8d44\u6e90\u52a0\u8f7d\u51fa\u9519\uff0c\u8bf7\u65b0\u68c0\u67e5\u7f51\u7edc\u8fde\u63a5."));
				yield break;
			}
		}

		yield return request;
		
		if (string.IsNullOrEmpty(request.error))
		{
			CALVADOR.AssetTable.LoadTable(request.text);
		}
		else
		{
			Debug.LogError(request.url + request.error);
			GameError.OnGameError(LoadRemoteResourceList, L10N.Localize("\u8d44\u6e90\u52a0\u8f7d\u51fa\u9519\uff0c\u8bf7\u65b0\u68c0\u67e5\u7f51\u7edc\u8fde\u63a5."));
			yield break;
		}

		LoadGameLib();
	}


	void LoadGameLib()
	{
            StartCoroutine(LoadingGameLib());
	}

    IEnumerator LoadingGameLib()
    {
        Bootstrap.StartGame();
        yield return null;
    }

	void LoadGameDLL(byte[] bytes)
	{
		// Invokes the static parameterless Bootstrap.StartGame of the loaded assembly when that
		// method exists.
		var assembly = Assembly.Load(bytes);
		var type = assembly.GetType("Bootstrap");
		
		var method = type.GetMethod("StartGame");
			
		if (method != null)
		{
			method.Invoke(null, null);
		}
	}

	public static void Quit()
	{
		Application.Quit();
	}
}
