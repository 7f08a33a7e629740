// Stand-in for the phone's in-app billing plug-in (not the real one): every purchase is answered as not paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidPurchases
{
    public static void Load()
    {
    }

    /// <summary>Hands the receiver object an answer for that product whose state is not "PURCHASED".</summary>
    public static void PurchaseItem(string productId)
    {
        var answer = new PurchaseInfo { productId = productId, purchaseState = "CANCELED" };
        GameObject.Find("UnityGameObjectReceiver").GetComponent<UnityGameObjectReceiver>().Bought.Add(answer);
        Console.WriteLine("purchase " + productId + ": " + answer.purchaseState);
    }

    public static void StopInAppBilling()
    {
    }
}

/// <summary>The billing plug-in's answer for one product.</summary>
public class PurchaseInfo
{
    public string productId;
    public string purchaseState;
}

/// <summary>The object that the billing plug-in hands its answers to.</summary>
public class UnityGameObjectReceiver : MonoBehaviour
{
    public List<PurchaseInfo> Bought = new List<PurchaseInfo>();
}
