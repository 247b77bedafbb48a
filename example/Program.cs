// The host's part: start options, the scene, then one user action a line from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads the same on any host locale; text that is
    /// not a number throws, and Main prints that as an error line.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Main(string[] args)
    {
        bool android = false;
        int w = 1080, h = 1920;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "android") android = true;
            else if (args[i] == "--screen" && i + 1 < args.Length)
            {
                // "--screen 720X1280" is lower-cased and split on x to give w 720 and h 1280; this
                // parse sits outside the try in Main, so a size without an x, or with non-numbers,
                // ends the program.
                string[] p = args[++i].ToLowerInvariant().Split('x');
                w = int.Parse(p[0]); h = int.Parse(p[1]);
            }
        }
        Screen.SetResolution(w, h, true);
        Scene.Build(android);
        PlayerLoop.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) continue;
            Console.WriteLine("> " + string.Join(" ", a));
            try { Do(a); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    static void Do(string[] a)
    {
        switch (a[0])
        {
            case "wait": PlayerLoop.Run(Num(a[1])); return;
            case "click":
                GameObject g = GameObject.Find(a[1]);
                Button b = g != null ? g.GetComponent<Button>() : null;
                // A missing object, an object without a Button, and a Tap that returns false all
                // print this same line.
                if (b == null || !b.Tap()) Console.WriteLine("nothing tapped: " + a[1]);
                break;
            case "press": Input.PressKey(Key(a[1])); break;
            case "release": Input.ReleaseKey(Key(a[1])); break;
            case "touch": Input.Touch(Num(a[1]), Num(a[2])); break;
            case "lift": Input.Lift(Num(a[1]), Num(a[2])); break;
            case "tilt": Input.Tilt(Num(a[1])); return;
            case "show": Console.Write(Scene.Show()); return;
            default: Console.WriteLine("unknown action: " + a[0]); return;
        }
        // Only the cases that break get here. Click, press, release, touch and lift each get one
        // frame so their effect is applied. Wait, tilt, show and unknown actions return without
        // one.
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Key names match KeyCode members regardless of case, so "space" and "Space" both work; an
    /// unknown name throws and is printed as an error.
    /// </summary>
    static KeyCode Key(string k) => (KeyCode)Enum.Parse(typeof(KeyCode), k, true);
}
