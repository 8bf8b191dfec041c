/// <summary>
/// One banner as the banner server describes it: store id, game, banner name, version, type, image.
/// </summary>
public class SelfAdvertisementBannerSettings
{
    public string game_url;
    public string game_name;
    public string name;
    public string version;
    public string type;
    public string image_url;
}
