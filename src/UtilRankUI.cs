/*
 * Maps a player level to rank visuals in tiers of five levels. The star count is the position
 * inside the tier, and the title and icon name are picked by tier.
 */
using UnityEngine;

public class UtilRankUI 
{
   /// <summary>
   /// Uses lev % 5 with a remainder of 0 turned into 5: level 7 gives 2, level 10 gives 5, and
   /// level 0 also gives 5.
   /// </summary>
   public static int GetStarNumByLev(int lev)
    {
        if (lev % 5 == 0)
        {
            return 5;
           
        }
        return lev % 5;
        
    }

    /// <summary>
    /// Only levels 1–25 have titles, five per tier with a numeral for the position; any other level
    /// returns string.Empty.
    /// </summary>
    public static string GetChengHaoByLev(int lev)
    {
       string res =string.Empty;

      switch (lev)
            {
            case 1:
                res = "青铜狼王Ⅰ";
                break;
            case 2:
                res = "青铜狼王Ⅱ";
                break;
            case 3:
                res = "青铜狼王Ⅲ";
                break;
            case 4:
                res = "青铜狼王Ⅳ";
                break;
            case 5:
                res = "青铜狼王Ⅴ";
                break;



            case 6:
                res = "白银狼王Ⅰ";
                break;
            case 7:
                res = "白银狼王Ⅱ";
                break;
            case 8:
                res = "白银狼王Ⅲ";
                break;
            case 9:
                res = "白银狼王Ⅳ";
                break;
            case 10:
                res = "白银狼王Ⅴ";
                break;

            case 11:
                res = "黄金狼王Ⅰ";
                break;
            case 12:
                res = "黄金狼王Ⅱ";
                break;
            case 13:
                res = "黄金狼王Ⅲ";
                break;
            case 14:
                res = "黄金狼王Ⅳ";
                break;
            case 15:
                res = "黄金狼王Ⅴ";
                break;


            case 16:
                res = "铂金狼王Ⅰ";
                break;
            case 17:
                res = "铂金狼王Ⅱ";
                break;
            case 18:
                res = "铂金狼王Ⅲ";
                break;
            case 19:
                res = "铂金狼王Ⅳ";
                break;
            case 20:
                res = "铂金狼王Ⅴ";
                break;

            case 21:
                res = "白狼王Ⅰ";
                break;
            case 22:
                res = "白狼王Ⅱ";
                break;
            case 23:
                res = "白狼王Ⅲ";
                break;
            case 24:
                res = "白狼王Ⅳ";
                break;
            case 25:
                res = "白狼王Ⅴ";
                break;

        }

        return res;

    }

    /// <summary>
    /// The bands are up to 5, 6–10, 11–15, 16–20 and above 20; zero or negative levels fall into
    /// the first band.
    /// </summary>
    public static string GetIconNameByLev(int lev)
    {
        if (lev <= 5)
        {
            return "qingTongWolf";
        }
        else if (lev <= 10)
        {
            return "baiyinLang";
        }
        else if (lev <= 15)
        {
            return "huangjinWolf";
        } else
        if (lev <= 20)
        {
            return "bajinWolf";
        }
        else
        {
            return "whiteWolf";
        }
    }

    /// <summary>
    /// "0" and "female" both map to "headwoman" and "male" maps to "headman"; any other string is
    /// logged and returns null.
    /// </summary>
    public static string GetIconByHeadName(string str)
    {
        if (str == "0")
        {
            return "headwoman";
        }
        else if (str == "male") {
            return "headman";
        }
        else if (str == "female")
        {
            return "headwoman";
        }
        else
        {
            Debug.Log(str);
            return null;
        }
    }
}
