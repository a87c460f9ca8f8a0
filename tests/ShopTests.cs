/*
 * Drives the game through the shared test host with text commands such as "click …" and "show",
 * then checks the returned screen text, the analytics log and the three help counters. The tests
 * cover the shop list, unpaid and paid pack purchases, the global-price store, the early and
 * special packs across launches, back navigation through afterShop, and paid-for videos with a
 * daily limit. Each test begins with LaunchMain or Launch. A purchase succeeds only when
 * Store.TestPayNextPurchase is called before its click; without it the first test shows the
 * purchase coming back cancelled.
 */
using System;
using System.IO;
using System.Linq;
using Billing;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Returns the shuffle, top and bottom help counts in that order, so two snapshots can be
    /// compared element by element with Assert.Equal.
    /// </summary>
    int[] Helps()
    {
        var help = host.Get<HelpButtonManager>();
        return new[] { help.helpShuffle_count, help.helpTop_count, help.helpBottom_count };
    }

    [Fact]
    public void ShopListsPacksAndAnUnpaidPurchaseGrantsNothing()
    {
        LaunchMain();
        var helps = Helps();
        var screen = host.Do("click coin/BasicButtons.Button_goNextMenu");
        // The last pack row ends "1500 | 3 | 3 | 3": 1500 coins, then the three help counts that
        // the paid test below adds.
        Assert.Contains("Shop: Toman 19000 | Small pack | 200 | Toman 49000 | Medium pack | 700 | Toman 99000 | Big pack | 1500 | 3 | 3 | 3", screen);
        Assert.DoesNotContain("Starter pack", screen);
        Assert.False(host.Get<RestorePurchasesBtnManager>().gameObject.activeSelf);

        // Index 2 is the Big pack; without a paid purchase the coins stay at the starting 250.
        screen = host.Do("click 2/ShopBtn.Button_ShopPack");
        Assert.Contains("== shop ==  coins 250", screen);
        Assert.Contains("toast: Purchase cancelled", screen);
        Assert.Equal(helps, Helps());
        Assert.DoesNotContain("Shop:Buy", Log("analytics.log"));
    }

    [Fact]
    public void PaidPackGrantsCoinsAndHelpsOnceAndIsLogged()
    {
        LaunchMain();
        var helps = Helps();
        host.Do("click coin/BasicButtons.Button_goNextMenu");
        Store.TestPayNextPurchase();
        var screen = host.Do("click 2/ShopBtn.Button_ShopPack");
        // Starting coins plus the Big pack: 250 + 1500 = 1750.
        Assert.Contains("== shop ==  coins 1750", screen);
        Assert.Contains("toast: Purchase done", screen);
        Assert.Equal(new[] { helps[0] + 3, helps[1] + 3, helps[2] + 3 }, Helps());
        Assert.Contains("analytics: GameAnalytics: design Shop:Buy:coin_pack_big", screen);
        // The logged value 99 corresponds to the listed price of 99000.
        Assert.Contains("ecommerce_purchase value=99", screen);

        // The pack is consumed: opening the shop again hands nothing on twice.
        host.Do("click back/ButtonManager.BackMenu");
        // Reopening the shop after going back still shows 1750, so the pack is not granted a
        // second time.
        Assert.Contains("coins 1750", host.Do("click coin/BasicButtons.Button_goNextMenu"));
    }

    [Fact]
    public void GlobalStoreShowsAndLogsGlobalPrices()
    {
        LaunchMain();
        // Clearing isNativeShow switches the list from Toman prices to dollar prices.
        host.Get<ShopManager>().store_data.isNativeShow = false;
        var screen = host.Do("click coin/BasicButtons.Button_goNextMenu");
        Assert.Contains("Small pack | $0.99 | 200", screen);
        Assert.DoesNotContain("19000", screen);

        Store.TestPayNextPurchase();
        screen = host.Do("click 0/ShopBtn.Button_ShopPack");
        // This store logs the price through AppMetrica and skips the ecommerce_purchase event.
        Assert.Contains("AppMetrica: 0.99 $", screen);
        Assert.DoesNotContain("ecommerce_purchase", screen);
    }

    [Fact]
    public void EarlyPackOpensAtSecondLaunchAndOnceBoughtLeavesTheShop()
    {
        LaunchMain();
        // The second launch lands on specialPackage, offering the early Starter pack instead of
        // the main menu.
        var screen = Launch().Do("show");
        Assert.Contains("== specialPackage ==", screen);
        // The countdown starts just under two days; its seconds vary between runs, so they are
        // matched with \d+.
        Assert.Matches(@"SpecialPackage: Toman 29000 \| Starter pack \| 500 \| 2 \| 2 \| 2 \| Ends in :  1 d 23 h 59 m \d+ s", screen);

        Store.TestPayNextPurchase();
        screen = host.Do("click SpecialPackageBtn.Button_ShopPack");
        // 250 + 500 Starter-pack coins = 750.
        Assert.Contains("== main ==  coins 750", screen);
        Assert.Contains("Shop:Buy:early_pack", screen);
        Assert.DoesNotContain("Starter pack", host.Do("click coin/BasicButtons.Button_goNextMenu"));

        // Third launch: the early pack is over, so the special pack opens once.
        Assert.Contains("SpecialPackage: Toman 59000 | Special pack", Launch().Do("show"));
        // A fourth launch opens the main menu because the special pack has already been shown
        // once.
        Assert.Contains("== main ==", Launch().Do("show"));
    }

    [Fact]
    public void BoughtSpecialPackIsNotOfferedEvenWhenShownEachLaunch()
    {
        // The first launch opens main, the second offers the early pack and the third offers the
        // special pack, which is bought here.
        LaunchMain();
        Launch();
        Store.TestPayNextPurchase();
        host.Do("click SpecialPackageBtn.Button_ShopPack");
        Launch();
        Store.TestPayNextPurchase();
        Assert.Contains("Shop:Buy:special_pack", host.Do("click SpecialPackageBtn.Button_ShopPack"));

        // Offered each launch, the special pack is looked up as bought: no pop-up, no error.
        var data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/RemoteConfig/SpecialPackage_RemoteConfigData.json"));
        // Rewrites the bundled remote-config text so the object sits directly under the
        // specialPackage key, then turns on showing the pack on each app open.
        Remote(data.Replace("\"remote_key\": \"specialPackage\", \"remoteObject\"", "\"specialPackage\"")
            .Replace("\"activeSpecialPack_EachAppOpen\": false", "\"activeSpecialPack_EachAppOpen\": true"));
        var screen = Launch().Do("show");
        Assert.Contains("== main ==", screen);
        Assert.DoesNotContain("error", screen);
    }

    [Fact]
    public void BackFromAfterShopLeavesItForWhereTheShopWasOpened()
    {
        // Runs the commands in order and returns only the last screen, because Aggregate discards
        // the running value.
        string Go(params string[] commands) => commands.Aggregate("", (_, c) => host.Do(c));
        const string shop = "click coin/BasicButtons.Button_goNextMenu", back = "click back/ButtonManager.BackMenu";
        LaunchMain();
        // The first back from the shop lands on afterShop; a back from afterShop then returns to
        // main.
        Assert.Contains("== afterShop ==", Go(shop, back, shop, back));
        Assert.Contains("== main ==", Go(back));

        // Second start: the special pack, its shop, and Close back into afterShop.
        Launch();
        // The shop was opened from specialPackage, so the second back returns there instead of to
        // main.
        Assert.Contains("== specialPackage ==", Go(shop, back, back));
        Assert.Contains("== afterShop ==", Go("click Close/BasicButtons.Button_goBackMenu"));
        Assert.Contains("== main ==", Go(back));

        // From the game screen, the shop and its afterShop return to the level, which is still
        // Level 1.
        Assert.Contains("level: Level 1", Go("click start/BasicButtons.Button_goNextMenu", shop, back, back));
    }

    [Fact]
    public void VideoAfterShopGrantsItsCoins()
    {
        LaunchMain();
        host.Do("click coin/BasicButtons.Button_goNextMenu");
        var screen = host.Do("click back/ButtonManager.BackMenu");
        Assert.Contains("AfterShop: Watch a video for free coins | +20", screen);

        screen = host.Do("click AfterShop.Button_ShowAd");
        // 250 + 20 video coins = 270.
        Assert.Contains("== afterShop ==  coins 270", screen);
        Assert.Contains("analytics: Firebase: AdWatch_afterShop", screen);
        Assert.Contains("segment_adWatch count=1", screen);
    }

    [Fact]
    public void VideosPastTheDailyLimitGrantNothing()
    {
        // The remote config sets 30 coins per video and allows two videos a day.
        Remote("{\"ad\": {\"rewardCoin\": 30, \"adPerDay\": 2}}");
        LaunchMain();
        host.Do("click coin/BasicButtons.Button_goNextMenu");
        host.Do("click back/ButtonManager.BackMenu");
        host.Do("click AfterShop.Button_ShowAd");
        // Two videos: 250 + 30 + 30 = 310.
        Assert.Contains("coins 310", host.Do("click AfterShop.Button_ShowAd"));

        // The count is kept: a new launch the same day is still at the limit.
        LaunchMain();
        host.Do("click coin/BasicButtons.Button_goNextMenu");
        host.Do("click back/ButtonManager.BackMenu");
        var screen = host.Do("click AfterShop.Button_ShowAd");
        Assert.Contains("coins 310", screen);
        Assert.Contains("toast: No more videos today", screen);
        Assert.DoesNotContain("AdWatch", screen);
    }
}
