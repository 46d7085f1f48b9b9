/*
 * Stands in for the engine on the command line: Main picks a job from args, and each job builds
 * its components and drives them by sending named messages through Send. The http job sends Update
 * once a frame until the callback sets done. The bloom job sets the screen size, then sends each
 * effect its render messages in engine order. The files job registers search paths and prints both
 * lookups for each name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays the engine's part, and no more: creates the objects, sends them messages by name and so
/// starts each job.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // ElementAtOrDefault gives null when the timeout is absent, and null picks the Create
        // overload without one.
        if ((args.Length == 2 || args.Length == 3) && args[0] == "http")
        {
            Http(args[1], args.ElementAtOrDefault(2));
        }
        else if (args.Length == 3 && args[0] == "bloom")
        {
            Bloom(int.Parse(args[1]), int.Parse(args[2]));
        }
        else if (args.Length >= 3 && args[0] == "files")
        {
            Files(args[1].Split(','), args.Skip(2));
        }
        else
        {
            // Any other argument shape prints usage and exits with 2; a job that returns normally
            // exits with 0.
            Console.Error.WriteLine("usage: Example.exe http URL [TIMEOUT] | bloom WIDTH HEIGHT | files SEARCHPATHS NAME...");
            return 2;
        }
        return 0;
    }

    /// <summary>
    /// Sends a message by name, as the engine does, to a method of any access.
    /// </summary>
    public static void Send(Component target, string message, params object[] args)
    {
        // GetMethod matches by name alone, so an overloaded name throws AmbiguousMatchException
        // and a missing one gives null, on which Invoke throws.
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    /// <summary>
    /// Creates a camera GameObject holding the effect and sends it OnEnable.
    /// </summary>
    public static T Enable<T>() where T : Component
    {
        // The Camera is added beside the effect so that the effect and the tests can reach it
        // through gameObject.
        T effect = new GameObject(typeof(T).Name, typeof(Camera), typeof(T)).GetComponent<T>();
        Send(effect, "OnEnable");
        return effect;
    }

    private static void Http(string url, string timeOut)
    {
        bool done = false;
        Action<string, int> callback = (body, code) =>
        {
            Console.WriteLine("code {0}, body: {1}", code, body);
            done = true;
        };
        // The invariant culture makes "0.5" parse the same under any locale.
        ClientAsyncHttp http = timeOut == null ? ClientAsyncHttp.Create(url, callback) : ClientAsyncHttp.Create(url, callback, float.Parse(timeOut, CultureInfo.InvariantCulture));
        http.Request();
        // done is set by the callback, so the loop ends only after an Update that fires it; the
        // sleep is 1000 / GameFrameRate by integer division, which is 33 ms at a rate of 30.
        while (!done)
        {
            Thread.Sleep(1000 / GameConst.GameFrameRate);
            Send(http, "Update");
        }
    }

    private static void Bloom(int width, int height)
    {
        // FastestBloom sizes its frame from Screen, so the resolution must be set before it is
        // enabled.
        Screen.SetResolution(width, height, false);
        Console.WriteLine("FastBloom:");
        Send(Enable<FastBloom>(), "OnRenderImage", new RenderTexture(width, height, 24), new RenderTexture(width, height, 24));
        Console.WriteLine("FasterBloom:");
        Send(Enable<FasterBloom>(), "OnRenderImage", new RenderTexture(width, height, 24), new RenderTexture(width, height, 24));
        Console.WriteLine("FastestBloom:");
        FastestBloom fastest = Enable<FastestBloom>();
        // OnPreRender gives the camera a temporary target, and OnPostRender composites and
        // releases it, so this order is required.
        Send(fastest, "OnPreRender");
        Send(fastest, "OnPostRender");
    }

    private static void Files(string[] searchPaths, IEnumerable<string> names)
    {
        FileUtils files = FileUtils.LuaInstance();
        foreach (string path in searchPaths)
        {
            files.AddSearchPath(path);
        }
        foreach (string name in names)
        {
            // GetFullPathForFilename can give null, so "null" is printed in place of an empty
            // field.
            Console.WriteLine("{0}: {1} | {2}", name, files.FullPathForFilename(name), files.GetFullPathForFilename(name) ?? "null");
        }
    }
}
