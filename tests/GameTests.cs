/*
 * Drives the game through Program.Build and Program.Step and checks positions, HUD sprites,
 * animator triggers and console text. A step string is read as a frame count followed by input
 * names and axis settings: "150", "149" and "" add up to the 300 frames of the brick fade. The
 * constructor sends Console output into a StringWriter, then reads the scene's instances after one
 * frame. Until plays frames until a condition holds. Wall and Program.InPlay look up pooled
 * objects that are currently in play.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test a job, each on a fresh copy of the example's scene, played through typed steps. The
// engine's state is static, so these run one at a time (one class).
public class GameTests
{
    /// <summary>
    /// The game's sound cues appear here as "sound: Name" lines. The text only accumulates within a
    /// test, so the checks use Contains on all of it.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly SceneManager scene;
    readonly HUDManager hud;
    readonly Character bird1, bird2;
    readonly Bird bird;

    public GameTests()
    {
        Console.SetOut(output);
        Program.Build();
        Program.Step("");
        scene = SceneManager.Instance;
        hud = HUDManager.Instance;
        bird1 = scene.Players[0];
        bird2 = scene.Players[1];
        bird = Object.FindObjectOfType<Bird>();
    }

    // Plays frames until done, flapping now and then so that the Bird lives on and spawning goes on.
    static void Until(Func<bool> done, bool flap = true)
    {
        // If done is already true, no frame is played. Otherwise, with flapping on, Mouse0 is
        // pressed on frames 0, 40, 80 and so on, and a test fails if the condition is still false
        // once frame reaches 900.
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 900, "not reached");
            Program.Step(flap && frame % 40 == 0 ? "Mouse0" : "");
        }
    }

    /// <summary>
    /// Gives null when no wall of that power is in play. Callers use the result as a bool through
    /// Object's conversion, so null reads as false.
    /// </summary>
    static BreakableWall Wall(Elements power) => Program.InPlay<BreakableWall>().FirstOrDefault(wall => wall.Power == power);

    string LastTrigger => bird.GetComponent<Animator>().LastTrigger;

    [Fact]
    public void MouseFlapsTheBird()
    {
        Program.Step("Mouse0");
        Assert.Equal("Flap", LastTrigger);
        // A single flap sets the vertical speed to exactly 3, within 3 decimals, whatever it was
        // before.
        Assert.Equal(3f, bird.GetComponent<Rigidbody2D>().velocity.y, 3);
    }

    [Fact]
    public void GroundKillsTheBirdEndsTheGameAndClicksAreIgnored()
    {
        // 150 frames without a flap are enough for the bird to fall onto the ground.
        Program.Step("150");
        Assert.Equal("Die", LastTrigger);
        Assert.True(scene.gameOver);
        Assert.True(hud.gameOvertext.activeSelf);
        Program.Step("Mouse0");
        // The trigger is still Die, which shows the click after game over was ignored.
        Assert.Equal("Die", LastTrigger);
    }

    [Fact]
    public void BirdThroughTheColumnScores()
    {
        Assert.Equal("Score: 0", hud.scoreText.text);
        Program.Step("60");
        Assert.Equal("Score: 1", hud.scoreText.text);
    }

    [Fact]
    public void AxesMoveThePlayerAndTiltItsSpriteUpToTheLimit()
    {
        Transform sprite = bird1.transform.Find("Sprite");
        Program.Step("20 P1Horizontal=1 P1Vertical=1");
        Assert.True(bird1.transform.position.x > -6.5f && bird1.transform.position.y > -3.5f);
        // localRotation.z is sin(angle/2), so 0.3 to 0.31 means a tilt of about 34.9 to 36.1
        // degrees. After 20 idle frames, ±0.03 means it is back under about 3.4 degrees.
        Assert.InRange(sprite.localRotation.z, 0.3f, 0.31f);
        Program.Step("20");
        Assert.InRange(sprite.localRotation.z, -0.03f, 0.03f);
    }

    [Fact]
    public void JumpRisesFromTheGroundAndReleaseCutsIt()
    {
        Program.Step("30 P1Vertical=-1");
        // Holding down for 30 frames settles the player at y = -4.6, its resting height on the
        // ground.
        Assert.Equal(-4.6f, bird1.transform.position.y, 3);
        bird1.OnJumpInputDown();
        float y = bird1.transform.position.y;
        Program.Step("");
        Assert.True(bird1.transform.position.y - y > 10 / 60f);
        bird1.OnJumpInputUp();
        y = bird1.transform.position.y;
        Program.Step("");
        // Once the jump is released, the next frame's rise must be no more than 10/60, the least
        // rise allowed while the jump was held.
        Assert.InRange(bird1.transform.position.y - y, 0, 10 / 60f);
    }

    [Fact]
    public void ShootCastsTheElementAtTheTargetOncePerDelay()
    {
        Program.Step("P1Shoot");
        BulletCB bullet = Program.InPlay<BulletCB>().Single();
        Assert.Equal(Elements.Fire, bullet.Power);
        Assert.Same(scene.PowerHolder, bullet.transform.parent);
        // The bullet starts at x = -6. The second press is refused within the delay, and the first
        // bullet has moved 5/60 in one frame. After 30 more frames, a new shot is allowed.
        Assert.Equal(-6f, bullet.transform.position.x, 3);
        Assert.Contains("sound: FirePower", output.ToString());
        Program.Step("P1Shoot");
        Assert.Single(Program.InPlay<BulletCB>());
        Assert.Equal(-6f + 5 / 60f, bullet.transform.position.x, 3);
        Program.Step("30");
        Program.Step("P1Shoot");
        Assert.Equal(2, Program.InPlay<BulletCB>().Count());
    }

    [Fact]
    public void BulletOfTheOtherElementBreaksAWallAndItsOwnMisses()
    {
        Until(() => Wall(Elements.Fire));
        // Player 1's Fire bullet against the Fire wall misses: the bullet is gone and the wall
        // stays.
        Program.Step("80 P1Shoot");
        Assert.Contains("sound: MissWall", output.ToString());
        Assert.Empty(Program.InPlay<BulletCB>());
        Assert.True(Wall(Elements.Fire));
        // Player 2 first moves down for 20 frames into line with the wall, then shoots. Breaking
        // the wall leaves 100 fading bricks.
        Program.Step("20 P2Vertical=-1");
        Program.Step("60 P2Shoot");
        Assert.Contains("sound: DestroyWall", output.ToString());
        Assert.Empty(Program.InPlay<BulletCB>());
        Assert.Equal(100, Program.InPlay<Fadeable>().Count());
        Assert.False(Wall(Elements.Fire));
    }

    [Fact]
    public void BricksFadeOver300FramesThenGo()
    {
        Until(() => Program.InPlay<BreakableWall>().Any());
        Program.InPlay<BreakableWall>().First().destroy();
        Renderer brick = Program.InPlay<Fadeable>().First().GetComponent<Renderer>();
        Program.Step("150");
        // Alpha 0.5 after 150 frames matches a linear fade over 300 frames. At frame 299 all 100
        // bricks remain, and frame 300 removes them.
        Assert.Equal(0.5f, brick.material.color.a, 3);
        Program.Step("149");
        Assert.Equal(100, Program.InPlay<Fadeable>().Count());
        Program.Step("");
        Assert.Empty(Program.InPlay<Fadeable>());
    }

    [Fact]
    public void SwitchPowerBeamsThenSwapsPowersColoursAndIcons()
    {
        Program.Step("P2SwitchPower");
        // The switch pauses the scene and turns player 1 white. After 70 frames the pause ends
        // with powers, colours and HUD icons swapped.
        Assert.True(scene.Pause);
        Assert.True(bird1.GetComponent<SpriteRenderer>().color == Color.white);
        Assert.Contains("sound: TransferPowerAudio", output.ToString());
        Program.Step("70");
        Assert.False(scene.Pause);
        Assert.Equal(Elements.Water, bird1.Power);
        Assert.Equal(Elements.Fire, bird2.Power);
        Assert.True(bird1.GetComponent<SpriteRenderer>().color == Color.blue);
        Assert.True(bird2.GetComponent<SpriteRenderer>().color == Color.red);
        Assert.Same(hud.iceIcon, hud.PlayersHudInfo[0].PowerIcon.sprite);
        Assert.Same(hud.fireIcon, hud.PlayersHudInfo[1].PowerIcon.sprite);
    }

    [Fact]
    public void PlayerUnderAStalactiteDropsItAndIsHit()
    {
        Until(() => Program.InPlay<EstalactiteCB>().Any());
        Transform stalactite = Program.InPlay<EstalactiteCB>().Single().transform;
        // Without flaps the Bird dies and the game ends. A later test shows stalactites then keep
        // still, so only the drop moves this one.
        Until(() => scene.gameOver, false);
        float top = stalactite.position.y;
        // Player 2 is put at x 0.5, 2.5 below the stalactite's top. After 90 frames the stalactite
        // has fallen 3.1 to 3.16, and one heart is lost, leaving health 2.
        bird2.transform.position = new Vector3(0.5f, top - 2.5f, 0);
        Program.Step("90");
        Assert.InRange(top - stalactite.position.y, 3.1f, 3.16f);
        Assert.Equal(2, bird2.currentHealth);
    }

    [Fact]
    public void TriggersCostHeartsAndFlashUntilHealthBelowZeroEndsTheGame()
    {
        bird1.transform.position = new Vector3(-7, -2, 0);
        Program.Step("40 P1Shoot Mouse0");
        Assert.Equal(2, bird2.currentHealth);
        Assert.Same(hud.emptyHeart, hud.PlayersHudInfo[1].LivesHUD.GetChild(2).GetComponent<Image>().sprite);
        Assert.Same(hud.fullHeart, hud.PlayersHudInfo[1].LivesHUD.GetChild(1).GetComponent<Image>().sprite);
        Assert.InRange(hud.PlayersHudInfo[1].DamagedFlash.color.a, 0.01f, 0.099f);
        // Health goes 2, 1, 0, -1. gameOver is checked before each shot, so it is still false at
        // 0, and only going below zero ends the game. The Bird kept flapping, so its trigger stays
        // Flap.
        for (int shot = 0; shot < 3; shot++)
        {
            Assert.False(scene.gameOver);
            Program.Step("40 P1Shoot Mouse0");
        }
        Assert.Equal(-1, bird2.currentHealth);
        Assert.True(hud.gameOvertext.activeSelf);
        Assert.Equal("Flap", LastTrigger);
    }

    [Fact]
    public void EscapeStopsTimeAndShowsThePanelUntilPressedAgain()
    {
        Program.Step("Escape");
        Assert.True(Program.PausePanel.activeSelf);
        float x = bird1.transform.position.x, time = Time.time;
        // While paused, 30 frames of input neither move the player nor advance Time.time.
        Program.Step("30 P1Horizontal=1");
        Assert.Equal(x, bird1.transform.position.x);
        Assert.Equal(time, Time.time);
        Program.Step("Escape");
        Assert.False(Program.PausePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PoolParksItsObjectsThenSpawnsThemInViewUntilGameOver()
    {
        Assert.Empty(Program.InPlay<BreakableWall>());
        Until(() => Program.InPlay<BreakableWall>().Count() == 2 && Program.InPlay<EstalactiteCB>().Any());
        // Walls leave the pool at x = 0. After game over, 300 frames leave every stalactite where
        // it was.
        Assert.All(Program.InPlay<BreakableWall>(), wall => Assert.Equal(0, wall.transform.position.x));
        Until(() => scene.gameOver, false);
        Vector3[] before = Program.InPlay<EstalactiteCB>().Select(o => o.transform.position).ToArray();
        Program.Step("300");
        Assert.Equal(before, Program.InPlay<EstalactiteCB>().Select(o => o.transform.position));
    }

    [Fact]
    public void MaterialFactoryCachesOneMaterialAShaderAndDisposesThem()
    {
        var shader = new Shader("Hidden/Post FX/Uber Shader");
        var factory = new MaterialFactory();
        // The material's name comes from the shader's name, and later calls with the same name
        // give back the same instance. A name with no shader throws ArgumentException.
        Material material = factory.Get("Hidden/Post FX/Uber Shader");
        Assert.Equal("PostFX - Uber Shader", material.name);
        Assert.Same(shader, material.shader);
        Assert.Same(material, factory.Get("Hidden/Post FX/Uber Shader"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        factory.Dispose();
        // Dispose's effect is checked only after a frame step, so destruction deferred to the end
        // of the frame has already run.
        Program.Step("");
        Assert.True(material == null);
    }
}
