using UnityEngine.Purchasing;

public class LocalPlayer
{
    public float SoundFxVolume = 1f;
    public int Funds;

    private static LocalPlayer _instance;

    public static LocalPlayer Instance()
    {
        if (_instance == null)
        {
            _instance = new LocalPlayer();
        }
        return _instance;
    }

    // Adds the money pack that the product id names (com.jallerel.fes.5k: $5000) and confirms it.
    public void AddPurchase(Product product)
    {
        string id = product.definition.id;
        string pack = id.Substring(id.LastIndexOf('.') + 1);
        Funds += int.Parse(pack.TrimEnd('k')) * 1000;
        IAPManager.Instance.CompletePurchase(product);
    }
}
