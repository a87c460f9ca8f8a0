/*
 * Drives the game without a player, as a text console. Start restores static fields, resets the
 * engine on a data folder, builds the scene and steps frames until the main menu is up. Do turns
 * one command into a button listener call, a simulated swipe, a key press, typed text or a push
 * message, then steps frames for a settle time and returns the screen. Screen reads the UI
 * components that Get finds and prints the menu, buttons, board and popups, plus the sounds, log
 * lines and exceptions that arrived since its previous call. Main feeds console lines to Do until
 * quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;
using static ButtonManager;

/// <summary>
/// Does the engine's part for the game: builds the scene, runs frames at a fixed step, turns
/// commands into input and button presses, and prints what the screen shows.
/// </summary>
public partial class GameHost
{
    /// <summary>
    /// Length of every frame stepped here; Run turns seconds into frames with it, so the default
    /// settle of 2.5 seconds is 75 frames.
    /// </summary>
    const float FrameStep = 1f / 30;

    /// <summary>Seconds of frames run after each command, long enough for the animations to settle.</summary>
    public float Settle = 2.5f;

    /// <summary>
    /// Do returns this for an unknown first word, and Main prints it once at launch.
    /// </summary>
    public const string Usage = "commands: show | click [Object/]Component.Method [arg] | swipe <row> <col> <right|left|up|down> <letters>"
        + " | key <KeyCode> | type [text] | wait <seconds> | push key=value ... | quit";

    /// <summary>
    /// Per log file path, the byte length already printed; Screen prints only what lies past it,
    /// then stores the new length.
    /// </summary>
    readonly Dictionary<string, long> logsRead = new Dictionary<string, long>();
    /// <summary>
    /// How many AudioManager items and Engine errors Screen has already reported; each call prints
    /// only the entries after these counts.
    /// </summary>
    int soundsRead, errorsRead;

    /// <summary>A new launch on the data folder: the scene is built and run until the main menu is up.</summary>
    public static GameHost Start(string dataDir)
    {
        // Statics go back to their first values before the engine and scene are rebuilt, so the
        // new scene's Awake and OnEnable don't see state left by an earlier launch in the same
        // process.
        ResetStatics();
        Engine.Reset(dataDir);
        var host = new GameHost();
        // Logs already on disk count as read to their current length, so the first screen shows
        // only lines written by this launch.
        foreach (var file in Directory.GetFiles(dataDir, "*.log"))
            host.logsRead[file] = new FileInfo(file).Length;
        host.Build();
        // Everything was built under an inactive root; switching it on starts the components only
        // once all their references are set.
        host.root.SetActive(true);
        // The scene opens on the main menu, whose buttons fade in.
        host.Get<ButtonManager>().SetNextMenu(MenuEnum.main);
        // 1.5 seconds is 45 frames at FrameStep.
        host.Run(1.5f);
        return host;
    }

    /// <summary>
    /// Each writable static field of the game assembly and of the Firebase namespaces, with the
    /// value it held when first captured.
    /// </summary>
    static List<(FieldInfo field, object value)> statics;

    /// <summary>
    /// A launch starts with the game's and the Firebase SDK's static fields as a fresh process has
    /// them: their first values, collections new and empty.
    /// </summary>
    static void ResetStatics()
    {
        // The ??= captures only on the first call in the process, so later launches restore those
        // first values and not values a launch changed. Open generic types are left out because
        // their static fields can't be read.
        statics ??= typeof(GameManager).Assembly.GetTypes()
            .Concat(typeof(FirebaseMessaging).Assembly.GetTypes().Where(t => t.Namespace?.StartsWith("Firebase") == true))
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();
        // A collection whose type has a parameterless constructor is replaced by a new empty one
        // of the same type, dropping items added during an earlier launch; any other value is set
        // back as captured, a reference being the same object it was then.
        foreach (var (f, v) in statics)
            f.SetValue(null, v is System.Collections.ICollection && v.GetType().GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(v.GetType()) : v);
    }

    public void Run(float seconds)
    {
        // The count is Math.Round(seconds / FrameStep): wait 0.5 gives 15 frames, show's 0 gives
        // none. The loop stops early once the engine has asked to quit.
        for (int i = 0; i < Math.Round(seconds / FrameStep) && !Engine.QuitRequested; i++)
            Engine.Step(FrameStep);
    }

    /// <summary>Runs one command, then frames, and returns the screen.</summary>
    public string Do(string command)
    {
        // Empty words are dropped, so repeated spaces make no empty arguments; a blank line
        // returns an empty string and runs nothing.
        var w = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return "";
        string note = null;
        float settle = Settle;
        try
        {
            switch (w[0])
            {
                case "show":
                    settle = 0;
                    break;
                case "wait":
                    // Parsed with the invariant culture, so "0.5" reads the same under any system
                    // locale; a missing or bad number throws and comes back as an error line.
                    settle = float.Parse(w[1], CultureInfo.InvariantCulture);
                    break;
                case "click":
                    // Words after the target are joined with single spaces into one argument,
                    // which Press compares with each listener's argument ignoring case.
                    note = Press(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
                    break;
                case "swipe":
                    // Row and column are the printed board coordinates; the letters word is
                    // optional and only checked against the board.
                    note = Swipe(int.Parse(w[1]), int.Parse(w[2]), w[3], w.Length > 4 ? w[4] : "");
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    break;
                // Single throws when no input field or more than one is active, and the catch
                // turns that into an error line.
                case "type":
                    // Typed into the input field on screen.
                    Engine.Objects.Select(g => g.GetComponent<InputField>())
                        .Single(f => f != null && f.gameObject.activeInHierarchy).text = string.Join(" ", w.Skip(1));
                    break;
                case "push":
                    // Each word splits at its first '=' only: "a=1 b=x=y" delivers a as "1" and b
                    // as "x=y"; a word without '=' gets an empty value, and a repeated key makes
                    // ToDictionary throw, reported as an error.
                    FirebaseMessaging.Deliver(w.Skip(1).Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : ""));
                    break;
                default:
                    // An unknown command returns the usage alone, without frames or screen.
                    return Usage;
            }
            // Frames run only when the command itself didn't throw; an error skips the settle
            // time.
            Run(settle);
        }
        catch (Exception e)
        {
            // The inner exception's message is used where there is one; a note set before the
            // failure stays above the error line.
            note = (note == null ? "" : note + "\n") + "error: " + (e.InnerException ?? e).Message;
        }
        return (note == null ? "" : note + "\n") + Screen();
    }

    // ---- input

    /// <summary>
    /// A button press: the scene button whose listener calls Component.Method (with that argument,
    /// on the named object where there are several); for buttons the code made from a prefab, and
    /// handlers no button holds, the shown component's method is called as its button would.
    /// </summary>
    string Press(string target, string arg)
    {
        string obj = null;
        // A target splits at its last '/' and then its last '.': "Star3/RateUs.Button_Star" gives
        // object Star3, component RateUs and method Button_Star. A target without a '.' makes
        // Substring throw, which Do reports as an error.
        int slash = target.LastIndexOf('/');
        if (slash >= 0)
        {
            obj = target.Substring(0, slash);
            target = target.Substring(slash + 1);
        }
        int dot = target.LastIndexOf('.');
        string comp = target.Substring(0, dot), method = target.Substring(dot + 1);
        // Every listener Click registered whose target type's short name and method match,
        // whatever its argument, object or visibility; the fallback below uses it to skip
        // components a listener already targets.
        var all = handlers.Where(h => h.target.GetType().Name == comp && h.method == method).ToList();
        // Narrowed by the argument, compared as text ignoring case so "3" matches the listener
        // registered with int 3, and by object name, which may be the button's or the target's.
        var wired = all.Where(h => (arg == null || string.Equals(h.arg?.ToString(), arg, StringComparison.OrdinalIgnoreCase))
            && (obj == null || h.button.name == obj || h.target.name == obj)).ToList();
        // Only buttons on active objects count, each once, since one button can hold several
        // listeners, as StartLevel does.
        var shown = wired.Where(h => h.button.gameObject.activeInHierarchy).Select(h => h.button).Distinct().ToList();
        if (shown.Count == 1)
        {
            // Invoke runs every listener on the button, not only the matched one; a button that
            // isn't interactable is left unpressed and reported.
            if (shown[0].interactable)
                shown[0].onClick.Invoke();
            return shown[0].interactable ? null : "not interactable: " + target;
        }
        // Several visible matches come back as object/target forms the user can send again.
        if (shown.Count > 1)
            return "several: " + string.Join(", ", shown.Select(b => b.name + "/" + target));

        // No listener-held button is showing, so the component type is looked up by short name
        // among the game assembly's Component types.
        var type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == comp && typeof(Component).IsAssignableFrom(t));
        if (type == null || Method(type, method) == null)
            return "no such handler: " + target;
        // Components of that type on active objects that no registered listener targets, such as
        // copies the game made from a prefab while running.
        var live = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type))
            .Where(c => c != null && !all.Any(h => h.target == c)).ToList();
        if (obj != null)
            live = int.TryParse(obj, out int n) ? live.Skip(n).Take(1).ToList() : live.Where(c => c.name.StartsWith(obj) || c.name.EndsWith(obj)).ToList();
        if (live.Count != 1)
            return live.Count == 0 ? "not shown: " + target
                : "several: " + string.Join(", ", live.Select((c, i) => i + "/" + target + " (" + c.name + ")"));
        // The typed argument goes through Convert to the method's first parameter type, so "3"
        // becomes an int where the method takes one.
        Call(live[0], method, arg);
        // The extra note tells when the called component's object carries no Button.
        return live[0].GetComponent<Button>() != null ? null : "(no button holds " + target + "; called)";
    }

    /// <summary>
    /// Active board cells that sit on a grid cell; Swipe and GameScreen read positions and letters
    /// from this list.
    /// </summary>
    public List<StackCell> BoardCells() =>
        Get<StackBoardController>().transform.GetComponentsInChildren<StackCell>()
            .Where(c => c.isActive && c.gridCell != null).ToList();

    /// <summary>
    /// A player's swipe: pressed on the tile at the printed row and column, moved over as many
    /// tiles as the letters, released. The letters only check what the board holds there.
    /// </summary>
    string Swipe(int row, int col, string direction, string letters)
    {
        var cells = BoardCells();
        if (cells.Count == 0)
            return "no board";
        // Printed rows count down from the top: with a highest row of 5, printed row 0 is cell row
        // 5 and printed row 2 is cell row 3.
        int top = cells.Max(c => c.row), r = top - row;
        var start = cells.FirstOrDefault(c => c.row == r && c.col == col);
        if (start == null)
            return "no tile at " + row + " " + col;
        // Cell rows grow upward, so "up" adds to the row; the same pair is used below as the
        // screen direction.
        var (dr, dc) = direction switch { "right" => (0, 1), "left" => (0, -1), "up" => (1, 0), "down" => (-1, 0), _ => throw new ArgumentException("direction: " + direction) };
        // At least one tile, so an empty letters word still presses and moves within the starting
        // tile.
        int count = Math.Max(1, letters.Length);
        // The letters along the path, one per tile, with '.' where there is no cell.
        string there = new string(Enumerable.Range(0, count)
            .Select(k => cells.FirstOrDefault(c => c.row == r + dr * k && c.col == col + dc * k)?.letter ?? '.').ToArray());
        string note = there == letters || letters == "" ? null : "board has " + there + ", not " + letters;

        // The pointer ends a little past the last tile's centre, short of the next one's.
        Vector3 from = start.center.position, to = from + new Vector3(dc, dr, 0) * (count - 1 + 0.3f) * start.cellw;
        Input.mousePosition = from;
        // Position and button are set before OnTouchDown, and one frame runs before any movement.
        Input.SetMouseButton(0, true);
        start.OnTouchDown();
        Engine.Step(FrameStep);
        // Two frames per tile, each at the next even fraction of the path: 3 letters give 6 frames
        // at 1/6, 2/6 up to 6/6.
        for (int i = 1; i <= count * 2; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, i / (count * 2f));
            Engine.Step(FrameStep);
        }
        var selected = Get<SelectedWordController>();
        // The word is read while the button is still down, before the release frame.
        string word = selected.selectedWordText.text;
        Input.SetMouseButton(0, false);
        Engine.Step(FrameStep);
        string[] states = { "shown", "wrong", "correct", "one letter" };
        // Read one frame after the release; the index is clamped to 3, so any value above 3 prints
        // "one letter".
        int state = selected.selectedWordAnimator.GetInteger("state");
        return (note == null ? "" : note + "\n") + "swiped: " + word + " (" + states[Math.Min(state, 3)] + ")";
    }

    // ---- screen

    public string Screen()
    {
        // Sections print in a fixed order: header, buttons, title, daily, game panel, other menus,
        // background menu, toast, then sounds, logs and errors since the last call.
        var s = new StringBuilder();
        var bm = Get<ButtonManager>();
        s.Append("== " + bm.ReturnMenuEnum() + " ==  coins " + Get<CoinInfo>().coin_text.text + "\n");
        // A button is listed when its fade controller's parent, the button object MenuButton made,
        // is active.
        s.Append("buttons: " + string.Join(" ", bm.buttonList
            .Where(b => b.buttonController_script.transform.parent.gameObject.activeInHierarchy).Select(b => ButtonLabel(b.buttonConditions))) + "\n");
        var title = Get<GameNamePack>();
        // Title cells group into rows by height, highest row first since y is negated before
        // sorting; each row reads left to right and rows are joined by " / ".
        if (title.gameObject.activeInHierarchy)
            s.Append("title: " + string.Join(" / ", title.allGameNameCells.Where(c => c.gameObject.activeSelf)
                .GroupBy(c => -c.objectRect.anchoredPosition.y).OrderBy(g => g.Key)
                .Select(g => string.Concat(g.OrderBy(c => c.objectRect.anchoredPosition.x).Select(c => c.alphabetText.text))))
                + "\n");
        var daily = Get<DailyGameBtn>();
        if (daily.gameObject.activeInHierarchy)
            s.Append("daily: " + Texts(daily.transform) + "\n");
        if (game.activeInHierarchy)
            GameScreen(s, bm.ReturnMenuEnum());
        var bg = Get<BackgroundManager>();
        // The background menu is the parent of the first pack; it and the game panel are left out
        // of the generic menu list below because they have their own sections.
        var bgMenu = bg.backgroundPack_list[0].transform.parent.gameObject;
        // Distinct, since one object can be listed for several menus.
        foreach (var menu in bm.menuList.Select(m => m.menu_object).Where(o => o != null && o != game && o != bgMenu && o.activeInHierarchy).Distinct())
            s.Append(menu.name + ": " + Texts(menu.transform) + "\n");
        if (bgMenu.activeInHierarchy)
        {
            // The packs top to bottom, a locked background with its lock text; then what is shown.
            s.Append("Background: " + string.Join(" / ", bg.backgroundPack_list.Select(p => string.Join(" | ", p.singBackground_list
                .Where(b => b.gameObject.activeSelf).Select(b => b.nameText.text + (b.isOpen ? "" : " (" + b.lockText.text + ")"))))
                .Where(p => p != "")) + "\n");
            // The back button's colour, from its controller's otherBasicImage or else its parent's
            // Image, stands for the buttons' tint and prints as hex RGB beside the UI text colour.
            var tint = bm.buttonList.Find(b => b.buttonConditions == buttonEnum.back).buttonController_script;
            var back = tint.otherBasicImage ?? tint.transform.parent.GetComponent<Image>();
            // Each object under the background parent, marked while its CanvasGroup alpha is below
            // 1.
            s.Append("shown: " + string.Join(" ", Enumerable.Range(0, bg.background_parent.childCount).Select(i => bg.background_parent.GetChild(i))
                .Select(c => c.name + (c.GetComponent<CanvasGroup>().alpha < 1 ? " (fading)" : ""))) + " | buttons #"
                + ColorUtility.ToHtmlStringRGB(back.color) + " text #" + ColorUtility.ToHtmlStringRGB(bg.uiColor.textColor) + "\n");
        }
        var toast = Get<Toast>();
        if (toast.toastObject.activeInHierarchy)
            s.Append("toast: " + toast.contentText.text + "\n");

        var sounds = AudioManager.instance.itemsPlayed;
        // Only sounds played since the last screen, leaving out items whose names contain "select"
        // or "falling".
        var heard = sounds.Skip(soundsRead).Select(x => x.ToString()).Where(x => !x.Contains("select") && !x.Contains("falling")).ToList();
        soundsRead = sounds.Count;
        if (heard.Count > 0)
            s.Append("sounds: " + string.Join(" ", heard) + "\n");
        // Files are read in name order, each only past its stored length.
        foreach (var file in Directory.GetFiles(Application.persistentDataPath, "*.log").OrderBy(f => f))
        {
            // A file not seen before reads from 0, so a log created after launch prints whole.
            logsRead.TryGetValue(file, out long read);
            using (var stream = File.OpenRead(file))
            {
                // Math.Min keeps the position in range when a file got shorter; nothing prints
                // then, and its new length is stored.
                stream.Position = Math.Min(read, stream.Length);
                foreach (var line in new StreamReader(stream).ReadToEnd().Split('\n').Where(l => l.Trim() != ""))
                    s.Append(Path.GetFileNameWithoutExtension(file) + ": " + line.TrimEnd() + "\n");
                logsRead[file] = stream.Length;
            }
        }
        // Only entries containing "Exception", each cut to its first line; the count moves past
        // all new entries either way.
        foreach (var e in Engine.Errors.Skip(errorsRead).Where(e => e != null && e.Contains("Exception")))
            s.Append("error: " + e.Split('\n')[0] + "\n");
        errorsRead = Engine.Errors.Count;
        return s.ToString();
    }

    string ButtonLabel(buttonEnum e)
    {
        var help = Get<HelpButtonManager>();
        // Offsets 0 to 2 from shuffle are the help buttons and index the three-long countText and
        // coinText arrays; MenuButton uses the same offset as their Button_help argument.
        int i = e - buttonEnum.shuffle;
        var pot = Get<WordsPotMenu>().circleBar_image;
        // While its bar is shown, the bonus word button prints the pot fill as a percent:
        // fillAmount 0.4 prints bonusWord(40%).
        if (e == buttonEnum.bonusWord && pot.gameObject.activeInHierarchy)
            return e + "(" + Math.Round(pot.fillAmount * 100) + "%)";
        if (i < 0 || i > 2)
            return e.ToString();
        // With its count badge shown a help button prints its count, otherwise its price prefixed
        // with $.
        return e + (help.countText[i].transform.parent.gameObject.activeSelf ? "(" + help.countText[i].text + ")" : "($" + help.coinText[i].text + ")");
    }

    void GameScreen(StringBuilder s, MenuEnum menu)
    {
        var top = Get<TopPanelController>();
        s.Append("level: " + top.levelNumberText.text + " | " + top.levelSubjectTect.text + "\n");
        if (menu == MenuEnum.gameStart)
            s.Append("subject: " + Get<CentralSubjectController>().centralSubjectText.text + "\n");

        // The top board: word slots and sentence parts, line by line.
        var board = Get<TopBoardController>().transform;
        // Top board parts that are words or sentences, highest first.
        var items = Enumerable.Range(0, board.childCount).Select(board.GetChild)
            .Where(c => c.gameObject.activeSelf && (c.GetComponent<TopWordController>() != null || c.GetComponent<TopSentenceController>() != null))
            .OrderByDescending(c => c.localPosition.y).ToList();
        // A sentence's slots sit a little below its text: parts less than 16 apart make one line.
        while (items.Count > 0)
        {
            // TakeWhile stops at the first part 16 or more below the line's first part: with
            // heights 300, 290 and 250, the first line holds 300 and 290, and 250 starts the next.
            var line = items.TakeWhile(c => items[0].localPosition.y - c.localPosition.y < 16).ToList();
            items.RemoveRange(0, line.Count);
            s.Append("slots: " + string.Join(" ", line.OrderBy(c => c.localPosition.x).Select(Slot)) + "\n");
        }

        var picture = Get<TopBoardController>().levelPic;
        if (picture.gameObject.activeInHierarchy && picture.sprite != null)
            s.Append("picture: " + picture.sprite.name + "\n");
        var cells = BoardCells();
        if (cells.Count > 0)
        {
            // Rows and cols are the highest indexes, so the grid is (rows + 1) by (cols + 1); the
            // header prints column numbers modulo 10, so column 12 shows as 2.
            int rows = cells.Max(c => c.row), cols = cells.Max(c => c.col);
            s.Append("board:  " + string.Join(" ", Enumerable.Range(0, cols + 1).Select(c => c % 10)) + "\n");
            // Rows print top down, numbered rows - r, the numbering Swipe takes; an empty position
            // shows '.'.
            for (int r = rows; r >= 0; r--)
                s.Append(string.Format("  {0,3}   ", rows - r) + string.Join(" ", Enumerable.Range(0, cols + 1)
                    .Select(c => cells.FirstOrDefault(x => x.row == r && x.col == c)?.letter ?? '.')) + "\n");
            var guided = cells.Where(c => c.StackGuide).Select(c => c.letter + "(" + (rows - c.row) + "," + c.col + ")").ToList();
            if (guided.Count > 0)
                s.Append("highlighted: " + string.Join(" ", guided) + "\n");
        }
        var selected = Get<SelectedWordController>();
        if (selected.selectedWordObject.activeInHierarchy)
            s.Append("selected: " + selected.selectedWordText.text + "\n");
        var congrat = Get<Congrat>();
        // Congrat texts whose holder is shown, left to right, each with its x position.
        if (congrat.gameObject.activeInHierarchy)
            s.Append("congrat: " + string.Join(" ", congrat.congratTexts.Where(c => c.transform.parent.gameObject.activeSelf)
                .OrderBy(c => c.transform.position.x).Select(c => c.text + "@" + c.transform.position.x)) + "\n");
        foreach (var popup in new Component[] { Get<AfterGame>(), Get<WordsPotMenu>().wordPotMenu_object.transform, Get<ImageToastManager>().toastObject.transform })
            if (popup.gameObject.activeInHierarchy)
                s.Append(popup.name + ": " + Texts(popup.transform) + "\n");
    }

    static string Slot(Transform part)
    {
        // A sentence prints its text; a word prints each active letter, its letter where the whole
        // word or that letter is shown and "_" otherwise, so a three-letter word with only its
        // middle letter shown prints like _x_.
        var sentence = part.GetComponent<TopSentenceController>();
        if (sentence != null)
            return sentence.sentenceText.text.Trim();
        var word = part.GetComponent<TopWordController>();
        return string.Concat(Enumerable.Range(0, part.childCount).Select(i => part.GetChild(i).GetComponent<TopWordLetterController>())
            .Where(l => l != null && l.gameObject.activeSelf).Select(l => word.wordObject.activeSelf || l.letterImageObject.activeSelf ? l.letterText.text : "_"));
    }

    /// <summary>The texts shown under an object, in order.</summary>
    static string Texts(Transform t)
    {
        // A pre-order walk: an object's own texts come before its children's, and an inactive
        // object hides its whole subtree. An input field prints in brackets even when empty, as
        // "[]"; newlines become spaces so a section stays on one line.
        var list = new List<string>();
        void Walk(Transform x)
        {
            if (!x.gameObject.activeSelf)
                return;
            var tmp = x.GetComponent<TMPro.TextMeshProUGUI>();
            if (tmp != null && tmp.enabled && !string.IsNullOrWhiteSpace(tmp.text))
                list.Add(tmp.text.Trim());
            var text = x.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrWhiteSpace(text.text))
                list.Add(text.text.Trim());
            var input = x.GetComponent<InputField>();
            if (input != null)
                list.Add("[" + input.text + "]");
            for (int i = 0; i < x.childCount; i++)
                Walk(x.GetChild(i));
        }
        Walk(t);
        return string.Join(" | ", list).Replace("\n", " ");
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        // --data takes the next argument as the data folder; without it, a "wordstack" folder
        // under the local application data folder.
        int i = Array.IndexOf(args, "--data");
        string data = i >= 0 && i + 1 < args.Length ? args[i + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wordstack");
        var host = GameHost.Start(data);
        Console.WriteLine(GameHost.Usage);
        Console.WriteLine(host.Screen());
        string line;
        // The loop ends at end of input, on a "quit" line, or once the engine asks to quit.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // With redirected input each command is echoed after "> ", so the output reads as a
            // transcript.
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            Console.WriteLine(host.Do(line));
        }
    }
}
