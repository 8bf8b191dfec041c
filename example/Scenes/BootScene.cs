// Host: builds the boot scene in code, as Unity's scene file would: the object with
// City2017Resoultion, which sets the resolution and then loads Real_City_V6.

public static class BootScene
{
    public const string Name = "Boot";

    public static void Build()
    {
        SceneKit.Add<City2017Resoultion>(SceneKit.Obj("Resolution"));
    }
}
