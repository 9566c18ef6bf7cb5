// Stand-in for the Tenjin attribution SDK (global Tenjin and BaseTenjin): nothing is sent anywhere.
using UnityEngine;

public static class Tenjin
{
    /// <summary>Hands back a Tenjin instance whose calls do nothing.</summary>
    public static BaseTenjin getInstance(string apiKey)
    {
        return new SilentTenjin();
    }

    private class SilentTenjin : BaseTenjin
    {
    }
}

public abstract class BaseTenjin : MonoBehaviour
{
    public virtual void Connect()
    {
    }

    public virtual void OptIn()
    {
    }

    public virtual void OptOut()
    {
    }

    public virtual void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
    {
    }
}
