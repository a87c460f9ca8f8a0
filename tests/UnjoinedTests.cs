/*
 * Builds panels under the host's UI, fills their private fields by reflection, and drives them
 * with the same host commands as the game. Other tests exercise RemoteData's reading of config
 * values, BigNumber's arithmetic, short text form, saving and culture handling, and LinkParser's
 * length-prefixed byte format. Lives and coins are set directly through EnergyInfo and CoinInfo
 * before each step, so every assertion starts from known amounts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Deema;
using RTLTMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Parts in the build that nothing in this version opens: each is built on top of the host's
/// scene and its own logic driven.
/// </summary>
public class UnjoinedTests : GameTest
{
    readonly EnergyInfo energy = Resources.Load<EnergyInfo>("EnergyInfo");

    /// <summary>
    /// Parents the panel beside the Toast so it sits in the host's UI tree, and leaves it inactive
    /// so the component added next does not enable before its fields are wired.
    /// </summary>
    GameObject Panel(string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(host.Get<Toast>().transform.parent, false);
        go.SetActive(false);
        return go;
    }

    static RTLTextMeshPro Text(GameObject parent) => Child(parent, "text").AddComponent<RTLTextMeshPro>();

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Looks up public or private instance fields by name; a misspelled name makes GetField return
    /// null, so the call throws.
    /// </summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    static T Get<T>(object o, string field) =>
        (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

    /// <summary>
    /// Prepares a drop of CurrentValue - n and accepts it, so lives end at n; for example, with 5
    /// lives, Lives(3) drops 2.
    /// </summary>
    void Lives(int n)
    {
        energy.PrepareDecreaseValue(energy.CurrentValue - n);
        energy.AcceptRealValue();
    }

    [Fact]
    public void RetryCostsALifeAndRestartsTheLevel()
    {
        LaunchLevel();
        var go = Panel("RetryPanel");
        var panel = go.AddComponent<RetryPanel>();
        Set(panel, "m_EnergyInfo", energy);
        Set(panel, "m_TutorialsManager", host.Get<TutorialManager>());
        Set(panel, "m_LevelHolder", host.Get<StartManager>().levelHolder);
        Set(panel, "lavelExitEvent", ScriptableObject.CreateInstance<GameEvent>());
        panel.m_StartManager = host.Get<StartManager>();
        panel.titleText = Text(go);

        // Help 1 reveals a letter, so restarting the level can later be seen by the slots hiding
        // again.
        Assert.Matches("slots: .*[A-Z]", host.Do("click HelpButtonManager.Button_help 1"));
        Lives(0);
        panel.Show();
        var screen = host.Do("click RetryPanel.Button_ExtraTime");
        Assert.Contains("toast: Not enough lives", screen);
        Assert.Matches("slots: .*[A-Z]", screen);
        Assert.True(go.activeSelf);

        energy.IncreaseValue(5);
        host.Do("click RetryPanel.Button_ExtraTime");
        // The restart runs after a delay, so the screen is read after waiting.
        screen = host.Do("wait 2");
        Assert.Contains("== game ==", screen);
        Assert.DoesNotMatch("slots: .*[A-Z]", screen);
        Assert.False(go.activeSelf);
        // Prepared only: the life goes when the panel shows again.
        Assert.Equal(5, energy.CurrentValue);
        panel.Show();
        Assert.Equal(4, energy.CurrentValue);
    }

    [Fact]
    public void BuyEnergyCharges25CoinsAMissingHeart()
    {
        LaunchLevel();
        var go = Panel("BuyEnergyPanel");
        var panel = go.AddComponent<BuyEnergyPanel>();
        Set(panel, "m_EnergyInfo", energy);
        Set(panel, "m_TutorialsManager", host.Get<TutorialManager>());
        Set(panel, "m_topPanel", host.Get<TopPanelController>());
        var buttons = go.AddComponent<BasicButtons>();
        buttons.buttonManager_script = host.Get<ButtonManager>();
        Set(panel, "m_Buttons", buttons);
        // Five heart children, one per life, which the panel shows or hides by the current lives.
        var hearts = Enumerable.Range(0, 5).Select(i => Child(go, "heart" + i)).ToList();
        Set(panel, "m_HeartsObjects", hearts);
        panel.coinInfo_script = host.Get<CoinInfo>();
        panel.buttonManager_script = host.Get<ButtonManager>();
        panel.extraHeartsText = Text(go);
        panel.coinsText = Text(go);
        panel.timerText = Text(go);

        // Full: the panel just closes.
        go.SetActive(true);
        // With all 5 lives, Buy only closes the panel and charges nothing.
        Assert.Contains("== main ==  coins 250", host.Do("click BuyEnergyPanel.Button_Buy"));
        Assert.Equal(5, energy.CurrentValue);

        // Too few coins: the shop, nothing charged.
        go.SetActive(false);
        Lives(3);
        // 250 - 230 leaves 20 coins.
        host.Get<CoinInfo>().Coin_ChangeInstant(-230);
        go.SetActive(true);
        Assert.Equal(3, hearts.Count(h => h.activeSelf));
        Assert.Equal("+2", panel.extraHeartsText.text);
        // Two missing hearts at 25 coins each cost 50.
        Assert.Equal("50", panel.coinsText.text);
        // 20 coins are fewer than the 50 needed, so the shop opens and no life is added.
        Assert.Contains("== shop ==  coins 20", host.Do("click BuyEnergyPanel.Button_Buy"));
        Assert.Equal(3, energy.CurrentValue);

        host.Get<CoinInfo>().Coin_ChangeInstant(30);
        // 20 + 30 = 50 pays exactly for the two hearts, leaving 0 coins and 5 lives.
        Assert.Contains("coins 0", host.Do("click BuyEnergyPanel.Button_Buy"));
        Assert.Equal(5, energy.CurrentValue);
    }

    [Fact]
    public void RemoteDataReadsFreeCoinsAndShop()
    {
        // No server: its own defaults are read.
        Launch();
        var defaults = Panel("RemoteData").AddComponent<RemoteData>();
        // The component's own codes become Firebase's defaults, so FetchEnd reads them back.
        Firebase.RemoteConfig.FirebaseRemoteConfig.SetDefaults(defaults.codes);
        defaults.FetchEnd();
        Assert.Equal("100", Get<Dictionary<string, object>>(defaults, "freeCoins")["insta"]);
        Assert.Equal("701", Get<Dictionary<string, object>>(defaults, "shop")["count7"]);

        // The last pack lacks its count.
        var shop = string.Join(",", Enumerable.Range(1, 7).SelectMany(i => new[] { $"\"name{i}\":\"p{i}\"", $"\"cost{i}\":\"{i}50\"", $"\"count{i}\":\"{i}1\"" }).SkipLast(1));
        Remote("{\"freeCoins\":{\"insta\":\"150\",\"telegram\":\"2\",\"game1\":\"3\",\"star\":\"4\"},\"shop\":{" + shop + "}}");
        Launch();
        var data = Panel("RemoteData").AddComponent<RemoteData>();

        // The missing count7 throws, but the freeCoins and shop cost values checked below were
        // already stored.
        Assert.Throws<KeyNotFoundException>(data.FetchEnd);
        Assert.Equal("150", Get<Dictionary<string, object>>(data, "freeCoins")["insta"]);
        Assert.Equal("350", Get<Dictionary<string, object>>(data, "shop")["cost3"]);
        Assert.Equal("750", Get<Dictionary<string, object>>(data, "shop")["cost7"]);
    }

    [Fact]
    public void BigNumberArithmeticShortFormAndSave()
    {
        Launch();
        Assert.True((BigNumber)"1.75" + (BigNumber)"2.5" == (BigNumber)"4.25");
        Assert.True((BigNumber)"5.25" - (BigNumber)"2.5" == (BigNumber)"2.75");
        Assert.True((BigNumber)"1.5" * (BigNumber)"2.5" == (BigNumber)"3.75");
        Assert.True((BigNumber)1 / (BigNumber)4 == (BigNumber)"0.25");
        Assert.True((BigNumber)7 % (BigNumber)4 == 3L);
        // The K suffix multiplies by a thousand: 1.5K equals 1500.
        Assert.True((BigNumber)"1.5K" == 1500L);

        Assert.Equal("1.23m", ((BigNumber)1234567).ToString());
        var big = (BigNumber)"2000000000000000";
        Assert.Equal("2aa", big.ToString());
        Assert.True((BigNumber)"2aa" == big);

        // A BigNumber built with a name reads and writes a saved value under that name, so a
        // second instance with the same name sees 1234567.
        new BigNumber("gold").SetValue((BigNumber)1234567);
        Assert.Equal("1.23m", new BigNumber("gold").ToString());

        // Negative fractions, negation, the cast to double, and the saved text.
        Assert.True((BigNumber)(-1.5) + (BigNumber)2 == (BigNumber)"0.5");
        var x = (BigNumber)"1.5";
        Assert.True(-x + (BigNumber)2 == (BigNumber)"0.5");
        Assert.Equal(1.5, (double)x);
        var n = (BigNumber)12345;
        n.ToString();
        Assert.True(JsonUtility.FromJson<BigNumber>(JsonUtility.ToJson(n)) == 12345L);

        // A device whose culture writes a comma.
        var culture = CultureInfo.CurrentCulture;
        // German culture writes the decimal separator as a comma; parsing, arithmetic, saving and
        // the JSON round trip must still match.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var y = (BigNumber)"1.5";
            Assert.True(y * (BigNumber)"2.5" == (BigNumber)"3.75");
            new BigNumber("silver").SetValue(y);
            Assert.True(new BigNumber("silver") == y);
            Assert.True(JsonUtility.FromJson<BigNumber>(JsonUtility.ToJson(y)) == y);
        }
        finally
        {
            // Restores the culture so later tests are not parsed with commas.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void LinkParserReadsUrlAndTrackers()
    {
        // Prefixes the UTF-8 bytes with a four-byte big-endian length whose top two bytes are
        // zero; "ab" becomes 0,0,0,2,'a','b'.
        static byte[] Part(string s)
        {
            var b = System.Text.Encoding.UTF8.GetBytes(s);
            return new byte[] { 0, 0, (byte)(b.Length >> 8), (byte)b.Length }.Concat(b).ToArray();
        }
        Links links = LinkParser.Parse(Part("https://a.example/x").Concat(Part("t1")).Concat(Part("")).ToArray());
        Assert.Equal("https://a.example/x", links.Url);
        // The first part is the URL and each later part is a tracker, so the empty part gives an
        // empty string.
        Assert.Equal(new[] { "t1", "" }, links.Clicktrackers);

        // The prefix claims 9 bytes but only 2 follow.
        Assert.Throws<ArgumentException>(() => LinkParser.Parse(new byte[] { 0, 0, 0, 9, 65, 66 }));
        // After a valid part, a length of 256 is followed by a single byte.
        Assert.Throws<ArgumentException>(() => LinkParser.Parse(Part("ab").Concat(new byte[] { 0, 0, 1, 0, 65 }).ToArray()));
    }
}
