// The Unity player's part (host example): runs the first scene frame by frame and reads the console.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using StandIn;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// `dotnet run --project host`: builds the first scene, then runs frames at the game's frame
    /// rate. Between frames it runs the console's lines: click PATH [DX DY], drag PATH DX DY [SECONDS], type PATH TEXT,
    /// show [-p] [PATH] (-p: with positions), wait SECONDS, quit. A path is an object path from a root, e.g.
    /// "PanelRoot/LoginPanel/Login" (a step NAME#N: the N-th child named NAME); quote it if it holds spaces. Other lines go to the game's GM console (CommandConsole).
    /// </summary>
    public static class Program
    {
        static readonly BlockingCollection<string> s_lines = new BlockingCollection<string>();
        static float s_waitUntil;

        public static int Main(string[] args)
        {
            Thread reader = new Thread(ReadConsole);
            reader.IsBackground = true;
            reader.Start();

            FirstScene.Build();
            Stopwatch clock = Stopwatch.StartNew();
            double frameStart = 0;
            while (true)
            {
                float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
                if (!Player.Frame(dt))
                {
                    break;
                }
                string line;
                while (Time.time >= s_waitUntil && s_lines.TryTake(out line))
                {
                    Run(line);
                }
                if (Player.QuitRequested || (s_lines.IsCompleted && Time.time >= s_waitUntil))
                {
                    break;
                }
                frameStart += dt;
                double ahead = frameStart - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
            Player.Quit();
            return 0;
        }

        static void ReadConsole()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                s_lines.Add(line);
            }
            s_lines.CompleteAdding();
        }

        static void Run(string line)
        {
            List<string> words = Split(line);
            if (words.Count == 0)
            {
                return;
            }
            string command = words[0];
            string path = words.Count > 1 ? words[1] : null;
            switch (command)
            {
                case "click":
                    Report(line, Player.Click(Player.Find(path), new Vector2(Number(words, 2, 0f), Number(words, 3, 0f))));
                    break;
                case "drag":
                    Report(line, Player.Drag(Player.Find(path), new Vector2(Number(words, 2, 0f), Number(words, 3, 0f)), Number(words, 4, 0.5f)));
                    break;
                case "type":
                    Report(line, Player.Type(Player.Find(path), words.Count > 2 ? string.Join(" ", words.GetRange(2, words.Count - 2)) : string.Empty));
                    break;
                case "show":
                    bool positions = path == "-p";
                    if (positions)
                    {
                        path = words.Count > 2 ? words[2] : null;
                    }
                    GameObject root = path == null ? null : Player.Find(path);
                    if (path != null && root == null)
                    {
                        Report(line, false);
                        break;
                    }
                    Console.Write(Player.Describe(root, positions));
                    break;
                case "wait":
                    s_waitUntil = Time.time + Number(words, 1, 0f);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Report(line, CommandConsole.Run(line));
                    break;
            }
        }

        static void Report(string line, bool done)
        {
            Console.WriteLine(done ? "> ok: " + line : "> failed: " + line);
        }

        /// <summary>The i-th word as a number, or otherwise.</summary>
        static float Number(List<string> words, int i, float otherwise)
        {
            float value;
            return i < words.Count && float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : otherwise;
        }

        /// <summary>Words split at spaces; "a quoted part" stays one word.</summary>
        static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (line[i] == ' ')
                {
                    i++;
                    continue;
                }
                int end;
                if (line[i] == '"')
                {
                    end = line.IndexOf('"', i + 1);
                    if (end < 0)
                    {
                        end = line.Length;
                    }
                    words.Add(line.Substring(i + 1, end - i - 1));
                    i = end + 1;
                    continue;
                }
                end = line.IndexOf(' ', i);
                if (end < 0)
                {
                    end = line.Length;
                }
                words.Add(line.Substring(i, end - i));
                i = end;
            }
            return words;
        }
    }
}
