using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Hive;
using UnityEngine;
using Xunit;

// The facades keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from the state the process started with, with fresh device
/// storage, the console captured and no app profile.
/// </summary>
public abstract class HiveTest : IDisposable
{
    private static Dictionary<FieldInfo, object> _statics;
    private readonly TextWriter _console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected HiveTest()
    {
        ResetStatics();
        Environment.SetEnvironmentVariable("HIVE_INTERNAL_STORAGE", Path.Combine(Path.GetTempPath(), "hive-tests", Guid.NewGuid().ToString()));
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
    }

    /// <summary>
    /// Puts every static field of the library and the engine back as it was first seen, and
    /// empties the collections they hold.
    /// </summary>
    protected static void ResetStatics()
    {
        if (_statics == null)
        {
            _statics = new Dictionary<FieldInfo, object>();
            foreach (Assembly assembly in new[] { typeof(HiveFoundation).Assembly, typeof(Engine).Assembly })
                foreach (Type type in assembly.GetTypes())
                    if (!type.ContainsGenericParameters)
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!field.IsLiteral)
                                _statics[field] = field.GetValue(null);
        }
        foreach (KeyValuePair<FieldInfo, object> item in _statics)
            if (!item.Key.IsInitOnly)
                item.Key.SetValue(null, item.Value);
        foreach (object value in _statics.Values)
            if (value != null && !(value is Array))
                value.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null);
    }

    /// <summary>
    /// A Google Play profile filled as Unity's inspector fills it: strings are empty, not null.
    /// </summary>
    protected static GooglePlayAppProfile NewProfile()
    {
        GooglePlayAppProfile profile = new GooglePlayAppProfile { BundleId = "com.hive.test", ProductName = "Hive Test", PaidAppID = "", EncodedApplicationPublicKey = "" };
        profile.Appodeal.AppKey = "";
        profile.Appodeal.DisableNetworks = "";
        return profile;
    }

    /// <summary>
    /// Sets a new profile and starts the foundation, as a game's start-up script does.
    /// </summary>
    protected static GooglePlayAppProfile StartFoundation()
    {
        GooglePlayAppProfile profile = NewProfile();
        Hive.Application.AppProfile.Instance = profile;
        HiveFoundation.Instance.Start();
        return profile;
    }

    protected static void Run(int frames = 1, float deltaTime = 0.1f)
    {
        for (int i = 0; i < frames; i++)
            Engine.RunFrame(deltaTime);
    }
}
