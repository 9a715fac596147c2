using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the lottery wheel or of the result popup.
/// </summary>
public class IdvenItem : MonoBehaviour
{
    public Image _imageLine;
    public Image _priceBg;
    public Text _priceNum;
    public Image _rewardCorn;
    public Text _rewardName;

    public void Init()
    {
        _imageLine = transform.Find("imageLine").GetOrAdd<Image>();
        _priceBg = transform.Find("priceBg").GetOrAdd<Image>();
        _priceNum = transform.Find("priceBg/priceNum").GetOrAdd<Text>();
        _rewardCorn = transform.Find("rewardCorn").GetOrAdd<Image>();
        _rewardName = transform.Find("rewardName").GetOrAdd<Text>();
    }
}
