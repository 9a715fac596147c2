/*
 * Collects a winner's name, mobile number and QQ number for a physical bag item and sends them
 * with GameBackend.RequestApplyGetItem. Item_bag calls Id with the bag entry's id and item name
 * before showing the dialog. OK submits while the Prize form is visible and closes once it is
 * hidden. OnClose resets the form for the next use.
 */
using UnityEngine;
using UnityEngine.UI;
using protocol.v2;

public class BuyEntity : UIBase
{
    Transform But_OK;
    Transform Prize;
    Transform Input_Name;
    Transform Input_Mobile;
    Transform Input_QQ;
    Transform Title;
    int Item_ID;
    Transform But_Close;
    Transform Text_Award;
    string mName;
    void Awake()
    {
        Title = transform.Find("Title");
        But_OK = transform.Find("But_OK");
        Prize = transform.Find("Prize");
        Input_Name = Prize.Find("Input_Name").GetOrAdd<InputField>().transform;
        Input_QQ = Prize.Find("Input_QQ").GetOrAdd<InputField>().transform;
        Input_Mobile = Prize.Find("Input_Mobile").GetOrAdd<InputField>().transform;
        But_Close = transform.Find("But_Close");
        Text_Award = transform.Find("Text_Award");
    }

    /// <summary>
    /// Stores the bag entry id sent with the request and prepares the award text, which stays
    /// hidden until a submission passes.
    /// </summary>
    public void Id(int _id,string name)
    {
        Item_ID = _id;
        mName = "恭喜！你已成功领取" + name + "，订单已成功提交。";
        Text_Award.SetText(mName);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        But_OK.GetOrAdd<Button>().onClick.AddListener(OnBtnOK);
        But_Close.GetOrAdd<Button>().onClick.AddListener(OnClose);
    }

    void OnClose() 
    {
        // Restores the form so the next opening starts with Prize visible, the award text hidden
        // and empty fields.
        gameObject.SetActive(false);
        Prize.SetActive(true);
        Text_Award.SetText(string.Empty);
        Text_Award.SetActive(false);
        Input_Name.GetComponent<InputField>().text = string.Empty;
        Input_Mobile.GetComponent<InputField>().text = string.Empty;
        Input_QQ.GetComponent<InputField>().text = string.Empty;

    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        But_OK.GetOrAdd<Button>().onClick.RemoveListener(OnBtnOK);
        But_Close.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
    }

    void OnBtnOK()
    {
        // The first press submits and, once the entries pass, switches to the confirmation state;
        // the second press closes.
        if(Prize.gameObject.activeSelf)
        {
            OnPrize();
        }
        else
        {
            OnClose();
        }
    }

    void OnPrize() 
    {
        string Name = Input_Name.GetComponent<InputField>().text;
        string Mobile = Input_Mobile.GetComponent<InputField>().text;
        string QQ = Input_QQ.GetComponent<InputField>().text;
        // Each failed check shows its own prompt, so empty input raises three prompts in a row.
        // The request goes out only when the name is non-empty, the mobile number is exactly 11
        // characters and the QQ number is at least 5.
        if(Name==string.Empty)
        {
            MessageBox.Prompt("请输入领奖人姓名", 3);
        }
        if (Mobile.Length != 11)
        {
            MessageBox.Prompt("请输入有效手机号码", 3);
        }
        if (QQ.Length < 5)
        {
            MessageBox.Prompt("请输入QQ号码", 3);
        }
        if(Name!=string.Empty)
        {
            if(Mobile.Length==11)
            {
                if(QQ.Length>=5)
                {
                    GameBackend.RequestApplyGetItem(Item_ID, Name, Mobile, QQ);
                    // Hiding Prize is what makes the next OK press close the dialog instead of
                    // submitting again.
                    Prize.SetActive(false);
                    Title.SetText("获奖提示");
                    But_OK.Find("Text").SetText("确定");
                    Text_Award.SetActive(true);
                }
            }
        }
    }

}
