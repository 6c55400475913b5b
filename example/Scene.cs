// The game's scene built in code, as Unity would load it from the scene and prefab files: every object,
// component and serialized value the scripts read, blank placeholder sprites (100 pixels a unit) and clips.
// Creation order is Awake/Start order: the GameController comes first (its Awake sets the prefs keys every
// later Awake reads, its Start creates the player and the level that later Starts use).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Layer number for objects treated as UI. Commands.FreeBackground masks with 1 &lt;&lt; 5 to
    /// match it.
    /// </summary>
    private const int UI = 5;
    /// <summary>
    /// 2 pages x 3 columns x 3 rows, as BuildPlayers configures, gives 18. BuildServices makes a
    /// main sprite and a blink sprite for each.
    /// </summary>
    private const int Skins = 18; // pages x columns x rows of the players window
    /// <summary>
    /// Sprites cached by name for the current build. Spr fills the cache and Build clears it, so
    /// every rebuild makes fresh textures.
    /// </summary>
    private static readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// Anchor children kept so BuildGui can hang counters and the flag on them. BuildAnchors
    /// therefore has to run before BuildGui.
    /// </summary>
    private static GameObject _topLeft, _topRight, _topCenter;
    /// <summary>
    /// Created in Build before BuildGui, because BuildMainMenu hands it to the players button.
    /// </summary>
    private static Transform _billboard;
    /// <summary>
    /// Targeted by the info menu's buttons. BuildServices must run before BuildGui, or Button would
    /// call gameObject on null.
    /// </summary>
    private static NativeCommon _native;
    /// <summary>
    /// Made in BuildMainMenu and given to ColorController, which is why Build adds ColorController
    /// after BuildGui.
    /// </summary>
    private static SpriteRenderer _logo;
    /// <summary>
    /// Handed to InputController as "pm" in Build.
    /// </summary>
    private static PlayersMenu _players;
    /// <summary>
    /// Handed to GameController as "_debugMenu" at the end of Build.
    /// </summary>
    private static DebugMenu _debug;

    /// <summary>
    /// Each entry gives an object name, a local position under ButtonsRoot and the MainMenu method
    /// the button sends. The sprite name comes from the object name in BuildMainMenu.
    /// </summary>
    private static readonly (string name, float x, float y, string method)[] MainButtons =
    {
        ("InfoButton", 3.8f, -6.3f, "OnInfoUp"), ("MediationTestButton", -1.2f, -6.3f, "OnMediationTest"),
        ("ResetButton", 1.2f, -6.3f, "ResetAllData"), ("DebugButton", -4.6f, -8.8f, "OnDebugUp"),
        ("ShareButton", -2.3f, -8.8f, "OnShareUp"), ("LikeButton", 0f, -8.8f, "OnLikeUp"),
        ("TwitterButton", 2.3f, -8.8f, "OnTwitterUp"), ("LeaderboardButton", 4.6f, -8.8f, "OnGameCenterUp"),
    };

    // Steps of the debug values, in DebugMenu.EItem order.
    private static readonly float[] DebugSteps = { 0.1f, 0.1f, 0.05f, 0.05f, 25f, 5f, 0.1f, 0.1f, 0.1f, 0.1f, 0.01f };

    public static void Build()
    {
        // Engine, the sprite cache and the command pointer are all reset first, so a rebuild keeps
        // nothing from the previous scene.
        Engine.Reset();
        _sprites.Clear();
        Commands.Reset();
        Engine.BeginScene();
        BuildCamera();
        // Built first, with its key strings and the player prefab that PlayerPrefab creates right
        // here as an argument.
        GameController game = Add<GameController>(Obj("GameController"),
            "_playerPrefsPrivatKey", "placeholder-private-key",
            "_playerPrefsKeys", new[] { "k7Fq2x", "P0wz8a", "m3Rt5e", "Zq9vLb", "c4Hn1s" },
            "_playerPrefab", PlayerPrefab());
        Background background = BuildBackground();
        BuildBorder();
        BuildAnchors();
        BuildLevel();
        // Placed at -30 on every axis on the UI layer, with an 11.5 by 20.5 trigger box.
        _billboard = Obj("Billboard", null, -30f, -30f, -30f, UI).transform;
        Box(_billboard.gameObject, 11.5f, 20.5f);
        _billboard.gameObject.AddComponent<RepositionBilboard>();
        BuildServices();
        BuildGui();
        Add<ColorController>(Obj("ColorController"), "_logoRenderer", _logo, "_colors", new[]
        {
            new Color(1f, 0.85f, 0.3f, 1f), new Color(0.4f, 0.8f, 1f, 1f), new Color(0.6f, 1f, 0.5f, 1f),
            new Color(1f, 0.55f, 0.7f, 1f), new Color(0.75f, 0.6f, 1f, 1f),
        });
        Add<InputController>(Obj("InputController"), "pm", _players);
        Obj("FPSDisplay").AddComponent<FPSDisplay>();
        // Background and debug menu exist only after the calls above, so they are set on the
        // controller here, still before EndScene.
        Set(game, "_background", background, "_debugMenu", _debug);
        Engine.EndScene();
        // The players window cloned its buttons in Awake; each gets its skin number in its name.
        foreach (GameObject go in Engine.Objects)
        {
            PlayerButton button = go.GetComponent<PlayerButton>();
            if (button != null)
                go.name = (button is FacebookPlayerButton ? "FacebookButton" : "PlayerButton") + button.Number;
        }
        // Runs one frame before any command is played.
        Engine.Frame();
    }

    private static void BuildCamera()
    {
        // At z -10 the camera sits in front of everything built here, which ranges from z -2 back
        // to the background at 10.
        GameObject go = Obj("Main Camera", null, 0f, 0f, -10f);
        go.tag = "MainCamera";
        go.AddComponent<Camera>().orthographic = true;
        // pixelsToUnit 100 agrees with the 100 pixels per unit of every sprite Spr makes. The 0
        // for _sizeMode is turned into the field's enum by Convert.
        Add<MainCamera>(go, "pixelsToUnit", 100f, "_sizeMode", 0, "anchorHeight", 1920);
        Add<ShakeCamera>(go, "_animSettings",
            S("positionsY", new[] { 0.35f, -0.3f, 0.2f, -0.1f, 0f }, "totalTime", 0.4f, "easeType", "easeInOutSine"));
    }

    private static Player PlayerPrefab()
    {
        GameObject go = Obj("Player", null, -2.5f, 0f);
        // A 100-pixel skin is one unit across, and the collider radius of 0.45 keeps just inside
        // its edge.
        SpriteRenderer renderer = Draw(go, "skin0", 100, 100);
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        // While the body is kinematic, gravityScale 2.5 has no effect and the player does not
        // fall.
        body.isKinematic = true;
        body.mass = 1f;
        body.gravityScale = 2.5f;
        CircleCollider2D collider = Circle(go, 0.45f, false);
        PhysicsMaterial2D material = new PhysicsMaterial2D();
        material.friction = 0.4f;
        material.bounciness = 0.2f;
        collider.sharedMaterial = material;
        GameObject death = Obj("PlayerDeath", go);
        // Draw runs as an argument, so the death renderer is added before SpriteFlicker and starts
        // on death0, the first of the four flicker frames.
        SpriteFlicker flicker = Add<SpriteFlicker>(death, "_cachedRenderer", Draw(death, "death0", 120, 120),
            "_delayBetweenFlicks", 0.15f,
            "_sprites", new[] { Spr("death0", 120, 120), Spr("death1", 120, 120), Spr("death2", 120, 120),
                                Spr("death3", 120, 120) });
        death.SetActive(false);
        Player player = Add<Player>(go, "_cachedTransform", go.transform, "_cachedRigidbody2d", body,
            "_cachedRenderer", renderer, "_spriteFlicker", flicker, "_toGameOverTime", 1f,
            "_animSettings", S("time", 0.3f, "easeType", "easeOutBack"),
            "_blinkTimes", S("openEyesMin", 1.5f, "openEyesMax", 3f, "closeEyes", 0.15f, "jump", 0.25f),
            "_jumpForce", 500f, "_torque", 20f);
        // Registered with Engine as the template that GameController's Start creates the player
        // from.
        Engine.Prefab(go);
        return player;
    }

    private static Background BuildBackground()
    {
        // z 10 puts it behind everything. A UI-layer trigger plus a Background component is
        // exactly what FreeBackground looks for.
        GameObject go = Obj("Background", null, 0f, 0f, 10f, UI);
        Draw(go, "background", 100, 100);
        Box(go, 1f, 1f);
        return go.AddComponent<Background>();
    }

    private static void BuildBorder()
    {
        GameObject go = Obj("Border");
        Transform[] boxes = new Transform[3];
        string[] names = { "BorderLeft", "BorderTop", "BorderBottom" };
        // Left, top and bottom, in the order of Border's fields. Each is a 1 by 1 trigger carrying
        // a BorderTrigger.
        for (int i = 0; i < 3; i++)
        {
            GameObject box = Obj(names[i], go);
            Box(box, 1f, 1f);
            box.AddComponent<BorderTrigger>();
            boxes[i] = box.transform;
        }
        Add<Border>(go, "_leftTransform", boxes[0], "_topTransform", boxes[1], "_bottomTransform", boxes[2]);
    }

    private static void BuildAnchors()
    {
        GameObject go = Obj("Anchor");
        string[] names = { "TopLeft", "BottomLeft", "TopRight", "BottomRight", "TopCenter" };
        GameObject[] anchors = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
            anchors[i] = Obj(names[i], go);
        Add<Anchor>(go, "_anchors", anchors);
        _topLeft = anchors[0];
        _topRight = anchors[2];
        _topCenter = anchors[4];
    }

    // Prefabs and roots in LevelGenerator.EElementType order: rings, floors, clouds, hills.
    private static void BuildLevel()
    {
        GameObject go = Obj("LevelGenerator");
        string[] roots = { "Rings", "Floors", "Clouds", "Hills" };
        GameObject[] rootObjects = new GameObject[roots.Length];
        // Root index i lines up with prefab index i below.
        for (int i = 0; i < roots.Length; i++)
            rootObjects[i] = Obj(roots[i], go);
        Add<LevelGenerator>(go, "_elementsRoots", rootObjects, "_elementsPrefabs", new Element[]
        {
            RingPrefab(), FloorPrefab(),
            Scenery("Cloud", 5.5f, 250, 120, -0.4f, 0.8f, true, LevelGenerator.EElementType.Cloud),
            Scenery("Hill", 0f, 1200, 500, -1.2f, 1f, false, LevelGenerator.EElementType.Hill),
        });
    }

    // A hoop passed from above or below: solid rims at its ends, top and bottom triggers as wide as the hoop
    // with a gap taller than the player between them, and a full-height door just right of its middle.
    private static Ring RingPrefab()
    {
        GameObject go = Obj("Ring");
        Ring ring = go.AddComponent<Ring>();
        // RingBack at z 1 lies behind the player at z 0 and RingFront at z -1 in front, so the
        // player is drawn between the two halves. At 340 pixels the hoop is 3.4 units wide.
        SpriteRenderer back = Draw(Obj("RingBack", go, 0f, 0f, 1f), "ring_back", 340, 50);
        SpriteRenderer front = Draw(Obj("RingFront", go, 0f, 0f, -1f), "ring_front", 340, 50);
        // Rims at x ±1.4 with radius 0.1 reach ±1.5, the half-width of the 3-unit triggers. Unlike
        // the triggers they are solid.
        Collider2D[] rims = { Circle(Obj("RimLeft", go, -1.4f, 0f), 0.1f, false),
                              Circle(Obj("RimRight", go, 1.4f, 0f), 0.1f, false) };
        // The triggers span y 0.5 to 1.0 and -1.0 to -0.5, leaving a gap of 1.0, more than the
        // player's 0.9-unit circle.
        GameObject top = Obj("TopTrigger", go, 0f, 0.75f), bottom = Obj("BottomTrigger", go, 0f, -0.75f);
        Box(top, 3f, 0.5f);
        Box(bottom, 3f, 0.5f);
        RingTrigger topTrigger = top.AddComponent<RingTrigger>(), bottomTrigger = bottom.AddComponent<RingTrigger>();
        // Each trigger points to the other, so the two can be paired.
        Set(topTrigger, "_ring", ring, "_type", RingTrigger.EType.Top, "_anotherTrigger", bottomTrigger);
        Set(bottomTrigger, "_ring", ring, "_type", RingTrigger.EType.Bottom, "_anotherTrigger", topTrigger);
        GameObject fx = Obj("RingEffect", go);
        SpriteRenderer fxRenderer = Draw(fx, "ring_effect", 340, 50);
        // The effect renderer starts disabled, so `show` omits it until RingEffect turns it on.
        fxRenderer.enabled = false;
        RingEffect effect = Add<RingEffect>(fx, "_cachedTransform", fx.transform, "_cachedRenderer", fxRenderer,
            "_ringRenderers2d", new[] { back, front }, "_ring", ring,
            "_animSettings", S("blinksCount", 3, "blinkTime", 0.08f, "shakeAmountY", 0.25f, "shakeTime", 0.1f,
                "shakeEaseType", "easeOutQuad", "fadeTime", 2f));
        GameObject doorObject = Obj("Door", go, 0.9f, 0f);
        // Each half is 1025 pixels, or 10.25 units, centred at ±5.125. They meet at y 0 and
        // together span 20.5, the height of the door's 0.2 by 20.5 box.
        SpriteRenderer doorTop = Draw(Obj("DoorTop", doorObject, 0f, 5.125f), "door", 20, 1025);
        SpriteRenderer doorBottom = Draw(Obj("DoorBottom", doorObject, 0f, -5.125f), "door", 20, 1025);
        Door door = Add<Door>(doorObject, "_cachedTransform", doorObject.transform,
            "_cachedCollider2d", Box(doorObject, 0.2f, 20.5f), "_ring", ring, "_partsTransforms", new[] { doorTop, doorBottom },
            "_tweenTime", 0.3f, "_tweenEaseType", "easeInQuad");
        GameObject m = Obj("Mushroom", go);
        Draw(m, "mushroom", 70, 70);
        // A trigger radius of 0.35 is half of the 70-pixel mushroom sprite.
        Circle(m, 0.35f, true);
        Mushroom mushroom = Add<Mushroom>(m, "_cachedTansform", m.transform, "_ring", ring,
            "_animSettings", S("minAngle", -25f, "maxAngle", 25f, "shakeLength", 0.25f, "shakeTime", 0.6f,
                "shakeEaseType", "easeInOutSine"));
        // The front half is the element's main renderer. Door parts are listed so they change
        // together with the hoop.
        return Element(ring, front, new[] { back, front, doorTop, doorBottom }, "_type", LevelGenerator.EElementType.Ring,
            "_colliders2d", rims, "_ringEffect", effect, "_triggers", new[] { topTrigger, bottomTrigger },
            "_scaleTransforms", new[] { back, front }, "_door", door, "_mushroom", mushroom,
            "_animSettings", S("time", 0.5f, "easeType", "easeInQuad"));
    }

    private static Floor FloorPrefab()
    {
        GameObject go = Obj("Floor");
        SpriteRenderer top = Draw(Obj("FloorTop", go), "floor_top", 1200, 150);
        SpriteRenderer bottom = Draw(Obj("FloorBottom", go), "floor_bottom", 1200, 150);
        // The bottom part is the main renderer. Both parts start at the same local point, with the
        // top offset 0.
        return Element(go.AddComponent<Floor>(), bottom, new[] { top, bottom }, "_type", LevelGenerator.EElementType.Floor,
            "_isPaired", true, "_partsTransforms", new[] { top, bottom }, "_topOffsetY", 0f);
    }

    private static Environment Scenery(string name, float y, int w, int h, float velocity, float alpha, bool always,
        LevelGenerator.EElementType type)
    {
        // z 5 puts scenery between the background at 10 and the play plane. The sprite name is the
        // lower-cased object name, so "Cloud" draws "cloud".
        GameObject go = Obj(name, null, 0f, y, 5f);
        SpriteRenderer renderer = Draw(go, name.ToLowerInvariant(), w, h);
        return Element(go.AddComponent<Environment>(), renderer, new[] { renderer }, "_type", type,
            "_velocityX", velocity, "_alpha", alpha, "_alwaysMoving", always);
    }

    private static T Element<T>(T element, SpriteRenderer main, SpriteRenderer[] renderers, params object[] fields) where T : Element
    {
        // Every element gets a kinematic body here, before its type-specific fields are set.
        Rigidbody2D body = element.gameObject.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        Set(element, "_cachedTransform", element.transform, "_cachedRigidbody2d", body, "_cachedRenderer", main,
            "_renderers", renderers);
        // Type-specific pairs are written after the common ones, so a repeated name here would
        // overwrite the common value.
        Set(element, fields);
        Engine.Prefab(element.gameObject);
        return element;
    }

    private static void BuildServices()
    {
        GameObject sound = Obj("SoundController");
        // One source per ESound name in declaration order, so an enum value indexes its source.
        // Music gets a separate one.
        string[] names = System.Enum.GetNames(typeof(SoundController.ESound));
        AudioSource[] sources = new AudioSource[names.Length];
        for (int i = 0; i < names.Length; i++)
            sources[i] = Source(sound, names[i]);
        Add<SoundController>(sound, "_audioSources", sources, "_musicSource", Source(sound, "Music"), "_pitchStep", 0.05f);

        Sprite[] main = new Sprite[Skins], blink = new Sprite[Skins];
        for (int i = 0; i < Skins; i++)
        {
            main[i] = Spr("skin" + i, 100, 100);
            // Spr caches "skin0", so it is the same sprite object the player prefab already draws.
            blink[i] = Spr("skin" + i + "_blink", 100, 100);
        }
        Add<PlayerSprites>(Obj("PlayerSprites"), "_mainSprites", main, "_additionalSprites", blink,
            "_specialSprites", new[] { Spr("skin0_smile", 100, 100), Spr("skin0_wink", 100, 100), Spr("skin0_hang", 100, 100) });

        TextMesh bonus = Text("MushroomBonus", null, 0.4f, 1.5f, "");
        // The mushroom icon is a child placed one unit left of the bonus text.
        Draw(Obj("BonusMushroom", bonus.gameObject, -1f, 0f), "mushroom", 70, 70);
        Add<MushroomBonus>(bonus.gameObject, "_cachedTransform", bonus.transform, "_textMesh", bonus, "_format", "+{0}",
            "_animSettings", S("scales", new[] { Vector3.one * 1.4f, Vector3.one * 0.9f, Vector3.one * 1.1f, Vector3.one },
                "scaleTime", 0.15f, "delayAfterAnim", 0.6f, "easeType", "easeOutQuad"));

        GameObject star = Obj("Star");
        Draw(Obj("StarSprite", star), "star", 40, 40);
        // Template for Stars, which the effect below gets as a Transform.
        Engine.Prefab(star);
        Add<Stars>(Obj("Stars", null, -2f, -3.2f, -2f), "_starPrefab", star.transform,
            "_animSettings", S("count", 8, "time", 0.8f, "initialDist", 0.5f, "targetDist", 3f, "distOffset", 0.2f,
                "angleOffset", 10f, "torque", 8f, "easeType", "easeOutQuad"));

        Add<AdsController>(Obj("AdsController"), "_androidAppID", "100000");
        Add<AppsFlyerObject>(Obj("AppsFlyer"), "_appsFlyerKey", "placeholder-dev-key", "_appsFlyerAppIDiAndroid", "com.example.game");
        _native = Add<NativeCommon>(Obj("NativeCommon"), "_noadsKey", 48151);
        // URLS fields are assigned directly rather than through Set.
        URLS urls = Obj("URLS").AddComponent<URLS>();
        urls.GOOGLE_PLAY = "https://play.google.com/store/apps/details?id=com.example.game";
        urls.APPLE_STORE = "https://apps.apple.com/app/id1000000001";
        urls.OTHER_APP_GOOGLE_HOP = "https://play.google.com/store/apps/details?id=com.example.firstgame";
        urls.OTHER_APP_GOOGLE_TURN = "https://play.google.com/store/apps/details?id=com.example.turngame";
        urls.OTHER_APP_APPLE_HOP = urls.OTHER_APP_APPLE_URL_HOP = "https://apps.apple.com/app/id1000000002";
        urls.OTHER_APP_APPLE_TURN = urls.OTHER_APP_APPLE_URL_TURN = "https://apps.apple.com/app/id1000000003";
    }

    // GUIController, its menus in GUIController.EState order and its counters (score, record, mushrooms).
    private static void BuildGui()
    {
        GUIController gui = Obj("GUIController").AddComponent<GUIController>();
        // Menus in GUIController.EState order. Their builders read _billboard, _native and the
        // anchors, all set before BuildGui runs.
        MonoBehaviour[] menus = { BuildMainMenu(), BuildTutorial(), BuildPlayers(), BuildInfo(), BuildDebug() };

        TextMesh scoreText = Text("Score", _topCenter, 0f, -2f, "");
        // The score sits 2 units below the top-centre anchor. The three counters go into
        // _guiCounters in this order.
        GUICounter score = Add<GUICounter>(scoreText.gameObject, "_textMesh", scoreText, "_format", "{0}", "_localizationKey", "SCORE");
        TextMesh recordText = Text("Record", _topCenter, 0f, -3.2f, "");
        GUICounter record = Add<GUICounter>(recordText.gameObject, "_textMesh", recordText, "_format", "BEST: {0}",
            "_localizationKey", "BEST");
        // The record line starts hidden, as do the menu record and the flag below.
        recordText.gameObject.SetActive(false);
        TextMesh mushroomText = Text("Mushrooms", _topLeft, 1.8f, -1.2f, "");
        Draw(Obj("MushroomIcon", mushroomText.gameObject, -0.9f, 0f), "mushroom", 70, 70);
        // Two formats: "{0}/{1}" with a second value, and a bare "{0}" during play. The
        // localization key is empty.
        MushroomCounter mushrooms = Add<MushroomCounter>(mushroomText.gameObject, "_textMesh", mushroomText,
            "_format", "{0}/{1}", "_gameplayFormat", "{0}", "_localizationKey", "");

        TextMesh menuRecordText = Text("MenuRecord", null, 0f, 3.6f, "");
        MenuRecord menuRecord = Add<MenuRecord>(menuRecordText.gameObject, "_cachedRenderer", menuRecordText.GetComponent<MeshRenderer>(),
            "_textMesh", menuRecordText, "_simpleFormat", "RECORD: {0}", "_recordFormat", "NEW RECORD: {0}!",
            "_localizationKeySimple", "RECORD", "_localizationKeyRecord", "NEW_RECORD", "_blinkRate", 0.3f);
        menuRecordText.gameObject.SetActive(false);
        GameObject flagObject = Obj("Flag", _topRight, 1.5f, -2.5f);
        Draw(flagObject, "flag", 150, 100);
        Flag flag = Add<Flag>(flagObject, "_cachedTransform", flagObject.transform,
            "_animSettings", S("offset", 3f, "time", 0.5f, "easeType", "easeOutBack"));
        flagObject.SetActive(false);

        Set(gui, "_menus", menus, "_guiCounters", new GUICounter[] { score, record, mushrooms }, "_flag", flag,
            "_menuRecord", menuRecord);
    }

    private static MainMenu BuildMainMenu()
    {
        GameObject go = Obj("MainMenu");
        MainMenu menu = go.AddComponent<MainMenu>();
        GameObject logoRoot = Obj("LogoRoot", go, 0f, 6.5f);
        _logo = Draw(Obj("Logo", logoRoot), "logo", 700, 250);
        GameObject root = Obj("ButtonsRoot", go);

        // Normally at (0, -3.2) and 3 units wide. The special position moves it to x 2.5 at
        // three-quarter scale.
        PlayButton play = Button<PlayButton>("PlayButton", "play", root, 0f, -3.2f, 3f, menu, "OnPlayUp");
        Set(play, "_specialPosition", new Vector3(2.5f, -3.2f, -1f), "_specialScale", new Vector3(0.75f, 0.75f, 1f));
        PlayersButton players = Button<PlayersButton>("PlayersButton", "players", root, -3.8f, -6.3f, 2f, menu, "OnPlayersUp");
        // The count text sits 1.3 below the button. The billboard's transform fills the field
        // named _boxCollider.
        Set(players, "_format", "{0}/{1}", "_textMesh", Text("PlayersCount", players.gameObject, 0f, -1.3f, ""),
            "_boxCollider", _billboard);
        GameObject arrow = Obj("NewPlayersArrow", root, -3.8f, -4.6f);
        Draw(arrow, "arrow", 80, 80);
        arrow.SetActive(false);
        GameObject reset = null;
        foreach (var b in MainButtons)
        {
            // "LeaderboardButton" becomes "leaderboard" and "MediationTestButton" becomes
            // "mediationtest".
            string sprite = b.name.Replace("Button", "").ToLowerInvariant();
            BlinkButton button = Button<BlinkButton>(b.name, sprite, root, b.x, b.y, 1.6f, menu, b.method);
            if (b.name == "ResetButton")
                reset = button.gameObject;
            if (b.name != "ShareButton")
                continue;
            // The share button also starts its own share animation.
            button.gameObject.AddComponent<Animator>();
            button.gameObject.AddComponent<shareAnimator>();
            // A second BasicButton on the same object, aimed at itself with shareAnimate, next to
            // the BlinkButton aimed at the menu.
            Add<BasicButton>(button.gameObject, "_cachedTransform", button.transform, "_target", button.gameObject,
                "_methodName", "shareAnimate");
        }

        // Big buttons in MainMenu.EBigButton order, hidden until ProcessBigButton picks one. The bonus ones
        // start with their collider off, so their first OnEnable sets them up.
        GameObject gift = Big("GiftButton", root, true);
        // z -0.1 puts the gift icon just in front of the button's backing.
        GameObject giftIcon = Obj("GiftIcon", gift, 0f, 0f, -0.1f);
        Add<GiftButton>(gift, "_cachedCollider", gift.GetComponent<BoxCollider2D>(),
            "_renderers", new Renderer[] { gift.GetComponent<SpriteRenderer>(), Draw(giftIcon, "gift", 150, 150) },
            "_giftIcon", giftIcon.transform, "_rotateSettings", S("angleY", 12f, "time", 0.5f, "easeType", "easeInOutSine"),
            "_hitSettings", S("giftInitialScale", Vector3.one, "giftTargetScale", Vector3.one * 1.25f, "giftDelayToScale", 0.2f,
                "giftScaleTime", 0.15f, "giftScaleTotalTime", 0.9f, "giftScaleEaseType", "easeInOutQuad"));
        GameObject skin = Big("SkinButton", root, false);
        GameObject circle = Obj("SkinCircle", skin, 0f, 0f, 0.1f);
        Draw(circle, "circle", 260, 260);
        Add<SkinButton>(skin, "_cachedTransform", skin.transform, "_circle", circle.transform,
            "_cachedRenderer", Draw(Obj("SkinPicture", skin, 0f, 0f, -0.1f), "skin1", 100, 100),
            "_animSettings", S("buttonTime", 0.4f, "buttonEaseType", "easeOutBack", "circleScale", 1.15f, "circleTime", 0.6f,
                "circleEaseType", "easeInOutSine"));
        GameObject reward = Big("RewardButton", root, true);
        SpriteRenderer rewardBack = reward.GetComponent<SpriteRenderer>();
        GameObject video = Obj("VideoIcon", reward, -0.4f, 0.3f, -0.1f);
        GameObject rewardMushroom = Obj("RewardMushroom", reward, 0.5f, -0.4f, -0.1f);
        TextMesh value = Text("RewardValue", reward, 0f, -0.9f, "");
        // The ColorFlicker Add inside the argument list runs first, so the flicker is added to the
        // object before the RewardButton.
        Add<RewardButton>(reward, "_cachedCollider", reward.GetComponent<BoxCollider2D>(),
            "_renderers", new Renderer[]
            {
                rewardBack, Draw(video, "video", 100, 80), Draw(rewardMushroom, "mushroom", 70, 70), value.GetComponent<MeshRenderer>(),
            },
            "_videoIcon", video.transform, "_mushroom", rewardMushroom, "_valueTextMesh", value, "_valueFormat", "+{0}",
            "_animSettings", S("time", 0.6f, "easeType", "easeInOutSine"),
            "_hitSettings", S("delayToHit", 0.3f, "delayAfterHit", 0.5f),
            "_flicker", Add<ColorFlicker>(reward, "_cachedRenderer", rewardBack, "_delayBetweenFlicks", 0.4f,
                "_colors", new[] { new Color(1f, 1f, 1f, 1f), new Color(1f, 0.9f, 0.5f, 1f) }));

        // _roots moves the logo and the buttons together. _bigButtons follows MainMenu.EBigButton
        // order: gift, skin, reward.
        Set(menu, "_animSettings", S("transTime", 0.4f, "transEaseType", "easeInOutQuad"), "_bigButtonSFXDelay", 0.3f,
            "_arrowNewPlayers", arrow, "_resetButton", reset, "_roots", new[] { logoRoot, root }, "_playButton", play,
            "_playersButton", players, "_bigButtons",
            new MonoBehaviour[] { gift.GetComponent<GiftButton>(), skin.GetComponent<SkinButton>(), reward.GetComponent<RewardButton>() });
        return menu;
    }

    private static GameObject Big(string name, GameObject parent, bool back)
    {
        // All three big buttons share the spot (-2, -3.2) at z -1 on the UI layer.
        GameObject go = Obj(name, parent, -2f, -3.2f, -1f, UI);
        if (back)
            Draw(go, "big_button", 260, 260);
        // A 260-pixel backing is 2.6 units, the same as the box. Only the button without a
        // backing, the skin one, starts with its box enabled.
        Box(go, 2.6f, 2.6f).enabled = !back;
        go.SetActive(false);
        return go;
    }

    private static TutorialMenu BuildTutorial()
    {
        GameObject go = Obj("TutorialMenu");
        TutorialMenu menu = go.AddComponent<TutorialMenu>();
        GameObject root = Obj("TutorialButtons", go, 0f, -6.5f);
        GameObject picture = Obj("TutorialPicture", go, 1.5f, 2.5f);
        SpriteRenderer pictureRenderer = Draw(picture, "tutorial", 400, 300);
        Localized("TutorialText", picture, 0f, -2f, "TUTORIAL");
        picture.SetActive(false);
        MuteButton sound = Button<MuteButton>("SoundButton", "sound_on", root, -4f, 0f, 1.6f, menu, "OnSoundUp");
        // Each mute button keeps its own off sprite, and _type tells the two kinds apart.
        Set(sound, "_type", MuteButton.EType.SFX, "_muteSprite", Spr("sound_off", 160, 160));
        MuteButton music = Button<MuteButton>("MusicButton", "music_on", root, -2f, 0f, 1.6f, menu, "OnMusicUp");
        Set(music, "_type", MuteButton.EType.Music, "_muteSprite", Spr("music_off", 160, 160));
        GameObject noAds = Button<BlinkButton>("NoAdsButton", "no_ads", root, 0f, 0f, 1.6f, menu, "OnAdsUp").gameObject;
        GameObject restore = Button<BlinkButton>("RestoreButton", "restore", root, 2f, 0f, 1.6f, menu, "OnRestoreUp").gameObject;
        // The no-ads and restore buttons start hidden, while rate stays visible.
        noAds.SetActive(false);
        restore.SetActive(false);
        Button<BlinkButton>("RateButton", "rate", root, 4f, 0f, 1.6f, menu, "OnRatingUp");
        Set(menu, "_cachedTransform", go.transform, "_buttonsRoot", root, "_pictureRenderer", pictureRenderer,
            "_muteButtons", new[] { sound, music }, "_purchaseButtons", new[] { noAds, restore },
            "_animSettings", S("transTime", 0.4f, "transEaseType", "easeInOutQuad"));
        return menu;
    }

    private static PlayersMenu BuildPlayers()
    {
        GameObject go = Obj("PlayersMenu");
        PlayersMenu menu = go.AddComponent<PlayersMenu>();
        GameObject grid = Obj("PlayersGrid", go);
        GameObject arrow = Obj("ScrollArrow", grid, 4.6f, 0f);
        Draw(arrow, "scroll_arrow", 80, 120);
        arrow.SetActive(false);
        // The grid and scroll arrow start hidden until the window opens.
        grid.SetActive(false);
        GameObject marker = Obj("CurrentPageMarker", go);
        Draw(marker, "page_current", 40, 40);
        marker.SetActive(false);
        GameObject close = Close("PlayersClose", go, menu);
        Localized("PlayersTitle", close, -5.75f, -1.5f, "PLAYERS");

        // Template player button on the UI layer. Its 2 by 2 box matches the 200-pixel art.
        GameObject source = Obj("PlayerButton", null, 0f, 0f, 0f, UI);
        Box(source, 2f, 2f);
        PlayerButton sourceButton = Add<PlayerButton>(source, "_cachedTransform", source.transform,
            "_cachedRenderer", Draw(source, "locked", 200, 200));
        Engine.Prefab(source);
        GameObject facebook = Obj("FacebookButton", null, 0f, 0f, 0f, UI);
        // Scaled by 1.2, so its 200-pixel art and radius-1 circle both grow to 2.4 units across.
        facebook.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        GameObject icon = Obj("FacebookIcon", facebook, 0f, 0f, -0.1f);
        SpriteRenderer iconRenderer = Draw(icon, "facebook", 120, 120);
        FacebookPlayerButton facebookButton = Add<FacebookPlayerButton>(facebook, "_cachedTransform", facebook.transform,
            "_cachedRenderer", Draw(facebook, "facebook_locked", 200, 200), "_cachedCollider", Circle(facebook, 1f, true),
            "_picture", icon,
            "_flicker", Add<SpriteFlicker>(icon, "_cachedRenderer", iconRenderer, "_delayBetweenFlicks", 0.5f,
                "_sprites", new[] { Spr("facebook", 120, 120), Spr("facebook", 120, 120) }), "openURL", "");
        Engine.Prefab(facebook);
        GameObject pageMarker = Obj("PageMarker");
        Draw(pageMarker, "page_marker", 30, 30);
        Engine.Prefab(pageMarker);

        // 2 pages x 3 columns x 3 rows gives 18, matching Skins. The facebook number, link and
        // icon arrays have one entry each.
        Set(menu, "_closeButton", close, "_buttonsRoot", grid, "_sourceButton", sourceButton, "_facebookButton", facebookButton,
            "_facebookNumber", new[] { 5 }, "_facebookURL", new[] { "https://facebook.com/examplestudio" },
            "_facebookIcon", new[] { Spr("facebook_skin", 120, 120) }, "_defaultOpen", 1, "_pagesCount", 2, "_columnsCount", 3,
            "_rowsCount", 3, "_buttonsRootPos", new Vector2(0f, 1.3f), "_gap", new Vector2(0.4f, 0.4f),
            "_prices", new[] { 20, 25, 30, 35, 40 },
            "_animSettings", S("totalTime", 0.6f, "easeType", "easeOutBack", "scaleFrom", 0f),
            "_animPageSettings", S("totalTime", 0.3f, "easeType", "easeInOutQuad", "scaleFrom", 0f),
            "_currentPageMarker", marker, "_pageMarker", pageMarker, "_pageMarkerSize", 0.6f, "_arrowScrolling", arrow);
        // Kept for InputController, which Build adds after BuildGui.
        _players = menu;
        return menu;
    }

    private static InfoMenu BuildInfo()
    {
        GameObject go = Obj("InfoMenu");
        InfoMenu menu = go.AddComponent<InfoMenu>();
        GameObject text = Localized("InfoText", go, 0f, 3f, "INFO").gameObject;
        // Both buttons send their method to NativeCommon, so _native has to exist by now.
        Button<BasicButton>("OtherAppHop", "other_app_hop", text, -2.5f, -6f, 2.4f, _native, "OpenOtherAppsHop");
        Button<BasicButton>("OtherAppTurn", "other_app_turn", text, 2.5f, -6f, 2.4f, _native, "OpenOtherAppsTurn");
        // The text and its two buttons start hidden.
        text.SetActive(false);
        Set(menu, "_closeButton", Close("InfoClose", go, menu), "_text", text);
        return menu;
    }

    // Eleven items named in DebugMenu.EItem order, each with its minus and plus buttons.
    private static DebugMenu BuildDebug()
    {
        GameObject go = Obj("DebugMenu");
        DebugMenu menu = go.AddComponent<DebugMenu>();
        GameObject items = Obj("DebugItems", go);
        DebugItem[] list = new DebugItem[DebugSteps.Length];
        for (int i = 0; i < list.Length; i++)
        {
            // The name comes from casting the index to DebugMenu.EItem. If DebugSteps outgrew the
            // enum, a bare number would become the name.
            string name = ((DebugMenu.EItem)i).ToString();
            // Rows run from y 7.5 down to -7.5 in steps of 1.5 for the eleven items.
            TextMesh text = Text(name, items, 0f, 7.5f - 1.5f * i, "");
            list[i] = Add<DebugItem>(text.gameObject, "_item", i, "_debugMenu", menu, "_textMesh", text, "_stepValue", DebugSteps[i]);
            // The minus and plus buttons sit at x ±4.6 and target this DebugItem, so OnMinus and
            // OnPlus reach the right value.
            Button<BasicButton>("Debug" + name + "Minus", "minus", text.gameObject, -4.6f, 0f, 1.2f, list[i], "OnMinus");
            Button<BasicButton>("Debug" + name + "Plus", "plus", text.gameObject, 4.6f, 0f, 1.2f, list[i], "OnPlus");
        }
        items.SetActive(false);
        Set(menu, "_closeButton", Close("DebugClose", go, menu), "_itemsRoot", items, "_debugItems", list);
        _debug = menu;
        return menu;
    }

    // A window's close button (Window.Start pins it to the top right corner, so its art and collider
    // lie below and left of that point), hidden until it opens.
    private static GameObject Close(string name, GameObject parent, Window window)
    {
        GameObject go = Button<BlinkButton>(name, "close", parent, 0f, 0f, 1.4f, window, "OnCloseUp").gameObject;
        // Pivot Vector2.one anchors the art at its top-right corner, so the 140 pixels, 1.4 units,
        // extend below and left. This replaces the centred sprite Button drew.
        Sprite corner = Sprite.Create(new Texture2D(140, 140), new Rect(0, 0, 140, 140), Vector2.one, 100f);
        corner.name = "close";
        go.GetComponent<SpriteRenderer>().sprite = corner;
        // The offset of -0.7 moves the 1.4 box to span -1.4 to 0 on both axes, over the art.
        go.GetComponent<BoxCollider2D>().offset = new Vector2(-0.7f, -0.7f);
        go.SetActive(false);
        return go;
    }

    // A UI button that sends method to target when InputController hits its collider.
    private static T Button<T>(string name, string sprite, GameObject parent, float x, float y, float size, Component target, string method)
        where T : BasicButton
    {
        GameObject go = Obj(name, parent, x, y, -1f, UI);
        // Size is in world units and art is 100 pixels per unit, so 1.6 gives 160 pixels and the
        // sprite matches its box.
        int pixels = (int)(size * 100f);
        SpriteRenderer renderer = Draw(go, sprite, pixels, pixels);
        Box(go, size, size);
        // Target is stored as its GameObject, which receives the method name.
        return Add<T>(go, "_cachedTransform", go.transform, "_cachedRenderer", renderer, "_target", target.gameObject,
            "_methodName", method);
    }

    private static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, int layer = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        // The layer is set per object and not inherited, so children of UI objects stay on layer 0
        // unless given a layer.
        go.layer = layer;
        return go;
    }

    private static Sprite Spr(string name, int w, int h)
    {
        Sprite sprite;
        // The first call fixes the size. A later call with another size gets the first sprite, so
        // "mushroom" is always 70 by 70.
        if (!_sprites.TryGetValue(name, out sprite))
        {
            // Centre pivot at 100 pixels per unit: a 340 by 50 sprite is 3.4 by 0.5 units.
            sprite = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100f);
            sprite.name = name;
            _sprites[name] = sprite;
        }
        return sprite;
    }

    private static SpriteRenderer Draw(GameObject go, string sprite, int w, int h)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Spr(sprite, w, h);
        return renderer;
    }

    private static TextMesh Text(string name, GameObject parent, float x, float y, string text)
    {
        GameObject go = Obj(name, parent, x, y, -1f);
        // A MeshRenderer is added first, so the text is drawn and `show` finds it as a Renderer.
        go.AddComponent<MeshRenderer>();
        TextMesh mesh = go.AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    private static TextMesh Localized(string name, GameObject parent, float x, float y, string key)
    {
        // The text shows the key itself until Localizer replaces it.
        TextMesh text = Text(name, parent, x, y, key);
        Add<Localizer>(text.gameObject, "KEY", key);
        return text;
    }

    private static BoxCollider2D Box(GameObject go, float w, float h)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        // Every box is a trigger. Solid shapes come only from Circle.
        box.isTrigger = true;
        return box;
    }

    private static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
        return circle;
    }

    private static AudioSource Source(GameObject parent, string clip)
    {
        AudioSource source = Obj("Sound" + clip, parent).AddComponent<AudioSource>();
        // 22050 samples at 44100 Hz make half a second of mono.
        source.clip = AudioClip.Create(clip, 22050, 1, 44100, false);
        return source;
    }

    // Values of a serialized struct field: name, value pairs.
    private sealed class Fields
    {
        /// <summary>
        /// Alternating field names and values, like Set's arguments.
        /// </summary>
        public object[] Pairs;
    }

    /// <summary>
    /// The wrapper lets Convert tell a struct value apart from an array of pairs.
    /// </summary>
    private static Fields S(params object[] pairs)
    {
        return new Fields { Pairs = pairs };
    }

    private static T Add<T>(GameObject go, params object[] pairs) where T : Component
    {
        // Fields are written right after AddComponent, before this helper returns the component.
        T component = go.AddComponent<T>();
        Set(component, pairs);
        return component;
    }

    // Sets fields by name (private ones and those of base types too) from name, value pairs.
    private static void Set(object target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            FieldInfo field = null;
            // Walks from the runtime type up through its bases with DeclaredOnly. A private field
            // declared on a base class, such as Element's _cachedTransform when setting a Ring, is
            // still found, and the most-derived declaration wins.
            for (System.Type t = target.GetType(); t != null && field == null; t = t.BaseType)
                field = t.GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                     BindingFlags.DeclaredOnly);
            if (field == null)
                throw new System.MissingFieldException(target.GetType().Name, (string)pairs[i]);
            field.SetValue(target, Convert(pairs[i + 1], field.FieldType));
        }
    }

    // Fits a value to a field's type: structs from Fields, enums from names or numbers, arrays element by
    // element, a GameObject or its Transform from either, numbers between numeric types.
    private static object Convert(object value, System.Type type)
    {
        // Null and already-assignable values pass through, such as a string for a string field or
        // an enum value of the right type.
        if (value == null || type.IsInstanceOfType(value))
            return value;
        if (value is Fields fields)
        {
            // Set writes into the boxed instance, and that same box is returned and stored by
            // SetValue. Writing to an unboxed copy would lose the values.
            object boxed = System.Activator.CreateInstance(type);
            Set(boxed, fields.Pairs);
            return boxed;
        }
        if (type.IsEnum)
            return value is string name ? System.Enum.Parse(type, name, true) : System.Enum.ToObject(type, value);
        if (type.IsArray)
        {
            // Each element is converted on its own, so an array of renderers can fill an array of
            // Transforms.
            IList list = (IList)value;
            System.Array array = System.Array.CreateInstance(type.GetElementType(), list.Count);
            for (int i = 0; i < list.Count; i++)
                array.SetValue(Convert(list[i], type.GetElementType()), i);
            return array;
        }
        if (type == typeof(GameObject))
            return ((Component)value).gameObject;
        if (type == typeof(Transform))
            return value is GameObject go ? go.transform : ((Component)value).transform;
        // Anything left goes through numeric conversion, such as an int 1920 into a float field.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
