/// <summary>
/// Keys of the values kept in PlayerPrefs.
/// </summary>
public static class GameEnums
{
    // The count of open challenges.
    public const string challangesCompleted = "challangesCompleted";
}
