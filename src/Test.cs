/*
 * Scratch MonoBehaviour. On Start it logs IntExtension.ToChinese(50020) as an error, and it logs
 * again on disable. In Update, the D key plays a daytime effect and the N key a night effect. Each
 * effect resets the uTweenColor on both mask transforms, fades one mask from opaque white to alpha
 * 0, and moves that mask to last sibling so it draws over the other UI siblings during the fade.
 * OnWillRenderObject stores Time.time in curTime each time the object is about to render.
 */
using UnityEngine;
using uTools;
using UnityEngine.UI;
using CALVADOR;

public class Test : MonoBehaviour {

	public RectTransform rectTrans;
	public Transform bottomLeftPoint;
	public CanvasScaler scaler;
	public Canvas canvas;
   
    public Transform txt;
    public Animator animator;
    public Button shareBtn;
    public InputField input;
    public Color color;
    public Button FriendBtn;
    public Button CircleOfFriendBtn;
    public Button FavoriteBtn;

    public Button startGame;
    public Button button1Start;
    public Button button1End;
    public GameObject luanch;
    public Transform Comp_nightTime;//夜晚Mask
    public Transform Comp_daytime;//白天Mask

    void Start()
    {
        Debug.LogError(IntExtension.ToChinese(50020));
    }

	public void Default(string a = "dd")
	{

	}

    void OnDisable()
    {
        Debug.LogError("Disable");
    }
    void OnEnable()
    {
    }

    void OnStartGame()
    {
        luanch.SetActive(true);
    }

    void OnFriend()
    {

    }
    void OnCircleOfFriend()
    {

    }
    void OnFavorite()
    {

    }
    /// <summary>
    /// Write-only: assigning it enables or disables this object's Renderer.
    /// </summary>
    public bool isRendering
    {
        set
        {
            GetComponent<Renderer>().enabled = value;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown("d"))
        {
            this.PlayDaytimeEffect();
        }
        if (Input.GetKeyDown("n"))
        {
            this.PlayNighttimeEffect();
        }
    }
    /// <summary>
    /// Logs when disposed.
    /// </summary>
    private class A : System.IDisposable
    {
        public void Dispose()
        {
            Debug.LogError("A:Dispose");
        }
    }
    private class B
    {
    }
    void PlayDaytimeEffect()
    {//播放白天效果
        // The day mask's tween start color is set to white before both tweens are reset to their
        // beginnings.
        Comp_daytime.GetOrAdd<uTools.uTweenColor>().from = Color.white;

        Comp_nightTime.GetOrAdd<uTools.uTweenColor>().ResetToBeginning();
        Comp_daytime.GetOrAdd<uTools.uTweenColor>().ResetToBeginning();

        // The night mask fades from white to fully transparent; the 3 and 0f are the timing values
        // passed to Begin.
        uTools.uTweenColor.Begin(Comp_nightTime.gameObject, 3, 0f, Color.white, new Color(1, 1, 1, 0));
        Comp_nightTime.SetAsLastSibling();
    }

    void PlayNighttimeEffect()
    {//播放夜晚效果
        Comp_nightTime.GetOrAdd<uTools.uTweenColor>().from = Color.white;

        Comp_nightTime.GetOrAdd<uTools.uTweenColor>().ResetToBeginning();
        Comp_daytime.GetOrAdd<uTools.uTweenColor>().ResetToBeginning();

        // The same fade as the daytime effect with the masks swapped: the day mask fades and goes
        // on top.
        uTools.uTweenColor.Begin(Comp_daytime.gameObject, 3, 0f, Color.white, new Color(1, 1, 1, 0));
        Comp_daytime.SetAsLastSibling();
    }
    float lastTime;
    float curTime;
    void OnWillRenderObject()
    {
        curTime = Time.time;
    }
}
