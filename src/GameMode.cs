/*
 * Base component for game modes, with one current mode at a time. ChangeGameMode destroys the
 * previous mode's object and hosts the new mode on a fresh GameObject that survives scene loads.
 * gameState is a shared static read elsewhere, such as by BagDataManager's hall check.
 */
using UnityEngine;

/// <summary>
/// 游戏模式，当游戏模式改变时，开始一个新的游戏状态
/// </summary>
public abstract class GameMode : MonoBehaviour
{
	/// <summary>
	/// 当前游戏模式
	/// </summary>
	public static GameMode currentMode { get; private set; }

    public virtual void Init() 
    {
    }

	public virtual void Start()
	{
	}
	
	public virtual void OnEnable()
	{
	}
	
	public virtual void OnDisable()
	{
	}

    public virtual void Update() { }

    public virtual void InitUI() { }

    public virtual void ShowScene(bool show) { }

    public static void SetSceneActive(bool active)
    {
        if (currentMode != null)
        {
            currentMode.ShowScene(active);
        }
    }

    public static GameState gameState = GameState.InTheHall;

	/// <summary>
	/// 创建游戏模式
	/// </summary>
	public static T ChangeGameMode<T>() where T : GameMode
	{
		// Unity's object test is also false for a destroyed mode, so Destroy is skipped then.
		if (currentMode)
		{
			Destroy(currentMode.gameObject);
		}
		
		GameObject host = new GameObject(typeof(T).ToString());
		DontDestroyOnLoad(host);
		// 添加指定的游戏模式
		var mode = host.AddComponent<T>();	

		currentMode = mode;
		return mode;
	}

    public virtual void OnMusicStartPlay(AudioSource mainMusic, string currentMusicName) { }
}
