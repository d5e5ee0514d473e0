// The game's scenes, built in code as Unity loads them from scene files, with the scripts' fields
// filled by name. Art and sound are blank placeholders from Resources.Load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The loaded scene's prefabs by name, for the place command.</summary>
    public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    static readonly DetectObject.ObjectName[] Fruits = Enum.GetValues<DetectObject.ObjectName>()
        .Where(n => n != DetectObject.ObjectName.Bomb && n != DetectObject.ObjectName.None).ToArray();

    public static void Register()
    {
        var builders = new Dictionary<string, Action> { ["Instance"] = Instance, ["main"] = Menu, ["OnePlayer"] = OnePlayer, ["TwoPlayer"] = TwoPlayer, ["Practice"] = Practice };
        foreach (var scene in builders)
        {
            Engine.RegisterScene(scene.Key, () =>
            {
                prefabs.Clear();
                scene.Value();
            });
        }
    }

    static void Instance()
    {
        Camera();
        Fill(Make("InstanceScene").AddComponent<InstanceScene>(), new { timeNextScene = 2f, nextSceneName = "main" });
    }

    static void Menu()
    {
        Camera();
        var mainPanel = Make("MainPanel");
        var panelSetting = Make("PanelSetting", 0, 0, mainPanel.transform);
        panelSetting.AddComponent<Animator>();
        var musicBtn = Make("MusicButton", -1, 1, panelSetting.transform);
        musicBtn.AddComponent<Image>();
        var soundBtn = Make("SoundButton", 1, 1, panelSetting.transform);
        soundBtn.AddComponent<Image>();
        Fill(Make("MainController").AddComponent<MainController>(), new
        {
            panelSetting, musicBtn, soundBtn,
            musicSpriteOn = Art("music_on"), musicSpriteOff = Art("music_off"), soundSpriteOn = Art("sound_on"), soundSpriteOff = Art("sound_off")
        });
        Fill(Make("GoToScene").AddComponent<GoToScene>(), new { panelExit = Make("PanelExit", active: false), mainPanel });
    }

    static void OnePlayer()
    {
        var camera = Camera();
        var score = Round();
        score.PanelGameOver.AddComponent<Shara>().camera = camera;
        Fill(Rig<PlayerAimingD>("Player", -6, 1), new { bullets = new[] { ArrowPrefab() }, lunching_arrow_sound = Clips("bow_shot") });
    }

    static void TwoPlayer()
    {
        Camera();
        var score = Round();
        score.scoreTwo = Label("ScoreTwo", "0", 7, 4.5f);
        Make("Multi_Touch_System_K").AddComponent<Multi_Touch_System_K>();
        var arrow = ArrowPrefab();
        Fill(Rig<Player_Aiming_K>("PlayerOne", -6, 1), new { bullets = new[] { arrow }, lunching_arrow_sound = Clips("bow_shot_one") });
        Fill(Rig<Player_Two_Aiming_K>("PlayerTwo", 6, -1), new { bullets = new[] { arrow }, lunching_arrow_sound = Clips("bow_shot_two") });
        Fill(Make("Timer").AddComponent<Timer>(), new { minute = 1, secund = 0, time = Label("Time", "01:00", 0, 4.5f) });
    }

    static void Practice()
    {
        Camera();
        Fill(Rig<PlayerBowShooting_0>("Player", -6, 1), new { bullet = ArrowPrefab(), lunching_arrow_sound = Clips("bow_shot") });
    }

    /// <summary>What both rounds share: score and panels, pause, spawning, slicing and the destroyer zones.</summary>
    static ScoreController Round()
    {
        Make("GlobalVariables").AddComponent<GlobalVariables>();
        var mainPanel = Make("MainPanel");
        var panelPause = Make("PanelPause", active: false);
        var gameOver = Make("PanelGameOver", active: false);
        var score = Fill(Make("ScoreController").AddComponent<ScoreController>(), new
        {
            mainPanel, panelPause, PanelGameOver = gameOver,
            score = Label("Score", "0", -7, 4.5f),
            ScorePanelGameOver = Label("ScoreGameOver", "", 0, 1, gameOver.transform),
            bestScore = Label("BestScore", "", 0, 0, gameOver.transform),
            OnePlayerWin = Make("OnePlayerWin", active: false),
            TwoPlayerWin = Make("TwoPlayerWin", active: false),
            DrawPlayer = Make("DrawPlayer", active: false)
        });
        Fill(Make("GoToScene").AddComponent<GoToScene>(), new { panelPause, mainPanel });
        Make("SupportableSlicer").AddComponent<SupportableSlicer>().splatter = Clips("splatter");
        var splash = Prefab("Splash");
        Fill(Make("SpawnController").AddComponent<SpawnController>(), new
        {
            startPos = Make("SpawnStart", -5, -6).transform,
            endPos = Make("SpawnEnd", 5, -6).transform,
            fruit = Fruits.Select(kind => Target(kind, DetectObject.ObjectType.Fruit, splash)).ToArray(),
            bomb = new[] { Target(DetectObject.ObjectName.Bomb, DetectObject.ObjectType.Bomb, splash) }
        });
        // Solid, so that falling fruit and pieces collide with them; an arrow's trigger enters them.
        foreach (var (name, x, y, width, height) in new[] { ("DestroyerBottom", 0f, -9f, 1000f, 3f), ("DestroyerLeft", -12f, 0f, 2f, 1000f), ("DestroyerRight", 12f, 0f, 2f, 1000f) })
        {
            var zone = Make(name, x, y);
            zone.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
            zone.AddComponent<ObjectDestroyer>();
        }
        return score;
    }

    /// <summary>A fruit or bomb: a body, with a child on layer 8 that holds the sprite, a solid collider and DetectObject.</summary>
    static GameObject Target(DetectObject.ObjectName kind, DetectObject.ObjectType type, GameObject effect)
    {
        var root = Prefab(kind.ToString());
        root.AddComponent<Rigidbody2D>().mass = 2;
        var child = Make(kind.ToString(), 0, 0, root.transform);
        child.layer = 8;
        child.AddComponent<SpriteRenderer>().sprite = Art(kind.ToString());
        child.AddComponent<CircleCollider2D>();
        Fill(child.AddComponent<DetectObject>(), new { typeObject = type, nameObject = kind, effect });
        return root;
    }

    /// <summary>The arrow in flight: tip and tail points, a trigger collider on a child, juice of each fruit and a flash.</summary>
    static GameObject ArrowPrefab()
    {
        var root = Prefab("Arrow");
        var body = root.AddComponent<Rigidbody2D>();
        body.mass = 3;
        root.AddComponent<SpriteRenderer>().sprite = Art("arrow");
        var shaft = Make("shaft", 0, 0, root.transform).AddComponent<BoxCollider2D>();
        shaft.size = new Vector2(1.6f, 0.1f);
        shaft.isTrigger = true;
        Fill(root.AddComponent<ArrowControllerD>(), new
        {
            isFollowTrajectory = true,
            bulletRigidbody = body,
            point = Make("point", 0.8f, 0, root.transform).transform,
            endPoint = Make("endPoint", -0.8f, 0, root.transform).transform,
            effectArrow = Fruits.Select(kind => Prefab("Juice" + kind).AddComponent<ParticleSystem>()).ToArray(),
            explosion = Prefab("Flash"),
            impact = Clips("impact"),
            pomeSlice = Clips("slice")
        });
        return root;
    }

    /// <summary>
    /// A bow rig facing right (side 1) or left (side -1): the arms 0.5 apart, the bow point 1 from the
    /// left arm, so k = 0.5; the held arrow in the drawing hand, and the string on the bow.
    /// </summary>
    static T Rig<T>(string name, float x, float side) where T : MonoBehaviour, new()
    {
        var root = Make(name, x, -1).transform;
        Transform Part(string part, float px, float py, Transform parent, float turn = 0, bool body = false)
        {
            var go = Make(part, px, py, parent);
            go.transform.localRotation = Quaternion.Euler(0, 0, turn);
            if (body)
            {
                go.AddComponent<Rigidbody2D>().isKinematic = true;
            }
            return go.transform;
        }
        var R_arm = Part("R_arm", -0.2f * side, 0.5f, root, 90 * side);
        var L_arm = Part("L_arm", 0.3f * side, 0.5f, root, 90 * side);
        var R_arm_part = Part("R_arm_part", 0, 0.5f, R_arm, body: true);
        R_arm_part.gameObject.AddComponent<HingeJoint2D>().enabled = false;
        var L_arm_part = Part("L_arm_part", 0, -0.5f, L_arm, body: true);
        var bow = Part("bow", 0, -0.5f, L_arm_part, body: true);
        var arrow = Part("arrow", 0, 0, R_arm_part, -90, true).gameObject;
        arrow.AddComponent<SpriteRenderer>().sprite = Art("arrow");
        return Fill(root.gameObject.AddComponent<T>(), new
        {
            R_arm, L_arm, R_arm_part, L_arm_part, bow, arrow,
            head = Part("head", 0, 1.2f, root),
            bow_point = Part("bow_point", 0, 0, bow),
            R_arm_spr_rnd = R_arm.gameObject.AddComponent<SpriteRenderer>(),
            bowstring = Part("bowstring", 0, 0, bow).gameObject.AddComponent<LineRenderer>()
        });
    }

    /// <summary>Sets the script's fields from the same-named properties of values, as a scene fills them.</summary>
    static T Fill<T>(T script, object values) where T : MonoBehaviour
    {
        foreach (var property in values.GetType().GetProperties())
        {
            typeof(T).GetField(property.Name).SetValue(script, property.GetValue(values));
        }
        return script;
    }

    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        Engine.MarkPrefab(go);
        prefabs[name] = go;
        return go;
    }

    static Camera Camera()
    {
        var go = Make("MainCamera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    static Text Label(string name, string text, float x, float y, Transform parent = null)
    {
        var label = Make(name, x, y, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Sprite Art(string name) => Resources.Load<Sprite>(name);

    static AudioClip[] Clips(params string[] names) => names.Select(Resources.Load<AudioClip>).ToArray();
}
