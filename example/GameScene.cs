/*
 * Creates the whole object tree for one run and returns its root still switched off, so no
 * behaviour wakes while fields are being wired. Activating the root then wakes Home and the two
 * managers with every reference already set, while GamePlay, the effect node and the panels stay
 * off until switched on. A second call first destroys the tree made by the call before it. The
 * private helpers each make one named child node at a local position and attach one component, and
 * the layout is expressed through their arguments.
 */
using System;
using System.Linq;
using dorteDex;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the saved scene holds it: every object that the scripts' fields
/// name, wired as in the editor, under an inactive root that the caller activates. Units are the
/// world's; the UI lies under a canvas scaled 0.01, so a lane (GamePlayManager.distance 150) is
/// 1.5 apart, as wide as the path's end half-width (dist1).
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The root returned by the latest call and the one the next call destroys, so at most one
    /// built tree is alive.
    /// </summary>
    static GameObject last;

    public static GameObject Build()
    {
        if (last != null) UnityEngine.Object.Destroy(last);
        var root = last = new GameObject("Scene");
        // Switched off before anything is added: in Unity, a behaviour attached under an inactive
        // object gets no Awake or OnEnable until it is activated, so no behaviour reads half-set
        // fields.
        root.SetActive(false);
        Application.identifier = "com.company.game";

        var manager = Add<GameManager>("GameManager", root.transform);
        var sound = Add<SoundManager>("SoundManager", root.transform);
        // One source per channel that SoundManager plays on, so music, game-play sounds and the
        // ship's sound each replace only their own clip.
        sound.audioBG = sound.gameObject.AddComponent<AudioSource>();
        sound.audioGamePlay = sound.gameObject.AddComponent<AudioSource>();
        sound.audioPlayer = sound.gameObject.AddComponent<AudioSource>();
        // Assets names each clip from the prefix and its index (music0, music1), and the counts
        // cover SoundManager's indices: two background clips, game-play ids 0 to 7, and one player
        // clip.
        sound.clipsBG = Assets<AudioClip>("music", 2);
        sound.clipsGamePlay = Assets<AudioClip>("sound", 8);
        sound.clipsPlayer = Assets<AudioClip>("move", 1);

        // Home: four buttons that the sequence scales, and the menu tile's path.
        var home = Add<HomeManager>("Home", root.transform);
        home.spriteSounds = Assets<Sprite>("sound", 2);
        // Each lambda forwards the pressed Button to its handler. The order matters because index
        // 3 must be the sound button, whose Image is taken below. These positions are world units,
        // since Home is not under the scaled canvas.
        home.trnBtn = new[]
        {
            Button("Play", home, 0, -1, b => home.OnClickPlay(b)),
            Button("More", home, -1.5f, -3, b => home.OnClickMore(b)),
            Button("Rate", home, 0, -3, b => home.OnClickRate(b)),
            Button("Sound", home, 1.5f, -3, b => home.OnClickSound(b)),
        };
        home.imgSound = home.trnBtn[3].GetComponent<Image>();
        var menu = Add<WayPointManager>("Menu", home);
        // Three nodes from y 4 down to 0; the tile starts on the first of them.
        menu.wayPoint0 = new[] { Node("Menu0", menu, 0, 4), Node("Menu1", menu, 0, 2), Node("Menu2", menu, 0, 0) };
        menu.trnTile = Sprite("MenuTile", menu, 0, 4, "tile0");
        // Keys (0, WayPointManager.min) and (1, WayPointManager.max), as Curve pairs its
        // arguments.
        menu.curve = Curve(0, WayPointManager.min, 1, WayPointManager.max);

        // GamePlay: the path and its rows in world units.
        var play = Add<GamePlayManager>("GamePlay", root.transform);
        // Starts off, so only Home runs at first; GamePlay's behaviours wake when it is switched
        // on.
        play.gameObject.SetActive(false);
        manager.trnScene = new[] { home.transform, play.transform };
        play.dataGame = new DataGame();
        var way = play.wayPoint = Add<WayPoint>("WayPoint", play);
        // Five points down the path, named by index: i = 3 gives Point3 at (0, -2.6).
        way.points = new[] { 4.5f, 3, 1, -2.6f, -4.5f }.Select((y, i) => Node("Point" + i, way, 0, y)).ToArray();
        // The edges run from a half-width of 0.5 at the top (y 4.5) to 1.5 at the bottom (y -4.5),
        // with the centre line between them.
        way.trnLeft = new[] { Node("Left0", way, -0.5f, 4.5f), Node("Left1", way, -1.5f, -4.5f) };
        way.trnRight = new[] { Node("Right0", way, 0.5f, 4.5f), Node("Right1", way, 1.5f, -4.5f) };
        way.trnCenter = new[] { Node("Center0", way, 0, 4.5f), Node("Center1", way, 0, -4.5f) };
        way.curve = Curve(0, 0.3f, 0.65f, 1, 1, 1.2f);
        way.curveMove = Curve(0, 0, 0.65f, 1, 1, 1);
        way.curveSpeed = Curve(0, 0, 1, 0.5f);
        way.arrSpriteTileNormal = Assets<Sprite>("tile", 6);
        way.arrSpriteTileStar = Assets<Sprite>("star", 2);
        way.spriteBomb = new Sprite { name = "bomb" };
        // Six rows, Row0 to Row5, each a Turn tied back to the path and holding three stone tiles
        // at local x -1, 0 and 1.
        way.lsTurn = Enumerable.Range(0, 6).Select(i =>
        {
            var turn = Add<Turn>("Row" + i, way);
            turn.wayPoint = way;
            turn.child = new[] { -1, 0, 1 }.Select(x =>
            {
                var tile = Sprite("stone", turn, x, 0, "tile0");
                // Radius 0.4 in world units, since rows are not under the canvas; with the ship's
                // 0.3, a tile and the ship touch when their centres are less than 0.7 apart.
                tile.gameObject.AddComponent<CircleCollider2D>().radius = 0.4f;
                return tile;
            }).ToArray();
            return turn;
        }).ToArray();
        // Play begins with the first row.
        play.turn = way.lsTurn[0];
        play.effManager = Add<EffectManager>("Effects", play);
        // Made under the root rather than GamePlay and switched off at once, so it neither shows
        // nor runs until activated.
        play.effManager.goEff = Sprite("Effect", root.transform, 0, 0, "burst").gameObject;
        play.effManager.goEff.SetActive(false);
        // Placed at the top end of the path, y 4.5.
        play.trnHd = Sprite("Hd", play, 0, 4.5f, "hd");
        Add<Test>("Test", play);

        // The canvas.
        var ui = Node("Canvas", play, 0, 0);
        // At this scale, 100 UI units make one world unit.
        ui.localScale = Vector3.one * 0.01f;
        var ship = play.player = Add<Player>("Ship", ui);
        play.SpaceShip = ship.transform;
        // y -200 on the canvas is world y -2 at its 0.01 scale.
        ship.transform.localPosition = new Vector3(0, -200);
        // Radius 30 in canvas units is 0.3 in the world.
        ship.gameObject.AddComponent<CircleCollider2D>().radius = 30;
        play.skeAni = Add<SkeletonGraphic>("Character", ship);
        // Hidden returns the GameObject, which is what these fields hold.
        ship.fail = Hidden(Image("Fail", ship, 0, 0, "fail"));
        ship.effStar = Hidden(Image("EffStar", ship, 0, 0, "effStar"));
        ship.effFever = Hidden(Image("EffFever", ship, 0, 0, "effFever"));
        ship.effFail = Hidden(Image("EffFail", ship, 0, 0, "effFail"));
        // Left and Right ignore the pressed Button and pass only the direction, -1 or 1.
        Button("Left", ui, -250, -420, b => play.ClickButton(-1));
        Button("Right", ui, 250, -420, b => play.ClickButton(1));
        Button("Pause", ui, 230, 430, b => play.OnClickPause(b));
        play.txtScore = Text("Score", ui, 0, 450, "00");
        play.txtCombo = Text("Combo", ui, 0, 300, "0");
        // Stays hidden until something activates it.
        play.txtCombo.gameObject.SetActive(false);
        play.fever = Hidden(Image("Fever", ui, -230, 430, "fever"));
        play.curveText = Curve(0, 0, 0.6f, 1.2f, 1, 1);

        var progress = play.progress = Add<Progress>("Progress", ui);
        progress.transform.localPosition = new Vector3(0, 380);
        progress.dx = 400;
        progress.dy = 20;
        // At 50 percent of the 400-wide track, the bar starts 200 wide, as the sizeDelta below
        // sets.
        progress.percent = 50;
        progress.imgProgress = Image("Bar", progress, 0, 0, "bar").gameObject.AddComponent<RectTransform>();
        progress.imgProgress.sizeDelta = new Vector2(200, 20);
        progress.txtLevel = Text("Level", progress, 230, 0, "01");

        var ready = play.ready = Add<Ready>("Ready", ui);
        // Index 0 shows the ready image and index 1 the go image.
        ready.imgReady = new[] { Image("Ready0", ready, 0, 0, "ready").GetComponent<Image>(), Image("Ready1", ready, 0, 0, "go").GetComponent<Image>() };
        var effUp = play.effUp = Add<EffUp>("EffUp", ui);
        effUp.imgFever = Hidden(Image("FeverPop", effUp, 0, 100, "feverPop")).GetComponent<Image>();
        effUp.imgLevelUp = Hidden(Image("LevelUp", effUp, 0, 100, "levelUp")).GetComponent<Image>();
        effUp.curve = Curve(0, 0, 0.5f, 1.2f, 1, 1);

        // The panels: Pause offers the video, GameOver goes on to Result.
        var panels = play.panelManager = Add<PanelManager>("Panels", ui);
        // All panels start off, and each panel below is also hidden inside it.
        panels.gameObject.SetActive(false);
        // The pause panel's four buttons are its children, so they show and hide with it.
        panels.trnPause = Hidden(Image("PausePanel", panels, 0, 0, "panel")).transform;
        Button("Resume", panels.trnPause, 0, 100, b => panels.OnClickResume(b));
        Button("MoreLife", panels.trnPause, 0, 0, b => panels.OnClickMoreLive(b));
        Button("Home", panels.trnPause, -100, -100, b => panels.OnClickHome(b));
        Button("Replay", panels.trnPause, 100, -100, b => panels.OnClickReplay(b));
        panels.trnGameOver = Hidden(Image("GameOverPanel", panels, 0, 0, "panel")).transform;
        panels.txtCountDown = Text("CountDown", panels.trnGameOver, 0, 0, "");
        panels.trnResult = Hidden(Image("ResultPanel", panels, 0, 0, "panel")).transform;
        panels.txtScore = Text("ResultScore", panels.trnResult, 0, 100, "0");
        Button("Okie", panels.trnResult, 0, 0, b => panels.OnClickOkie(b));
        Button("Home", panels.trnResult, -100, -100, b => panels.OnClickHome(b));
        Button("Replay", panels.trnResult, 100, -100, b => panels.OnClickReplay(b));
        return root;
    }

    /// <summary>
    /// Parents first without keeping the world position, then sets the local one, so x and y are
    /// measured in the parent's units and scale.
    /// </summary>
    static Transform Node(string name, Component parent, float x, float y)
    {
        var node = new GameObject(name).transform;
        node.SetParent(parent.transform, false);
        node.localPosition = new Vector3(x, y);
        return node;
    }

    /// <summary>
    /// The component shares the node's name; Add&lt;T&gt;("Home", root.transform) gives a child
    /// named Home at the parent's origin.
    /// </summary>
    static T Add<T>(string name, Component parent) where T : Component, new() => Node(name, parent, 0, 0).gameObject.AddComponent<T>();

    /// <summary>
    /// A world sprite: the renderer gets a new sprite named after the last argument.
    /// </summary>
    static Transform Sprite(string name, Component parent, float x, float y, string sprite)
    {
        var node = Node(name, parent, x, y);
        node.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return node;
    }

    /// <summary>
    /// The UI counterpart of Sprite, attaching an Image instead of a SpriteRenderer.
    /// </summary>
    static Transform Image(string name, Component parent, float x, float y, string sprite)
    {
        var node = Node(name, parent, x, y);
        node.gameObject.AddComponent<Image>().sprite = new Sprite { name = sprite };
        return node;
    }

    static Text Text(string name, Component parent, float x, float y, string text)
    {
        var label = Node(name, parent, x, y).gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The image's sprite takes the button name in lower case ("Play" gives "play"), and the
    /// listener hands the pressed Button to the callback.
    /// </summary>
    static Transform Button(string name, Component parent, float x, float y, Action<Button> onClick)
    {
        var button = Image(name, parent, x, y, name.ToLower()).gameObject.AddComponent<Button>();
        button.onClick.AddListener(() => onClick(button));
        return button.transform;
    }

    /// <summary>
    /// Switches the node off and returns its GameObject, for fields that hold one or for
    /// GetComponent.
    /// </summary>
    static GameObject Hidden(Transform node)
    {
        node.gameObject.SetActive(false);
        return node.gameObject;
    }

    /// <summary>
    /// Named by prefix and index: ("tile", 6) gives tile0 to tile5.
    /// </summary>
    static T[] Assets<T>(string name, int count) where T : UnityEngine.Object, new() =>
        Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();

    /// <summary>
    /// Even positions are times and odd ones values: (0, 0.3, 0.65, 1, 1, 1.2) gives keys (0, 0.3),
    /// (0.65, 1) and (1, 1.2). An odd count runs past the array when reading the last time's value.
    /// </summary>
    static AnimationCurve Curve(params float[] timesAndValues) =>
        new AnimationCurve(timesAndValues.Where((v, i) => i % 2 == 0).Select((t, i) => new Keyframe(t, timesAndValues[2 * i + 1])).ToArray());
}
