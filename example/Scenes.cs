// The engine host's part: builds the Loader and Main scenes as the Unity scenes hold them, with
// inspector values of its own, and plays the touches, the physics' contacts and the buttons.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Scenes
{
    public const string GrabTag = "Grab";

    // What the host drives and reads in the scene built last.
    public SceneLoad sceneLoad;
    public Main main;
    public Player player;
    public PlayerSegment playerSegment;
    public ArmSegment leftArm, rightArm;
    public GameObject startGrab, signInButton, noAdsButton, loadPanel, wornCrown;
    public Crown crown;
    public UI_TouchArea touchArea;
    public UI_PanelController panel;
    public UI_SoundToggle soundToggle;
    public Text score, best, fps;
    public Camera camera;

    public void Register()
    {
        Engine.AddScene("Loader", BuildLoader);
        Engine.AddScene("Main", BuildMain);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        go.transform.parent = parent;
        return go;
    }

    void BuildLoader()
    {
        Make("PlayerData").AddComponent<PlayerDataController>();
        GameObject sound = Make("Sound");
        sound.AddComponent<SoundController>();
        sound.AddComponent<PlayerAudio>();
        sound.AddComponent<AudioSource>();
        GameObject loader = Make("Loader");
        GooglePlayController googlePlay = Make("GooglePlay").AddComponent<GooglePlayController>();
        googlePlay.m_googlePlayError = new GooglePlayEvent();
        googlePlay.m_signInButton = Make("SignInButton", loader.transform);
        Make("Shop").AddComponent<SoomlaShopController>();
        MoneyMaker ads = Make("Ads").AddComponent<MoneyMaker>();
        ads.m_advertScoreLimit = 10;
        ads.m_advertAfterDeathCount = 3;
        ads.m_advertFinished = new AdvertEvent();
        ads.m_advertSkipped = new AdvertEvent();
        ads.m_advertError = new AdvertEvent();
        sceneLoad = Make("SceneLoad", loader.transform).AddComponent<SceneLoad>();
    }

    void BuildMain()
    {
        main = Make("Main").AddComponent<Main>();

        startGrab = MakeGrab("StartGrab", 0, 4);
        startGrab.SetActive(true);
        startGrab.GetComponent<AutoDisable>().m_isStartingGrab = true;
        GameObject grab = MakeGrab("Grab", 0, 0);
        GameObject longGrab = MakeGrab("LongGrab", 0, 0);
        GameObject longGrabPoint = Make("LongGrabPoint", longGrab.transform, 1, 0);
        longGrabPoint.AddComponent<SpriteRenderer>();
        longGrabPoint.AddComponent<AutoDisable>();

        GameObject segment = Make("Segment");
        segment.SetActive(false);
        segment.AddComponent<DistanceJoint2D>();
        segment.AddComponent<Rigidbody2D>();
        GameObject hand = Make("Hand");
        hand.SetActive(false);
        hand.AddComponent<Rigidbody2D>();
        hand.AddComponent<DistanceJoint2D>().enabled = false;
        hand.AddComponent<SpringJoint2D>().enabled = false;
        hand.AddComponent<SpriteRenderer>();
        hand.AddComponent<CircleCollider2D>();
        hand.AddComponent<HandSegment>();

        GameObject body = Make("Player", Make("PlayerRoot").transform, 0, 2);
        body.AddComponent<Rigidbody2D>().isKinematic = true;
        player = body.AddComponent<Player>();
        playerSegment = body.AddComponent<PlayerSegment>();
        leftArm = MakeArm(body, "LeftArm", -0.3f, true, segment, hand);
        rightArm = MakeArm(body, "RightArm", 0.3f, false, segment, hand);
        leftArm.m_arm = Make("LeftShoulder", body.transform, -0.3f, 2.3f);
        rightArm.m_arm = Make("RightShoulder", body.transform, 0.3f, 2.3f);
        leftArm.m_arm.AddComponent<DistanceJoint2D>();
        rightArm.m_arm.AddComponent<DistanceJoint2D>();
        GameObject head = Make("Head", body.transform, 0, 2.6f);
        wornCrown = Make("WornCrown", head.transform, 0, 3);
        wornCrown.AddComponent<SpriteRenderer>().enabled = false;
        wornCrown.AddComponent<Rigidbody2D>().isKinematic = true;
        playerSegment.m_leftArm = leftArm;
        playerSegment.m_rightArm = rightArm;
        playerSegment.m_leftEye = Make("LeftEye", head.transform).AddComponent<Animator>();
        playerSegment.m_rightEye = Make("RightEye", head.transform).AddComponent<Animator>();

        GameObject crownObject = Make("Crown");
        crownObject.AddComponent<SpriteRenderer>().enabled = false;
        crownObject.AddComponent<Rigidbody2D>().isKinematic = true;
        crownObject.AddComponent<Animator>();
        crown = crownObject.AddComponent<Crown>();
        crown.m_speed = 10;
        crown.m_offset = new Vector3(0, 1);
        crown.m_confetti = Make("Confetti").AddComponent<ParticleSystem>();
        crown.m_confetti2 = Make("Confetti2").AddComponent<ParticleSystem>();
        crown.m_playerWornCrown = wornCrown;
        player.m_crown = crown;
        player.m_beatHighScoreEvent = new PlayerEvent();
        player.m_PlayerDeadEvent = new PlayerEvent();
        Main mainScript = main;
        player.m_PlayerDeadEvent.AddListener(p => mainScript.LoadLevel("Main"));

        RandomGrabPointFactory factory = Make("Factory").AddComponent<RandomGrabPointFactory>();
        factory.m_grab = grab;
        factory.m_longGrab = longGrab;
        factory.m_startGrab = startGrab;
        factory.m_poolSize = 5;
        factory.m_forwardDistance = 3;
        factory.m_upDistance = 1.5f;
        factory.m_downDistance = -1.5f;
        factory.m_jumpDistance = 5;
        factory.m_upDownArcDegrees = 30;
        factory.m_seed = 42;
        factory.m_startForwardGrabs = 3;
        factory.m_highScoreLine = crownObject.transform;

        GameObject cameraObject = Make("Camera", null, 2, 2);
        cameraObject.transform.position = new Vector3(2, 2, -10);
        camera = cameraObject.AddComponent<Camera>();
        CamFollow follow = cameraObject.AddComponent<CamFollow>();
        follow.target = body;
        follow.offset = new Vector3(2, 0);
        cameraObject.AddComponent<CamResize>();

        Transform canvas = Make("Canvas").transform;
        UI_ScoreDisplay display = Make("ScoreDisplay", canvas).AddComponent<UI_ScoreDisplay>();
        score = display.m_currentScoreUI = Make("Score", canvas).AddComponent<Text>();
        best = display.m_highScoreUI = Make("Best", canvas).AddComponent<Text>();
        player.m_scoreDisplay = display;

        panel = Make("Panel", canvas).AddComponent<UI_PanelController>();
        signInButton = panel.m_signInButton = Make("SignInButton", canvas);
        noAdsButton = panel.m_noAdvertButton = Make("NoAdsButton", canvas);
        panel.m_buttonAudio = new AudioClip { name = "Button" };
        GameObject toggle = Make("SoundButton", canvas);
        toggle.AddComponent<Image>();
        soundToggle = toggle.AddComponent<UI_SoundToggle>();
        soundToggle.m_onSprite = new Sprite { name = "SoundOn" };
        soundToggle.m_offSprite = new Sprite { name = "SoundOff" };

        touchArea = Make("TouchArea", canvas).AddComponent<UI_TouchArea>();
        touchArea.m_playerSegment = playerSegment;
        touchArea.m_menuAnimator = Make("Menu", canvas).AddComponent<Animator>();
        touchArea.m_textFadeAnimator = Make("TapText", canvas).AddComponent<Animator>();

        loadPanel = Make("LoadPanel", canvas);
        loadPanel.AddComponent<Animator>().AddClip("Fade", 1, "RemovePanel");
        loadPanel.AddComponent<MainLoadFade>();

        GameObject fpsObject = Make("FPS", canvas);
        fps = fpsObject.AddComponent<Text>();
        fpsObject.AddComponent<DebugFPS>();
    }

    /// <summary>A grab point: inactive, as a prefab, until the factory or the scene uses it.</summary>
    static GameObject MakeGrab(string name, float x, float y)
    {
        GameObject grab = Make(name, null, x, y);
        grab.SetActive(false);
        grab.tag = GrabTag;
        grab.AddComponent<SpriteRenderer>();
        grab.AddComponent<CircleCollider2D>();
        grab.AddComponent<Rigidbody2D>().isKinematic = true;
        grab.AddComponent<GrabberPoolElement>();
        grab.AddComponent<AutoDisable>().m_aliveTime = 3;
        return grab;
    }

    ArmSegment MakeArm(GameObject body, string name, float x, bool attached, GameObject segment, GameObject hand)
    {
        GameObject armObject = Make(name, body.transform, x, 2.3f);
        armObject.AddComponent<Rigidbody2D>();
        armObject.AddComponent<LineRenderer>();
        ArmSegment arm = armObject.AddComponent<ArmSegment>();
        arm.m_armLength = 1.5f;
        arm.m_noSegments = 3;
        arm.m_segmentPrefab = segment;
        arm.m_handPrefab = hand;
        arm.m_attachedBody = startGrab.GetComponent<Rigidbody2D>();
        arm.m_isAttached = attached;
        arm.m_speed = 5;
        arm.m_handColor = attached ? new Color32(255, 200, 0, 255) : new Color32(0, 160, 255, 255);
        return arm;
    }

    /// <summary>Runs one command and the frames it takes.</summary>
    public void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case "down": touchArea.OnPointerDown(new PointerEventData()); break;
            case "up": touchArea.OnPointerUp(new PointerEventData()); break;
            case "grab": Grab(argument == "left" ? leftArm : rightArm); break;
            case "fall": player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10); break;
            case "wait": Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture)); return;
            case "click": Click(argument); break;
            case "ad": Advertisement.Close(argument == "skip" ? ShowResult.Skipped : ShowResult.Finished); break;
            case "pause": Engine.Pause(true); Engine.Pause(false); break;
            case "quit": Application.Quit(); return;
            default: Console.WriteLine("commands: down, up, grab left|right, fall, wait S, click signin|leaderboard|achievements|noads|sound, ad finish|skip, pause, quit"); return;
        }
        Engine.Frame();
    }

    /// <summary>
    /// The physics: the hand leaves the point it was last joined to and touches the next grab
    /// point ahead of those held; the body then hangs below it.
    /// </summary>
    void Grab(ArmSegment arm)
    {
        HandSegment hand = HandOf(arm);
        Rigidbody2D previous = hand.GetComponent<DistanceJoint2D>().connectedBody;
        if (previous)
            hand.gameObject.SendMessage("OnCollisionExit2D", new Collision2D { collider = previous.GetComponent<Collider2D>() });
        float from = new[] { leftArm, rightArm }.Where(a => a.m_isAttached)
            .Select(a => HandOf(a).GetComponent<DistanceJoint2D>().connectedBody.transform.position.x)
            .DefaultIfEmpty(player.transform.position.x).Max();
        Collider2D next = GrabPoints().FirstOrDefault(c => c.transform.position.x > from + 0.01f);
        if (!next)
            return;
        Touch(hand, next);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        player.transform.position = next.transform.position + new Vector3(0, -2);
    }

    /// <summary>The physics reporting that a hand touched a point.</summary>
    public static void Touch(HandSegment hand, Collider2D point) =>
        hand.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D
        {
            collider = point,
            contacts = new[] { new ContactPoint2D { point = point.transform.position } },
        });

    public static HandSegment HandOf(ArmSegment arm) => Enumerable.Range(0, arm.transform.childCount)
        .Select(i => arm.transform.GetChild(i).GetComponent<HandSegment>()).First(h => h);

    /// <summary>The grab points that can be touched, nearest first.</summary>
    public Collider2D[] GrabPoints() => GameObject.FindGameObjectsWithTag(GrabTag)
        .Select(go => go.GetComponent<Collider2D>()).Where(c => c.enabled).OrderBy(c => c.transform.position.x).ToArray();

    /// <summary>The grab points ahead of the player.</summary>
    public Collider2D[] PointsAhead() => GrabPoints().Where(c => c.transform.position.x > player.transform.position.x + 0.01f).ToArray();

    void Click(string button)
    {
        GameObject shown = button == "signin" ? signInButton : button == "noads" ? noAdsButton : null;
        if (shown && !shown.activeSelf)
            return;
        panel.ButtonSound();
        switch (button)
        {
            case "signin": panel.SignIn(); break;
            case "leaderboard": panel.ShowLeaderBoard(); break;
            case "achievements": panel.ShowAchievements(); break;
            case "noads": panel.RemoveAds(); break;
            case "sound": soundToggle.OnClick(); break;
        }
    }

    /// <summary>What the screen shows, on one line.</summary>
    public string Status()
    {
        if (!main)
            return "loading";
        string Hand(ArmSegment arm) => arm.m_isAttached ? "holds" : "free";
        string buttons = (signInButton.activeSelf ? " signin" : "") + (noAdsButton.activeSelf ? " noads" : "");
        string points = string.Join(" ", PointsAhead()
            .Select(c => c.GetComponent<GrabberPoolElement>().ScoreAmount + "@" + c.transform.position));
        return $"score {score.text} best {best.text} | left {Hand(leftArm)}, right {Hand(rightArm)} | {(player.PlayerAlive ? "alive" : "dead")}"
            + (wornCrown.GetComponent<SpriteRenderer>().enabled ? " crowned" : "")
            + $" | buttons{buttons} | sound {soundToggle.GetComponent<Image>().sprite.name}"
            + (loadPanel.activeSelf ? " | load panel" : "") + (Advertisement.isShowing ? " | ad showing" : "")
            + $" | {fps.text} | camera {camera.transform.position} | ahead {points}";
    }
}
