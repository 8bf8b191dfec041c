using UnityEngine;

/// <summary>
/// Own-game banners for the corner button and the bottom of the pause and assistance screens.
/// Both take the banner SelfAdvertisement serves: the downloaded one, or its fake one offline.
/// </summary>
public static class City2017SelfAds
{
    public static Sprite GetCornerBannerSprite()
    {
        return SelfAdvertisement.GetBannerSprite();
    }

    public static string GetCornerBannerGameURL()
    {
        return GetGameURL();
    }

    public static string GetCornerBannerCodeName()
    {
        return GetCodeName();
    }

    public static Sprite GetBottomBannerSprite()
    {
        return SelfAdvertisement.GetBannerSprite();
    }

    public static string GetBottomBannerGameURL()
    {
        return GetGameURL();
    }

    public static string GetBottomBannerCodeName()
    {
        return GetCodeName();
    }

    // The store link is built the way SelfAdvertisementBanner builds it.
    static string GetGameURL()
    {
        return "market://details?id=" + SelfAdvertisement.GetBannerSettings().gameURL;
    }

    // The code name is the advertised game's store id.
    static string GetCodeName()
    {
        return SelfAdvertisement.GetBannerSettings().gameURL;
    }
}
