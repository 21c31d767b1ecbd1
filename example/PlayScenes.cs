/*
 * Builds every play scene, since Scenes.Build sends FreeMode, Level1 to Level10 and any other
 * unmatched name here, and each gets the same objects. BuildPlay sets up a camera under a shaker,
 * the balloon and its guard, the score and game-over UI, a background maker fed with prefab sets,
 * and an inactive tutorial manager. Part gives each scrolling piece a circle collider and a sprite
 * of its own name at a local position. Hurdle adds a tag and a Rigidbody2D, and Segment lays the
 * pieces out up the y axis.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>FreeMode and Level1 to Level10 hold the same objects.</summary>
    static void BuildPlay(string name)
    {
        var shaker = Add<Shaker>("Shaker");
        shaker.shakeDuration = 0.5f;
        shaker.shakeSpeed = 2;
        shaker.shakeAmount = 1;
        // The camera is a child of the Shaker object, so moving that object carries the camera
        // with it.
        var cam = Obj("Main Camera", shaker.gameObject);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<SetResulation>();

        var b = Add<CheckBallonCollision>("Ballon");
        var ballon = b.gameObject;
        ballon.tag = "Player";
        ballon.layer = 11;
        ballon.transform.position = new Vector3(0, -20, 0);
        ballon.AddComponent<SpriteRenderer>();
        b.colliderMain = ballon.AddComponent<CircleCollider2D>();
        // The balloon holds two circle colliders on one object, and the effector one is 0.2 units
        // wider than the main one (3.7 against 3.5).
        b.colliderEffector = ballon.AddComponent<CircleCollider2D>();
        b.colliderMain.radius = 3.5f;
        b.colliderEffector.radius = 3.7f;
        Obj("BallonBoost", ballon, false);
        b.ballonAnim = Obj("BallonBurst", null, false);
        // Each gets four sprites, such as Shape1 to Shape4, the same count as the store's items.
        b.shapesImg = Arts("Shape");
        b.guardsImg = Arts("Guard");

        var guard = Obj("Guard");
        guard.transform.position = new Vector3(0, -10, 0);
        guard.AddComponent<BoxCollider>();
        // The Drag script is given the guard's own transform as the object to drag.
        guard.AddComponent<Drag>().DragObject = guard.transform;
        guard.AddComponent<Rigidbody2D>();
        guard.AddComponent<CircleCollider2D>();
        b.guardImg = guard.AddComponent<SpriteRenderer>();
        b.guard = guard;
        var hit = guard.AddComponent<CheckColloionScript>();
        hit.collidePartical = guard.AddComponent<ParticleSystem>();
        hit.collideSound = guard.AddComponent<AudioSource>();
        Obj("GuardBoost", guard, false);
        hit.coinAnim = Panel("CoinAnim");
        hit.boostUpTxt = Label("BoostUpText", null, "Speed up!").gameObject;
        hit.boostUpTxt.transform.localPosition = new Vector3(1000, 0, 0);

        b.scoreText = Label("ScoreText", null, "0");
        b.DiamondText = Label("DiamondText", null, "0");
        b.GameOver = Panel("GameOver");
        b.GameOver.transform.localPosition = new Vector3(-912, 0, 0);
        b.finalScore = Label("FinalScore", b.GameOver);
        b.finalDiamand = Label("FinalDiamond", b.GameOver);
        b.continueBtn = Btn("ContinueBtn", b.GameOver, false);
        b.storeTutorial = Panel("StoreTutorial", b.GameOver);
        b.circlImg = Add<Image>("CountRing", b.GameOver);
        b.circlImg.fillAmount = 0;
        b.counttext = Label("CountText", b.GameOver, "10");
        b.ReviveCollider = Obj("ReviveCollider", null, false);
        b.ReviveCollider.AddComponent<CircleCollider2D>();
        b.panel = Panel("Panel");

        var bg = Add<CreatBg>("CreatBg");
        bg.Levels = Set("Default");
        bg.LevelsTree = Set("Trees");
        bg.LevelsShapes = Set("Shapes");
        bg.LevelsFantasy = Set("Fantasy");
        // BgCount is raised before each use, from 1 to 5 once the cycle repeats.
        bg.bgs = new GameObject[6];
        for (int i = 0; i < 6; i++) bg.bgs[i] = Engine.Prefab(() => Background("Bg" + i));
        // At 15 units a second the first segment passes -50 after about 3.3 s.
        bg.currentLevel = Segment("Segment").transform;
        bg.currentBg = Background("Bg").transform;
        bg.speed = 15;
        // WinPanel is created active, unlike the Panel default, and raised to local y 100.
        bg.GameWinPanal = Panel("WinPanel", null, true);
        bg.GameWinPanal.transform.localPosition = new Vector3(0, 100, 0);
        bg.helpPanal = Panel("HelpPanel");
        bg.tutorialText = Label("TutorialText", null, "Keep the balloon safe").gameObject;
        bg.tutorialText.transform.localPosition = new Vector3(1000, 0, 0);

        // The tutorial manager starts inactive, and so do its children: the text, the hand
        // indicator and both tutorial steps.
        var tm = Add<TutorialManager>("TutorialManager", null, false);
        bg.tutrialManager = tm.gameObject;
        tm.expText = Label("ExpText", tm.gameObject);
        tm.indicator = Obj("Indicator", tm.gameObject, false).transform;
        Add<SpriteRenderer>("Hand", tm.indicator.gameObject).sprite = Art("Hand");
        var drag = Add<DragTutorial>("DragTutorial", tm.gameObject);
        drag.movementTime = 2;
        drag.explanation = "Drag the guard";
        drag.hasIndicator = true;
        drag.indicatorPosition = guard.transform;
        var collide = Add<CollisionTutorial>("CollisionTutorial", tm.gameObject);
        collide.order = 1;
        collide.collisionCount = 3;
        collide.explanation = "Knock the hurdles away";
    }

    /// <summary>
    /// Appends 1 to 4 to the name, so Arts("Guard") gives Guard1, Guard2, Guard3 and Guard4 in that
    /// order.
    /// </summary>
    static Sprite[] Arts(string name) => new[] { Art(name + 1), Art(name + 2), Art(name + 3), Art(name + 4) };

    static GameObject[] Set(string kind)
    {
        var set = new GameObject[6];
        for (int i = 0; i < 6; i++) set[i] = Engine.Prefab(() => Segment(kind + (i + 1)));
        return set;
    }

    static GameObject Background(string name)
    {
        var go = Obj(name);
        go.AddComponent<MoveBg>();
        go.AddComponent<SpriteRenderer>().sprite = Art(name);
        return go;
    }

    /// <summary>A segment of hurdles and pickups.</summary>
    static GameObject Segment(string name)
    {
        var seg = Obj(name);
        seg.AddComponent<MoveBg>();
        // Hurdles stand at rising local y: a fixed one at 20, a moving group at 40, a spinning one
        // at 60 and the blast group at 80. Pickups sit at 30 and 50, and the dropper at 90.
        Hurdle("Hurdle", Obj("Hurdles", seg), 0, 20);
        var mover = Add<ObjectMovingItween>("MovingHurdles", seg);
        mover.transform.localPosition = new Vector3(-8, 40, 0);
        mover.x = 8;
        mover.y = 40;
        mover.time = 2;
        Hurdle("MovingHurdle", mover.gameObject, 0, 0);
        var spinner = Add<ObjectRotatingItween>("SpinningHurdles", seg);
        spinner.transform.localPosition = new Vector3(6, 60, 0);
        spinner.z = 360;
        spinner.time = 3;
        Hurdle("SpinHurdle", spinner.gameObject, 4, 0);
        var blast = Obj("HurdleBlast", seg);
        blast.transform.localPosition = new Vector3(0, 80, 0);
        Obj("BlastEffect", blast, false);
        // The three blast pieces land at x -2, 0 and 2 (2 * i - 4), and their tag replaces the
        // Hurdle tag that Hurdle gave them.
        for (int i = 1; i <= 3; i++) Hurdle("BlastPiece" + i, blast, 2 * i - 4, 0).tag = "HurdleBlast";
        Part("BoostUpSpeed", seg, -10, 30).tag = "BoostUpSpeed";
        Part("CoinsUp", seg, 10, 50).tag = "CoinsUp";
        // The rock is itself a hurdle of the segment, at (12, 95), and the dropping script gets
        // its Rigidbody2D.
        Part("DropingScript", seg, 0, 90).AddComponent<DropingScript>().rock = Hurdle("Rock", seg, 12, 95).GetComponent<Rigidbody2D>();
        // This part sits 30 units below the segment's origin, the only piece placed under it.
        Part("DestroyObjectSxriptForAll", seg, 0, -30).AddComponent<DestroyObjectSxriptForAll>();
        Part("HurdleCollionScript", seg, -12, 70).AddComponent<HurdleCollionScript>();
        return seg;
    }

    /// <summary>
    /// Positions are local to the parent, so a piece moves with its segment.
    /// </summary>
    static GameObject Part(string name, GameObject parent, float x, float y)
    {
        var go = Obj(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<SpriteRenderer>().sprite = Art(name);
        return go;
    }

    /// <summary>
    /// A hurdle is a Part with the Hurdle tag and a Rigidbody2D, and a caller that sets a tag
    /// afterwards overwrites it.
    /// </summary>
    static GameObject Hurdle(string name, GameObject parent, float x, float y)
    {
        var go = Part(name, parent, x, y);
        go.tag = "Hurdle";
        go.AddComponent<Rigidbody2D>();
        return go;
    }
}
