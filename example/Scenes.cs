/*
 * Builds each scene in code and registers the builder with Engine under the scene's name; Engine
 * runs the builder when that scene loads. Round lays out the fruit round: a camera and background,
 * a floor, a controller with its clips, and a spawner whose private fields are filled by
 * reflection with a fruit prefab, sprites, masks and voices. Prototype lays out a test scene of
 * unrelated objects. The helpers below make children, audio sources and polygon outlines for the
 * builders.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes, built in code as a scene file would build them; Unity's editor is not here. Sprites
/// are blank placeholders with a size and physics shapes; clips are named for what they are.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Builders are stored here, not run; registering a name again replaces its builder. Game2End
    /// and Game3Win build the same Game2Controller under different object names.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Game0Title", () =>
        {
            MainCamera();
            new GameObject("Game0Controller").AddComponent<Game0Controller>();
        });
        Engine.AddScene("Game1Play", () => Round(false));
        Engine.AddScene("Game1PlayBackup", () => Round(true));
        Engine.AddScene("Game2End", () => new GameObject("Game2End").AddComponent<Game2Controller>());
        Engine.AddScene("Game3Win", () => new GameObject("Game3Win").AddComponent<Game2Controller>());
        Engine.AddScene("Prototype", Prototype);
    }

    /// <summary>
    /// AddComponent sends Awake at once on a live object, so backgroundSprite is still unset during
    /// Background's Awake and is filled in only afterwards. The camera sits at z -10, while the
    /// scene's objects stay at z 0.
    /// </summary>
    private static void MainCamera()
    {
        var background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>().sprite = new Sprite("background", new Vector2(1, 1));
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<Background>().backgroundSprite = background;
    }

    /// <summary>
    /// backup only chooses BackupSpawnFruits over SpawnFruits. Ground's box spans x -20 to 20 and y
    /// -0.5 to 0.5 in Ground's own space, under Floor at y -4.5.
    /// </summary>
    private static void Round(bool backup)
    {
        MainCamera();
        var floor = new GameObject("Floor") { tag = "floor" };
        var ground = Child(floor, "Ground");
        floor.transform.position = new Vector3(0, -4.5f);
        ground.AddComponent<PolygonCollider2D>().SetPath(0, Box(-20, -0.5f, 20, 0.5f));

        var controller = new GameObject("Game1Controller");
        controller.AddComponent<AudioSource>();
        var game = controller.AddComponent<Game1Controller>();
        game.startSounds = new[] { new AudioClip("start0"), new AudioClip("start1") };
        game.winSound = new AudioClip("win");

        var spawner = new GameObject("FruitSpawner");
        // Both spawner kinds are filled through the same Set calls, so each must declare all of
        // these names as non-public fields of a fitting type.
        MonoBehaviour spawn = backup ? spawner.AddComponent<BackupSpawnFruits>() : spawner.AddComponent<SpawnFruits>();
        var fruitSprites = new[] { new Sprite("apple", new Vector2(2, 2), Circle()), new Sprite("pear", new Vector2(2, 2), Circle()) };
        Set(spawn, "prefabToSpawn", FruitPrefab(fruitSprites[0]));
        Set(spawn, "fruitX", 0f);
        Set(spawn, "fruitY", 2f);
        Set(spawn, "fruitSprites", fruitSprites);
        // Four 3 by 3 masks: cut-left and cut-right split the square at x 0, and slice-left and
        // slice-right split it along the slant from (0.2, -1.5) to (-0.2, 1.5).
        Set(spawn, "maskSprites", new[]
        {
            Mask("cut-left", Box(-1.5f, -1.5f, 0, 1.5f)),
            Mask("cut-right", Box(0, -1.5f, 1.5f, 1.5f)),
            Mask("slice-left", new[] { new Vector2(-1.5f, -1.5f), new Vector2(0.2f, -1.5f), new Vector2(-0.2f, 1.5f), new Vector2(-1.5f, 1.5f) }),
            Mask("slice-right", new[] { new Vector2(0.2f, -1.5f), new Vector2(1.5f, -1.5f), new Vector2(1.5f, 1.5f), new Vector2(-0.2f, 1.5f) }),
        });
        Set(spawn, "playerVocals", new[] { Vocals("voice0"), Vocals("voice1") });
    }

    /// <summary>
    /// Engine.Prefab takes the object out of the live list, so components added straight onto it
    /// get no Awake and no updates until Instantiate copies them. The returned Fruit is enough to
    /// copy the whole object and its children.
    /// </summary>
    private static Fruit FruitPrefab(Sprite sprite)
    {
        var prefab = Engine.Prefab("Fruit");
        prefab.AddComponent<SpriteRenderer>().sprite = sprite;
        prefab.AddComponent<PolygonCollider2D>().SetPath(0, Circle());
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<AudioSource>();
        var fruit = prefab.AddComponent<Fruit>();
        var mesh = prefab.AddComponent<PrototypeMesh>();
        prefab.AddComponent<PlayerCustomisationBehaviour>();
        prefab.AddComponent<AngleSoundController>();
        prefab.AddComponent<MatchBehaviour>();
        // spriteMask is non-public, so it is set by reflection to a SpriteMask on a Mask child.
        Set(fruit, "spriteMask", Child(prefab, "Mask").AddComponent<SpriteMask>());
        mesh.leftFoot = Foot(prefab, "LeftFoot");
        mesh.rightFoot = Foot(prefab, "RightFoot");
        mesh.eye = Child(prefab, "Eye");
        mesh.eye.AddComponent<SpriteRenderer>().sprite = new Sprite("eye", new Vector2(0.3f, 0.3f));
        var hype = Child(prefab, "Hype");
        var hypeRenderer = hype.AddComponent<SpriteRenderer>();
        hypeRenderer.sprite = new Sprite("hype", new Vector2(3, 3));
        hypeRenderer.enabled = false;
        hype.AddComponent<HypeBehaviour>();
        return fruit;
    }

    private static GameObject Foot(GameObject fruit, string name)
    {
        var foot = Child(fruit, name);
        foot.AddComponent<SpriteRenderer>().sprite = new Sprite("foot", new Vector2(0.4f, 0.2f));
        foot.AddComponent<LineRenderer>();
        return foot;
    }

    /// <summary>
    /// With gravityScale 0 Physics2D adds no gravity, so Zuko moves only as Movement drives the
    /// body.
    /// </summary>
    private static void Prototype()
    {
        var zuko = new GameObject("Zuko");
        var body = zuko.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        var movement = zuko.AddComponent<Movement>();
        movement.Zuko = body;
        movement.speed = 5;

        var box = Engine.Prefab("Box");
        box.AddComponent<SpriteRenderer>().sprite = new Sprite("box", new Vector2(1, 1));
        new GameObject("Generator").AddComponent<Generator>().boxToGenerate = box;

        var music = new GameObject("Music");
        var board = music.AddComponent<MusicBehaviour>();
        board.pingas = Source(music, "pingas");
        board.pewpew = Source(music, "pewpew");
        board.airhorn = Source(music, "airhorn");
        board.quack = Source(music, "quack");
        board.dead = Source(music, "dead");
        var sounds = new GameObject("Sounds");
        // The theme source is added before Sounds, so it is already on the object when
        // AddComponent sends Sounds its Awake.
        Source(sounds, "theme");
        sounds.AddComponent<Sounds>();

        // The fireball has a body and the target has none. When their boxes overlap, Physics2D
        // sends OnCollisionEnter2D to both, puts the fireball back where it was before that frame
        // and stops it.
        var fireball = new GameObject("Fireball") { tag = "fireball" };
        fireball.transform.position = new Vector3(-6, 0);
        fireball.AddComponent<PolygonCollider2D>().SetPath(0, Box(-0.25f, -0.25f, 0.25f, 0.25f));
        fireball.AddComponent<Rigidbody2D>().gravityScale = 0;
        fireball.AddComponent<FireballBehaviour>().fireballSpeed = 0.1f;
        var target = new GameObject("Target");
        target.transform.position = new Vector3(4, 0);
        target.AddComponent<PolygonCollider2D>().SetPath(0, Box(-0.5f, -0.5f, 0.5f, 0.5f));
        target.AddComponent<TargetBehaviour>();

        var probe = new GameObject("Probe");
        probe.AddComponent<SpriteRenderer>().sprite = new Sprite("probe", new Vector2(2, 1));
        probe.AddComponent<TestingShit>();
        new GameObject("MeshAnnouncer").AddComponent<MeshAnnouncer>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static AudioSource Source(GameObject owner, string clip)
    {
        var source = owner.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    // A private [SerializeField], set as the scene file sets it.
    private static void Set(object target, string field, object value)
    {
        // With these flags GetField finds a non-public instance field by its exact name. A wrong
        // name gives null, so SetValue then throws, and a value of the wrong type throws too.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static Sprite Mask(string name, Vector2[] shape)
    {
        return new Sprite(name, new Vector2(3, 3), shape);
    }

    private static PlayerVocals Vocals(string voice)
    {
        // Range(0, 2) yields 0 and 1, so Vocals("voice0") gets jump clips voice0-jump0 and
        // voice0-jump1, and the same for each kind.
        AudioClip[] Clips(string kind) => Enumerable.Range(0, 2).Select(index => new AudioClip(voice + "-" + kind + index)).ToArray();
        return new PlayerVocals
        {
            jump = Clips("jump"),
            fall = Clips("fall"),
            stableToExtreme = Clips("stableToExtreme"),
            extremeToStable = Clips("extremeToStable"),
            extremeToExtreme = Clips("extremeToExtreme"),
        };
    }

    /// <summary>
    /// Corners run counter-clockwise from bottom-left; Box(-20, -0.5f, 20, 0.5f) is a 40 by 1
    /// strip.
    /// </summary>
    private static Vector2[] Box(float left, float bottom, float right, float top)
    {
        return new[] { new Vector2(left, bottom), new Vector2(right, bottom), new Vector2(right, top), new Vector2(left, top) };
    }

    // An octagon of radius 1, the fruit's outline.
    private static Vector2[] Circle()
    {
        // The angles are 22.5, 67.5 and so on up to 337.5 degrees, so every point is on the unit
        // circle, the first at about (0.92, 0.38), and the flat edges face up, down, left and
        // right.
        return Enumerable.Range(0, 8).Select(index => (index * 45 + 22.5f) * MathF.PI / 180).Select(angle => new Vector2(MathF.Cos(angle), MathF.Sin(angle))).ToArray();
    }
}
