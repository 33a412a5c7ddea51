/// <summary>
/// Holds the bike chosen in the menu.
/// </summary>
public static class UpgradeHandler
{
    // Index into BikeControl's bikeSet and bodySet.
    public static int selectedBike;
}
