/*
 * Holds one platform's settings: an analytics platform name, game and platform ids, an ad app id
 * and three ad slot ids for reward, full-screen and banner ads. The constructor sets all seven
 * fields and the properties only read them, so the values are fixed once an instance exists.
 */
using UnityEngine;

/// <summary>
/// 平台设置
/// </summary>
public class PlatformSetting : MonoBehaviour
{
    string str_UMengPlatform;//友盟统计平台名称
    int int_PostGameId;//游戏gameId
    int int_PostPlatformId;//平台ID
    string str_AdAppId;//头条平台id
    string str_AdRewardId;//头条平台投放广告
    string str_AdFullId;//头条平台全屏广告
    string str_AdBannerId;//头条平台banner广告位

    /// <summary>
    /// Arguments follow the field order, with appID fourth, though its property Str_AdAppId comes
    /// last.
    /// </summary>
    public PlatformSetting(string UMengPlatform, int PostGameId,int PostPlatformId,string appID, string AdRewardId, string AdFullId, string AdBannerId)
    {
        str_UMengPlatform = UMengPlatform;
        int_PostGameId = PostGameId;
        int_PostPlatformId = PostPlatformId;
        str_AdAppId = appID;
        str_AdRewardId = AdRewardId;
        str_AdFullId = AdFullId;
        str_AdBannerId = AdBannerId;
    }

    public string Str_UMengPlatform
    {
        get
        {
            return str_UMengPlatform;
        }
    }

    public int Int_PostGameId
    {
        get
        {
            return int_PostGameId;
        }
    }

    public int Int_PostPlatformId
    {
        get
        {
            return int_PostPlatformId;
        }
    }

    public string Str_AdRewardId
    {
        get
        {
            return str_AdRewardId;
        }
    }

    public string Str_AdFullId
    {
        get
        {
            return str_AdFullId;
        }
    }

    public string Str_AdBannerId
    {
        get
        {
            return str_AdBannerId;
        }
    }

    public string Str_AdAppId
    {
        get
        {
            return str_AdAppId;
        }
    }
}
