public static class Globals
{
    // The store's licence key: none is made here, so receipts cannot be validated.
    public static string GooglePlayKey = string.Empty;
    public static bool BillerReady;
}
