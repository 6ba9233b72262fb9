using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The offline (hang-up) report: ShowFunction1 shows the full record (killer, experience, time,
/// coins), ShowFunction the short one (experience, time, coins and their kind).
/// </summary>
[XLua.Hotfix]
public class HangupExpUIPanel : UIBase
{
    public void ShowFunction1(OfflineExp exp)
    {
        SetText(cacheTransform, "killer", exp.bekillName);
        SetText(cacheTransform, "exp", exp.getExp);
        SetText(cacheTransform, "time", GameItemUtil.TimeFloatParseString(exp.passTime));
        SetText(cacheTransform, "gold", exp.GoldCoinValue);
        SetText(cacheTransform, "silver", exp.sliverCoinValue);
    }

    public void ShowFunction(long getExp, int passTime, long coinValue, int coinType)
    {
        SetText(cacheTransform, "killer", string.Empty);
        SetText(cacheTransform, "exp", getExp);
        SetText(cacheTransform, "time", GameItemUtil.TimeFloatParseString(passTime));
        SetText(cacheTransform, coinType == 1 ? "gold" : "silver", coinValue);
    }
}
