using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine and the game keep their state in statics: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game for each test, as a new process would have it: every static of the
/// scripts and of the engine stand-in back to its initial value, an empty save folder, and the
/// log of what the stand-ins were asked.
/// </summary>
public static class Fresh
{
    public static StringWriter Log;

    static Dictionary<FieldInfo, object> initial;

    public static void Start(bool boot = true)
    {
        if (initial == null)
        {
            System.Type[] types = new[] { typeof(Game), typeof(GameObject) }.SelectMany(t => t.Assembly.GetTypes())
                .Where(t => !t.IsGenericTypeDefinition && !t.Name.StartsWith("<")).ToArray();
            foreach (System.Type type in types)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
            initial = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        }
        // A value as it was; a collection or generator new and empty.
        foreach (KeyValuePair<FieldInfo, object> field in initial)
        {
            field.Key.SetValue(null, field.Value == null || field.Key.FieldType.IsValueType ? field.Value : System.Activator.CreateInstance(field.Value.GetType()));
        }

        string data = Path.Combine(Path.GetTempPath(), "cube-puzzle-tests");
        if (Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
        System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);

        Log = new StringWriter();
        System.Console.SetOut(Log);
        if (boot)
        {
            Scenes.Boot();
        }
    }

    public static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    // The music player's sources: sounds, menu music, in-game atmosphere.
    public static AudioSource[] Audio => MusicManagerControl.Get().gameObject.GetComponents<AudioSource>();
}
