/*
 * Drives the game only through Program.Play, one input line at a time, and checks the results on
 * the static Level's objects. Each test first calls Level.Build for a fresh world, then plays
 * frames and reads the player, camera, animator, audio and scene state through the helpers. Play
 * lines begin with a frame count, optionally followed by held inputs, and PlayUntil and Peak
 * repeat one-frame lines. OntoTheWall is a reusable walk, grab and climb onto the wall's top, so
 * later tests can start from there.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's world is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, then the rules the jobs rest on, each played on the example's
/// level through the program's own input lines.
/// </summary>
public class JobTests
{
    /// <summary>
    /// These properties read Level again on every use, so they follow whatever Level.Build last
    /// built.
    /// </summary>
    private static Vector2 PlayerAt => Level.player.transform.position;
    private static Animator PlayerAnimator => Level.player.GetComponent<Animator>();
    /// <summary>
    /// Camera position minus player position; CameraFollows expects (2, 1.6) at rest.
    /// </summary>
    private static Vector2 CameraOffset => (Vector2)Level.camera.transform.position - PlayerAt;
    private static string Timeline => Level.camera.GetComponent<PlayableDirector>().playableAsset.name;

    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            // The line is the failure message, so a line the program returns false for fails the
            // test and names that line.
            Assert.True(Program.Play(line), line);
        }
    }

    /// <summary>Plays one-frame lines of the input until the condition holds.</summary>
    private static void PlayUntil(Func<bool> condition, string input)
    {
        // The condition is checked before each frame, so no frames play if it already holds.
        for (int frame = 0; !condition(); frame++)
        {
            // Stops a condition that never comes true after 300 frames instead of looping forever.
            Assert.True(frame < 300, "never reached");
            Play("1 " + input);
        }
    }

    /// <summary>The highest the player gets over the frames.</summary>
    private static float Peak(int frames, string input)
    {
        // Starts from the current height, so the result is never below where the player began.
        float peak = PlayerAt.y;
        for (int frame = 0; frame < frames; frame++)
        {
            Play("1 " + input);
            peak = Math.Max(peak, PlayerAt.y);
        }
        return peak;
    }

    /// <summary>Walks to the wall, grabs its edge, and leaps onto its top.</summary>
    private static void OntoTheWall()
    {
        // 20 idle frames, 60 walking right to the wall, 30 jumping into the ledge grab, 5 hanging,
        // 30 leaping up, then 20 to settle.
        Play("20", "60 Horizontal=1", "30 Horizontal=1 Jump=1", "5", "30 Jump=1 Horizontal=1", "20");
        Assert.True(PlayerAnimator.GetBool("onGround") && PlayerAt.y > 3.5f, "not on the wall");
    }

    [Fact]
    public void Walk()
    {
        Level.Build();
        Play("20", "10 Horizontal=1");
        float x = PlayerAt.x;
        Play("1 Horizontal=1");
        // After the 10 frames of ramp-up, one full-speed frame moves 0.24.
        Assert.Equal(0.24f, PlayerAt.x - x, 3);
        Play("2 Horizontal=-1");
        Assert.Equal(-1, Level.player.transform.localScale.x);
    }

    [Fact]
    public void Jump()
    {
        Level.Build();
        Play("20");
        float floor = PlayerAt.y;
        Assert.InRange(Peak(25, "Jump=1") - floor, 2.8f, 3.2f);
        Play("40");
        Assert.True(PlayerAnimator.GetBool("onGround"));
        // Only 0.05 above the floor is allowed, but up to 0.4 below it.
        Assert.InRange(PlayerAt.y, floor - 0.4f, floor + 0.05f);
    }

    [Fact]
    public void WallStopsThePlayer()
    {
        Level.Build();
        Play("20", "60 Horizontal=1");
        float x = PlayerAt.x;
        Play("20 Horizontal=1");
        Assert.Equal(x, PlayerAt.x);
        // The player's x plus 0.4 must lie in 9.5 to 10, so the player stops at or just short of x
        // = 10, where LedgeGrab finds the wall's edge.
        Assert.InRange(x + 0.4f, 9.5f, 10);
    }

    [Fact]
    public void LedgeGrab()
    {
        Level.Build();
        Play("20", "60 Horizontal=1", "30 Horizontal=1 Jump=1");
        Assert.True(PlayerAnimator.GetBool("ledgeGrab"));
        GameObject hand = Level.player.GetComponent<CharacterController>().ledgeGrabPoint;
        // The grab point has to sit on the wall's corner at (10, 3).
        Assert.Equal(10, hand.transform.position.x, 3);
        Assert.Equal(3, hand.transform.position.y, 3);
        Vector2 held = PlayerAt;
        Play("20");
        // While grabbing, 20 frames with no input leave the player in place.
        Assert.Equal(held, PlayerAt);
        Play("30 Jump=1 Horizontal=1", "20");
        Assert.False(PlayerAnimator.GetBool("ledgeGrab"));
        Assert.True(PlayerAnimator.GetBool("onGround") && PlayerAt.y > 3.5f && PlayerAt.x > 10);
    }

    [Fact]
    public void DeathAndRespawn()
    {
        Level.Build();
        // The Respawn input kills the player straight away.
        Play("20", "10 Horizontal=1", "1 Respawn=1");
        Assert.Equal("Hurt", PlayerAnimator.playedState);
        Vector2 died = PlayerAt;
        Play("50");
        // For 50 frames the dead player stays where it died; by 10 frames later it is back at the
        // spawn, (0, 1).
        Assert.Equal(died, PlayerAt);
        Play("10");
        Assert.Equal(new Vector2(0, 1), PlayerAt);

        // Spikes kill on touch and freeze the player there.
        Play("30 Horizontal=-1");
        Assert.Equal("Hurt", PlayerAnimator.playedState);
        // Walking left for 30 frames reaches spikes somewhere past x = -3.5.
        Assert.True(PlayerAt.x < -3.5f);
        Play("60");
        Assert.Equal(new Vector2(0, 1), PlayerAt);
    }

    [Fact]
    public void Checkpoint()
    {
        Level.Build();
        // Console output is captured because the checkpoint's chime and particles show up as
        // printed lines.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            // Through the checkpoint and back through it: the effects only when the spawnpoint moves.
            Play("20", "40 Horizontal=1", "30 Horizontal=-1");
        }
        finally
        {
            // Restored in finally so that a failing Play still gives later tests the real console.
            Console.SetOut(console);
        }
        Assert.Equal(new Vector2(6, 1), (Vector2)Level.spawnpoint.transform.position);
        string[] lines = printed.ToString().Split('\n');
        // Passing the checkpoint at x = 6 twice must print each effect exactly once.
        Assert.Single(lines, line => line.Contains("checkpoint chime"));
        Assert.Single(lines, line => line.Contains("checkpoint particles"));
        Play("1 Respawn=1");
        // After the death, frames play until the respawned player is at x = 6, and the check that
        // follows expects y = 2.
        PlayUntil(() => PlayerAt.x == 6, "");
        Assert.Equal(new Vector2(6, 2), PlayerAt);
    }

    [Fact]
    public void CameraFollows()
    {
        Level.Build();
        Play("20");
        Assert.Equal(2, CameraOffset.x, 2);
        Assert.Equal(1.6f, CameraOffset.y, 2);
        // A turn swings the camera to the new side once it has lasted a second.
        Play("1 Horizontal=-1", "150");
        // After a 150-frame wait the offset has swung from +2 to -2.
        Assert.Equal(-2, CameraOffset.x, 0);
        Play("10 Vertical=-1");
        // Holding Vertical=-1 lowers the camera's offset by 8.
        Assert.Equal(1.6f - 8, CameraOffset.y, 2);
    }

    [Fact]
    public void Animation()
    {
        Level.Build();
        Play("20", "5 Horizontal=1");
        Assert.Equal(1, PlayerAnimator.GetFloat("MoveX"));
        Assert.True(PlayerAnimator.GetBool("onGround"));
        Play("5 Jump=1");
        Assert.False(PlayerAnimator.GetBool("onGround"));
        Assert.Equal("Jumping", PlayerAnimator.playedState);
        float rising = PlayerAnimator.playedTime;
        Play("30 Jump=1");
        // Animator time keeps growing through the jump, so the Jumping state is not restarted
        // every frame.
        Assert.True(PlayerAnimator.playedTime > rising);
        Play("1 Respawn=1");
        Assert.Equal("Hurt", PlayerAnimator.playedState);
    }

    [Fact]
    public void Pause()
    {
        Level.Build();
        // Escape is only taken 0.4 s after the last change.
        Play("1 escape");
        // This first press falls inside the 0.4 s gap, so nothing pauses; 26 frames on, the next
        // press is taken.
        Assert.Equal(1, Time.timeScale);
        Play("25", "1 escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Level.pauseScreen.activeSelf);
        Assert.Equal(0, AudioListener.volume);
        // Ten held frames, still inside the gap, leave the game paused; 16 frames later a press
        // resumes it.
        Play("10 escape");
        Assert.Equal(0, Time.timeScale);
        Play("15", "1 escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Level.pauseScreen.activeSelf);
        Assert.Equal(1, AudioListener.volume);

        bool quit = false;
        Action quitting = () => quit = true;
        // Application.quitting is static, so the handler is removed before the assert, or it would
        // stay hooked for later tests.
        Application.quitting += quitting;
        // Escape pauses, then return on the pause screen quits.
        Play("25", "1 escape", "25", "1 return");
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void Lights()
    {
        Level.Build();
        Play("1 l");
        Assert.All(Level.lights, light => Assert.Equal(LightRenderMode.ForceVertex, light.renderMode));
        // Holding L switches once per 0.5 s.
        Play("20 l");
        // A further 20 held frames fall inside the 0.5 s gap, while 10 more flip the lights back
        // to ForcePixel.
        Assert.All(Level.lights, light => Assert.Equal(LightRenderMode.ForceVertex, light.renderMode));
        Play("10 l");
        Assert.All(Level.lights, light => Assert.Equal(LightRenderMode.ForcePixel, light.renderMode));
    }

    [Fact]
    public void ScreenFades()
    {
        Level.Build();
        Assert.Equal("FadeFromBlack", Timeline);
        OntoTheWall();
        PlayUntil(() => Timeline == "FadeToBlack", "Horizontal=1");
        // The fade to black starts only once the player is past x = 19.
        Assert.True(PlayerAt.x > 19);
    }

    [Fact]
    public void LevelExit()
    {
        Level.Build();
        OntoTheWall();
        PlayUntil(() => Timeline == "FadeToBlack", "Horizontal=1");
        Play("45");
        // 45 frames after the fade starts the scene is still index 0; 10 frames more loads index
        // 1, and 60 more leave it there.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play("10");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Play("60");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Music()
    {
        Level.Build();
        AudioSource music = Level.musicPlayer.GetComponent<AudioSource>();
        Play("100");
        Assert.Equal("level theme", music.clip.name);
        Assert.True(music.volume > 0.9f);
        // Into the music zone: the old clip fades out, then the new one fades in.
        Play("15 Horizontal=1", "20");
        Assert.Equal("level theme", music.clip.name);
        // Twenty frames after the zone is entered, the old clip is still playing, at a volume
        // part-way through its fade.
        Assert.InRange(music.volume, 0.2f, 0.8f);
        Play("80");
        Assert.Equal("meadow theme", music.clip.name);
        // The new clip comes to rest at 0.6 rather than full volume.
        Assert.Equal(0.6f, music.volume, 1);
    }

    [Fact]
    public void SpriteFadeIn()
    {
        Level.Build();
        Material material = Level.sprite.GetComponent<Renderer>().material;
        Play("50");
        // Alpha stays 0 for 50 frames, is about half by frame 75 and reaches 1 by frame 125.
        Assert.Equal(0, material.color.a);
        Play("25");
        Assert.InRange(material.color.a, 0.3f, 0.7f);
        Play("50");
        Assert.Equal(1, material.color.a);
    }

    [Fact]
    public void JumpRules()
    {
        // Releasing Jump early cuts the jump short.
        Level.Build();
        Play("20");
        float floor = PlayerAt.y;
        // Three frames of Jump reach under 2 units; the 40 free frames after the release still
        // stay under 2, against the roughly 3 of a full jump in Jump.
        Assert.InRange(Peak(3, "Jump=1") - floor, 0, 2);
        Assert.InRange(Peak(40, "") - floor, 0.5f, 2);

        // Holding Jump after landing never jumps again.
        Play("60 Jump=1");
        // Jump is still held from the 60 frames before, so no second jump may start.
        Assert.True(Peak(60, "Jump=1") < floor + 0.1f);

        // Coyote time: a jump just after walking off an edge still works, a later one does not.
        Level.Build();
        OntoTheWall();
        // Frames play until the player walks off the wall's far edge and leaves the ground.
        PlayUntil(() => !PlayerAnimator.GetBool("onGround"), "Horizontal=1");
        float edge = PlayerAt.y;
        Assert.True(Peak(10, "Jump=1") > edge + 1);
        Level.Build();
        OntoTheWall();
        PlayUntil(() => !PlayerAnimator.GetBool("onGround"), "Horizontal=1");
        Play("8");
        // Eight frames after leaving the edge, a jump no longer gets the player above the height
        // it left from.
        Assert.True(Peak(10, "Jump=1") < edge);
    }

    [Fact]
    public void WalkRampsUpAgainAfterAWall()
    {
        Level.Build();
        Play("3 Horizontal=-1");
        float x = PlayerAt.x;
        Play("1 Horizontal=-1");
        // Three frames into a walk, one frame moves only 0.01 to 0.12, well under the full 0.24.
        Assert.InRange(x - PlayerAt.x, 0.01f, 0.12f);

        // Pushing into the wall starts the ramp again when the player walks away.
        Play("60 Horizontal=1");
        x = PlayerAt.x;
        Play("4 Horizontal=-1");
        // Four frames after turning away from the wall, the player has moved at most 0.5, less
        // than four full-speed frames (0.96), so the ramp started again.
        Assert.InRange(x - PlayerAt.x, 0.01f, 0.5f);
        Play("20 Horizontal=-1");
        x = PlayerAt.x;
        Play("1 Horizontal=-1");
        Assert.Equal(0.24f, x - PlayerAt.x, 3);
    }

    [Fact]
    public void RepeatedMusicClipOnlyChangesVolume()
    {
        Level.Build();
        Play("110");
        AudioSource music = Level.musicPlayer.GetComponent<AudioSource>();
        AudioClip playing = music.clip;
        MusicPlayerController musicPlayer = Level.musicPlayer.GetComponent<MusicPlayerController>();
        // NewMusic is given the clip that is already playing.
        musicPlayer.NewMusic(playing, 1, 0.5f);
        Play("60");
        Assert.Same(playing, music.clip);
        Assert.Equal(0.5f, music.volume, 1);
        // Called back before an earlier change to another clip has ended: the playing clip stays.
        musicPlayer.NewMusic(new AudioClip(), 1, 0.5f);
        // Switching to a new clip and straight back before the first change finishes keeps the
        // original clip object.
        musicPlayer.NewMusic(playing, 1, 0.5f);
        Play("60");
        Assert.Same(playing, music.clip);
    }
}
