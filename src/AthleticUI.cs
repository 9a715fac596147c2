/*
 * Builds a guide panel from NewGuideConfig: two scroll views get their text, and a card is added
 * under the role-introduction content for each role entry. Awake caches the child panels and the
 * atlas. InitUI then fills the text and cards before calling the base InitUI. ShowUI opens the
 * panel through GUIManager.LoadChildUI.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using UnityEngine.EventSystems;
public class AthleticUI : UIBase
{
    Transform Comp_VictoryOrDefeat;   //竞技界面上面的第三个按钮（奖罚说明）
    Transform Comp_RoleIntroduction;  //竞技界面上面的第一个按钮（角色介绍）
    Transform Comp_GamePlay;          //竞技界面上面的第二个按钮（玩法详解）
    Transform Comp_Main;         //九个身份的显示
    Transform Comp_Item;              //每一个身份显示的介绍
    AtlasCollection atlas;

    NewGuideConfig config;

    void Awake()
    {
        
        Comp_VictoryOrDefeat = transform.Find("Comp_VictoryOrDefeat");
        Comp_RoleIntroduction = transform.Find("Comp_RoleIntroduction");
        Comp_GamePlay = transform.Find("Comp_GamePlay");
        Comp_Item = transform.Find("Comp_Item");
        Comp_Main = transform.Find("Comp_Main");
        // The atlas comes from the parent.
        atlas = transform.parent.GetOrAdd<AtlasCollection>();
    }
    protected override void InitUI()
    {
        // The config is read here, not in Awake, so each InitUI call uses whatever ConfigManager
        // holds at that time.
        config = ConfigManager.NewGuideConfig;
        //奖惩
        Comp_VictoryOrDefeat.Find("Scroll View/Img_View/Img_Content/Text").SetText(config.victoryOrDefeatContent);
        //获得每个角色的坐标
        Transform content = Comp_RoleIntroduction.Find("Scroll View/Img_View/Img_Content");

        //玩法详解
        Comp_GamePlay.Find("Scroll View/Img_View/Img_Content/Text").SetText(config.gamePlay);


        //======角色说明===========
        foreach (NewGuideConfig.RoleIntroductionItem _introduction in config.RoleIntroductions)
        {
           // Each entry clones the Comp_Item template, so the template itself is never moved.
           // Nothing clears content first, so each InitUI call appends another full set of cards.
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
         
    }

    /// <summary>
    /// Of the three panels, this leaves only the reward-and-penalty panel active.
    /// </summary>
    void OnGamePlayClicked(PointerEventData obj)
    {
        Comp_VictoryOrDefeat.SetActive(true);
        Comp_RoleIntroduction.SetActive(false);
        Comp_GamePlay.SetActive(false);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();

    }


    public static void ShowUI()
    {
        GUIManager.Instance.LoadChildUI<AthleticUI>("AthleticUI", null);
    }
}
