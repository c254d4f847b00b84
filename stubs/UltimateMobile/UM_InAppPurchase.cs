// Stand-in for the mobile plugin's billing: no store answers here, so every purchase finishes unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_InAppPurchaseClient
{
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    protected readonly HashSet<string> purchased = new HashSet<string>();

    public bool IsConnected
    {
        // This is fixed at true, though no store is connected.
        get { return true; }
    }

    public bool IsProductPurchased(string productId)
    {
        return productId != null && purchased.Contains(productId);
    }

    public virtual void Purchase(string productId)
    {
        Engine.Out("Purchase: " + productId);
        UM_PurchaseResult result = new UM_PurchaseResult();
        // Every purchase fails at once, whereas the plugin opens the store's purchase flow and
        // reports when it ends.
        result.isSuccess = false;
        result.product = new UM_InAppProduct();
        result.product.id = productId;
        FinishPurchase(result);
    }

    // Records a successful purchase, then tells the listeners.
    protected void FinishPurchase(UM_PurchaseResult result)
    {
        if (result.isSuccess && result.product != null && result.product.id != null)
            purchased.Add(result.product.id);
        Action<UM_PurchaseResult> handler = OnPurchaseFinished;
        if (handler != null)
            handler(result);
    }
}

public static class UM_InAppPurchaseManager
{
    static UM_InAppPurchaseManager()
    {
        Client = new UM_InAppPurchaseClient();
        Engine.OnReset += () => Client = new UM_InAppPurchaseClient();
    }

    public static UM_InAppPurchaseClient Client { get; set; }
}

public class AndroidProductDetails
{
    public string SKU = "";
    public string LocalizedPrice = "";
}

public class AndroidInventory
{
    public AndroidProductDetails GetProductDetails(string productId)
    {
        // Each call gives a new object holding only the id, and LocalizedPrice stays empty because
        // no store supplies prices.
        AndroidProductDetails details = new AndroidProductDetails();
        details.SKU = productId;
        return details;
    }
}

public class AndroidBillingClient
{
    public AndroidInventory Inventory = new AndroidInventory();
}

public class AndroidInAppPurchaseManager
{
    static AndroidInAppPurchaseManager instance;
    static AndroidBillingClient client;

    static AndroidInAppPurchaseManager()
    {
        Engine.OnReset += () =>
        {
            instance = null;
            client = null;
        };
    }

    public static AndroidInAppPurchaseManager Instance
    {
        get
        {
            if (instance == null)
                instance = new AndroidInAppPurchaseManager();
            return instance;
        }
    }

    public static AndroidBillingClient Client
    {
        get
        {
            if (client == null)
                client = new AndroidBillingClient();
            return client;
        }
    }

    public void Purchase(string productId)
    {
        UM_InAppPurchaseManager.Client.Purchase(productId);
    }
}
