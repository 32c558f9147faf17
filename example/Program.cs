using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the level and plays it from standard input. A line is a number of frames and what is held
/// during them: axes as Name=value (Horizontal, Vertical, Jump, Respawn) and keys by name (escape,
/// return, l), e.g. "25 Horizontal=1 Jump=1". After each line one line of state is printed.
/// </summary>
public static class Program
{
    private static readonly string[] axisNames = { "Horizontal", "Vertical", "Jump", "Respawn" };
    private static bool quit;

    public static void Main()
    {
        Application.quitting += () => quit = true;
        Level.Build();
        Console.WriteLine(State());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Play(line) ? State() : "can't read: " + line);
        }
    }

    /// <summary>Holds the line's input through its frames; false if the line can't be read.</summary>
    public static bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || !int.TryParse(words[0], out int count) || count < 0)
        {
            return false;
        }
        Input.axes.Clear();
        Input.keys.Clear();
        foreach (string word in words.Skip(1))
        {
            string[] axis = word.Split('=');
            if (axis.Length == 1)
            {
                Input.keys.Add(word);
            }
            else if (axis.Length == 2 && axisNames.Contains(axis[0]) && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                Input.axes[axis[0]] = value;
            }
            else
            {
                return false;
            }
        }
        for (int i = 0; i < count && !quit; i++)
        {
            Level.Frame();
        }
        return true;
    }

    private static string State()
    {
        Transform body = Level.player.transform;
        Animator animator = Level.player.GetComponent<Animator>();
        AudioSource music = Level.musicPlayer.GetComponent<AudioSource>();
        return string.Format(CultureInfo.InvariantCulture,
            "frame {0} | player {1} scale.x {2} | MoveX {3:F2} onGround {4} ledgeGrab {5} state {6} at {7:F2} | camera {8} | spawnpoint {9} | music {10} volume {11:F2} | timeScale {12} pause {13} volume {14} | lights {15} | sprite alpha {16:F2} | timeline {17} | scene {18}",
            Level.frames, (Vector2)body.position, body.localScale.x, animator.GetFloat("MoveX"), animator.GetBool("onGround"), animator.GetBool("ledgeGrab"),
            animator.playedState ?? "-", animator.playedTime, (Vector2)Level.camera.transform.position, (Vector2)Level.spawnpoint.transform.position,
            music.clip?.name ?? "-", music.volume, Time.timeScale, Level.pauseScreen.activeSelf ? "shown" : "hidden", AudioListener.volume,
            Level.lights[0].renderMode, Level.sprite.GetComponent<Renderer>().material.color.a,
            Level.camera.GetComponent<PlayableDirector>().playableAsset.name, SceneManager.GetActiveScene().buildIndex);
    }
}
