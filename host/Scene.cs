/*
 * Builds the game's scene in code before anything runs. Build creates an inactive Canvas root,
 * then the managers, prefab templates, game panel, menus and menu buttons, recording each
 * component in parts and each button listener in handlers through Add and Click. Once all exist,
 * Wire fills every empty serialized field of the game's components and of the loaded assets:
 * events shared by name, assets by type, components by their single instance, and new child
 * objects for engine and UI fields. Call runs methods by name through reflection for listeners and
 * animation events, and PlayOnEnable and PlayOnInteger play the animator states those events hang
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using I2.Loc;
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ValtaNo.Tournament;
using static ButtonManager;

/// <summary>
/// The game's scene, built in code as the scene file would hold it: the objects and components,
/// the references between them, the assets, the buttons' listeners and the animation events.
/// </summary>
public partial class GameHost
{
    /// <summary>
    /// Every component made through Add, in creation order and without duplicates; Get returns the
    /// first of a type, so creation order decides it, and Wire fills a component field only when
    /// exactly one part fits.
    /// </summary>
    readonly List<Component> parts = new List<Component>();
    /// <summary>
    /// GameEvent assets by normalized field name, so every field naming the same event gets the
    /// same instance and raisers and listeners meet on it.
    /// </summary>
    readonly Dictionary<string, GameEvent> events = new Dictionary<string, GameEvent>();
    /// <summary>
    /// One asset per type; a null is kept for an abstract type with no resource, so it isn't looked
    /// up again.
    /// </summary>
    readonly Dictionary<Type, ScriptableObject> assets = new Dictionary<Type, ScriptableObject>();
    /// <summary>
    /// Each listener Click adds, read by Press to find a button by target type, method, argument
    /// and object name.
    /// </summary>
    readonly List<(Button button, Component target, string method, object arg)> handlers = new List<(Button, Component, string, object)>();
    GameObject root, game;
    /// <summary>
    /// Parent of the templates the code copies; it is built switched off and outside the root, so
    /// the templates themselves don't start.
    /// </summary>
    Transform prefabs;

    // Event fields that name one event asset differently.
    static readonly Dictionary<string, string> sameEvent = new Dictionary<string, string>
    {
        ["tophelp"] = "topboardguide", ["tophelpused"] = "topboardguideused",
        ["bottomhelp"] = "stackboardguide", ["bottomhelpused"] = "stackboardguideused",
        ["color"] = "uicolor", ["showgameplaybuttons"] = "showgamebutton"
    };

    /// <summary>
    /// Resources paths for types whose asset isn't named after the type.
    /// </summary>
    static readonly Dictionary<Type, string> assetPaths = new Dictionary<Type, string>
    {
        [typeof(TournamentDataSourceBase)] = "TournamentDataSource",
        [typeof(MonetizationSettings)] = "Monetization Settings"
    };

    // Lengths of the arrays of texts and objects the code indexes.
    static readonly Dictionary<string, int> arrayLengths = new Dictionary<string, int>
    {
        ["countText"] = 3, ["coinText"] = 3, ["congratTexts"] = 10, ["congratShadows"] = 10, ["coinPackSpriteList"] = 3
    };

    void Build()
    {
        // Built switched off, so every reference is set before the first Awake, as on a scene load.
        root = Obj("Canvas", null, false);
        var canvas = root.transform;
        Add<Canvas>(root);
        // The canvas has the 1080 by 1920 portrait size.
        Size(root, 1080, 1920);
        prefabs = Obj("Prefabs", null, false).transform;
        var backgrounds = Obj("Backgrounds", canvas);

        // Singletons first: their Awake sets the instances the others use when enabled.
        var managers = Obj("Managers", canvas);
        foreach (var t in new[] { typeof(AudioManager), typeof(FirebaseManager), typeof(StartUp), typeof(StartManager),
                     typeof(ButtonManager), typeof(BackMenu), typeof(CoinInfo), typeof(MainMenu), typeof(AdManager), typeof(AdCall),
                     typeof(VideoAd), typeof(RewardAd), typeof(DailyReward), typeof(MarketCenter), typeof(StoreEngineHolder),
                     typeof(InstagramManager), typeof(BackgroundManager) })
            Add(managers, t);
        var playfab = Obj("PlayFab", canvas);
        playfab.tag = "PlayFab";
        Add<PlayfabManager>(playfab);
        Add<PlayfabHelper>(playfab);
        var toast = Make<Toast>("Toast", canvas);
        // The toast object starts hidden; it is the part Screen checks before printing the toast
        // text.
        toast.toastObject = Obj("toast", toast, false);
        toast.toastAnimation_script = Add<ToastAnimation>(toast.toastObject);
        toast.contentText = Make<RTLTextMeshPro>("text", toast.toastObject.transform);

        var bm = Get<ButtonManager>();
        // One remote config asset per concrete config type, gathered before the scene starts.
        Get<FirebaseManager>().remoteConfigDataHolder = RemoteConfigs();
        var video = Get<VideoAd>();
        // The first configured video zone, or an empty id when the settings list none.
        video.zoneId = ((MonetizationSettings)Asset(typeof(MonetizationSettings))).VideoZones.Select(z => z.zoneName).FirstOrDefault() ?? "";
        video.showEvent = new VideoAdEvent();
        video.showEvent.AddListener(Get<AdCall>().OnAdShowResult);
        Get<BackgroundManager>().background_parent = backgrounds.transform;
        Get<BackgroundManager>().backgroundFade_script = Make<BackgroundFadeController>("BackgroundFade", canvas, false);
        // Each background entry lacking a prefab gets one under Prefabs: its info, a CanvasGroup
        // whose alpha Screen reads for fading, and an Image with the entry's view sprite.
        foreach (var bg in ((BackgroundList)Asset(typeof(BackgroundList))).backgroundList.Where(b => b.backgroundPrefab == null))
        {
            bg.backgroundPrefab = Obj(bg.Name, prefabs);
            Add<BackgroundInfo>(bg.backgroundPrefab).info = bg.info;
            Add<CanvasGroup>(bg.backgroundPrefab);
            Add<Image>(bg.backgroundPrefab).sprite = bg.viewSprite;
        }

        // Prefabs and the game panel come before the menus because MenuButton calls Get for
        // HelpButtonManager and WordsPotMenu, and Get throws when no part of the type exists yet.
        BuildPrefabs();
        BuildGame(canvas);

        // Menus: each MenuEnum the code opens, its object (none for menus made of buttons only) and its buttons.
        var shop = Make<ShopManager>("Shop", canvas, false);
        shop.btnParent = Obj("Content", shop).transform;
        shop.shopBtnPref_big = ShopButton("ShopBig");
        shop.shopBtnPref_small = ShopButton("ShopSmall");
        shop.specialBtnPref_big = SpecialButton("SpecialBig", prefabs, false).gameObject;
        shop.specialBtnPref_small = SpecialButton("SpecialSmall", prefabs, false).gameObject;
        var restore = Obj("Restore", shop);
        Click(restore, Add<RestorePurchasesBtnManager>(restore), "OnClick");
        var afterShop = Make<AfterShop>("AfterShop", canvas, false);
        Click(Obj("Watch", afterShop), afterShop, "Button_ShowAd");
        var background = BuildBackgroundMenu(canvas);
        var invite = Make<InviteManager>("Invite", canvas, false);
        Click(Obj("Send", invite), invite, "Button_SendInvite");
        Click(Obj("EnterCode", invite), invite, "Button_OpenCode");
        Click(Obj("Back", invite), invite, "Button_backMenu");
        var msg = BuildMsgMenu(canvas);
        var language = Make<LanguageMenu>("Language", canvas, false);
        var rate = Make<RateUs>("RateUs", canvas, false);
        Label("text", rate.transform, "UISheet/RateUs_text");
        rate.stars_text = Make<RTLTextMeshPro>("stars", rate.transform);
        // Each star holds its number as its argument, so "click RateUs.Button_Star 3" presses the
        // third.
        for (int i = 1; i <= 5; i++)
            Click(Obj("Star" + i, rate), rate, "Button_Star", i);
        var rateButton = Obj("Rate", rate);
        Label("text", rateButton.transform, "UISheet/RateUs_rate");
        Click(rateButton, rate, "Button_Rate");
        var rateClose = Obj("Close", rate);
        Label("text", rateClose.transform, "UISheet/RateUs_close");
        Back(rateClose);
        var special = Make<SpecialPackageMenu>("SpecialPackage", canvas, false);
        // Made inside the menu, so this one registers a listener; the template copies do not.
        special.specialPackageBtn_script = SpecialButton("Pack", special.transform, true);
        Back(Obj("Close", special));
        var unlock = Make<DailyUnlockWithCoinDialogManager>("DailyUnlock", canvas, false);
        // The parameter manager sits on the label's own object, the one holding the Localize term.
        unlock.coinParameter = Add<LocalizationParamsManager>(Label("text", unlock.transform, "UISheet/DailyUnlockWithCoin").gameObject);
        Click(Obj("Yes", unlock), unlock, "YesBtn");
        Back(Obj("No", unlock));
        var tStart = Make<TournamentStartDialogManager>("TournamentStart", canvas, false);
        var startLevel = Obj("StartLevel", tStart);
        Click(startLevel, tStart, "OnStartLevelBtn");
        // Both listeners on this button run in the order added: the tournament handler, then the
        // move to gameStart.
        Click(startLevel, Next(startLevel, MenuEnum.gameStart), "Button_goNextMenu");
        var wheel = Make<LuckyWheel>("LuckyWheel", canvas, false);
        Label("title", wheel.transform, "UISheet/LuckyWheel_title");
        var spin = Obj("Spin", wheel);
        Label("text", spin.transform, "UISheet/LuckyWheel_spin");
        Click(spin, wheel, "Button_Spin");
        wheel.slices = new List<LuckyWheel.SliceClass>
        {
            new LuckyWheel.SliceClass { rewardType = DailyReward.RewardEnum.coin, amount = 50 },
            new LuckyWheel.SliceClass { rewardType = DailyReward.RewardEnum.coin, amount = 100 },
            new LuckyWheel.SliceClass { rewardType = DailyReward.RewardEnum.shuffle, amount = 1 },
            new LuckyWheel.SliceClass { rewardType = DailyReward.RewardEnum.topHelp, amount = 1 },
            new LuckyWheel.SliceClass { rewardType = DailyReward.RewardEnum.bottomHelp, amount = 1 }
        };
        var tReward = Make<TournamentRewardDialogManager>("TournamentReward", canvas, false);
        Click(Obj("Collect", tReward), tReward, "OnCollectBtn");
        var tournament = Make<TournamentMenuManager>("Tournament", canvas, false);
        tournament.rowPref = Make<RTLTextMeshPro>("TournamentRow", prefabs);

        var buttons = Obj("Buttons", canvas);
        // One ButtonClass per buttonEnum value, each built switched off under Buttons.
        bm.buttonList = new List<ButtonClass>();
        foreach (buttonEnum e in Enum.GetValues(typeof(buttonEnum)))
            MenuButton(bm, e, buttons.transform);

        var main = new[] { buttonEnum.start, buttonEnum.coin, buttonEnum.invite, buttonEnum.background, buttonEnum.setting,
            buttonEnum.startDaily, buttonEnum.gameName, buttonEnum.tournamentMain };
        var g = game;
        // Each row is a menu, the object it switches (null where the menu shows only buttons) and
        // the buttons shown with it. The game panel serves gameStart, game, gameEnd and
        // gameEndDaily, and pushReward shows the Msg object with the main menu's buttons.
        var menus = new (MenuEnum, GameObject, buttonEnum[])[]
        {
            (MenuEnum.main, null, main),
            (MenuEnum.shop, shop.gameObject, new[] { buttonEnum.back, buttonEnum.coin }),
            (MenuEnum.afterShop, afterShop.gameObject, new[] { buttonEnum.back, buttonEnum.coin }),
            (MenuEnum.background, background, new[] { buttonEnum.back }),
            (MenuEnum.invite, invite.gameObject, new[] { buttonEnum.back, buttonEnum.coin }),
            (MenuEnum.levels, null, new[] { buttonEnum.back }),
            (MenuEnum.gameStart, g, new[] { buttonEnum.back }),
            (MenuEnum.game, g, new[] { buttonEnum.back, buttonEnum.coin, buttonEnum.shuffle, buttonEnum.topHelp, buttonEnum.bottomHelp,
                buttonEnum.bonusWord, buttonEnum.instaStory, buttonEnum.tournamentPoints }),
            (MenuEnum.gameEnd, g, new[] { buttonEnum.coin }),
            (MenuEnum.setting, null, new[] { buttonEnum.back, buttonEnum.language }),
            (MenuEnum.dailyReward, null, new[] { buttonEnum.back, buttonEnum.coin }),
            (MenuEnum.pushReward, msg, main),
            (MenuEnum.language, language.gameObject, new[] { buttonEnum.back }),
            (MenuEnum.rateUs, rate.gameObject, new buttonEnum[0]),
            (MenuEnum.specialPackage, special.gameObject, new[] { buttonEnum.coin }),
            (MenuEnum.themeOffer, null, new[] { buttonEnum.back }),
            (MenuEnum.luckyWheel, wheel.gameObject, new[] { buttonEnum.back, buttonEnum.coin }),
            (MenuEnum.gameEndDaily, g, new[] { buttonEnum.coin }),
            (MenuEnum.tournament, tournament.gameObject, new[] { buttonEnum.back }),
            (MenuEnum.newTournamentAlert, null, new[] { buttonEnum.back }),
            (MenuEnum.tournamentReward, tReward.gameObject, new[] { buttonEnum.coin }),
            (MenuEnum.tournamentStart, tStart.gameObject, new[] { buttonEnum.back }),
            (MenuEnum.dailyUnlockWithCoin, unlock.gameObject, new[] { buttonEnum.coin })
        };
        bm.menuList = menus.Select(m => new MenuClass { Name = m.Item1.ToString(), menuCondition = m.Item1, menu_object = m.Item2,
            buttonConditions = m.Item3.ToList() }).ToList();

        // Wiring runs once every part exists, so a component field can find its single instance;
        // ToList copies the list first because Wire adds parts as it creates children. Engine, UI
        // and text components are skipped.
        foreach (var c in parts.ToList())
            if (!IsLeaf(c.GetType()))
                Wire(c, c.gameObject);
        // Assets are wired without an object, so their engine fields are looked up among parts and
        // not created; ToList again because wiring can load more assets, and null entries are
        // abstract types with no resource.
        foreach (var a in assets.Values.ToList())
            if (a != null)
                Wire(a, null);
    }

    RemoteConfigDataHolder RemoteConfigs()
    {
        var holder = ScriptableObject.CreateInstance<RemoteConfigDataHolder>();
        // Every concrete, non-generic RemoteConfigData type in its assembly, each loaded through
        // Asset from the RemoteConfig folder in Resources or made new.
        holder.list = typeof(RemoteConfigData).Assembly.GetTypes()
            .Where(t => typeof(RemoteConfigData).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType)
            .Select(t => (RemoteConfigData)Asset(t)).ToList();
        return holder;
    }

    void BuildPrefabs()
    {
        // Templates under the inactive Prefabs object. LanguageBtn gets a Button with no listener,
        // so its copies are pressed through Press's fallback, which calls the component's method
        // directly.
        Make<StackCell>("StackCell", prefabs);
        var word = Make<TopWordController>("TopWord", prefabs);
        word.wordObject = Obj("word", word, false);
        word.wordText = Make<RTLTextMeshPro>("text", word.wordObject.transform);
        Make<TopWordLetterController>("TopWordLetter", prefabs);
        Make<TopSentenceController>("TopSentence", prefabs);
        Make<AnimatedLetterPrefab>("AnimatedLetter", prefabs);
        Add<Button>(Make<LanguageBtn>("LanguageBtn", prefabs).gameObject);
    }

    void BuildGame(Transform canvas)
    {
        game = Obj("Game", canvas, false);
        var t = game.transform;
        // The level is set in GameManager's OnEnable, before the parts that show it are enabled.
        Add<GameManager>(game);
        Add<TutorialManager>(game);
        Add<HelpButtonManager>(game);
        Add<GamePlayManager>(game);
        var top = Make<TopPanelController>("TopPanel", t);
        var board = Make<TopBoardController>("TopBoard", t);
        // Wired now and not in the final pass, because the next two lines read the level texts
        // Wire creates under the top panel.
        W(top);
        board.levelNumberObject = top.levelNumberText.gameObject;
        board.levelSubjectObject = top.levelSubjectTect.gameObject;
        board.mainCanvas = root.GetComponent<Canvas>();
        Size(board.gameObject, 1080, 400);

        var central = Make<CentralSubjectController>("CentralSubject", t);
        W(central);
        // Switching the subject panel on plays "start"; 0.6 into that clip StartLevel runs, 1.4
        // into it StartShowWords.
        Add<PlayOnEnable>(central.gameObject).Set(central.animator, "start");
        central.animator.AddEvent("start", 0.6f, Act(central, "StartLevel"));
        central.animator.AddEvent("start", 1.4f, Act(central, "StartShowWords"));

        var stack = Make<StackBoardController>("Board", t);
        stack.boardRectTransform = Size(Obj("BoardRect", stack), 1000, 1000).GetComponent<RectTransform>();
        stack.stackCellShadow = Make<StackCellShadow>("Shadow", stack.transform);
        stack.animatedLetterParent = Obj("Letters", t).transform;
        // Ten sounds each: the consecutive ItemEnum values starting at game_select1 and at
        // game_deselect1.
        stack.cellSelectAudioEffects = Enumerable.Range(0, 10).Select(i => AudioManager.ItemEnum.game_select1 + i).ToList();
        stack.cellDeselectAudioEffects = Enumerable.Range(0, 10).Select(i => AudioManager.ItemEnum.game_deselect1 + i).ToList();

        var selected = Make<SelectedWordController>("SelectedWord", t);
        selected.selectedWordObject = Obj("word", selected);
        selected.selectedWordText = Make<RTLTextMeshPro>("text", selected.selectedWordObject.transform);
        W(selected);
        // The feedback clips (state 1 wrong, 2 correct, 3 one letter) end by hiding the word.
        Add<PlayOnInteger>(selected.gameObject).Set(selected.selectedWordAnimator, "state");
        for (int i = 1; i <= 3; i++)
            selected.selectedWordAnimator.AddEvent("state" + i, 0.6f, selected.AnimationEnd);

        var pot = Make<WordsPotMenu>("WordsPot", t);
        // Built switched off, the fill manager drives the same image as circleBar_image, whose
        // fill ButtonLabel prints as a percent.
        var fill = Add<FillAmountManager>(pot.gameObject);
        fill.enabled = false;
        fill.barImage = pot.circleBar_image = Make<Image>("circleBar", pot.transform);
        pot.wordPotMenu_object = Obj("WordsPotMenu", pot, false);
        pot.listParent = Obj("list", pot.wordPotMenu_object.transform).transform;
        pot.coin_text = Make<RTLTextMeshPro>("coin", pot.wordPotMenu_object.transform);
        pot.progressBar_image = Make<Image>("progressBar", pot.wordPotMenu_object.transform);
        // A text template with no Localize term.
        pot.wordPref = Label("word", prefabs, null).gameObject;
        pot.wordsPotInfo = new List<WordsPotMenu.WordsPotClass>
        {
            new WordsPotMenu.WordsPotClass { loopNum = 0, potMax = 5, coin = 25 },
            new WordsPotMenu.WordsPotClass { loopNum = 2, potMax = 10, coin = 50 }
        };

        var imageToast = Make<ImageToastManager>("ImageToast", t);
        // Hidden until the showToast clip switches it on at its start; 3 into the clip it is
        // hidden again.
        imageToast.toastObject = Obj("congrats", imageToast, false);
        Add<RTLTextMeshPro>(imageToast.toastObject);
        Add<SetRandomToast>(imageToast.toastObject).congrats = Enumerable.Range(1, 3)
            .Select(i => new LocalizedString("UISheet/SetRandomToast_congrats" + i)).ToList();
        Add<GamePlayToastBackgroundManager>(imageToast.toastObject);
        W(imageToast);
        imageToast.animator.AddEvent("showToast", 0, () => imageToast.toastObject.SetActive(true));
        imageToast.animator.AddEvent("showToast", 3f, () => imageToast.toastObject.SetActive(false));

        var after = Make<AfterGame>("AfterGame", t, false);
        after.giftProgressBar_script = Make<ProgressBar>("Gift", after.transform);
        // Wired at once so its text arrays exist before the loop. Wire gives each text a holder
        // object named like the text, and that holder is what the loop places and what Screen
        // checks is shown: the text at index 3 sits at x 270.
        var congrat = W(Make<Congrat>("Congrat", after.transform));
        // The letter slots stand in a row, 90 apart, as the scene lays them.
        for (int i = 0; i < congrat.congratTexts.Length; i++)
            congrat.congratTexts[i].transform.parent.localPosition = new Vector3(i * 90, 600, 0);
        var next = Obj("Next", after);
        after.buttonText = Make<RTLTextMeshPro>("text", next.transform);
        // The Next button runs GameManager.Button_NextLevel.
        Click(next, Get<GameManager>(), "Button_NextLevel");
        // Wired before its animator is read, since Wire is what adds that Animator to the object.
        W(after);
        // Entering, the screen loads the next level; without a new last level it goes on to the
        // button, else through the gift bar, whose clip ends by showing the button.
        var a = after.afterGame_animator;
        Add<PlayOnEnable>(after.gameObject).Set(a, "AfterGame_start");
        a.AddEvent("AfterGame_start", 0.5f, Act(after, "SetNextLevel"));
        // The flag is read when the event fires, 0.8 into the clip, not when the screen opens.
        a.AddEvent("AfterGame_start", 0.8f, () => { if (!a.GetBool("isLastLevelChanged")) a.Play("AfterGame_button"); });
        a.AddEvent("isLastLevelChanged", 0.3f, Act(after, "Gift_Active"));
        a.AddEvent("isLastLevelChanged", 0.6f, Act(after, "Gift_startCoinBarMovement"));
        a.AddEvent("isLastLevelChanged", 1.2f, after.Gift_ShowNextButton);
        a.AddEvent("AfterGame_button", 0.2f, after.PlaySound_NextLevelBounce);
        a.AddEvent("AfterGame_button", 0.2f, after.ChangeButtonText);
    }

    GameObject BuildBackgroundMenu(Transform canvas)
    {
        // Three packs of three backgrounds, hidden until the background menu opens.
        var menu = Obj("Background", canvas, false);
        var manager = Get<BackgroundManager>();
        manager.backgroundPack_list = new List<BackgroundPack>();
        for (int p = 0; p < 3; p++)
        {
            var pack = Make<BackgroundPack>("Pack" + p, menu.transform);
            // Packs stack downward by packDistance: pack 0 at +d, pack 1 at 0, pack 2 at -d, so
            // Screen's pack order runs top to bottom.
            pack.transform.localPosition = new Vector3(0, manager.packDistance * (1 - p), 0);
            pack.singBackground_list = new List<SingleBackground>();
            for (int i = 0; i < 3; i++)
            {
                var single = Make<SingleBackground>("Pack" + p + "_" + i, pack.transform);
                pack.singBackground_list.Add(single);
                // Each background's listener passes its index in the pack; "click
                // Pack1_2/BackgroundPack.Button_SelectBackground" presses the third background of
                // the second pack.
                Click(single.gameObject, pack, "Button_SelectBackground", i);
            }
            manager.backgroundPack_list.Add(pack);
        }
        return menu;
    }

    GameObject BuildMsgMenu(Transform canvas)
    {
        var msg = Make<MsgMenu>("Msg", canvas, false);
        var input = Make<InputField>("input", msg.transform);
        input.placeholder = Make<Text>("placeholder", input.transform);
        msg.inviteInput_object = input;
        var ok = Obj("Ok", msg);
        // Ok holds two listeners, Actication_controller with false and then the move back; No
        // closes the menu and goes back the same way.
        Click(ok, msg, "Actication_controller", false);
        Back(ok);
        msg.noButton_object = Obj("No", msg);
        Click(msg.noButton_object, msg, "Menu_close");
        Back(msg.noButton_object);
        W(msg);
        // Wire can add child objects to the menu, so the input field is moved after them, last
        // among its siblings and last in the Texts walk.
        input.transform.SetAsLastSibling();
        return msg.gameObject;
    }

    void MenuButton(ButtonManager bm, buttonEnum e, Transform parent)
    {
        // Each button is a switched-off object with a CanvasGroup and Image; its child fade
        // controller is what ButtonClass holds and what Screen uses to find the button again.
        var button = Obj(e.ToString(), parent, false);
        Add<CanvasGroup>(button);
        Add<Image>(button);
        var fade = Make<ButtonController>("fade", button.transform);
        var color = colorEnum.basic;
        switch (e)
        {
            case buttonEnum.start: Click(button, Next(button, MenuEnum.gameStart), "Button_goNextMenu"); break;
            case buttonEnum.coin:
                // The coin button holds the coin text CoinInfo shows, which Screen prints in its
                // header.
                Get<CoinInfo>().coin_text = Make<RTLTextMeshPro>("coins", button.transform);
                Click(button, Next(button, MenuEnum.shop), "Button_goNextMenu");
                break;
            case buttonEnum.invite:
                Add<InviteBtn>(fade.gameObject);
                Click(button, Next(button, MenuEnum.invite), "Button_goNextMenu");
                break;
            case buttonEnum.background:
                fade.isBackgroundButton = true;
                Click(button, Next(button, MenuEnum.background), "Button_goNextMenu");
                break;
            case buttonEnum.setting: Click(button, Next(button, MenuEnum.setting), "Button_goNextMenu"); break;
            case buttonEnum.language: Click(button, Next(button, MenuEnum.language), "Button_goNextMenu"); break;
            case buttonEnum.tournamentMain: Click(button, Next(button, MenuEnum.tournamentStart), "Button_goNextMenu"); break;
            case buttonEnum.back: Click(button, bm, "BackMenu"); break;
            case buttonEnum.shuffle:
            case buttonEnum.topHelp:
            case buttonEnum.bottomHelp:
            case buttonEnum.instaStory:
            case buttonEnum.bonusWord:
                // The help-style buttons take the light colour; bonusWord alone among them is not
                // marked as a help button.
                color = colorEnum.light;
                var enable = Add<HelpButtonEnable>(fade.gameObject);
                var help = Get<HelpButtonManager>();
                enable.isHelpBtn = e != buttonEnum.bonusWord;
                if (e == buttonEnum.instaStory)
                {
                    enable.helpConditon = HelpButtonManager.HelpEnum.instaStory;
                    help.helpButtonEnable_instagramStory_script = enable;
                    Click(button, Get<InstagramManager>(), "Button_SendStory");
                }
                else if (e == buttonEnum.bonusWord)
                {
                    help.helpButtonEnable_wordsPot_script = enable;
                    button.tag = "wordspot";
                    Click(button, Get<WordsPotMenu>(), "Button_WordPot");
                }
                else
                {
                    // The offset from shuffle is both the help kind and the Button_help argument;
                    // shuffle itself gives 0.
                    int i = e - buttonEnum.shuffle;
                    enable.helpConditon = (HelpButtonManager.HelpEnum)i;
                    Click(button, help, "Button_help", i);
                }
                break;
            case buttonEnum.startDaily:
                var daily = Add<DailyGameBtn>(button);
                daily.timerWithCoinObject = Obj("timerWithCoin", button.transform);
                daily.dailyCoins_text = Make<RTLTextMeshPro>("coins", daily.timerWithCoinObject.transform);
                daily.timer_text = Make<RTLTextMeshPro>("timer", daily.timerWithCoinObject.transform);
                Click(button, daily, "Button_StartDaily");
                break;
            case buttonEnum.gameName:
                var title = Add<GameNamePack>(button);
                // The cells are laid right to left by the code itself: the term is set to skip the RTL fix.
                title.gameName_string = new LocalizedString("UISheet/GameNamePack_gameName_string") { mRTL_IgnoreArabicFix = true };
                // Sixteen title cells, 100 by 100, which Screen groups into rows by position.
                title.allGameNameCells = Enumerable.Range(0, 16).Select(i =>
                {
                    var c = Make<GameNameCell>("cell" + i, button.transform);
                    Size(c.gameObject, 100, 100);
                    return c;
                }).ToArray();
                break;
        }
        // The record ties the enum value to its fade controller and colour; menuList's button
        // lists name buttons by these values.
        bm.buttonList.Add(new ButtonClass { Name = e.ToString(), buttonConditions = e, buttonController_script = fade, colorCondition = color });
    }

    SpecialPackageBtn SpecialButton(string name, Transform parent, bool inMenu)
    {
        var b = Make<SpecialPackageBtn>(name, parent);
        b.isSpecialMenu = inMenu;
        // The price text sits under a priceSlot holder and has no Localize term.
        b.priceText = Label("price", Obj("priceSlot", b).transform, null);
        // A prefab's copies are pressed through their own component (see Press).
        if (inMenu)
            Click(b.gameObject, b, "Button_ShopPack");
        else
            Add<Button>(b.gameObject);
        return b;
    }

    GameObject ShopButton(string name)
    {
        // A template with a Button but no listener; its copies are pressed through Press's
        // fallback.
        var b = Make<ShopBtn>(name, prefabs);
        b.priceText = Label("price", Obj("priceSlot", b).transform, null);
        Add<Button>(b.gameObject);
        return b.gameObject;
    }

    // ---- parts

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        // Built with a RectTransform so UI sizes and anchors apply; parenting keeps local values,
        // and the active flag is set last.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Obj(string name, Component parent, bool active = true) => Obj(name, parent.transform, active);

    static GameObject Size(GameObject go, float w, float h)
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        return go;
    }

    Component Add(GameObject go, Type t)
    {
        // An object holds one component of a type here: a second Add returns the first, so Next
        // and Back on one object share one BasicButtons and each Click on an object adds to the
        // same Button.
        var c = go.GetComponent(t) ?? go.AddComponent(t);
        if (!parts.Contains(c))
            parts.Add(c);
        return c;
    }

    T Add<T>(GameObject go) where T : Component => (T)Add(go, typeof(T));

    T Make<T>(string name, Transform parent, bool active = true) where T : Component => Add<T>(Obj(name, parent, active));

    /// <summary>
    /// The first registered part of type T or a subclass; First throws when there is none, so the
    /// part must be made before it is asked for.
    /// </summary>
    public T Get<T>() where T : Component => (T)parts.First(c => c is T);

    /// <summary>A text with its Localize term (none for texts the code sets).</summary>
    RTLTextMeshPro Label(string name, Transform parent, string term)
    {
        var text = Make<RTLTextMeshPro>(name, parent);
        // A null term leaves the text for code to set.
        Add<Localize>(text.gameObject).Term = term;
        return text;
    }

    BasicButtons Next(GameObject button, MenuEnum menu)
    {
        var b = Add<BasicButtons>(button);
        // The returned component is the listener target, so its Button_goNextMenu reads this
        // nextMenu.
        b.nextMenu = menu;
        return b;
    }

    void Back(GameObject button) => Click(button, Add<BasicButtons>(button), "Button_goBackMenu");

    /// <summary>Adds a persistent listener to the object's Button, as the inspector does.</summary>
    void Click(GameObject go, Component target, string method, object arg = null)
    {
        var button = Add<Button>(go);
        // The lambda captures target, method and argument and calls by name on each click; the
        // same tuple is recorded so Press can find this button.
        button.onClick.AddListener(() => Call(target, method, arg));
        handlers.Add((button, target, method, arg));
    }

    static MethodInfo Method(Type t, string name)
    {
        // Looks up by name from the type through its bases, each level's own methods only, so a
        // derived method hides a base one of the same name; among overloads the first found is
        // used, and null comes back when no level has the name.
        for (; t != null; t = t.BaseType)
        {
            var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == name);
            if (m != null)
                return m;
        }
        return null;
    }

    /// <summary>Calls a method by name, as a listener or an animation event does.</summary>
    static void Call(object target, string method, object arg = null)
    {
        var m = Method(target.GetType(), method);
        var ps = m.GetParameters();
        // Only the first parameter takes the argument, converted to its type; other parameters get
        // their default value, a zero value type or null. Button_Star called with 3 gets [3]; a
        // parameterless method called with an argument gets no arguments.
        object[] args = ps.Select((p, i) => i == 0 && arg != null ? Convert(arg, p.ParameterType)
            : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
        try
        {
            m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // The inner exception is rethrown with its own stack, so Do prints the handler's
            // message and not the reflection wrapper's.
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    /// <summary>
    /// A value already of the type passes as is; an enum parses by name ignoring case; anything
    /// else converts with the invariant culture, so Press's text "3" becomes int 3.
    /// </summary>
    static object Convert(object arg, Type t) =>
        t.IsInstanceOfType(arg) ? arg : t.IsEnum ? Enum.Parse(t, arg.ToString(), true)
        : System.Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Wraps a by-name call as an animation event callback.
    /// </summary>
    static Action Act(object target, string method) => () => Call(target, method);

    T W<T>(T c) where T : Component
    {
        // Wires one component at once, for code that reads filled fields before the final pass;
        // that pass then skips the fields already set.
        Wire(c, c.gameObject);
        return c;
    }

    // ---- references

    GameEvent Event(string field)
    {
        // Field names normalize by lowercasing and removing underscores and "event":
        // "topHelp_Event" becomes "tophelp", which sameEvent maps to "topboardguide". A key's
        // first use creates its GameEvent.
        string key = field.ToLowerInvariant().Replace("_", "").Replace("event", "");
        if (sameEvent.TryGetValue(key, out var same))
            key = same;
        if (!events.TryGetValue(key, out var e))
        {
            e = ScriptableObject.CreateInstance<GameEvent>();
            e.name = key;
            events[key] = e;
        }
        return e;
    }

    /// <summary>The one asset of a type: from Resources where there is one, else a new one.</summary>
    ScriptableObject Asset(Type t)
    {
        if (assets.TryGetValue(t, out var a))
            return a;
        // The path is the assetPaths entry, else the type name, inside RemoteConfig/ for config
        // types; BackgroundList loads from "BackgroundList".
        string path = assetPaths.TryGetValue(t, out var p) ? p : (typeof(RemoteConfigData).IsAssignableFrom(t) ? "RemoteConfig/" : "") + t.Name;
        a = (ScriptableObject)Resources.Load(path, t);
        // A concrete type with no resource gets a fresh instance; an abstract one stays null.
        if (a == null && !t.IsAbstract)
            a = ScriptableObject.CreateInstance(t);
        assets[t] = a;
        return a;
    }

    /// <summary>Engine, UI and text types: a field of one of these gets its own child object.</summary>
    static bool IsLeaf(Type t) =>
        t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && t.Namespace != null
            && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro" || t.Namespace == "RTLTMPro" || t.Namespace == "I2.Loc");

    static IEnumerable<FieldInfo> Fields(Type t)
    {
        // Walks the type and its bases, stopping at the engine's assembly so MonoBehaviour's own
        // fields are left alone, and keeps the fields Unity serializes: public or marked
        // SerializeField, not NonSerialized, not readonly.
        for (; t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    yield return f;
    }

    /// <summary>
    /// Fills every serialized field left empty: events by name, assets by type, components by the
    /// one instance of their type, texts, images and objects as children of their own, and the
    /// strings, lists and UnityEvents a scene file never leaves null.
    /// </summary>
    void Wire(object owner, GameObject go)
    {
        foreach (var f in Fields(owner.GetType()))
        {
            Type t = f.FieldType;
            object v = f.GetValue(owner), n = null;
            if (t == typeof(LocalizedString))
            {
                // A LocalizedString without a term gets "UISheet/" plus owner type and field name:
                // a field x on a type Owner gets UISheet/Owner_x.
                if (((LocalizedString)v).mTerm == null)
                    n = new LocalizedString("UISheet/" + owner.GetType().Name + "_" + f.Name);
            }
            else if (v is UnityEngine.Object o ? o : v != null)
                continue;
            else if (t == typeof(string))
                n = "";
            else if (t == typeof(GameEvent))
                n = Event(f.Name);
            else if (typeof(ScriptableObject).IsAssignableFrom(t))
                n = Asset(t);
            else if (t == typeof(Texture2D))
                n = new Texture2D(2, 2);
            else if (go != null && t.IsArray && (IsLeaf(t.GetElementType()) || t.GetElementType() == typeof(Sprite)))
            {
                // Arrays of engine, UI or sprite elements take the length arrayLengths names, else
                // 2, each element its own leaf named field plus index, so countText holds
                // countText0 to countText2.
                var array = Array.CreateInstance(t.GetElementType(), arrayLengths.TryGetValue(f.Name, out int count) ? count : 2);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Leaf(t.GetElementType(), f.Name + i, go), i);
                n = array;
            }
            else if (go != null && IsLeaf(t))
                n = Leaf(t, f.Name, go);
            else if (typeof(Component).IsAssignableFrom(t))
            {
                // A game component field takes the only part of its type; with none or several it
                // stays null.
                var found = parts.Where(t.IsInstanceOfType).ToList();
                n = found.Count == 1 ? found[0] : null;
            }
            else if (t.IsArray)
                n = Array.CreateInstance(t.GetElementType(), 0);
            else if (typeof(UnityEventBase).IsAssignableFrom(t) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                n = Activator.CreateInstance(t);
            // A field stays as it was when nothing was chosen.
            if (n != null)
                f.SetValue(owner, n);
        }
    }

    object Leaf(Type t, string name, GameObject owner)
    {
        // Sprite elements and fields stay null.
        if (t == typeof(Sprite))
            return null;
        // An Animator goes on the owner itself, so every animator field of one owner shares it.
        if (t == typeof(Animator))
            return Add(owner, t);
        // Fields with these names take the owner's own transform.
        if (name == "rectTransform" || name == "objectRect")
            return owner.transform;
        // Other leaves sit two levels down, a holder and an object both named after the field, as
        // owner/countText0/countText0; the leaf is the inner one, so its parent is the holder
        // Congrat's layout and Screen use.
        var go = Obj(name, Obj(name, owner.transform).transform);
        if (t == typeof(GameObject))
            return go;
        if (typeof(Transform).IsAssignableFrom(t))
            return go.transform;
        return Add(go, t);
    }
}

/// <summary>An animator's default state, which plays whenever its object is switched on.</summary>
public class PlayOnEnable : MonoBehaviour
{
    Animator animator;
    string state;

    public void Set(Animator animator, string state)
    {
        this.animator = animator;
        this.state = state;
    }

    /// <summary>
    /// Plays on each enable; Set has to run before the object is first enabled, which building it
    /// switched off allows.
    /// </summary>
    void OnEnable() => animator.Play(state);
}

/// <summary>States entered on an integer parameter: a change to n plays the state named param + n.</summary>
public class PlayOnInteger : MonoBehaviour
{
    Animator animator;
    string param;
    /// <summary>
    /// Starts at 0, so a value of 0 at the start plays nothing.
    /// </summary>
    int last;

    public void Set(Animator animator, string param)
    {
        this.animator = animator;
        this.param = param;
    }

    void LateUpdate()
    {
        int value = animator.GetInteger(param);
        // A change from 0 to 2 plays "state2", and going back to 0 plays "state0". The value is
        // sampled once a frame, so a change undone within one frame is missed.
        if (value != last)
            animator.Play(param + value);
        last = value;
    }
}
