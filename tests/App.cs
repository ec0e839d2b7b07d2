using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Launches the app as the player does, in its own empty data folder, and steps its frames.
public sealed class App : IDisposable
{
    /// <summary>
    /// Console output is swapped for the capture in the constructor and put back in Dispose; being
    /// process-wide, it needs the tests to run one at a time.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// A fresh temporary folder per instance, deleted in Dispose, so no saved file carries over
    /// from one test to the next.
    /// </summary>
    public readonly string Data = Directory.CreateTempSubdirectory("bl3d").FullName;

    public App(float accelX = 0f, float accelY = -1f, float accelZ = 0f)
    {
        Console.SetOut(output);
        Input.acceleration = new Vector3(accelX, accelY, accelZ);
        Restart();
    }

    // The screen of the first frame, as the player shows it.
    public string FirstScreen { get; private set; }

    // What the app printed: sounds and log lines.
    public string Output { get { return output.ToString(); } }

    // A new launch: nothing kept in memory (the scripts' statics start anew), only the data folder.
    public unsafe void Restart()
    {
        foreach (GameObject o in EngineLoop.Objects.Where(o => o.transform.parent == null))
        {
            UnityEngine.Object.Destroy(o);
        }
        foreach (Type type in typeof(InitGame).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            // Constants and readonly statics are left out because reflection cannot write them;
            // rerunning the type initializer below resets the readonly ones.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            // The runtime runs a type initializer once per process, so it is called by hand to
            // replay the field initializers.
            if (type.TypeInitializer != null)
            {
                ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
            }
        }
        // Each launch refuses purchases; a test that wants them sets this after construction.
        StandInStore.ApprovesPurchases = false;
        Application.persistentDataPath = Data;
        Player.Start();
        FirstScreen = Player.Show();
        Wait(1f);
    }

    public void Wait(float seconds) { Player.Wait(seconds); }

    // Opens the settings window as an unpaid user does: the ads panel first, an ad, then the window.
    public void OpenSettings()
    {
        Click("SettingsButton");
        Click("ViewAdsButton");
    }

    public void Click(string name) { Assert.StartsWith("clicked", Player.Click(name)); }

    public void Tilt(float x, float y, float z, float seconds = 1f)
    {
        Input.acceleration = new Vector3(x, y, z);
        Wait(seconds);
    }

    public GameObject Find(string path)
    {
        return EngineLoop.Objects.First(o => Player.PathOf(o) == path);
    }

    public T Get<T>(string path) { return Find(path).GetComponent<T>(); }

    public string Text(string path) { return Get<Text>(path).text; }

    public bool Lit(string arrow) { return Get<Image>(arrow).color.a > 0.5f; }

    public Accel3D Accel { get { return Get<Accel3D>("InitGame"); } }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Data, true);
    }
}
