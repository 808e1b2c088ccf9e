using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh launch of the host: the game's statics as a new process has them,
/// an empty PlayerPrefs file of the tests' own, and what the game logs kept in Log.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly TextWriter console = Console.Out, error = Console.Error;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "rubik-cube-tests-prefs.json");
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        File.Delete(prefs);
        Console.SetOut(Log);
        Console.SetError(Log);
        Relaunch();
    }

    /// <summary>The game's static fields as a new process has them, taken before any game code runs.</summary>
    static readonly (FieldInfo field, object value)[] initialStatics = typeof(MainController).Assembly.GetTypes()
        .SelectMany(type =>
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            return type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        })
        .Where(field => !field.IsInitOnly && !field.IsLiteral).Select(field => (field, field.GetValue(null))).ToArray();

    /// <summary>A new process on the same device: PlayerPrefs stay.</summary>
    protected static void Relaunch()
    {
        foreach (var (field, value) in initialStatics)
        {
            field.SetValue(null, value);
        }
        Host.Launch();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Console.SetError(error);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
    protected static RubikCube Cube => Find<RubikCube>();
    protected static bool Solved => new CompleteWholeCubeCondition(Cube).Complete();
    protected static bool Shows(string name) => UnityEngine.Object.FindObjectsOfType<Button>().Any(b => b.gameObject.name == name);
    protected static int Hidden => UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => r.material == Scenes.HideMaterial);
    protected int Count(string logged) => Log.ToString().Split(logged).Length - 1;
    protected static string TextOf(string name) => UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == name).text;

    /// <summary>The piece now at this place in the cube.</summary>
    protected static RubikCubeItem PieceAt(float x, float y, float z)
    {
        RubikCubeItem piece = null;
        Cube.DoForEveryItem(item => piece = Vector3.Distance(item.transform.localPosition, new Vector3(x, y, z)) < 0.01f ? item : piece);
        return piece;
    }

    /// <summary>Where the main camera shows this world point, in screen pixels.</summary>
    protected static Vector3 ScreenPoint(Vector3 world)
    {
        Camera camera = Camera.main;
        Vector3 p = Quaternion.Inverse(camera.transform.rotation) * (world - camera.transform.position);
        float height = MathF.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2) * p.z;
        return new Vector3((p.x / (height * Screen.width / Screen.height) + 1) * Screen.width / 2, (p.y / height + 1) * Screen.height / 2, 0);
    }

    protected static void Drag(Component from, Component to)
    {
        Vector3 a = ScreenPoint(from.transform.position), b = ScreenPoint(to.transform.position);
        Host.Drag(a.x, a.y, b.x, b.y);
        Host.Wait(0.5f);
    }

    /// <summary>A turn as a drag makes it, with its animation played.</summary>
    protected static void Turn(AxisName axis, int floor, float angle)
    {
        Cube.Rotate(axis, new[] { floor }, angle);
        Host.Wait(0.5f);
    }
}
