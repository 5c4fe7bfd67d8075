// Stand-in for the app store's billing service: nothing is paid here. It answers unpaid and owns
// nothing; only a test's own call may set it to pay.
using System;
using System.Collections.Generic;

public static class Store
{
    internal static bool pays;
    internal static readonly HashSet<string> bought = new HashSet<string>();

    public static void Buy(string product, Action<bool> done)
    {
        Console.WriteLine("Store: buy " + product + (pays ? ": paid" : ": unpaid"));
        if (pays)
            bought.Add(product);
        done(pays);
    }

    // Hands on each product that was bought.
    public static void Restore(Action<string> owned)
    {
        Console.WriteLine("Store: restore " + string.Join(", ", bought));
        foreach (var product in bought)
            owned(product);
    }
}
