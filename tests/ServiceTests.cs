using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void GameManagerFindsItsDataStatsAndTransforms()
    {
        World w = World.Build();
        w.Start();
        Assert.Same(w.Game.GetComponent<PerformanceStats>(), w.Game.PerfStats);
        GameDataProperties data = w.Game.GameData;
        Assert.Equal("_GameData_", data.name);
        Assert.Same(data, w.Game.GameData);
        Assert.Equal(2, Resources.FindObjectsOfTypeAll<GameDataProperties>().Length);

        Transform menu = w.Menu.transform;
        Transform label = GameManager.FindChildTransform("AdLbl0", menu);
        Assert.Same(w.Menu.Help.AdLbl.transform, label);
        Assert.Same(menu, GameManager.GetRootTransform(label));
        Assert.True(GameManager.IsParentTransform(label, menu));
        Assert.False(GameManager.IsParentTransform(menu, label));
        Assert.Equal(3u, GameManager.RotateLeft(0x80000001u, 1));
        Assert.Equal(0x80000001u, GameManager.RotateRight(3u, 1));

        EventDelegate.Add(w.Menu.ExitButton.onClick, delegate { });
        GameMenuHelper copy = Object.Instantiate(w.Menu);
        Assert.Same(copy, GameMenuHelper.Instance);
        Assert.Empty(copy.ExitButton.onClick);
    }

    [Fact]
    public void RecordingIsReplayedAtAShareOfItsTime()
    {
        World.Build();
        GameObject car = new GameObject("Car");
        Transform wheel = new GameObject("Wheel").transform;
        wheel.parent = car.transform;
        SceneRecorder rec = car.AddComponent<SceneRecorder>();
        rec.Objects = new[] { car.transform };
        rec.Record();
        for (int i = 0; i < 10; i++)
        {
            car.transform.position += new Vector3(1, 0, 0);
            Engine.RunFrame();
        }
        rec.Stop();
        rec.ShowTime(0.5f);
        Assert.Equal(4.5f, car.transform.position.x, 3);
        Assert.Equal(4.5f, wheel.position.x, 3);
        rec.ShowTime(0f);
        Assert.Equal(0f, car.transform.position.x, 3);
        rec.ShowTime(1f);
        Assert.Equal(10f, car.transform.position.x, 3);
    }

    [Fact]
    public void PurchasesAreDeclinedOrRefusedByTheReceiptCheck()
    {
        LocalPlayer local = LocalPlayer.Instance();
        IAPManager iap = IAPManager.Instance;
        iap.Initialize(local);
        Assert.True(Globals.BillerReady && iap.Ready);
        Assert.Equal(4, iap.AllProducts.Length);
        int funds = local.Funds;
        Product pack = iap.GetProduct("com.jallerel.fes.5k");

        iap.InitiatePurchase("com.jallerel.fes.5k");
        Assert.Null(pack.receipt);
        UnityPurchasing.ChargeNextPurchase();
        iap.InitiatePurchase(pack);
        Assert.NotNull(pack.receipt);
        Assert.Equal(funds, local.Funds);
    }
}
