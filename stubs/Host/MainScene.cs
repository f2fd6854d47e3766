// Stand-in for Unity's player: builds the objects of the game's Main scene and wires their fields, as the
// scene file would, then delivers clicks, runs frames and prints the screen. It adds nothing to the game's rules.
using System.Collections.Generic;
using System.Text;
using SpyTrackdown.Localization;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.Pathing;
using SpyTrackdown.View;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Action = SpyTrackdown.Models.Actions.Action;

public static class MainScene
{
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Unloads any scene that is there, then builds the Main scene; its behaviours wake as it is activated.
    /// </summary>
    public static void Build()
    {
        FrameDriver.Reset();
        roots.Clear();
        GameObject cameraObject = Root("Main Camera");
        Camera camera = cameraObject.AddComponent<Camera>();
        cameraObject.transform.position = new Vector3(0, 0, -10);

        GameObject game = Root("Game");
        game.AddComponent<MasterController>();
        game.AddComponent<Pathfinding>();
        game.AddComponent<Localizer>();
        game.AddComponent<AudioManager>();
        game.AddComponent<JukeBox>();
        ViewController views = game.AddComponent<ViewController>();
        Action[] actions = MasterController.instance.actions;

        GameObject map = Root("Map");
        map.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("World");
        map.AddComponent<ResizeSprite>();
        int index = 0;
        foreach (Region region in MasterController.regions)
        {
            foreach (Node node in region.nodes)
            {
                GameObject city = Child(node.originalName ?? node.name, map);
                city.transform.position = new Vector3(index % 13 * 1.5f - 9, index / 13 * 1.5f - 2, 0);
                Child(city.name + " Marker", city).AddComponent<Image>();
                index++;
            }
        }
        GameObject frame = Child("Map Frame", map);
        frame.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Frame");
        frame.AddComponent<ResizeMask>();
        GameObject mask = Child("Map Mask", map);
        mask.AddComponent<SpriteMask>();
        mask.AddComponent<MaskController>();

        GameObject canvas = Root("Canvas");
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<SetMainCamera>();

        GameObject headerObject = Child("Player Header", canvas);
        PlayerHeader header = headerObject.AddComponent<PlayerHeader>();
        header.headerImage = headerObject.AddComponent<Image>();
        header.headers = new Sprite[] { Art("Red Agent"), Art("Blue Agent"), Art("Green Agent"), Art("Yellow Agent") };
        GameObject agent = Child("Agent", headerObject);
        agent.AddComponent<Image>();
        agent.AddComponent<AgentButton>();

        GameObject debugObject = Child("Debug Panel", canvas);
        Panel(debugObject, global::Slider.SnapMode.LEFT, global::Slider.SliderMode.HORIZONTAL, new Vector2(600, 1080));
        Text("Debug Text", debugObject);
        debugObject.AddComponent<DebugPanel>();

        views.views.Add(BuildCodeInput(canvas, actions));
        views.views.Add(BuildMapAnnouncement(canvas, camera));
        views.views.Add(BuildPublicMessage(canvas));
        views.views.Add(BuildPrivateMessage(canvas));
        views.views.Add(BuildMastermindCapture(canvas, camera));
        BuildOptions(canvas);
        canvas.SetActive(true);
    }

    static SubView BuildCodeInput(GameObject canvas, Action[] actions)
    {
        GameObject view = View("CodeInput_4", canvas);
        CodeInputSubView_3 code = view.AddComponent<CodeInputSubView_3>();
        GameObject screenObject = Child("Input Screen", view);
        screenObject.AddComponent<UIScaler>().sizePercentage = new Vector2(90, 0);
        InputScreen input = code.inputScreen = screenObject.AddComponent<InputScreen>();
        input.inputTitle = Text("Title", screenObject);
        input.inputDisplay = Child("Code", screenObject);
        input.inputImages = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            input.inputImages[i] = Child("Symbol " + (i + 1), input.inputDisplay).AddComponent<Image>();
        }
        input.xSprite = Art("X");
        input.oSprite = Art("O");
        input.actionDisplay = Child("Action", screenObject);
        input.actionImage = Child("Action Image", input.actionDisplay).AddComponent<Image>();
        input.actionText = Text("Action Text", input.actionDisplay);

        code.skip = actions[0];
        code.motorcycle = actions[1];
        code.car = actions[2];
        code.helicopter = actions[3];
        code.jet = actions[4];
        code.status = actions[14];
        code.captureMastermind = actions[15];
        MakeButton("X", view, code.TypeX);
        MakeButton("O", view, code.TypeO);
        code.enterButton = MakeButton("Enter", view, code.EnterEvent);
        MakeButton("Status", view, code.StatusReport);
        MakeButton("Skip", view, code.Skip);
        code.captureMastermindButton = MakeButton("Capture", view, code.CaptureMastermind);

        GameObject inputPanel = Child("Input Panel", view);
        Panel(inputPanel, global::Slider.SnapMode.BOTTOM, global::Slider.SliderMode.VERTICAL, new Vector2(1920, 400));
        inputPanel.AddComponent<InputPanelController>();

        GameObject travelObject = Child("Travel Panel", view);
        TravelButtonPanel travel = travelObject.AddComponent<TravelButtonPanel>();
        Animator animator = travelObject.AddComponent<Animator>();
        animator.state = "Closed";
        animator.transitions["Closed/OpenTrigger"] = "Open";
        animator.transitions["Open/CloseTrigger"] = "Closed";
        travel.inputSlider = inputPanel.GetComponent<global::Slider>();
        MakeButton("Travel", travelObject, travel.Activate);
        travel.panel = Child("Travel Buttons", travelObject);
        code.motorcycleButton = MakeButton("Motorcycle", travel.panel, code.TravelByMotorcycle, true);
        code.carButton = MakeButton("Car", travel.panel, code.TravelByCar, true);
        code.heliButton = MakeButton("Helicopter", travel.panel, code.TravelByHelicopter, true);
        code.jetButton = MakeButton("Jet", travel.panel, code.TravelByJet, true);
        travel.panel.SetActive(false);
        return code;
    }

    static SubView BuildMapAnnouncement(GameObject canvas, Camera camera)
    {
        GameObject view = View("MapAnnouncement", canvas);
        MapManager manager = view.AddComponent<MapManager>();
        SetUpMap(manager, camera, view);
        MakeButton("Continue", view, manager.Continue);
        return manager;
    }

    static SubView BuildPublicMessage(GameObject canvas)
    {
        GameObject view = View("PublicMessage", canvas);
        PlayerAnnouncementSubView announcement = view.AddComponent<PlayerAnnouncementSubView>();
        announcement.messageText = Text("Message", view);
        announcement.callClip = Resources.Load<AudioClip>("call");
        announcement.button = MakeButton("Next", view, () => { announcement.PlaySound(); announcement.ShowNextMessage(); });
        announcement.confirmButtonText = Text("Next Text", announcement.button.gameObject);
        return announcement;
    }

    static SubView BuildPrivateMessage(GameObject canvas)
    {
        GameObject view = View("PrivateMessage", canvas);
        PrivateMessageSubView message = view.AddComponent<PrivateMessageSubView>();
        message.messageText = Text("Message", view);
        GameObject maskObject = Child("Reveal Mask", view);
        message.mask = maskObject.AddComponent<SpriteMask>();
        maskObject.AddComponent<FlatHierarchyMakeItWork>().toMask = message.messageText.transform;
        PrivateMessageCover cover = Child("Cover", view).AddComponent<PrivateMessageCover>();
        cover.mask = message.mask;
        cover.reticleOffsetPercentage = 0.1f;
        message.confirmButton = MakeButton("Next", view, message.ConfirmButtonEvent);
        message.confirmText = Text("Next Text", message.confirmButton.gameObject);
        message.backButton = MakeButton("Back", view, message.BackButtonEvent);
        message.destroyMessageClip = Resources.Load<AudioClip>("destroyMessage");
        message.callClip = Resources.Load<AudioClip>("call");
        return message;
    }

    static SubView BuildMastermindCapture(GameObject canvas, Camera camera)
    {
        GameObject view = View("MastermindCapture", canvas);
        MastermindCaptureMapSubview capture = view.AddComponent<MastermindCaptureMapSubview>();
        SetUpMap(capture, camera, view);
        capture.title = Text("Title", view);
        capture.titleColor_1 = Color.white;
        capture.titleColor_2 = new Color(1, 0, 0, 1);
        capture.bannerImage = Child("Banner", view).AddComponent<Image>();
        capture.bannerImage.gameObject.SetActive(false);
        capture.successSprite = Art("Success");
        capture.failureSprite = Art("Failure");
        capture.particles = Child("Particles", view);
        capture.particles.AddComponent<ParticleSystem>();
        capture.particles.SetActive(false);
        capture.successClip = Resources.Load<AudioClip>("success");
        capture.failClip = Resources.Load<AudioClip>("fail");
        capture.checkingClip = Resources.Load<AudioClip>("checking");
        capture.confirmButton = MakeButton("Confirm", view, capture.ConfirmButtonEvent);
        capture.buttonText = Text("Confirm Text", capture.confirmButton.gameObject);
        return capture;
    }

    static void SetUpMap(MapManager manager, Camera camera, GameObject view)
    {
        manager.text = Text("Message", view);
        manager.cam = camera;
        manager.startingCameraSize = 5;
        manager.endCameraSize = 2;
        manager.startingPos = new Vector3(0, 0, -10);
        manager.totalAnimationTime = 1;
        manager.redMarker = Art("Red Marker");
        manager.normalMarker = Art("Marker");
    }

    static void BuildOptions(GameObject canvas)
    {
        GameObject background = Child("Options Background", canvas);
        Image dim = background.AddComponent<Image>();
        dim.sprite = Art("Dim");
        dim.material = new Material();
        dim.enabled = false;
        background.AddComponent<PropertySetter>();
        GameObject window = Child("Options Window", canvas);
        global::Slider slider = Panel(window, global::Slider.SnapMode.RIGHT, global::Slider.SliderMode.HORIZONTAL, new Vector2(600, 1080));
        background.AddComponent<OptionsBackgroundOverlay>().optionsSlider = slider;
        OptionManager options = window.AddComponent<OptionManager>();
        options.masterMixer = Resources.Load<AudioMixer>("MasterMixer");
        options.background = background;
        options.musicSlider = Child("Music", window).AddComponent<UnityEngine.UI.Slider>();
        options.sfxSlider = Child("Sfx", window).AddComponent<UnityEngine.UI.Slider>();
        options.voiceSlider = Child("Voice", window).AddComponent<UnityEngine.UI.Slider>();
        options.musicSlider.onValueChanged.AddListener(value => options.SetMusicLvl(options.musicSlider));
        options.sfxSlider.onValueChanged.AddListener(value => options.SetSfxLvl(options.sfxSlider));
        options.voiceSlider.onValueChanged.AddListener(value => options.SetVoiceLvl(options.voiceSlider));
    }

    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        roots.Add(go);
        return go;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject View(string name, GameObject canvas)
    {
        GameObject view = Child(name, canvas);
        view.SetActive(false);
        return view;
    }

    static Sprite Art(string name)
    {
        return Resources.Load<Sprite>(name);
    }

    static TextMeshProUGUI Text(string name, GameObject parent)
    {
        return Child(name, parent).AddComponent<TextMeshProUGUI>();
    }

    static global::Slider Panel(GameObject go, global::Slider.SnapMode snap, global::Slider.SliderMode mode, Vector2 size)
    {
        ((RectTransform)go.transform).sizeDelta = size;
        global::Slider slider = go.AddComponent<global::Slider>();
        slider.snapMode = snap;
        slider.sliderMode = mode;
        return slider;
    }

    /// <summary>
    /// Every button has an overlay Image as its first child; the travel buttons' overlays start shown.
    /// Its onClick call is the scene's, a persistent listener.
    /// </summary>
    static Button MakeButton(string name, GameObject parent, UnityAction onClick, bool overlayShown = false)
    {
        GameObject go = Child(name, parent);
        Button button = go.AddComponent<Button>();
        button.image = go.AddComponent<Image>();
        Image overlay = Child("Overlay", go).AddComponent<Image>();
        overlay.sprite = Art("Blocked");
        overlay.enabled = overlayShown;
        button.onClick.AddPersistentListener(onClick);
        return button;
    }

    /// <summary>
    /// The object of that name, an active one first.
    /// </summary>
    public static GameObject Find(string name)
    {
        // Unity's GameObject.Find sees only active objects. The fallback here also reaches
        // inactive ones by walking each built root depth first, in child order, so the first
        // same-named object met that way wins.
        GameObject found = GameObject.Find(name);
        if (found != null)
            return found;
        foreach (GameObject root in roots)
        {
            found = FindBelow(root, name);
            if (found != null)
                return found;
        }
        return null;
    }

    static GameObject FindBelow(GameObject go, string name)
    {
        if (go.name == name)
            return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject found = FindBelow(go.transform.GetChild(i).gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// A button's onClick when it is active and interactable, else a pointer click; returns what went
    /// wrong, or null.
    /// </summary>
    public static string Click(string name)
    {
        GameObject go = Find(name);
        if (go == null)
            return "there is no " + name;
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            if (!go.activeInHierarchy || !button.interactable)
                return name + " is disabled";
            // In Unity a click goes through the EventSystem's raycast to whatever lies on top.
            // Here onClick runs on the named button directly, so an overlay or cover over it does
            // not stop the click. The active and interactable check above matches Unity's own
            // button.
            button.onClick.Invoke();
            return null;
        }
        IPointerClickHandler handler = go.GetComponent<IPointerClickHandler>();
        if (handler == null || !go.activeInHierarchy)
            return name + " can't be clicked";
        handler.OnPointerClick(new PointerEventData());
        return null;
    }

    /// <summary>
    /// The mouse held down on an object (pressed) or let go (released).
    /// </summary>
    public static string Press(string name, bool pressed)
    {
        GameObject go = Find(name);
        if (go == null || !go.activeInHierarchy)
            return "there is no " + name + " on the screen";
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.SetMouseButton(0, pressed);
        // Unity sends OnMouseDown and OnMouseUp itself, and only to an object with a Collider
        // under the pointer. Here they go to the named object whatever components it has, with the
        // pointer placed at the screen's centre.
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            behaviour.SendMessage(pressed ? "OnMouseDown" : "OnMouseUp");
        return null;
    }

    public static string Slide(string name, float value)
    {
        GameObject go = Find(name);
        UnityEngine.UI.Slider slider = go != null ? go.GetComponent<UnityEngine.UI.Slider>() : null;
        if (slider == null)
            return "there is no slider " + name;
        slider.value = value;
        return null;
    }

    /// <summary>
    /// Runs frames until the screen has been still for two seconds of game time (longer than a placeholder
    /// clip, which views wait for), a minute at most, and returns it.
    /// </summary>
    public static string Settle()
    {
        string screen = Render();
        for (int still = 0, frames = 0; still < 100 && frames < 3000; frames++)
        {
            FrameDriver.Step();
            string next = Render();
            still = next == screen ? still + 1 : 0;
            screen = next;
        }
        return screen;
    }

    /// <summary>
    /// The shown view, then every active text, image with art, button and slider of the interface; a closed
    /// sliding panel shows only its name. The map itself is not drawn.
    /// </summary>
    public static string Render()
    {
        StringBuilder screen = new StringBuilder();
        foreach (SubView view in ViewController.instance.views)
        {
            if (view.gameObject.activeInHierarchy)
                screen.AppendLine("== " + view.name + " ==");
        }
        foreach (GameObject root in roots)
        {
            if (root.name == "Canvas")
                RenderBelow(root, screen);
        }
        return screen.ToString();
    }

    static void RenderBelow(GameObject go, StringBuilder screen)
    {
        if (!go.activeInHierarchy)
            return;
        global::Slider panel = go.GetComponent<global::Slider>();
        if (panel != null)
        {
            bool closed = panel.state == global::Slider.SliderState.CLOSED || panel.state == global::Slider.SliderState.CLOSE;
            screen.AppendLine(go.name + " (panel): " + (closed ? "closed" : "open"));
            if (closed)
                return;
        }
        TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            screen.AppendLine(go.name + ": " + text.text);
        Button button = go.GetComponent<Button>();
        Image image = go.GetComponent<Image>();
        if (button != null)
        {
            Image overlay = go.transform.childCount > 0 ? go.transform.GetChild(0).GetComponent<Image>() : null;
            screen.AppendLine("[" + go.name + "]" + (button.interactable ? "" : " (off)") + (overlay != null && overlay.enabled ? " (blocked)" : ""));
        }
        else if (image != null && image.enabled && image.sprite != null && go.name != "Overlay")
            screen.AppendLine(go.name + ": " + image.sprite.name);
        UnityEngine.UI.Slider slider = go.GetComponent<UnityEngine.UI.Slider>();
        if (slider != null)
            screen.AppendLine(go.name + " slider: " + slider.value);
        for (int i = 0; i < go.transform.childCount; i++)
            RenderBelow(go.transform.GetChild(i).gameObject, screen);
    }
}
