/*
 * Shows the local player's assigned job in a tip panel. Awake caches the card, name, title, skill
 * and target nodes. ShowUI loads the panel and stores the job. InitUI then finds that job's entry
 * in the job information config and writes its sprite, name, title, skill and target text.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

public class ConfirmJobUI : RoomTipUI
{
    Transform card;
    Transform cardName;
    Transform title;
    Transform skill;
    Transform target;
    AtlasCollection atlas;
    public Job job;
    JobInformationConfig config;

    void Awake()
    {
        atlas = transform.GetOrAdd<AtlasCollection>();
        config = ConfigManager.JobInformationConfig;
        card = transform.Find("Identity");
        cardName = transform.Find("Identity/Text");
        title = transform.Find("Text");
        skill = transform.Find("Comp_text/Text_Skill/Lbl_Skill");
        target = transform.Find("Comp_text/Text_Target/Lbl_Target");

    }
    protected override void InitUI()
    {
        base.InitUI();
        // The Job value is cast straight to an index, so the informations list must follow the Job
        // enum order. InitUI also needs job already set; ShowUI assigns it in the load callback.
        SetUI(config.informations[(int)job]);
    }

    void SetUI(JobInformationConfig.JoboInfor infor)
    {
        atlas.ChangeSprite(card.GetOrAdd<Image>(), infor.res);
        cardName.SetText(infor.name);
        title.SetText(string.Format(L10N.Localize("你的身份是（<color=#FDBE37FF>{0}</color>）"), infor.name));
        target.SetText(string.Format(L10N.Localize("{0}"), infor.target));
        skill.SetText(string.Format(L10N.Localize("{0}"), infor.skill));


    }

    public static void ShowUI(Job job)
    {
        GUIManager.Instance.LoadChildUI<ConfirmJobUI>("ConfirmJobUI", (ConfirmJobUI script) =>
        {
            script.job = job;
        });
    }
}
