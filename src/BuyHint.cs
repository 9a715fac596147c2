/*
 * Fills and runs one dialog, either to buy a config prop in a chosen quantity or to use one owned
 * bag item. BuyProp and UseProp set mMode, the prop shown and which controls are visible. OK then
 * sends GameBackend.OnBuyItemsRequest or GameBackend.RequestUsePackageItem according to mMode.
 * Every exit goes through OnClose.
 */
using UnityEngine;
using CALVADOR;
using UnityEngine.UI;
using protocol.v2;


/// <summary>
/// Shared dialog for buying a prop (mMode 0) or using a bag item (mMode 1).
/// </summary>
public class BuyHint : UIBase
{
    Transform Btn_OK;
    Transform Btn_Add;
    Transform Btn_Prune;
    Transform Text_Title;
    Transform Ima_Prop;
    Transform Text_TimeLimit;
    Transform Text_Num;
    Transform Btn_Close;
    Transform Text_Name;
    Transform Text_Introduce;
    Transform Text_Affect;
    Transform Input_Num;
    Transform Ima_Num;
    Transform Ima_Btn;
    /// <summary>
    /// Bag entry id sent when using; only UseProp sets it.
    /// </summary>
    private int mUseItemId;
    int mMode = 0;
    /// <summary>
    /// Config row of the prop shown; buying sends its id.
    /// </summary>
    Prop_data mProp;
    void Awake()
    {
        Btn_OK = transform.Find("Btn_OK");
        Btn_Add = transform.Find("Ima_Btn/Btn_Add");
        Btn_Prune = transform.Find("Ima_Btn/Btn_Prune");
        Text_Title = transform.Find("Ima_BeiJing/Text_Title");
        Ima_Prop = transform.Find("Ima_daojubeijing/Ima_daoju/Ima_Prop").GetOrAdd<Image>().transform;
        Text_TimeLimit = transform.Find("Ima_daojubeijing/Text_TimeLimit");
        Text_Num = transform.Find("Ima_Num/Input_Num/Text_Num");
        Input_Num = transform.Find("Ima_Num/Input_Num").GetOrAdd<InputField>().transform;
        Btn_Close = transform.Find("Btn_Close");
        Text_Name = transform.Find("Texts/Text_Name/Text");
        Text_Introduce = transform.Find("Texts/Text_Introduce/Text");
        Text_Affect = transform.Find("Texts/Text_Affect/Text");
        Ima_Num = transform.Find("Ima_Num");
        Ima_Btn = transform.Find("Ima_Btn");
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Btn_OK.GetOrAdd<Button>().onClick.AddListener(BuyPropRequest);
        Btn_Close.GetOrAdd<Button>().onClick.AddListener(OnClose);
        Btn_Add.GetOrAdd<Button>().onClick.AddListener(NumAdd);
        Btn_Prune.GetOrAdd<Button>().onClick.AddListener(NumPrune);

    }
 

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Btn_OK.GetOrAdd<Button>().onClick.RemoveListener(BuyPropRequest);
        Btn_Close.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
        Btn_Add.GetOrAdd<Button>().onClick.RemoveListener(NumAdd);
        Btn_Prune.GetOrAdd<Button>().onClick.RemoveListener(NumPrune);
    }

    void BuyPropRequest()
    {
        // Buying sends the config prop id with the typed quantity; text that is not an int sends 0.
        // Using always sends the bag entry's own id with quantity 1.
        if (mMode == 0)
        {
            int _num;
            int.TryParse(Input_Num.GetComponent<InputField>().text, out _num);
            GameBackend.OnBuyItemsRequest(mProp.id, _num);
        }
        else
        {
            GameBackend.RequestUsePackageItem(mUseItemId, 1);
        }
        OnClose();
    }

    void OnClose()
    {
        gameObject.SetActive(false);
        // The three text rows are hidden on close, so the next opening shows only the rows it
        // fills. Introduce and descript rows stay hidden when the text is empty or the literal
        // null.
        Text_Name.parent.SetActive(false);
        Text_Introduce.parent.SetActive(false);
        Text_Affect.parent.SetActive(false);
    }

    /// <summary>
    /// Reads the quantity, taking unparsable text as 0, and adds one up to 9999. Empty text becomes
    /// 1, 41 becomes 42, and 9999 or more becomes 9999.
    /// </summary>
    void NumAdd()
    {
        int num;
        int.TryParse(Input_Num.GetComponent<InputField>().text, out num);
        if (num < 9999)
        {
            num++;
        }
        else
        {
            num = 9999;
        }
        Input_Num.GetComponent<InputField>().text = num.ToString();
    }

    /// <summary>
    /// Subtracts one with a floor of 1. 5 becomes 4, while 1, 0, negative or unparsable text all
    /// become 1.
    /// </summary>
    void NumPrune()
    {
        int num;
        int.TryParse(Input_Num.GetComponent<InputField>().text, out num);
        if (num > 1)
        {
            num--;
        }
        else
        {
            num = 1;
        }

        Input_Num.GetComponent<InputField>().text = num.ToString();
    }

    public void BuyProp(Sprite _ima, Prop_data _prop)
    {
        mMode = 0;
        mProp = _prop;
        Text_Title.SetText("购买提示");
        Ima_Btn.SetActive(true);
        Ima_Num.SetActive(true);
        Ima_Prop.GetComponent<Image>().sprite = _ima;
        Ima_Prop.GetComponent<Image>().SetNativeSize();
        Input_Num.GetComponent<InputField>().text = "1";
        Text_TimeLimit.SetText(_prop.name);
        Text_Name.SetText(_prop.type);
        Text_Name.parent.SetActive(true);


        if (_prop.introduce != string.Empty && _prop.introduce != "null")
        {
            Text_Introduce.SetText(_prop.introduce);
            Text_Introduce.parent.SetActive(true);
        }

        if (_prop.descript != string.Empty && _prop.descript != "null")
        {
            Text_Affect.SetText(_prop.descript);
            Text_Affect.parent.SetActive(true);
        }
       
    }

    public void UseProp(Sprite _ima, PackageItemChangeData item)
    {
        mMode = 1;
        mUseItemId = item.id;
        // The config row comes from the entry's configItemId, while mUseItemId keeps the entry's
        // own id for the request.
        mProp = BagDataManager.Instance.findConfigItemById(item.configItemId);
        Text_Title.SetText("使用提示");
  
        // The quantity controls are hidden because using always sends a quantity of 1.
        Ima_Btn.SetActive(false);
        Ima_Num.SetActive(false);
        Ima_Prop.GetComponent<Image>().sprite = _ima;
        Ima_Prop.GetComponent<Image>().SetNativeSize();
        Input_Num.GetComponent<InputField>().text = "1";
        Text_TimeLimit.SetText(mProp.name);
        Text_Name.SetText(mProp.type);
        Text_Name.parent.SetActive(true);
        if (mProp.introduce != string.Empty && mProp.introduce != "null")
        {
            Text_Introduce.SetText(mProp.introduce);
            Text_Introduce.parent.SetActive(true);
        }
        if (mProp.descript != string.Empty && mProp.descript != "null")
        {
            Text_Affect.SetText(mProp.descript);
            Text_Affect.parent.SetActive(true);
        }
    }
}
