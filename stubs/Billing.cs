// Stand-in for the store's billing service: nothing is bought. Only a test's own call records a
// purchase.
using System.Collections.Generic;

public static class Billing
{
    private static readonly HashSet<string> bought = new HashSet<string>();

    public static bool IsBought(string productId)
    {
        return bought.Contains(productId);
    }

    public static void RecordPurchase(string productId)
    {
        bought.Add(productId);
    }

    public static void Reset()
    {
        bought.Clear();
    }
}
