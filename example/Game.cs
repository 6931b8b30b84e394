using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity would load from the project settings and the scene files: layers,
/// collisions, the Permeate axis, the build's scene list, and the objects each scene holds.
/// </summary>
public static class Game
{
    static readonly string[] Scenes = { "MainMenu", "LevelSelect", "W0Level1", "W0Level2", "W1Level1" };

    public static void Setup()
    {
        // Settings are static; a second call changes nothing.
        if (UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings > 0)
        {
            return;
        }
        string[] layers = { "Player", "Permatter", "Permeating", "Spikes", "PermatterSpikes", "LevelBounds" };
        for (int i = 0; i < layers.Length; i++)
        {
            Host.NameLayer(8 + i, layers[i]);
        }
        Host.NameLayer(16, "Enemy");
        Physics2D.IgnoreLayerCollision(10, 0);
        Physics2D.IgnoreLayerCollision(10, 11);
        Physics2D.IgnoreLayerCollision(10, 16);
        Host.SetAxis("Permeate", KeyCode.LeftShift);
        Host.AddScene("Assets/Scenes/MainMenu.unity", MainMenuScene);
        Host.AddScene("Assets/Scenes/LevelSelect.unity", LevelSelectScene);
        foreach (string level in Scenes.Skip(2))
        {
            Host.AddScene("Assets/Scenes/" + level + ".unity", LevelScene);
        }
    }

    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent, false);
        made.transform.localPosition = new Vector2(x, y);
        return made;
    }

    static GameObject MakeUi(string name, Transform parent, float x = 0, float y = 0)
    {
        // The RectTransform takes the Transform's place and keeps its position.
        GameObject made = Make(name, x, y);
        made.AddComponent<RectTransform>();
        made.transform.SetParent(parent, false);
        return made;
    }

    static Text Label(GameObject target, string text)
    {
        Text label = target.AddComponent<Text>();
        label.text = text;
        return label;
    }

    static BoxCollider2D Box(GameObject target, float width, float height, int layer = 0, bool trigger = false)
    {
        target.layer = layer;
        BoxCollider2D box = target.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Data()
    {
        Make("PermeateData").AddComponent<PermeateData>();
    }

    // Built inactive so the clip is set before BackgroundAudio.Awake plays it.
    static void Music(string clip)
    {
        GameObject music = Make("Music");
        music.SetActive(false);
        music.AddComponent<AudioSource>();
        music.AddComponent<BackgroundAudio>().musicTrack = new AudioClip(clip);
        music.SetActive(true);
    }

    static void Selector(Transform menu)
    {
        GameObject selector = MakeUi("Selector", menu);
        selector.tag = "Selector";
        selector.AddComponent<Image>();
    }

    // A menu's buttons, in hierarchy order, each showing its name or the given label.
    static void Buttons(Transform menu, float dx, float dy, params string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            string[] parts = names[i].Split('|');
            GameObject button = MakeUi(parts[0], menu, i * dx, i * dy);
            button.tag = "UIButton";
            Label(button, parts[parts.Length - 1]);
        }
    }

    static void MainMenuScene()
    {
        Data();
        Music("menu music");
        Make("Key Logger").AddComponent<testController>();
        GameObject menu = MakeUi("Main Menu", null);
        menu.AddComponent<MainMenu>();
        Selector(menu.transform);
        Buttons(menu.transform, 0, -100, "MM NG/C|New Game", "MM Quit|Quit");
    }

    static void LevelSelectScene()
    {
        GameObject menu = MakeUi("Level Select", null);
        menu.AddComponent<LevelSelectMenu>();
        Selector(menu.transform);
        GameObject template = MakeUi("Level Template", menu.transform);
        template.tag = "UIButton";
        template.AddComponent<Image>();
        Label(MakeUi("Text", template.transform), "");
        GameObject world = MakeUi("World Template", menu.transform);
        world.AddComponent<Image>();
        Label(MakeUi("Text", world.transform), "");
        GameObject difficulty = MakeUi("Difficulty", null);
        difficulty.AddComponent<Text>();
        difficulty.AddComponent<DisplayDifficulty>();
    }

    static void LevelScene()
    {
        Data();
        Box(Make("Ground", 0, -10), 100, 20);
        Box(Make("Wall", -51, 5), 2, 10);
        Box(Make("Permatter Floor", 60, -10), 20, 20, 9);

        GameObject player = Make("Player", 0, 0.5f);
        player.tag = "Player";
        Box(player, 1, 1, 8);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>().sprite = new Sprite("player", new Vector2(1, 1));
        player.AddComponent<Animator>();
        PlayerAudioManager sounds = player.AddComponent<PlayerAudioManager>();
        sounds.jumpAudio = new AudioClip("jump");
        sounds.startPermeateAudio = new AudioClip("enter ground");
        sounds.releasePermeateAudio = new AudioClip("leave ground");
        sounds.takeDamageAudio = new AudioClip("damage");
        player.AddComponent<PermeateController>();
        player.AddComponent<Player>();
        GameObject camera = Make("Main Camera", 0, 0, player.transform);

        GameObject arrow = Make("Arrow");
        arrow.tag = "PermeateArrow";
        arrow.AddComponent<SpriteRenderer>();
        arrow.AddComponent<ArrowPointForPermeate>().sprite = new Sprite("arrow", new Vector2(1, 1));

        foreach (float amount in new[] { 0.5f, 0.8f })
        {
            GameObject background = Make("Background " + amount, 0, 5);
            background.AddComponent<SpriteRenderer>().sprite = new Sprite("background", new Vector2(20, 10));
            Paralax paralax = background.AddComponent<Paralax>();
            paralax.cam = camera;
            paralax.paralaxAmount = amount;
        }

        GameObject coin = Make("Coin", 4, 0.5f);
        CircleCollider2D ring = coin.AddComponent<CircleCollider2D>();
        ring.radius = 0.5f;
        ring.isTrigger = true;
        coin.AddComponent<SpriteRenderer>().sprite = new Sprite("coin", new Vector2(1, 1));
        CoinPickup pickup = coin.AddComponent<CoinPickup>();
        pickup.coinAudio = new AudioClip("coin");
        pickup.volume = 0.5f;

        TextTriggerWall wall = Box(Make("Text Wall", 8, 2), 1, 4, 0, true).gameObject.AddComponent<TextTriggerWall>();
        wall.TextBoxContents = new[] { "Hold Shift ", "to sink into the ground." };
        wall.bold = new[] { true, false };
        wall.italic = new[] { false, false };
        wall.fontSize = new[] { 20, 20 };
        wall.color = new[] { "black", "red" };

        Box(Make("Spikes", 15, 0.5f), 1, 1, 11);

        GameObject enemy = Make("Enemy", 25, 0.5f);
        enemy.tag = "Enemy";
        Box(enemy, 1, 1, 16);
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>();
        MoveEnemyGround patrol = enemy.AddComponent<MoveEnemyGround>();
        patrol.enemy = enemy.transform;
        patrol.moveSpots = new[] { Make("Spot A", 22, 0.5f).transform, Make("Spot B", 28, 0.5f).transform };

        Box(Make("Cake", 40, 0.5f), 1, 1, 0, true).gameObject.AddComponent<CakePickup>();
        Box(Make("Level Bounds", 0, -80), 1000, 100, 13, true);
        Music("level music");
        LevelUi(MakeUi("Canvas", null).transform);
    }

    static void LevelUi(Transform canvas)
    {
        GameObject hud = MakeUi("HUD", canvas);
        hud.AddComponent<UIBase>();
        MakeUi("Losing Health", hud.transform).AddComponent<Image>().color = new Color(1, 0, 0, 1);
        MakeUi("Losing Stamina", hud.transform).AddComponent<Image>().color = new Color(0, 0, 1, 1);
        Bar<UIHealthBar>("Health Bar", canvas);
        Bar<UIStaminaBar>("Stamina Bar", canvas);
        GameObject timer = MakeUi("Timer", canvas);
        timer.AddComponent<Text>();
        timer.AddComponent<UITimer>();

        // The debug overlay and the dialogue box start hidden.
        GameObject debug = MakeUi("Debug Panel", canvas);
        debug.AddComponent<Image>().enabled = false;
        GameObject debugText = MakeUi("Debug Text", debug.transform);
        debugText.AddComponent<Text>().enabled = false;
        debugText.AddComponent<UIDebug>();
        GameObject box = MakeUi("Dialogue Box", canvas);
        box.AddComponent<Image>().enabled = false;
        GameObject panel = MakeUi("Dialogue Panel", box.transform);
        panel.AddComponent<Image>().enabled = false;
        GameObject dialogue = MakeUi("Dialogue Text", panel.transform);
        dialogue.AddComponent<Text>().enabled = false;
        dialogue.AddComponent<DialogueManager>();

        GameObject pause = MakeUi("Pause Menu", canvas);
        pause.AddComponent<PauseMenu>();
        Selector(pause.transform);
        Buttons(pause.transform, 200, 0, "Continue", "Reload", "Main Menu");

        GameObject over = MakeUi("Game Over", canvas);
        over.AddComponent<GameOverMenu>();
        Label(MakeUi("Title", over.transform), "GAME OVER");
        Selector(over.transform);
        Buttons(over.transform, 200, 0, "Reload", "Main Menu");

        GameObject win = MakeUi("You Win", canvas);
        win.AddComponent<YouWinMenu>();
        Label(MakeUi("Title", win.transform), "YOU WIN");
        Label(MakeUi("Score", win.transform), "").gameObject.AddComponent<WinScore>();
        Selector(win.transform);
        Buttons(win.transform, 200, 0, "Next Level", "Reload", "Main Menu");
    }

    // An assembly holding a background that holds the fill.
    static void Bar<T>(string name, Transform canvas) where T : UIBar, new()
    {
        GameObject background = MakeUi("Background", MakeUi(name, canvas).transform);
        background.AddComponent<Image>();
        GameObject fill = MakeUi("Fill", background.transform);
        fill.AddComponent<Image>();
        fill.AddComponent<T>();
    }
}
