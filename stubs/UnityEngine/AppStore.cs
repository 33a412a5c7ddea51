// Stands in for the app store that the game buys from: it answers unpaid, unless a test's own call set it paid.
public static class AppStore
{
    static bool paid;

    public static void SetPaidForTest(bool value) => paid = value;

    public static bool Purchase(int item) => paid;
}
