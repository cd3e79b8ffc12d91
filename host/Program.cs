// The host plays the engine's part, no more: it builds a scene's root objects by scene name, runs the
// frame loop at the game's 30 frames a second, and reads an optional script of taps:
//   tap PATH        the player taps the GameObject at PATH (its button or OnClick); a name
//                   in PATH may end in [N], the Nth active child of that name, and {TEXT} in PATH is
//                   the first active child that shows TEXT in one of its labels (a list's row)
//   type PATH TEXT  the player types TEXT (one word) into the input field at PATH
//   touch X Y       the player touches the screen at X Y (a press, then a release the next frame)
//   touch PATH      the same, at the screen point where the main camera shows the GameObject at PATH
//   drag A -> B     the player presses at A, moves over 10 frames to B and lets go there; A and B
//                   are each "X Y" or a PATH, as for touch
//   wait N          N frames go by
//   dump            prints the active GameObject tree with each label's text (UILabel, TextMesh)
// Usage: Host SCENE [SCRIPT]   (without a script: 150 frames, then a dump)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    // The scenes in build order: the index is the scene ID that WorldMapStore's SCENEID_ constants name.
    public static readonly string[] SceneNames =
    {
        "Splash", "PlayerBase", "WorldMap", "wanjia_01", "PlayerBaseMainScene",
        "med_a", "small_a", "small_b", "mainland_a", "mainland_b", "enemybase",
    };

    // One object of a scene as the editor saved it: its name, tag, components and children.
    public sealed class SceneObject
    {
        public string Name;
        public string Tag;
        public Type[] Components;
        public SceneObject[] Children;
        public string Layer;
        // What the editor set on the object beyond its components (sizes, positions).
        public Action<GameObject> Setup;

        public SceneObject(string name, params Type[] components) { Name = name; Components = components; }
    }

    private static SceneObject Obj(string name, params Type[] components) { return new SceneObject(name, components); }
    private static SceneObject Tagged(string tag, SceneObject o) { o.Tag = tag; return o; }
    private static SceneObject With(SceneObject o, params SceneObject[] children) { o.Children = children; return o; }

    // The NGUI root of a scene: the scene's GUI loader sits on it, with the UI camera below.
    private static SceneObject NguiRoot(params Type[] loader)
    {
        Type[] components = new Type[loader.Length + 1];
        components[0] = typeof(UIRoot);
        loader.CopyTo(components, 1);
        return With(Obj("UI Root", components), Obj("Camera", typeof(Camera), typeof(UICamera)));
    }

    // An object at the place the editor put it, below its parent.
    private static SceneObject Placed(SceneObject o, Vector3 localPosition, Vector3 localEulerAngles)
    {
        o.Setup = go =>
        {
            go.transform.localPosition = localPosition;
            go.transform.localEulerAngles = localEulerAngles;
        };
        return o;
    }

    // The camera rig of the scenes with a map: CameraController at the root, the main camera below,
    // placed as CameraControllerParams' defaults place them (turned 225° about the map, looking
    // down at 46°, 175 back).
    private static SceneObject CameraRig()
    {
        return With(Placed(Obj("Camera", typeof(CameraController)), new Vector3(90f, 0f, 90f), new Vector3(0f, 225f, 0f)),
            With(Placed(Obj("TranslateGO"), new Vector3(0f, 0f, 141f), new Vector3(46f, 0f, 0f)),
                With(Placed(Tagged("MainCamera", Obj("Main Camera", typeof(Camera))), new Vector3(0f, 0f, -175f), Vector3.zero), Obj("Listener"))));
    }

    // The terrain of the home, which SceneLoader adds to the main scene: the ground that taps on the
    // map are cast onto, at height 0.
    private static SceneObject Ground()
    {
        SceneObject ground = Obj("Ground", typeof(BoxCollider));
        ground.Layer = "Ground";
        ground.Setup = go =>
        {
            BoxCollider box = go.GetComponent<BoxCollider>();
            box.center = new Vector3(0f, -0.5f, 0f);
            box.size = new Vector3(1000f, 1f, 1000f);
        };
        return ground;
    }

    // The root objects of each scene that holds the game's scripts. The other terrain scenes
    // (small_b …) hold none.
    public static readonly Dictionary<string, SceneObject[]> SceneRoots = new Dictionary<string, SceneObject[]>
    {
        { "Splash", new[] { Obj("WorldInfo", typeof(WorldInfo)), Tagged("MainCamera", Obj("Main Camera", typeof(Camera))),
            NguiRoot(typeof(SplashSceneGUILoader), typeof(LoginGUIController)) } },
        { "PlayerBaseMainScene", new[] { Obj("WorldInfo", typeof(WorldInfo)), Obj("MapLoader", typeof(MapLoader)), Obj("SceneLoader", typeof(SceneLoader)),
            CameraRig(), NguiRoot(typeof(PlayerBaseSceneGUILoader)), Obj("MusicManager", typeof(MusicManager)) } },
        { "PlayerBase", new[] { Ground() } },
        // The attack scene, built as the home's main scene; its SceneLoader adds the island's terrain.
        { "wanjia_01", new[] { Obj("WorldInfo", typeof(WorldInfo)), Obj("MapLoader", typeof(MapLoader)), Obj("SceneLoader", typeof(SceneLoader)),
            CameraRig(), NguiRoot(typeof(PlayerBaseSceneGUILoader)), Obj("MusicManager", typeof(MusicManager)) } },
        { "small_a", new[] { Ground() } },
        // Loaded on top of the scene before it (LogicalWorld.RequestLoadLevel): that scene's WorldInfo
        // and camera rig serve the world map too.
        { "WorldMap", new[] { NguiRoot(typeof(WorldMapSceneGUILoader)), Obj("MusicManager", typeof(MusicManager)) } },
    };

    public static bool RealTime = true;

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Splash";
        Start(scene);
        if (args.Length > 1)
        {
            foreach (string line in File.ReadAllLines(args[1]))
            {
                Run(line, Console.Out);
            }
        }
        else
        {
            Frames(150);
            Dump(Console.Out);
        }
        EngineLoop.SendToAll("OnApplicationQuit");
        return 0;
    }

    /// <summary>Builds the named scene as the engine loads it at start.</summary>
    public static void Start(string scene)
    {
        EngineLoop.SceneNames = SceneNames;
        EngineLoop.SceneBuilder = BuildScene;
        EngineLoop.LoadScene(scene);
    }

    private static void BuildScene(string scene)
    {
        SceneObject[] roots;
        if (!SceneRoots.TryGetValue(scene, out roots))
        {
            return;
        }
        foreach (SceneObject root in roots)
        {
            Build(root, null);
        }
    }

    private static void Build(SceneObject o, Transform parent)
    {
        GameObject go = new GameObject(o.Name);
        if (o.Tag != null)
        {
            go.tag = o.Tag;
        }
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        if (o.Layer != null)
        {
            go.layer = LayerMask.NameToLayer(o.Layer);
        }
        foreach (Type type in o.Components)
        {
            go.AddComponent(type);
        }
        if (o.Setup != null)
        {
            o.Setup(go);
        }
        foreach (SceneObject child in o.Children ?? new SceneObject[0])
        {
            Build(child, go.transform);
        }
    }

    /// <summary>Runs one line of a script.</summary>
    public static void Run(string line, TextWriter output)
    {
        // Names in a path may hold spaces ("UI Root GUI/Center"): the path runs to the end of the
        // line, or for "type" to the last space before the text.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                Frames(rest.Length > 0 ? int.Parse(rest) : 1);
                break;
            case "tap":
                if (!UICamera.Tap(Find(rest)))
                {
                    output.WriteLine("[host] nothing to tap at " + rest);
                }
                Frames(1);
                break;
            case "touch":
                Vector3 point;
                if (!ScreenPoint(rest, out point))
                {
                    output.WriteLine("[host] nothing to touch at " + rest);
                    break;
                }
                // The touch lands on no widget: NGUI's raycast under it finds none.
                UICamera.lastHit = new RaycastHit();
                Input.FeedMouse(point, 0, true);
                Frames(1);
                Input.FeedMouse(point, 0, false);
                Frames(2);
                break;
            case "drag":
                // The finger goes down at the first point, moves to the second over DragFrames
                // frames and is lifted there; like a touch, it lands on no widget.
                string[] ends = rest.Split(new[] { " -> " }, StringSplitOptions.None);
                Vector3 from, to;
                if (ends.Length != 2 || !ScreenPoint(ends[0], out from) || !ScreenPoint(ends[1], out to))
                {
                    output.WriteLine("[host] nothing to drag at " + rest);
                    break;
                }
                UICamera.lastHit = new RaycastHit();
                Input.FeedMouse(from, 0, true);
                Frames(1);
                for (int i = 1; i <= DragFrames; i++)
                {
                    Input.FeedMouse(Vector3.Lerp(from, to, i / (float)DragFrames), 0, true);
                    Frames(1);
                }
                Input.FeedMouse(to, 0, false);
                Frames(2);
                break;
            case "type":
                int space = rest.LastIndexOf(' ');
                string path = space < 0 ? rest : rest.Substring(0, space);
                GameObject field = Find(path);
                UIInput input = field != null ? field.GetComponent<UIInput>() : null;
                if (input == null)
                {
                    output.WriteLine("[host] no input field at " + path);
                }
                else
                {
                    input.value = space < 0 ? "" : rest.Substring(space + 1);
                }
                Frames(1);
                break;
            case "dump":
                Dump(output);
                break;
            default:
                output.WriteLine("[host] unknown command: " + line);
                break;
        }
    }

    private const int DragFrames = 10;

    // The screen point of "X Y", or where the main camera shows the GameObject at a path.
    private static bool ScreenPoint(string where, out Vector3 point)
    {
        string[] xy = where.Trim().Split(' ');
        float x, y;
        GameObject go;
        if (xy.Length == 2 && float.TryParse(xy[0], out x) && float.TryParse(xy[1], out y))
        {
            point = new Vector3(x, y, 0f);
        }
        else if ((go = Find(where.Trim())) != null && Camera.main != null)
        {
            point = Camera.main.WorldToScreenPoint(go.transform.position);
        }
        else
        {
            point = Vector3.zero;
            return false;
        }
        return true;
    }

    /// <summary>Runs frames, at the game's rate in real time unless RealTime is off.</summary>
    public static void Frames(int count)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Step();
            if (RealTime)
            {
                int ahead = (int)((i + 1) * 1000 / 30 - clock.ElapsedMilliseconds);
                if (ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }
    }

    /// <summary>The active GameObject at a path of names from a root, such as "UIRoot/Login/Button".</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Trim('/').Split('/');
        // A root may be named as Name[N] too (two boats are both "Boat(Clone)").
        int rootIndex = -1;
        int open = names[0].LastIndexOf('[');
        if (open > 0 && names[0].EndsWith("]"))
        {
            rootIndex = int.Parse(names[0].Substring(open + 1, names[0].Length - open - 2));
            names[0] = names[0].Substring(0, open);
        }
        foreach (GameObject root in EngineLoop.RootGameObjects())
        {
            if (root.name != names[0] || !root.activeInHierarchy || (rootIndex >= 0 && rootIndex-- > 0))
            {
                continue;
            }
            Transform found = root.transform;
            for (int n = 1; n < names.Length && found != null; n++)
            {
                found = Child(found, names[n]);
            }
            if (found != null && found.gameObject.activeInHierarchy)
            {
                return found.gameObject;
            }
        }
        return null;
    }

    // The active child of that name; "Name[N]" is the Nth active one of that name, counting from 0;
    // "{TEXT}" is the first active child that shows TEXT in one of its active labels (a list's row found by what it says).
    private static Transform Child(Transform parent, string name)
    {
        if (name.Length > 2 && name.StartsWith("{") && name.EndsWith("}"))
        {
            for (int c = 0; c < parent.childCount; c++)
            {
                Transform child = parent.GetChild(c);
                if (child.gameObject.activeInHierarchy && Array.Exists(child.GetComponentsInChildren<UILabel>(), l => l.text != null && l.text.Contains(name.Substring(1, name.Length - 2))))
                {
                    return child;
                }
            }
            return null;
        }
        int index = 0;
        int open = name.LastIndexOf('[');
        if (open > 0 && name.EndsWith("]"))
        {
            index = int.Parse(name.Substring(open + 1, name.Length - open - 2));
            name = name.Substring(0, open);
        }
        for (int c = 0; c < parent.childCount; c++)
        {
            Transform child = parent.GetChild(c);
            if (child.name == name && child.gameObject.activeInHierarchy && index-- == 0)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>Prints the active GameObject tree with each label's text.</summary>
    public static void Dump(TextWriter output)
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in EngineLoop.RootGameObjects())
        {
            Dump(root.transform, 0, sb);
        }
        output.Write(sb.ToString());
    }

    private static void Dump(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        sb.Append(' ', depth * 2).Append(t.name);
        // GetComponents, which never adds a blank component to a placeholder as GetComponent does.
        foreach (UILabel label in t.GetComponents<UILabel>())
        {
            sb.Append(" \"").Append(label.text).Append('"');
            if (label.color != Color.white)
            {
                sb.Append(' ').Append(label.color);
            }
        }
        foreach (TextMesh text in t.GetComponents<TextMesh>())
        {
            sb.Append(" \"").Append(text.text).Append('"');
        }
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++)
        {
            Dump(t.GetChild(i), depth + 1, sb);
        }
    }
}
