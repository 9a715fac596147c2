/*
 * Item-received popup. ShowUI stores the name and count in static fields, then shows the panel;
 * OnEnable writes them as name + "X" + count, e.g. ("Gem", 5) gives "GemX5", and destroys the
 * panel after 1.5 seconds. A click on the panel destroys it sooner. Because the fields are static,
 * ShowUI must set them before the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using UnityEngine.EventSystems;
using DG.Tweening;
public class WuPinHuoDe : UIBase
{

    private Transform Btn_guanbi;//关闭按钮
    private Transform Ima_wupin;//物品的图片
    private Transform Text_tishi;//文本
    /// <summary>
    /// Both fields are shared by all instances. If ShowUI was never called, the text reads "X0".
    /// </summary>
    private static string Ima_WPname = null;
    private static int Ima_WPshuliang=0;
    void Awake()
    {
        Ima_wupin = transform.Find("Ima_wupin");
        Text_tishi = transform.Find("Text");
        // Awake refreshes the money display before the popup shows.
        MainUI.OnMoneyUpdate();
        InitUI();
    }
    void InitUI()
    {
        
    }

    protected override void OnAddListener()
    {
       transform.GetOrAdd<uEventListener>().PointerClicked += GBWuPinHuoDeUI;
    }
    protected override void OnRemoveListener()
    {
        transform.GetOrAdd<uEventListener>().PointerClicked -= GBWuPinHuoDeUI;
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void GBWuPinHuoDeUI(PointerEventData point)
    {
        Destroy(this.gameObject);
    }

    public static void ShowUI(string _name,int _shuliang)
    {
        Ima_WPname = _name;
        Ima_WPshuliang = _shuliang;
        GUIManager.Instance.ShowChildUI<WuPinHuoDe>("WuPinHuoDe");
    }

    void OnEnable()
    {
        Text_tishi.GetOrAdd<Text>().text = Ima_WPname+"X"+ Ima_WPshuliang.ToString();

        Destroy(this.gameObject,1.5f);
    }
}
