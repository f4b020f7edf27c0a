// The start: does the Unity host's part and no more. Build() makes the scene that Unity's scene and
// prefabs would hold, from the real classes with blank placeholder sprites, clips and materials;
// Main plays frames of 1/60 s from typed steps and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Kept for Show; Build also hands it to Pause through reflection.
    /// </summary>
    public static GameObject PausePanel;

    /// <summary>
    /// Build must run first, since Show reads the HUD and Bird it makes; each input line is one
    /// Step and one report.
    /// </summary>
    public static void Main()
    {
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Step(line);
            Show();
        }
    }

    // "[N] token ...": N frames (1 if left out); Axis=value is held for them, any other token pressed on the first.
    public static void Step(string line)
    {
        string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // On a non-number first token TryParse leaves frames at 0, so counted decides: "3 A=0.5
        // Escape" plays three frames, "A=0.5" or an empty line one, and a count of 0 or less none.
        bool counted = tokens.Length > 0 && int.TryParse(tokens[0], out frames);
        // Axes from the previous line are dropped, so an axis not named now reads 0.
        Host.Axes.Clear();
        foreach (string token in tokens.Skip(counted ? 1 : 0))
        {
            string[] axis = token.Split('=');
            // Only a token with exactly one '=' is an axis; its value parses with the invariant
            // culture, so "0.5" works in any locale, and a non-number throws.
            if (axis.Length == 2)
                Host.Axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            else
                Host.Pressed.Add(token);
        }
        // Host.Frame empties Pressed at its end, so a press lasts only the first frame while Axes
        // stay held for all.
        for (int i = 0; i < (counted ? frames : 1); i++)
            Host.Frame(1 / 60f);
    }

    static void Show()
    {
        HUDManager hud = HUDManager.Instance;
        // Shown reads activeSelf, so an object under a hidden parent still prints as shown.
        Console.WriteLine($"t={Time.time:0.00}  {hud.scoreText.text}  game over text {Shown(hud.gameOvertext)}  pause panel {Shown(PausePanel)}");
        foreach (HUDManager.PlayerHUDInfo info in hud.PlayersHudInfo)
        {
            Character player = info.Char;
            // Counts hearts by sprite identity, as Object equality compares references: one heart
            // switched to emptyHeart prints 2/3.
            int full = Enumerable.Range(0, info.LivesHUD.childCount).Count(i => info.LivesHUD.GetChild(i).GetComponent<Image>().sprite == hud.fullHeart);
            // Name matches red, blue and white exactly; any other colour prints its r, g and b.
            Console.WriteLine($"{player.gameObject.name} at {At(player.transform)} power {player.Power} colour {Name(player.GetComponent<SpriteRenderer>().color)} health {player.currentHealth}"
                + $"  HUD hearts {full}/{info.LivesHUD.childCount} icon {info.PowerIcon.sprite.name} flash {info.DamagedFlash.color.a:0.00}");
        }
        Bird bird = Object.FindObjectOfType<Bird>();
        Console.WriteLine($"Bird at {At(bird.transform)} last trigger {bird.GetComponent<Animator>().LastTrigger ?? "none"}");
        // One list serves the count, the average position and the first brick's alpha; reading
        // material gives that brick its own copy if it has none.
        List<Fadeable> bricks = InPlay<Fadeable>().ToList();
        // Power is printed just before the position, so the fire wall prints as Fire(0.00,-5.00).
        Console.WriteLine("bullets " + string.Join(" ", InPlay<BulletCB>().Select(bullet => bullet.Power + At(bullet.transform)))
            + "  walls " + string.Join(" ", InPlay<BreakableWall>().Select(wall => wall.Power + At(wall.transform)))
            + "  stalactites " + string.Join(" ", InPlay<EstalactiteCB>().Select(stalactite => At(stalactite.transform)))
            + "  bricks " + bricks.Count + (bricks.Count > 0 ? $" around ({bricks.Average(brick => brick.transform.position.x):0.0},{bricks.Average(brick => brick.transform.position.y):0.0}) alpha {bricks[0].GetComponent<Renderer>().material.color.a:0.00}" : ""));
    }

    // Pooled objects wait at x = -100 and broken walls are moved 200 to the left: those are out of play.
    public static IEnumerable<T> InPlay<T>() where T : Component =>
        Host.Objects.Where(o => o.activeInHierarchy && o.transform.position.x > -50).Select(o => o.GetComponent<T>()).Where(c => c != null);

    static string At(Transform transform) => $"({transform.position.x:0.00},{transform.position.y:0.00})";

    static string Shown(GameObject o) => o.activeSelf ? "shown" : "hidden";

    static string Name(Color c) => c == Color.red ? "red" : c == Color.blue ? "blue" : c == Color.white ? "white" : $"({c.r},{c.g},{c.b})";

    public static void Build()
    {
        // Every object goes, and time and random numbers restart from a fixed seed, so the same
        // input gives the same run.
        Host.Reset();
        // Prefabs sit under an inactive holder, so only their clones run.
        Transform prefabs = Make("Prefabs", null, 0, 0).transform;
        // Prefabs under this inactive holder are out of Host.Live, so they get no Start or Update;
        // a clone made without a parent is live.
        prefabs.gameObject.SetActive(false);

        SceneManager scene = Make("SceneManager", null, 0, 0).AddComponent<SceneManager>();
        scene.FirePowerPrefab = Bullet("FireBulletHolder", prefabs);
        scene.IcePowerPrefab = Bullet("IceBulletHolder", prefabs);
        scene.PowerHolder = Make("PowerHolder", null, 0, 0).transform;
        scene.PowerDelayToNext = 0.5f;
        scene.PowerTransfer = Make("PowerTransfer", null, 0, 0).AddComponent<PowerTransferCB>();
        scene.PowerTransfer.fireSprite = Ray("FireRay", prefabs);
        scene.PowerTransfer.iceSprite = Ray("IceRay", prefabs);

        SoundManager sound = Make("SoundManager", null, 0, 0).AddComponent<SoundManager>();
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        // Named in SoundType's order, so clips[(int)type] is the clip named after type, which the
        // stub AudioSource prints.
        sound.clips = Enum.GetNames(typeof(SoundType)).Select(name => new AudioClip { name = name }).ToArray();

        PausePanel = Make("PausePanel", null, 0, 0);
        Pause pause = Make("Pause", null, 0, 0).AddComponent<Pause>();
        // Pause keeps its panel in a non-public field, so reflection sets it as the Inspector
        // would.
        typeof(Pause).GetField("pausePanel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pause, PausePanel);

        HUDManager hud = Make("HUD", null, 0, 0).AddComponent<HUDManager>();
        hud.scoreText = Make("Score", hud.transform, 0, 0).AddComponent<Text>();
        hud.gameOvertext = Make("GameOverText", hud.transform, 0, 0);
        hud.fullHeart = new Sprite { name = "full heart" };
        hud.emptyHeart = new Sprite { name = "empty heart" };
        hud.fireIcon = new Sprite { name = "fire" };
        hud.iceIcon = new Sprite { name = "ice" };
        hud.PlayersHudInfo = new List<HUDManager.PlayerHUDInfo>();
        Player("Bird1", PlayerInputs.PlayerLinked.Player1, -7, -4, Color.red, hud.fireIcon, hud);
        Player("Bird2", PlayerInputs.PlayerLinked.Player2, -4, -2, Color.blue, hud.iceIcon, hud);

        // Walls of each element in the players' lines of fire, a stalactite above, all at x = 0.
        GameObject brick = Make("Brick", prefabs, 0, 0);
        brick.AddComponent<Rigidbody2D>();
        brick.AddComponent<SpriteRenderer>();
        brick.AddComponent<Fadeable>();
        GenericPool pool = Make("Pool", null, 0, 0).AddComponent<GenericPool>();
        pool.objectPoolPosition = Vector3.zero;
        pool.minSpawnRate = 0.5f;
        pool.maxSpawnRate = 1;
        // Heights are bottoms: the fire wall at y -5 spans -5 to -3 across Bird1 at -4, and the
        // water wall at -3 spans -3 to -1 across Bird2 at -2.
        pool.spawns = new[] { Spawn(Wall("FireWall", Elements.Fire, brick, prefabs), -5, -5), Spawn(Wall("WaterWall", Elements.Water, brick, prefabs), -3, -3), Spawn(Stalactite(prefabs), 2, 2.5f) };

        // The flappy Bird falls through a Column onto the ground, which spans the players' side too.
        GameObject bird = Make("Bird", null, -12, 4);
        bird.AddComponent<Bird>().upForce = 150;
        bird.AddComponent<Rigidbody2D>().gravityScale = 0.5f;
        bird.AddComponent<Animator>();
        Box(bird, 0.5f, 0.5f, false);
        // A trigger at the Bird's x, so the falling Bird passes through it.
        Box(Make("Column", null, -12, 1.5f), 1, 1, true).gameObject.AddComponent<Column>();
        // 40 wide and 1 tall about (0, -5.5): its top at y -5 runs from x -20 to 20, under the
        // Bird at -12 and both players.
        Box(Make("ColisaoForaDaTela", null, 0, -5.5f), 40, 1, false);
    }

    static GameObject Make(string name, Transform parent, float x, float y)
    {
        var o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static BoxCollider2D Box(GameObject o, float width, float height, bool trigger)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Player(string name, PlayerInputs.PlayerLinked link, float x, float y, Color colour, Sprite icon, HUDManager hud)
    {
        GameObject player = Make(name, null, x, y);
        player.AddComponent<PlayerInputs>().Player = link;
        Box(player, 0.8f, 0.8f, false);
        player.AddComponent<SpriteRenderer>().color = colour;
        player.AddComponent<Animator>();
        Make("Sprite", player.transform, 0, 0);
        Character character = player.GetComponent<Character>();
        // One unit to the player's right, moving with it as its child.
        character.Target = Make("Target", player.transform, 1, 0).transform;

        Transform lives = Make("Lives", hud.transform, 0, 0).transform;
        for (int i = 0; i < 3; i++)
            Make("Heart", lives, i, 0).AddComponent<Image>().sprite = hud.fullHeart;
        Image flash = Make("Flash", hud.transform, 0, 0).AddComponent<Image>();
        flash.color = Color.clear;
        Image powerIcon = Make("PowerIcon", hud.transform, 0, 0).AddComponent<Image>();
        powerIcon.sprite = icon;
        hud.PlayersHudInfo.Add(new HUDManager.PlayerHUDInfo { Char = character, LivesHUD = lives, DamagedFlash = flash, PowerIcon = powerIcon });
    }

    static GameObject Bullet(string name, Transform prefabs)
    {
        GameObject bullet = Make(name, prefabs, 0, 0);
        bullet.AddComponent<BulletCB>();
        bullet.AddComponent<SpriteRenderer>();
        Box(bullet, 0.4f, 0.4f, true);
        return bullet;
    }

    static TransferAbilityRay Ray(string name, Transform prefabs)
    {
        TransferAbilityRay ray = Make(name, prefabs, 0, 0).AddComponent<TransferAbilityRay>();
        ray.ps = ray.gameObject.AddComponent<ParticleSystem>();
        // The stub's isPlaying turns false one second of scaled time after Play.
        ray.ps.duration = 1;
        return ray;
    }

    /// <summary>
    /// One pooled copy of each kind, all with the same rouletteWeight.
    /// </summary>
    static SpawnType Spawn(GameObject prefab, float min, float max) =>
        new SpawnType { objectPrefab = prefab, objectPoolSize = 1, objectMin = min, objectMax = max, rouletteWeight = 1 };

    // The wall's transform is its bottom-left corner, where BreakableWall lays its bricks from.
    static GameObject Wall(string name, Elements power, GameObject brick, Transform prefabs)
    {
        GameObject wall = Make(name, prefabs, 0, 0);
        BreakableWall breakable = wall.AddComponent<BreakableWall>();
        breakable.Power = power;
        breakable.brickPrefab = brick;
        // A 1 by 2 box offset by (0.5, 1) spans x 0 to 1 and y 0 to 2 from the transform, its
        // bottom-left corner.
        Box(wall, 1, 2, true).offset = new Vector2(0.5f, 1);
        return wall;
    }

    // A solid stalactite with a trigger below it, reaching down to the walls' top and a little apart from it.
    static GameObject Stalactite(Transform prefabs)
    {
        GameObject stalactite = Make("Estalactite", prefabs, 0, 0);
        stalactite.AddComponent<EstalactiteCB>();
        Box(stalactite, 1, 1, false).offset = new Vector2(0.5f, 0.5f);
        GameObject sensor = Make("EstaCollider", stalactite.transform, 0, -3);
        sensor.AddComponent<EstaCollider>();
        // Offset 1.45 makes the 2.9-tall box span 3 to 0.1 below the stalactite: at height 2 it
        // covers y -1 to 1.9, from the walls' top to just under the solid part.
        Box(sensor, 1, 2.9f, true).offset = new Vector2(0.5f, 1.45f);
        return stalactite;
    }
}
