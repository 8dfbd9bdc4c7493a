// Plays Unity's part for the scenes: builds each scene's objects as the scene file would, runs
// frames, feeds input and prints what is on screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Build must run before Do or Screen, because Screen chooses its report by the scene Build stored;
/// before any Build, scene is null, no case matches and Screen returns an empty string.
/// </summary>
public static class Host
{
    static string scene;
    /// <summary>
    /// Only Novel sets these, and NovelScreen reads them: the last child of canvas is the panel on
    /// top, and main is the panel that stays unlisted.
    /// </summary>
    static GameObject canvas, main;

    /// <summary>
    /// SetParent with false keeps the new object's local values as they are; a null parent leaves
    /// the object at the top level, where GameObject.Find still finds it.
    /// </summary>
    static T Make<T>(string name, GameObject parent) where T : Component, new()
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The caption is a child Text named textName that holds the button's own name, so "sentaku1"
    /// shows "sentaku1" until the script writes over it; ChildText relies on this Text being child
    /// 0.
    /// </summary>
    static Button MakeButton(string name, string textName, GameObject parent)
    {
        var b = Make<Button>(name, parent);
        Make<Text>(textName, b.gameObject).text = name;
        return b;
    }

    /// <summary>Builds a scene (novel, namecall or parts) and starts it.</summary>
    public static void Build(string sceneName, string scriptPath = null, int width = 1280, int height = 720)
    {
        Engine.Reset(width, height);
        scene = sceneName;
        // An unknown name throws ArgumentException before StartScene, so no frames run.
        switch (sceneName)
        {
            case "novel": Novel(scriptPath); break;
            case "namecall":
                var gm = Make<GameMenu>("GameMenu", null);
                // Three sources are added in this order; Screen reads them back as name, bgm and
                // line, by index.
                for (int i = 0; i < 3; i++) gm.gameObject.AddComponent<AudioSource>();
                gm.skn = new GUISkin(); gm.skn2 = new GUISkin(); gm.skn3 = new GUISkin();
                break;
            case "parts": Parts(); break;
            default: throw new ArgumentException("unknown scene " + sceneName);
        }
        // Every object exists before the scene starts, and 0.1 s of frames runs so that the first
        // Screen shows the first page rather than an empty box.
        Engine.StartScene();
        Engine.RunFor(0.1f);
    }

    static void Novel(string scriptPath)
    {
        // The scene's other scripts start before ObjectDatas runs the first line.
        var go = new GameObject("ObjectDatas");
        // These components go on before ObjectDatas, on the same object.
        go.AddComponent<YSCamera>(); go.AddComponent<YSMenue>(); go.AddComponent<YSSave>();
        go.AddComponent<YSText>(); go.AddComponent<DataKanri>(); go.AddComponent<CodeTests>();
        var od = go.AddComponent<ObjectDatas>();
        // Screen names these three sources bgm, effect and voice, in the order they were added.
        for (int i = 0; i < 3; i++) od.gameObject.AddComponent<AudioSource>();
        od.gameObject.AddComponent<VideoPlayer>();
        string full = Path.GetFullPath(scriptPath);
        // The script is read at working directory + textPass, so the path is made relative with a
        // leading "/" and forward slashes: with working directory /w and script /w/s/a.txt,
        // textPass is "/s/a.txt". A null scriptPath makes Path.GetFullPath throw.
        od.textPass = "/" + Path.GetRelativePath(Directory.GetCurrentDirectory(), full).Replace('\\', '/');
        Make<EventSystem>("EventSystem", null);

        canvas = Make<Canvas>("CanvasYSC", null).gameObject;
        canvas.AddComponent<CanvasGroup>();
        canvas.AddComponent<CanvasGroupA>().inNo = 0;
        // Siblings: the last one is on top. The panels wait behind the background and the text.
        od.sentakuPanel = new GameObject("sentakuPanel");
        od.sentakuPanelt = new GameObject("sentakuPanelt");
        od.inputPanel = new GameObject("inputPanel");
        od.menuePanel = new GameObject("menuePanel");
        od.savePanel = new GameObject("savePanel");
        od.haikeikuro = Make<Image>("haikeikuro", null).gameObject;
        od.haikei = Make<Image>("haikei", null).gameObject;
        od.haikeikasane = Make<Image>("haikeikasane", null).gameObject;
        // The overlay background starts fully transparent (alpha 0).
        od.haikeikasane.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        main = new GameObject("MainPanel");
        // The order of this array sets the sibling order: the five panels sit lowest, then the
        // three background images, and MainPanel is added last, so it starts on top.
        foreach (var p in new[] { od.sentakuPanel, od.sentakuPanelt, od.inputPanel, od.menuePanel, od.savePanel, od.haikeikuro, od.haikei, od.haikeikasane, main })
            p.transform.SetParent(canvas.transform, false);

        var s = new Button[5]; var st = new Button[5]; var t = new Text[5]; var tt = new Text[5];
        // Each pass makes choice i+1 twice, once on sentakuPanel and once on sentakuPanelt, and
        // keeps each button together with its caption Text.
        for (int i = 0; i < 5; i++)
        {
            s[i] = MakeButton("sentaku" + (i + 1), "sentakuT" + (i + 1), od.sentakuPanel);
            t[i] = s[i].ChildText();
            st[i] = MakeButton("sentaku" + (i + 1) + "t", "sentakuT" + (i + 1) + "t", od.sentakuPanelt);
            tt[i] = st[i].ChildText();
        }
        (od.sentaku1, od.sentaku2, od.sentaku3, od.sentaku4, od.sentaku5) = (s[0], s[1], s[2], s[3], s[4]);
        (od.sentaku1t, od.sentaku2t, od.sentaku3t, od.sentaku4t, od.sentaku5t) = (st[0], st[1], st[2], st[3], st[4]);
        (od.sentakuT1, od.sentakuT2, od.sentakuT3, od.sentakuT4, od.sentakuT5) = (t[0], t[1], t[2], t[3], t[4]);
        (od.sentakuT1t, od.sentakuT2t, od.sentakuT3t, od.sentakuT4t, od.sentakuT5t) = (tt[0], tt[1], tt[2], tt[3], tt[4]);
        // These images are added after the five buttons, so Widgets lists them last under
        // sentakuPanel.
        od.sentaku3b = Make<Image>("sentaku3b", od.sentakuPanel);
        od.sentaku4b = Make<Image>("sentaku4b", od.sentakuPanel);
        od.sentaku5b = Make<Image>("sentaku5b", od.sentakuPanel);
        od.fieInput = Make<InputField>("fieInput", od.inputPanel);

        // The sliders and menu buttons are not given to od; they are reached by name, for example
        // with "slider SliderB 0.5" or "press ButtonT".
        foreach (var n in new[] { "SliderB", "SliderK", "SliderO", "SliderA", "SliderR" }) Make<Slider>(n, od.menuePanel);
        foreach (var n in new[] { "ButtonT", "ButtonC", "ButtonEnd", "ButtonTa" }) Make<Button>(n, od.menuePanel);

        Make<Text>("TextSL", od.savePanel);
        Make<Text>("TextTBT", od.savePanel);
        // Save1 to Save10 carry the labels ST1 to ST10; ObjectDatas.SaveLoad finds these labels by
        // name, one for each entry of henDateVal.
        for (int i = 1; i <= 10; i++) MakeButton("Save" + i, "ST" + i, od.savePanel);
        Make<Button>("ButtonTT", od.savePanel);
        Make<Button>("ButtonCC", od.savePanel);

        od.tatie = Enumerable.Range(1, 3).Select(i => Make<Image>("tatie" + i, main).gameObject).ToArray();
        od.box = Make<Image>("box", main).gameObject;
        Make<Image>("TextBox", main);
        od.uimesse = Make<Text>("uimesse", main);
        od.txtMe = Make<Text>("txtMe", main);
        od.hantei = Make<Button>("hantei", main);
        od.btnC = MakeButton("btnC", "btnCText", main);
        // The custom button starts hidden, and Screen reports this through activeSelf.
        od.btnC.gameObject.SetActive(false);
        od.btnSave = Make<Button>("btnSave", main);
        od.btnLoad = Make<Button>("btnLoad", main);
        od.btnMenue = Make<Button>("btnMenue", main);
        od.uiDebug = Make<InputField>("uiDebug", main);
        od.seni = Make<Image>("seni", main);
        od.seni.color = Color.clear;

    }

    /// <summary>
    /// Only works for a component whose first child has a Text, such as a button that MakeButton
    /// built.
    /// </summary>
    static Text ChildText(this Component c) => c.transform.GetChild(0).GetComponent<Text>();

    static void Parts()
    {
        var cam = Make<Camera>("Main Camera", null);
        cam.gameObject.AddComponent<GamenSize>();
        var kao = Make<SpriteRenderer>("Kao", null);
        // At the stub's 100 pixels a unit, this 1000 x 1000 sprite measures 10 x 10 units at scale
        // 1.
        kao.sprite = Sprite.Create(new Texture2D(1000, 1000) { name = "blank" }, new Rect(0, 0, 1000, 1000), Vector2.zero);
        Make<Move0>("Move0", null);
        // These names get plain objects with only a transform, so that Screen can print their
        // positions.
        foreach (var n in new[] { "Mobile Joystick", "Jump Button", "Kikku Button" }) new GameObject(n);
        Make<Kyoutuu>("Kyoutuu", null);
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way whatever the system locale is.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    /// <summary>
    /// GameObject.Find only sees objects that are active in the hierarchy, so an object that is
    /// hidden gives this error.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

    /// <summary>Runs one command line (see README) and the frames after it.</summary>
    public static void Do(string line)
    {
        // Splitting into at most three parts keeps the spaces in the last part: "type fieInput
        // hello world" gives type, fieInput and "hello world", and "mouse 0 640 360" gives mouse,
        // 0 and "640 360".
        string[] a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and runs no frames.
        if (a.Length == 0) return;
        switch (a[0])
        {
            case "press": Find(a[1]).GetComponent<Button>().onClick.Invoke(); break;
            case "type":
                var field = Find(a[1]).GetComponent<InputField>();
                // A written \n turns into a real newline; with no text the field is set to "", and
                // onEndEdit then receives the new text.
                field.text = a.Length > 2 ? a[2].Replace("\\n", "\n") : "";
                field.onEndEdit.Invoke(field.text);
                break;
            case "slider": Find(a[1]).GetComponent<Slider>().value = F(a[2]); break;
            case "mouse":
                // The position is optional and is moved before the button goes down, so "mouse 0"
                // clicks where the pointer already is.
                if (a.Length > 2) { var xy = a[2].Split(' '); Engine.MoveMouse(F(xy[0]), F(xy[1])); }
                Engine.MouseDown(int.Parse(a[1]));
                break;
            case "move": Engine.MoveMouse(F(a[1]), F(a[2])); break;
            case "scroll": Engine.Scroll(F(a[1])); break;
            case "key": Engine.KeyDown(Enum.Parse<KeyCode>(a[1])); break;
            // The frames of wait are the only ones that run, so the extra 0.1 s at the end is
            // skipped.
            case "wait": Engine.RunFor(F(a[1])); return;
            // The caption is everything after "gui ", with inner spaces kept; a bare "gui" is
            // shorter than four characters and Substring throws.
            case "gui": Engine.ClickGui(line.Trim().Substring(4)); break;
            case "guitype": Engine.TypeGui(a.Length > 1 ? line.Trim().Substring(8) : ""); break;
            // "drag Kao 700 400" sends OnMouseDown to each script on Kao, moves the pointer to
            // (700, 400) and then sends OnMouseDrag, all within one frame step.
            case "drag":
                var target = Find(a[1]);
                var xy2 = a[2].Split(' ');
                foreach (var m in target.GetComponents<MonoBehaviour>()) Engine.Send(m, "OnMouseDown");
                Engine.MoveMouse(F(xy2[0]), F(xy2[1]));
                foreach (var m in target.GetComponents<MonoBehaviour>()) Engine.Send(m, "OnMouseDrag");
                break;
            // quit returns without running frames.
            case "quit": Engine.Quit(); return;
            default: throw new ArgumentException("unknown command " + a[0]);
        }
        // Each remaining command is followed by 0.1 s of frames, so handlers and short coroutines
        // finish before the next Screen.
        Engine.RunFor(0.1f);
    }

    /// <summary>What is on screen now.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        switch (scene)
        {
            case "novel": NovelScreen(sb); break;
            case "namecall":
                // Each entry of Engine.GuiDrawn is printed on a line of its own.
                foreach (var d in Engine.GuiDrawn) sb.AppendLine(d);
                Sounds(sb, GameObject.Find("GameMenu"), "name", "bgm", "line");
                break;
            case "parts":
                foreach (var n in new[] { "Main Camera", "Kao", "Move0", "Mobile Joystick", "Jump Button", "Kikku Button" })
                {
                    var tr = GameObject.Find(n).transform;
                    sb.AppendLine($"{n}: position {tr.position} scale {tr.localScale}");
                }
                break;
        }
        return sb.ToString();
    }

    static void NovelScreen(StringBuilder sb)
    {
        var od = ObjectDatas.Instance;
        var top = canvas.transform.GetChild(canvas.transform.childCount - 1);
        // Continuation lines get nine spaces so they line up under the text that follows "message:
        // ".
        sb.AppendLine("message: " + od.uimesse.text.Replace("\n", "\n         "));
        if (od.uiDebug.text != "") sb.AppendLine("debug: " + od.uiDebug.text);
        if (od.txtMe.text != "") sb.AppendLine("txtMe: " + od.txtMe.text);
        sb.AppendLine("on top: " + top.name + (od.cv.enabled ? "" : "  (canvas hidden)"));
        // When MainPanel is on top, no widgets are listed; otherwise the widgets of the top panel
        // are listed.
        if (top.gameObject != main) Widgets(sb, top, "  ");
        foreach (var go in new[] { od.haikei, od.haikeikuro, od.haikeikasane, od.seni.gameObject, od.box, GameObject.Find("TextBox") }.Concat(od.tatie))
        {
            var img = go.GetComponent<Image>();
            sb.AppendLine($"  {go.name}: {(img.sprite == null ? "-" : img.sprite.name)} {img.color}");
        }
        if (od.isHaikei)
            sb.AppendLine($"  view: haikei scale {od.haikei.transform.localScale} position {od.haikei.GetComponent<RectTransform>().anchoredPosition}");
        sb.AppendLine($"buttons: custom {(od.btnC.gameObject.activeSelf ? "shown" : "hidden")}, save/load {(od.btnSave.gameObject.activeSelf ? "shown" : "hidden")}");
        Sounds(sb, od.gameObject, "bgm", "effect", "voice");
        var vp = od.vp;
        sb.AppendLine($"  movie: {vp.url ?? vp.clip?.name ?? "-"} {(vp.isPlaying ? "playing" : "stopped")}");
    }

    static void Widgets(StringBuilder sb, Transform t, string indent)
    {
        // Depth does not change the indent. An inactive child is shown as inactive and its
        // children are skipped. A value comes from a Text, an InputField or a Slider, in that
        // order. A button is shown in brackets only when it has no children: Save1 shows nothing
        // itself, and its child then prints "ST1: …".
        foreach (Transform c in t)
        {
            if (!c.gameObject.activeSelf) { sb.AppendLine(indent + c.name + " (inactive)"); continue; }
            string v = c.GetComponent<Text>()?.text ?? c.GetComponent<InputField>()?.text
                ?? c.GetComponent<Slider>()?.value.ToString("0.##", CultureInfo.InvariantCulture);
            if (v != null) sb.AppendLine(indent + c.name + ": " + v);
            else if (c.GetComponent<Button>() != null && c.childCount == 0) sb.AppendLine(indent + "[" + c.name + "]");
            Widgets(sb, c, indent);
        }
    }

    static void Sounds(StringBuilder sb, GameObject go, params string[] roles)
    {
        // Roles are matched to sources by index: fewer sources leave the later roles unused, and
        // more sources than roles throw IndexOutOfRangeException.
        var sources = go.GetComponents<AudioSource>();
        for (int i = 0; i < sources.Length; i++)
            sb.AppendLine($"  {roles[i]}: {sources[i].clip?.name ?? "-"} {(sources[i].isPlaying ? "playing" : "stopped")} volume {sources[i].volume:0.##}");
    }
}
