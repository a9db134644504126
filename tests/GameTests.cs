using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class GameTests
{
    static Player Player => Object.FindObjectOfType<Player>();
    static float Y => Player.transform.position.y;
    static string Score => Object.FindObjectOfType<TMP_Text>().text;
    static GameObject[] Pipes => Engine.roots.Where(o => o.GetComponent<Pipe>() != null).ToArray();

    /// <summary>
    /// Each test starts from a newly built scene, one frame in.
    /// </summary>
    public GameTests() => Program.Load();

    // Flaps below 0, with any gap held at the player's height plus offset.
    static void Fly(float? offset, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // With offset -3 the player sits 3 above the gap centre, inside the Top box, which
            // starts 1.5 above it.
            foreach (GameObject pipe in offset == null ? [] : Pipes) pipe.transform.position = new Vector3(pipe.transform.position.x, Y + offset.Value, 0);
            Program.Run(Y < 0 ? "Space" : "1");
        }
    }

    [Fact]
    public void StartScreenWaitsFrozen()
    {
        // A flap before play must neither start the game nor move the player.
        Program.Run("Space");
        Program.Run("30");
        Assert.True(Program.startDisplay.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Y);
    }

    [Fact]
    public void PlayStartsTheGame()
    {
        Program.Run("play");
        Program.Run("30");
        Assert.False(Program.startDisplay.activeSelf || Program.overDisplay.activeSelf);
        Assert.True(Y < -1);
    }

    [Theory, InlineData("Space"), InlineData("Mouse0")]
    public void FlapSendsUpAndTilts(string key)
    {
        Program.Run("play");
        Program.Run("20");
        float y = Y;
        Program.Run(key);
        Assert.Equal(0, Player.transform.rotation.eulerAngles.z);
        Program.Run("1");
        Assert.True(Y > y);
        Program.Run("92");
        Assert.Equal(-45.5f, Player.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void SpritesAnimate()
    {
        Program.Run("play");
        // Select is lazy, so the frames run while Assert.Equal enumerates the names, still in
        // order.
        var names = new[] { "10", "9", "9" }.Select(frames => { Program.Run(frames); return Player.GetComponent<SpriteRenderer>().sprite.name; });
        Assert.Equal(new[] { "mid", "down", "up" }, names);
    }

    [Fact]
    public void PipesSpawnAtRandomHeights()
    {
        Program.Run("play");
        Fly(null, 110);
        Assert.Empty(Pipes);
        Fly(null, 12);
        // The first pipe appears between frames 110 and 122, near the spawner's x of 10.
        Assert.Equal(10, Assert.Single(Pipes).transform.position.x, 0.15f);
        Fly(null, 250);
        float[] heights = Pipes.Select(p => p.transform.position.y).ToArray();
        Assert.Equal(3, heights.Distinct().Count());
        Assert.All(heights, y => Assert.InRange(y, -2f, 2f));
    }

    [Fact]
    public void PipesScrollLeftAndLeave()
    {
        // Camera half-width at size 5 and 1920x1080 is 5 * 16 / 9, about 8.89, so this is about
        // -12.89.
        const float left = -5 * 16 / 9f - 4;
        Program.Run("play");
        Fly(0, 130);
        Transform pipe = Pipes[0].transform;
        float x = pipe.position.x;
        Fly(0, 60);
        // 60 frames are one second, so pipes move at 2 units per second.
        Assert.Equal(x - 2, pipe.position.x, 0.01f);
        Fly(0, 610);
        Assert.Contains(pipe.gameObject, Pipes);
        Fly(0, 15);
        Assert.DoesNotContain(pipe.gameObject, Pipes);
        // The removed pipe keeps its last position, within one frame's move (about 0.033) past the
        // limit.
        Assert.InRange(pipe.position.x, left - 0.05f, left);
    }

    [Fact]
    public void PassingAGapScoresOne()
    {
        Program.Run("play");
        Fly(0, 560);
        Assert.Equal("1", Score);
        Assert.False(Program.overDisplay.activeSelf);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void HittingGroundOrPipeEndsTheGame(bool pipe)
    {
        Program.Run("play");
        if (pipe) Fly(-3, 600);
        else Program.Run("120");
        Assert.True(Program.overDisplay.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Player.enabled);
        // A ground hit leaves the player at or below -4; a pipe hit leaves it above.
        Assert.Equal(pipe, Y > -4);
    }

    [Fact]
    public void RestartReloadsTheScene()
    {
        Program.Run("play");
        Fly(-3, 600);
        Program.Run("restart");
        Assert.True(Program.startDisplay.activeSelf);
        Assert.Equal("0", Score);
        Assert.Empty(Pipes);
        Program.Run("play");
        Program.Run("30");
        Assert.True(Y < 0);
    }

    [Fact]
    public void BackgroundScrollsWhilePlaying()
    {
        Material material = Object.FindObjectOfType<MeshRenderer>().material;
        float offset = material.mainTextureOffset.x;
        Program.Run("60");
        // Before play nothing scrolls.
        Assert.Equal(offset, material.mainTextureOffset.x);
        Program.Run("play");
        Program.Run("30");
        // 30 frames are half a second, and at 0.1 per second the offset grows by 0.05.
        Assert.Equal(offset + 0.05f, material.mainTextureOffset.x, 0.001f);
    }
}
