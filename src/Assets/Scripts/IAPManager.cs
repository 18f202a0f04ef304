/*
 * Wraps Unity IAP in a lazily created singleton. Initialize registers four consumable products and
 * starts store setup, and OnInitialized stores the controller and extensions, sets
 * Globals.BillerReady and logs each product. Ready stays false until then, and the product,
 * purchase and restore members rely on that stored state. Each purchase the store delivers goes
 * through ProcessPurchase, which checks the receipt. If it passes, the product goes to the
 * LocalPlayer given at initialization and the transaction is left pending; CompletePurchase later
 * confirms it with the store.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPManager : IStoreListener
{
    private IStoreController _controller;
    private IExtensionProvider _extensions;
    private ConfigurationBuilder _confbuilder;
    private LocalPlayer _local;
    private static IAPManager _instance;

    public void Initialize(LocalPlayer lp)
    {
        _local = lp;
        _confbuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        _confbuilder.Configure<IGooglePlayConfiguration>().SetPublicKey(Globals.GooglePlayKey);

        _confbuilder.AddProduct("com.jallerel.fes.5k", ProductType.Consumable);
        _confbuilder.AddProduct("com.jallerel.fes.12k", ProductType.Consumable);
        _confbuilder.AddProduct("com.jallerel.fes.30k", ProductType.Consumable);
        _confbuilder.AddProduct("com.jallerel.fes.100k", ProductType.Consumable);

        UnityPurchasing.Initialize(this, _confbuilder);
    }

    public static IAPManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAPManager();
            }
            return _instance;
        }
    }

    public bool Ready
    {
        get
        {
            return _controller != null;
        }
    }

    public Product GetProduct(string id)
    {
        // Returns null instead of throwing while the store is not initialized.
        if (_controller == null)
            return null;
        return _controller.products.WithID(id);
    }

    public Product[] AllProducts
    {
        get
        {
            // Unlike GetProduct, this has no readiness check, so call it only once Ready is true.
            return _controller.products.all;
        }
    }

    public void InitiatePurchase(Product p)
    {
        _controller.InitiatePurchase(p);
    }

    public void InitiatePurchase(string id)
    {
        _controller.InitiatePurchase(id);
    }

    public void CompletePurchase(Product p)
    {
        _controller.ConfirmPendingPurchase(p);
    }

    public void Restore()
    {
        // Uses the Apple extension, so this depends on OnInitialized having stored the extension
        // provider.
        _extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            if (result)
            {
                // This does not mean anything was restored,
                // merely that the restoration process succeeded.
            }
            else
            {
                // Restoration failed.
            }
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
        _extensions = extensions;
        Globals.BillerReady = true;

        foreach (Product p in _controller.products.all)
        {
            Debug.Log(p.definition.id+" "+p.metadata.localizedTitle+" "+p.metadata.localizedPriceString);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP InitializeFailed "+error.ToString());
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (ValidatePurchase(e))
        {
            _local.AddPurchase(e.purchasedProduct);
            // Pending keeps the transaction open with the store until CompletePurchase confirms
            // it, so an unconfirmed purchase is delivered again.
            return PurchaseProcessingResult.Pending;
        }
            
        // A receipt that fails validation is reported as complete, which finishes the transaction
        // without crediting the player.
        return PurchaseProcessingResult.Complete;
    }

    private bool ValidatePurchase(PurchaseEventArgs e)
    {
        // Starts true and turns false only when the validator throws IAPSecurityException. Other
        // exceptions propagate to the caller.
        bool valid = true;
        // Unity IAP's validation logic is only included on these platforms.
        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt receipt in result)
            {
                Debug.Log(receipt.productID);
                Debug.Log(receipt.purchaseDate);
                Debug.Log(receipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            valid = false;
        }

        return valid;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
    }
}
