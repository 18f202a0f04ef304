using Xunit;

public class DialogTests
{
    [Fact]
    public void HelpCallsOneCallbackAndFadesOut()
    {
        World w = World.Build();
        HelpUI help = w.Menu.Help;
        UIButton adButton = help.AdLbl.GetComponentInParent<UIButton>();
        int buys = 0, ads = 0, cancels = 0;
        help.Show(250, false, delegate { buys++; }, delegate { ads++; }, delegate { cancels++; });
        Assert.Equal("Pay $250", help.PayLbl.text);
        Assert.False(adButton.isEnabled);
        help.OnBuyMoney();
        help.OnBuyAds();
        World.Frames(20);
        Assert.False(help.gameObject.activeSelf);

        help.Show(250, true, delegate { buys++; }, delegate { ads++; }, delegate { cancels++; });
        Assert.True(adButton.isEnabled);
        Assert.Equal("Free Help!", help.AdLbl.text);
        help.OnBuyCancel();
        help.OnBuyCancel();
        help.OnBuyAds();
        Assert.Equal(new[] { 1, 0, 1 }, new[] { buys, ads, cancels });
    }

    private static RewardUI ShowReward(World w, string kind, int change, System.Action<int> paid)
    {
        RewardUI reward = w.Menu.Reward;
        reward.Show(100, true, 500, 12, 3, 50, kind, 1500, change, delegate(int v) { paid(v); }, delegate { reward.UpdateAdStatus(false, 100, true); });
        return reward;
    }

    [Fact]
    public void RewardCountsUpAndAddsTheAdBonusAfterTheCount()
    {
        int paid = 0;
        RewardUI reward = ShowReward(World.Build(), "weight", 3000, delegate(int v) { paid = v; });
        Assert.Equal("Challenge (t):", reward.ChallengeText.text);
        World.Frames(60);
        Assert.Equal("500", reward.Reward.ActiveValue.text);
        Assert.Equal("12", reward.Mileage.ActiveValue.text);
        Assert.Equal("4", reward.Challenge.ActiveValue.text);
        reward.OnBonus();
        Assert.False(reward.AdLbl.GetComponentInParent<UIButton>().isEnabled);
        World.Frames(60);
        Assert.Equal("600", reward.Reward.ActiveValue.text);
        reward.OnOk();
        reward.OnOk();
        Assert.Equal(600, paid);
        World.Frames(20);
        Assert.False(reward.gameObject.activeSelf);
    }

    [Fact]
    public void RewardAdBonusBeforeTheCountEndsIsAddedWhenItEnds()
    {
        int paid = 0;
        RewardUI reward = ShowReward(World.Build(), "jobs", 0, delegate(int v) { paid = v; });
        Assert.Equal("Challenge (jobs):", reward.ChallengeText.text);
        Assert.Equal("-", reward.Challenge.ActiveValue.text);
        reward.OnBonus();
        World.Frames(120);
        Assert.Equal("600", reward.Reward.ActiveValue.text);
        reward.OnOk();
        Assert.Equal(600, paid);
    }
}
