/// <summary>
/// The mode picked in the menu. BikeControl sets its speed from it.
/// </summary>
public enum GameMode
{
    challenge,
    help,
    multiplay
}
