/*
 * Tests of the outside services: the remote config file, push messages, invite codes shared
 * through the shared server file, and story sharing. Remote points the next launches at a config
 * file and GAME_SERVER at a server file that two data folders share. FileUrl turns a file in the
 * data folder into a file URI, so downloads read local files. Log reads the logs that the sharing
 * and server calls write into the data folder, so the tests can check what was sent.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>
    /// The absolute file URI of a path inside the data folder.
    /// </summary>
    string FileUrl(string name) => new Uri(Path.Combine(dataDir, name)).AbsoluteUri;

    [Fact]
    public void RemoteConfigFileChangesPricesAndAdLimit_NoFileKeepsDefaults()
    {
        Remote("{'helpButton': {'shuffle_Coin': 7, 'shuffle_Count': 0}, 'ad': {'adPerDay': 0, 'rewardCoin': 55}}");
        var screen = LaunchLevel().Do("show");
        // No shuffles in stock, so the button shows the remote price of 7 coins.
        Assert.Contains("shuffle($7)", screen);

        host.Do("click ButtonManager.BackMenu");
        host.Do("click coin/BasicButtons.Button_goNextMenu");
        Assert.Matches("AfterShop: .* \\+55", host.Do("click ButtonManager.BackMenu"));
        // An adPerDay of 0 leaves no video for today.
        Assert.Contains("toast: No more videos today", host.Do("click AfterShop.Button_ShowAd"));

        Environment.SetEnvironmentVariable("REMOTE_CONFIG", null);
        Launch();
        Assert.Equal(20, host.Get<AdManager>().ad_data.rewardCoin);
        // Without the variable the next launch is back to the defaults of 20.
        Assert.Equal(20, host.Get<HelpButtonManager>().helpButton_data.shuffle_Coin);
    }

    [Fact]
    public void RemoteValuesMergeOverDefaults_ArraysReplaced_BadValueKeepsDefaults()
    {
        Remote("{'helpButton': {'shuffle_Coin': 9, 'instagramStickers': [{'language': 'Persian', 'url': 'x'}]},"
            + " 'ad': {'rewardCoin': 55, 'adPerDay': 'many'}, 'invite': 'not json'}");
        Launch();
        var help = host.Get<HelpButtonManager>().helpButton_data;
        // A key present in the remote section replaces only that field.
        Assert.Equal(9, help.shuffle_Coin);
        // The field the config left out keeps its default of 30.
        Assert.Equal(30, help.topHelp_Coin);
        // A remote array replaces the default list entirely: one sticker remains.
        Assert.Equal("Persian", Assert.Single(help.instagramStickers).language);
        // The bad adPerDay value discards the whole ad section, so rewardCoin stays at 20 rather
        // than 55.
        Assert.Equal(20, host.Get<AdManager>().ad_data.rewardCoin);
        // A section that is not a JSON object is ignored, and the default btnLevel of 2 stays.
        Assert.Equal(2, host.Get<InviteManager>().invite_data.btnLevel);
    }

    [Fact]
    public void PushRewardShowsItsTexts_ClosingGrantsCoinsAndOpensUrl_EmptyShowsNothing()
    {
        LaunchMain();
        var screen = host.Do("push title=Push_Title content=Push_Content coin=30 url=https://example.com/news");
        Assert.Contains("== pushReward ==  coins 250", screen);
        // The keys Push_Title and Push_Content are shown as their localised texts.
        Assert.Contains("Msg: Gift | A gift for you | Collect | 30 coins", screen);

        screen = host.Do("click MsgMenu.Actication_controller");
        Assert.Contains("== main ==  coins 280", screen);
        // Closing the message grants the 30 coins and opens the push's URL.
        Assert.Contains("urls: https://example.com/news", screen);

        screen = host.Do("push");
        Assert.Contains("== main ==", screen);
        // A push with no fields shows no message.
        Assert.DoesNotContain("Msg:", screen);
    }

    [Fact]
    public void PushDuringLevelWaitsForMainMenu_BadCoinShowsNothingOnce()
    {
        LaunchLevel().Do("push title=Push_Title coin=25");
        Assert.Contains("== game ==", host.Do("show"));
        // A push received during a level is held until the main menu.
        Assert.Contains("Msg: Gift | A gift for you | Collect | 25 coins", host.Do("click ButtonManager.BackMenu"));

        host.Do("click MsgMenu.Actication_controller");
        var screen = host.Do("push coin=lots");
        Assert.Contains("== main ==  coins 275", screen);
        // The unreadable coin value logs one FormatException and shows no message. The coins stay
        // at 275, the earlier 25 already counted.
        Assert.Single(screen.Split('\n'), l => l.Contains("FormatException"));
        Assert.DoesNotContain("error", host.Do("wait 1"));
    }

    [Fact]
    public void InviteMenuSharesCodeAndLink_EnterCodeSendsItToTheServer()
    {
        Remote("{'invite': {'btnLevel': 1}}");
        // The first-time code prompt closed empty sends nothing.
        LaunchMain();
        // The first-time code prompt closed with nothing typed logs no server call.
        Assert.Equal("", Log("playfab.log"));

        var code = PlayfabManager.instance.uuid;
        Assert.Contains("Invite: +100 | Invite friends: you both get coins | " + code, host.Do("click invite/BasicButtons.Button_goNextMenu"));
        host.Do("click InviteManager.Button_SendInvite");
        Assert.Contains("EasyMobile: share files=" + Path.Combine(dataDir, "shareImage.png")
            + " text=Play with me!\\nMy code: " + code + "\\nhttps://example.com/invite", Log("share.log"));

        Assert.Contains("Msg: Invite code", host.Do("click InviteManager.Button_OpenCode"));
        host.Do("type ab12cd");
        Assert.Contains("== invite ==", host.Do("click MsgMenu.Actication_controller"));
        // The typed code is sent in upper case and refused as unknown.
        Assert.Equal("PlayFab: UsingCode AB12CD refused\n", Log("playfab.log"));
    }

    [Fact]
    public void FriendsCodePaysBothPlayersOnceAndAnUnknownCodeNothing()
    {
        // Two players on one server file: A on this data folder, B on one inside it.
        Environment.SetEnvironmentVariable("GAME_SERVER", Path.Combine(Directory.CreateDirectory(dataDir).FullName, "server.json"));
        Launch();
        string code = PlayfabManager.instance.uuid;
        host.Do("type QQQQ22");
        // An unknown code is refused and pays nothing.
        Assert.Contains("== main ==  coins 250\n", host.Do("click MsgMenu.Actication_controller"));
        Assert.Contains("UsingCode QQQQ22 refused", Log("playfab.log"));

        // The second player uses a folder inside the first one's data folder, with the same server
        // file.
        host = GameHost.Start(Path.Combine(dataDir, "b"));
        host.Do("type " + code);
        // Player B's valid code pays 100 coins: 250 to 350.
        Assert.Contains("== main ==  coins 350", host.Do("click MsgMenu.Actication_controller"));

        Assert.Contains("Msg: Invite reward", Launch().Do("show"));
        // Player A's restart shows the invite reward, and closing it raises A to 350 as well.
        Assert.Contains("coins 350", host.Do("click MsgMenu.Actication_controller"));
        // The reward shows on one start only.
        Assert.DoesNotContain("Invite reward", Launch().Do("show"));
        Assert.Contains("coins 350", host.Do("show"));
    }

    [Fact]
    public void PersianInviteShareAndCodePromptReadInOrder()
    {
        Remote("{'invite': {'btnLevel': 1}}");
        LaunchMain();
        I2.Loc.LocalizationManager.CurrentLanguage = "Persian";
        host.Do("click invite/BasicButtons.Button_goNextMenu");
        host.Do("click InviteManager.Button_SendInvite");
        // The Persian share text has the same layout: the code, then the link.
        Assert.Contains("text=با من بازی کن!\\nکد من: " + PlayfabManager.instance.uuid + "\\nhttps://example.com/invite", Log("share.log"));
        // Shown right to left: the reward in place of (0), no marker left.
        var screen = host.Do("click InviteManager.Button_OpenCode");
        Assert.Contains(".دیریگ‌یم هکس 100 ود ره ؟یراد ار تتسود دک", screen);
    }

    [Fact]
    public void InviteRewardShowsAtStartAndClosingGrantsItOnce_InviteButtonHiddenBelowItsLevel()
    {
        var screen = LaunchMain();
        // At level 1 the invite button is hidden, below its default level of 2.
        Assert.DoesNotContain(" invite ", screen);
        host.Get<MsgMenu>().Msg_SetInviteReward(30);
        host.Get<MsgMenu>().Msg_SetInviteReward(20);

        screen = Launch().Do("show");
        // Two rewards set before the restart are summed into one message of 50 coins.
        Assert.Contains("Msg: Invite reward | Your friends joined with your code. | Collect | 50coins", screen);
        // Closing the message adds the 50 coins: 250 to 300.
        Assert.Contains("== main ==  coins 300", host.Do("click MsgMenu.Actication_controller"));
        Assert.DoesNotContain("Invite reward", Launch().Do("show"));
    }

    /// <summary>
    /// The Persian sticker URL points at a file that does not exist, and the English one at the
    /// given URL. The instagram tutorial is set to level 1.
    /// </summary>
    void InstagramConfig(string englishUrl) =>
        Remote("{'helpButton': {'isInstagramBtnAlwaysShow': true, 'instagramStickers': [{'language': 'Persian', 'url': '"
            + FileUrl("none.png") + "'}, {'language': 'English', 'url': '" + englishUrl + "'}]},"
            + " 'gameplay': {'tutorialLevel_instagram': 1, 'helpWord_maxLevel': 0}}");

    [Fact]
    public void StoryButtonSharesScreenshotWithDownloadedStickerAndLink()
    {
        Directory.CreateDirectory(dataDir);
        // A 4×4 PNG written into the data folder serves as the remote sticker.
        File.WriteAllBytes(Path.Combine(dataDir, "own.png"), new Texture2D(4, 4).EncodeToPNG());
        InstagramConfig(FileUrl("own.png"));
        Assert.Contains(" instaStory ", LaunchLevel().Do("show"));
        // The sticker is downloaded as the level loads.
        Assert.True(File.Exists(Path.Combine(dataDir, "stickerDownload.png")));

        host.Do("click InstagramManager.Button_SendStory");
        Assert.Equal("InstagramKit: story files=" + Path.Combine(dataDir, "screenshot.png") + " sticker="
            + Path.Combine(dataDir, "stickerDownload.png") + " link=https://example.com/wordstack\n", Log("share.log"));
        // The shared screenshot and sticker are also written as photo.png and sticker.png.
        Assert.True(File.Exists(Path.Combine(dataDir, "photo.png")) && File.Exists(Path.Combine(dataDir, "sticker.png")));
    }

    [Fact]
    public void FailedStickerDownloadSharesTheBundledSticker()
    {
        InstagramConfig(FileUrl("missing.png"));
        LaunchLevel().Do("click InstagramManager.Button_SendStory");
        // When the download fails, the bundled sticker.png is shared in its place.
        Assert.Contains(" sticker=" + Path.Combine(dataDir, "sticker.png") + " link=", Log("share.log"));
        Assert.False(File.Exists(Path.Combine(dataDir, "stickerDownload.png")));
    }
}
