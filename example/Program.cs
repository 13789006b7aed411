// The start, in Unity's place: the build list (scene builders with blank art and sound), then typed commands.
using System;
using System.Linq;
using SgLib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Builds the first scene with Install, then runs each line of standard input through Run until
    /// the input ends.
    /// </summary>
    public static void Main()
    {
        Install();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    // Starts the game afresh: the build list, then scene 0.
    public static void Install()
    {
        // Reset destroys every object, including ones kept across scene loads, so a repeated
        // Install (each test constructor calls it) starts with no scripts; SgLib's SoundManager
        // then sees its old Instance as dead and keeps the new one.
        Player.Reset();
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(("1.Menu", Menu));
        SceneManager.scenes.Add(("2.CameraAR", CameraAR));
        // LoadScene sets progress straight to 0.9, so the first Frame's EndFrame destroys the root
        // objects and builds Menu, whose scripts get Awake as they are added; the second Frame
        // runs their Start.
        SceneManager.LoadScene(0);
        Player.Frame();
        Player.Frame();
    }

    // Runs one command, then two frames, so that a scene it loads has started.
    public static void Run(string line)
    {
        // Removing empty entries makes repeated spaces harmless; a blank line returns before the
        // echo and runs no frames.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // The echo marks each command in the log; MenuTests matches text such as "\n>
        // OptimizeQualityMode" across these marks.
        Console.WriteLine("> " + line);
        try
        {
            switch (words[0])
            {
                case "tap":
                    // The point is added to the camera's position. With the AR camera at (0, 0,
                    // -10), "tap 850 300" casts from (850, 300, -10) along +z and meets the
                    // BlueEyes box centred at (850, 300, 0).
                    Input.Tap(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "key":
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "show":
                case "hide":
                    // FindObjectsOfType sees only active objects, and First throws when no
                    // trackable has that name; the catch below prints the message.
                    Object.FindObjectsOfType<TrackableBehaviour>().First(t => t.TrackableName == words[1])
                        .SetStatus(words[0] == "show" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                    break;
                case "wait":
                    // Wait runs its own frames, round(seconds / 0.05), so "wait 0.2" is 4 frames,
                    // and the two frames below are skipped.
                    Player.Wait(float.Parse(words[1]));
                    return;
                default:
                    // A public method of a script in the scene, as a Button's On Click calls it.
                    var press = Object.FindObjectsOfType<MonoBehaviour>().Select(s => (s, handler: s.GetType().GetMethod(words[0], Type.EmptyTypes))).First(p => p.handler != null);
                    press.handler.Invoke(press.s, null);
                    break;
            }
        }
        catch (Exception e)
        {
            // GetBaseException unwraps the TargetInvocationException that Invoke adds, so the
            // script's own message is printed.
            Console.WriteLine($"Cannot run '{line}': {e.GetBaseException().Message}");
        }
        Player.Frame();
        Player.Frame();
    }

    /// <summary>
    /// A new GameObject starts active, so passing false prints a "hidden" line.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.SetActive(active);
        return g;
    }

    static void Menu()
    {
        // UIManager's Awake runs inside AddComponent, before any of the fields below are set; only
        // its Start, in the next frame, sees them.
        var ui = Make("UIManager").AddComponent<UIManager>();
        ui.mainCanvas = Make("MainCanvas");
        ui.backGround = Make("BackGround", ui.mainCanvas);
        ui.menuButton = Make("MenuButton", ui.mainCanvas);
        ui.title = Make("Title", ui.mainCanvas);
        // Camera and loading screens start hidden, so ImgSlide, under LoadingUI, is inactive in
        // the hierarchy too.
        ui.cameraUI = Make("CameraUI", ui.mainCanvas, false);
        ui.listCardUI = Make("ListCardUI", ui.mainCanvas);
        ui.loadingUI = Make("LoadingUI", ui.mainCanvas, false);
        ui.imgSlide = Make("ImgSlide", ui.loadingUI).AddComponent<Image>();
        ui.androidAppStoreUrl = "market://details?id=com.example.arcards";
        ui.shopUI = Make("ShopUI", ui.mainCanvas, false);
        ui.btnItem = Make("BtnItem", ui.shopUI).AddComponent<Button>();
        ui.btnCard = Make("BtnCard", ui.shopUI).AddComponent<Button>();
        ui.btnInApp = Make("BtnInApp", ui.shopUI).AddComponent<Button>();
        // Each shop panel's MoveIn clip puts it at local x 0 and MoveOut at x 2000. InApp starts
        // on screen; Card and Item start off.
        Animation Panel(string name, bool onScreen)
        {
            var panel = new GameObject(name + "Panel");
            // The RectTransform must be added before the parent is set: adding it replaces the
            // object's Transform, and a parent set earlier would stay on the discarded one.
            panel.AddComponent<RectTransform>().localPosition = new Vector3(onScreen ? 0 : 2000, 0, 0);
            panel.transform.parent = ui.shopUI.transform;
            var anim = panel.AddComponent<Animation>();
            (anim.clips[name + "MoveIn"], anim.clips[name + "MoveOut"]) = (new Vector3(0, 0, 0), new Vector3(2000, 0, 0));
            return anim;
        }
        ui.cardAnim = Panel("Card", false);
        ui.inappAnim = Panel("InApp", true);
        ui.itemAnim = Panel("Item", false);

        var sound = Make("SoundManager");
        // The source is set after Awake but before Start, which plays the "music" clip in the next
        // frame.
        var manager = sound.AddComponent<SoundManager>();
        manager.bgmSource = sound.AddComponent<AudioSource>();
        manager.bgmSource.clip = new AudioClip { name = "music" };
        manager.button = new AudioClip { name = "click" };
    }

    static void CameraAR()
    {
        // With identity rotation the camera looks along +z from z = -10, so tap rays pass the
        // cards at z = 0 and the table at z = 5.
        var camera = Make("ARCamera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();

        var dragon = Make("AnimationDragon");
        dragon.AddComponent<AudioSource>();
        var animation = dragon.AddComponent<AnimationDragon>();
        animation.SoundAttack = new[] { new AudioClip { name = "attack" } };
        animation.anim = new Animator[5];

        // Card i sits at x = 100 + 150 i: ClickACube 100, Magican 250, MagicianGirl 400, Obelisk
        // 550, Silfer 700 and BlueEyes 850. The boxes are 100 wide, so a tap in the 50-unit gap
        // between two cards hits neither.
        string[] cards = { "ClickACube", "Magican", "MagicianGirl", "Obelisk", "Silfer", "BlueEyes" };
        for (int i = 0; i < cards.Length; i++)
        {
            var card = Make(cards[i]);
            card.tag = cards[i];
            card.transform.position = new Vector3(100 + 150 * i, 300, 0);
            card.AddComponent<BoxCollider>().size = new Vector3(100, 140, 1);
            card.AddComponent<Renderer>();
            card.AddComponent<TrackableBehaviour>().TrackableName = cards[i];
            var handler = card.AddComponent<DefaultTrackableEventHandler>();
            handler.anim = card.AddComponent<Animator>();
            // The first five cards share their Animators with AnimationDragon. Only BlueEyes gets
            // particles and a PosAppear point at (850, 300, -1); its rotation (0, 1, 0, 0) turns
            // forward (0, 0, 1) into (0, 0, -1).
            if (i < 5) animation.anim[i] = handler.anim;
            else
            {
                handler.par = card.AddComponent<ParticleSystem>();
                handler.posAppear = Make("PosAppear", card).transform;
                handler.posAppear.position = new Vector3(850, 300, -1);
                handler.posAppear.rotation = new Quaternion(0, 1, 0, 0);
            }
            Console.WriteLine($"Card {cards[i]} at {100 + 150 * i} 300");
        }
        var table = Make("Table");
        // The box spans x 50..900 and y 50..150, below every card (y 230..370), so "tap 475 100"
        // can only hit the table.
        table.transform.position = new Vector3(475, 100, 5);
        table.AddComponent<BoxCollider>().size = new Vector3(850, 100, 1);
        Console.WriteLine("Table at 475 100");

        var ar = Make("ARSceen").AddComponent<ARSceen>();
        ar.groupButton = Make("GroupButton", null, false);
        var prefabs = Make("PrefabManager").AddComponent<PrefabManager>();
        // The projectile prefab is a child of PrefabManager, so it is index 0 of listSkill and
        // goes with its parent when the scene is swapped.
        var projectile = Make("Projectile", prefabs.gameObject);
        projectile.AddComponent<Rigidbody>();
        prefabs.listSkill = new() { projectile };
        Make("FactoryController").AddComponent<FactoryController>();
    }
}
