/*
 * Switches a room control between a card display and a diamond image, depending on whether the bag
 * holds an item whose config name matches the card name compared in both loops. Awake stores the
 * instance in the static Instance field and runs InitUI. InitUI shows the card look on the first
 * match and then calls UpdateUI. UpdateUI totals the matching items' finalNum and writes it as "X
 * n"; a total of 0 restores the diamond look and clears isTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomUIExtraTimer : MonoBehaviour
{
    Transform Ima_JiaShiKa;
    /// <summary>
    /// Static, so it is shared across instances and keeps its value between panels. InitUI only
    /// ever sets it true and UpdateUI only ever sets it false.
    /// </summary>
    public static bool isTime;
    Transform Text_CardCount;
    Transform Ima_zuanshi;

    public static RoomUIExtraTimer Instance = null;

    void Awake()
    {
        Instance = this;

        Ima_JiaShiKa = transform.Find("Ima_JiaShiKa");
        Text_CardCount = transform.Find("Ima_JiaShiKa/Text_CardCount");
        Ima_zuanshi = transform.Find("Image");
        InitUI();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitUI()
    {
        foreach (var item in BagDataManager.Instance.mBagData)
        {
            Prop_data data = BagDataManager.Instance.findConfigItemById(item.configItemId);
            if (data.name.Equals("加时卡"))
            {
                transform.GetOrAdd<Image>().enabled = false;
                Ima_zuanshi.SetActive(false);
                Ima_JiaShiKa.SetActive(true);
                isTime = true;
                break;
            }
        }
        UpdateUI();
    }
    /// <summary>
    /// 更新ui
    /// </summary>
    void UpdateUI()
    {
        int cardCount = 0;
        if (isTime)
        {
            foreach (var item in BagDataManager.Instance.mBagData)
            {
                Prop_data data = BagDataManager.Instance.findConfigItemById(item.configItemId);
                if (data.name.Equals("加时卡"))
                {
                    // Every matching stack is summed, for example stacks of 2 and 3 show "X 5".
                    cardCount += item.finalNum;
                }
            }    
        }
        Text_CardCount.SetText(string.Format("X " + L10N.Localize(cardCount.ToString())));
        if (cardCount == 0)
        {
            transform.GetOrAdd<Image>().enabled = true;
            Ima_zuanshi.SetActive(true);
            Ima_JiaShiKa.SetActive(false);
            isTime = false;
        }
    }
}
