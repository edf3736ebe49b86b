using System;
using System.IO;

namespace Tests
{
    /// <summary>The tests save into a data folder of their own, not the example's.</summary>
    static class TestData
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            if (Environment.GetEnvironmentVariable("YANDERE_DATA") == null)
                Environment.SetEnvironmentVariable("YANDERE_DATA", Path.Combine(Path.GetTempPath(), "yandere-tests"));
        }
    }
}
