/*
 * Runs the beginner guide panel. Awake caches its buttons, its embedded role-introduction and
 * terms panels, and an atlas on this object. InitUI fills the role-introduction list with one card
 * per config entry, the same way the athletic panel does. The buttons show the role list or the
 * terms panel, open PlayingMethodUI for a six-, nine- or twelve-player room type, or destroy the
 * panel. ShowUI opens it through GUIManager.ShowChildUI.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

public class NoviceGuideUI : UIBase
{
    /// <summary>
    /// 新手指引.
    /// </summary>
    public Transform Btn_NewHand;   //角色介绍
    public Transform Btn_Masterhand; //玩法详解
    public Transform Btn_Werewolf;  //游戏术语

    public Transform Btn_Close;   //关闭

    Transform Comp_Item;
    Transform AthleticUI;
    Transform TermUI;

    NewGuideConfig config;

    Transform Btn_Six;
    Transform Btn_Nine;
    Transform Btn_Twelve;

    Transform Comp_RoleIntroduction;
    Transform Comp_PlayingMethod;
    AtlasCollection atlas;

    PlayingMethodUI PlayingMethod;
    void Awake()
    {
        // The config is read here and read again in InitUI.
        config = ConfigManager.NewGuideConfig;
        AthleticUI = transform.Find("AthleticUI");
        // The atlas lives on this object itself, unlike the athletic panel, which takes it from
        // its parent.
        atlas = transform.GetOrAdd<AtlasCollection>();
        TermUI = transform.Find("TermUI");
        // The TermUI field is the child Transform. This line asks that child for its TermUI
        // component, and the terms button later just activates the child.
        TermUI.GetOrAdd<TermUI>();
        

        Btn_NewHand = transform.Find("Img_Bg/Comp_Main/List_Btns/Btn_NewHand");
        Btn_Masterhand = transform.Find("Img_Bg/Comp_Main/List_Btns/Btn_Masterhand");
        Btn_Werewolf = transform.Find("Img_Bg/Comp_Main/List_Btns/Btn_Werewolf");
        Btn_Close = transform.Find("Img_Bg/Comp_Main/CloseBtn");
        Btn_Six = transform.Find("Img_Bg/Comp_Main/List_Btns/But_six");    //six人
        Btn_Nine = transform.Find("Img_Bg/Comp_Main/List_Btns/But_nine");    //nive人
        Btn_Twelve= transform.Find("Img_Bg/Comp_Main/List_Btns/But_twelve");    //twele人
        Comp_RoleIntroduction = transform.Find("AthleticUI/Comp_RoleIntroduction");       
        // The card template is the Comp_Item under the embedded AthleticUI child, reached through
        // the cached AthleticUI transform.
        Comp_Item= AthleticUI.Find("Comp_Item");
    }
    protected override void InitUI()
    {
        config = ConfigManager.NewGuideConfig;
        

        //获得每个角色的坐标
        Transform content = Comp_RoleIntroduction.Find("Scroll View/Img_View/Img_Content");


        //======角色说明===========
        foreach (NewGuideConfig.RoleIntroductionItem _introduction in config.RoleIntroductions)
        {
            // Each config entry becomes a clone of the template, appended under content. Nothing
            // removes earlier clones, so each InitUI call adds a full set.
            Transform tran = Instantiate(Comp_Item);

            atlas.ChangeSprite(tran.Find("Card").GetOrAdd<Image>(), _introduction.CardImage);
            tran.Find("Text").SetText(_introduction.Content);
            tran.Find("Title/Text_Name").SetText(_introduction.CardName);
            tran.SetParent(content);
            tran.Reset();

        }
        base.InitUI();
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();

        Btn_NewHand.GetOrAdd<Button>().onClick.AddListener(OnBtn_NewHandClick);
        Btn_Masterhand.GetOrAdd<Button>().onClick.AddListener(OnBtn_MasterhandClick);
        Btn_Werewolf.GetOrAdd<Button>().onClick.AddListener(OnBtn_WerewolfClick);
        Btn_Close.GetOrAdd<Button>().onClick.AddListener(OnBtn_CloseClick);
        Btn_Six.GetOrAdd<Button>().onClick.AddListener(OnSixMode);
        Btn_Nine.GetOrAdd<Button>().onClick.AddListener(OnNineMode);
        Btn_Twelve.GetOrAdd<Button>().onClick.AddListener(OnTwelveMode);
    }

    private void OnBtn_CloseClick()
    {
        // Closing destroys the whole panel instead of hiding it. Opening it again goes through
        // ShowUI.
        Destroy(gameObject);
    }

    private void OnSixMode()
    {
        
         
        // The three mode buttons differ only in the room type passed to PlayingMethodUI.ShowUI.
        PlayingMethodUI.ShowUI(protocol.v2.CreateTeamType.RoomType_Six);

    }
    private void OnNineMode()
    {
        PlayingMethodUI.ShowUI(protocol.v2.CreateTeamType.RoomType_Nine);

    }
    private void OnTwelveMode()
    {
        PlayingMethodUI.ShowUI(protocol.v2.CreateTeamType.RoomType_Twelve);

    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();

        Btn_NewHand.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_NewHandClick);
        Btn_Masterhand.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_MasterhandClick);
        Btn_Werewolf.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_WerewolfClick);
        Btn_Close.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_CloseClick);
        Btn_Six.GetOrAdd<Button>().onClick.RemoveListener(OnSixMode);
        Btn_Nine.GetOrAdd<Button>().onClick.RemoveListener(OnNineMode);
        Btn_Twelve.GetOrAdd<Button>().onClick.RemoveListener(OnTwelveMode);
    }

    private void OnBtn_NewHandClick()
    {
        // Only the role list is turned on. The terms panel keeps whatever state it had.
        Comp_RoleIntroduction.SetActive(true);
       
    }

    private void OnBtn_WerewolfClick()
    {
        TermUI.SetActive(true);
    }

    private void OnBtn_MasterhandClick()
    {
    }

    public static void ShowUI()
    {      
        GUIManager.Instance.ShowChildUI<NoviceGuideUI>("NoviceGuideUI", null);
    }
}
