using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game keeps its state in static singletons (LogicalData, DataManager, LogicalWorld …), so the
// tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class TestSetup
{
    // The game keeps files between runs in its data folder (PlayerPrefs with the login failure
    // count and lock time, the crash state, saved sync events). Each test run gets a folder of its
    // own, so that no earlier or parallel run changes how this one signs in.
    [ModuleInitializer]
    internal static void UseOwnDataFolder()
    {
        Application.DataFolder = Directory.CreateTempSubdirectory("game_tests_").FullName;
    }
}
