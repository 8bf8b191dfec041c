/// <summary>
/// Caps the NPC cars on all streets together; each street also has its own cap.
/// </summary>
public static class StreetSettings
{
    private const int MAX_CARS = 10;
    private static int carCount = 0;

    public static bool CheckEmptyCar()
    {
        return carCount < MAX_CARS;
    }

    public static void AddCar()
    {
        carCount++;
    }

    public static void DestroyCar()
    {
        carCount--;
        if (carCount < 0)
        {
            carCount = 0;
        }
    }
}
