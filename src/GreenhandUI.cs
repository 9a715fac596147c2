/*
 * Runs a three-page first-time guide that the player moves through with horizontal swipes. A press
 * and a release on the panel record the pointer's x position, and GreenhandSlide compares the two
 * to step back or forward, tweening pages into place with DOTween. Swiping forward past the last
 * page, or pressing any skip or start button, requests a quick double-team game, saves the guide
 * flag and destroys the panel.
 */
using UnityEngine;
using CALVADOR;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using protocol.v2;
using DG.Tweening;
using UnityEngine.EventSystems;

public class GreenhandUI : UIBase, IPointerDownHandler, IPointerUpHandler
{
    Transform Ima_One;
    Transform Ima_Two;
    Transform Ima_Three;
    Transform But_SkipOne;
    Transform But_SkipTwo;
    Transform But_SkipThree;
    Transform But_StartGame;
    float mXCoordDown;
    float mXCoordUp;
    /// <summary>
    /// Index of the page on screen, from 0 to mIma_Greenhand.Count - 1.
    /// </summary>
    int mNum = 0;
    Vector3 mPageTwoPosition;
    /// <summary>
    /// Pages in display order; GreenhandSlide and SlideIma index into this list with mNum.
    /// </summary>
    List<Transform> mIma_Greenhand = new List<Transform>();
    void Awake()
    {
        Ima_One = transform.Find("Ima_One");
        But_SkipOne = Ima_One.Find("But_SkipOne");
        Ima_Two = transform.Find("Ima_Two");
        But_SkipTwo = Ima_Two.Find("But_SkipTwo");
        Ima_Three = transform.Find("Ima_Three");
        But_SkipThree = Ima_Three.Find("But_SkipThree");
        mIma_Greenhand.Add(Ima_One);
        mIma_Greenhand.Add(Ima_Two);
        mIma_Greenhand.Add(Ima_Three);
        mPageTwoPosition = Ima_Two.localPosition;
        But_StartGame = Ima_Three.Find("But_StartGame");
    }
    protected override void OnAddListener()
    {
        base.OnAddListener();
        But_SkipOne.GetOrAdd<Button>().onClick.AddListener(OnClose);
        But_SkipTwo.GetOrAdd<Button>().onClick.AddListener(OnClose);
        But_SkipThree.GetOrAdd<Button>().onClick.AddListener(OnClose);
        But_StartGame.GetOrAdd<Button>().onClick.AddListener(OnClose);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        But_SkipOne.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
        But_SkipTwo.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
        But_SkipThree.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
        But_StartGame.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Reads Input.mousePosition instead of eventData; only the x value is compared when the
        // pointer is released.
        mXCoordDown = Input.mousePosition.x;
        Debug.Log(Input.mousePosition);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mXCoordUp = Input.mousePosition.x;
        Debug.Log(Input.mousePosition);
        GreenhandSlide();
    }
    /// <summary>
    /// 新手引导图标滑动
    /// </summary>
    void GreenhandSlide()
    {
        // A press and release at the same x counts as a tap and does not change pages.
        if(mXCoordDown == mXCoordUp)
        {
            return;
        }
        // Release to the right of the press goes back one page; on the first page it does nothing.
        if(mXCoordDown < mXCoordUp)
        {
            if (mNum > 0)
            {
                mNum--;
            } else
            {
                return;
            }
            SlideIma(mNum,false);
        }else if(mXCoordDown > mXCoordUp)
        {
            if(mNum < mIma_Greenhand.Count -1)
            {
                mNum++;
            } else
            {
                OnClose();
                return;
            }
            SlideIma(mNum,true);
        }
    }
    /// <summary>
    /// 滑动切换图片
    /// </summary>
    /// <param name="_Num"></param>
    /// <param name="forward"></param>
    void SlideIma(int _Num, bool forward)
    {
        // Forward: the page before _Num slides off to the left (x -750) while _Num moves to the
        // centre, each over one second. Example: going from page 0 to page 1 moves page 0 to -750
        // and page 1 to 0. Backward: _Num moves to the centre and the page after it slides off to
        // the right (x 750).
        if (forward)
        {
            mIma_Greenhand[_Num - 1].DOLocalMove(new Vector3(-750, 0, 0), 1);
            mIma_Greenhand[_Num].DOLocalMove(new Vector3(0, 0, 0), 1);
        }
        else
        {
            mIma_Greenhand[_Num].DOLocalMove(new Vector3(0, 0, 0), 1);
            mIma_Greenhand[_Num + 1].DOLocalMove(new Vector3(750, 0, 0), 1);
        }
    }
    /// <summary>
    /// 点击图片跳转
    /// </summary>
    void OnClose()
    {
        // Every exit path ends here, so skipping, starting and swiping past the end all send the
        // same quick-join request.
        GameBackend.RequestQuickJoinGame(DataPool.Instance.localPlayer.uid, CreateTeamType.CTT_DOUBLE);
        OnIsGuidance(true);
        Destroy(this.gameObject);

    }
    /// <summary>
    /// 进入新手引导
    /// </summary>
    public static void ShowUI()
    {
        // The flag is saved before the panel is shown, so it is stored even if the guide is never
        // finished.
        OnIsGuidance(true);
        GUIManager.Instance.ShowChildUI<GreenhandUI>("GreenhandUI", null);
    }

    /// <summary>
    /// 新手引导开关
    /// </summary>
    /// <param name="_bool"></param>
    static void OnIsGuidance(bool _bool)
    {
        // Writes 1 to "isGuidanceOnOff" and clears DataPool.Instance.isGuidance.
        PlayerPrefs.SetInt("isGuidanceOnOff",1);
        DataPool.Instance.isGuidance = false;
    }

}
