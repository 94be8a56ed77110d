using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using engineeringTool.Services;
using engineeringTool.Trend;
using Xunit;

// The program keeps its state in statics (the signed-in user, the service singletons) and in one
// database file, so the test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    // net48 lacks this attribute; the compiler only needs its name.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace engineeringTool.Tests
{
    internal static class TestRun
    {
        /// <summary>
        /// The program keeps its database beside its entry assembly. A test host has none, and the
        /// program's fallback would follow whichever thread asks. Executing engineeringTool.exe makes it
        /// the entry assembly of the test domain before any test runs; its WPF Main cannot run under
        /// Mono and stops at once.
        /// </summary>
        [ModuleInitializer]
        internal static void MakeTheProgramTheEntryAssembly()
        {
            if (Assembly.GetEntryAssembly() == null)
            {
                try
                {
                    AppDomain.CurrentDomain.ExecuteAssembly(typeof(UserService).Assembly.Location);
                }
                catch (Exception)
                {
                }
            }

            // Mono cannot lay out the main window's class (its WPF fields have no types here). The first
            // method compiled that reads one of its fields (in the BACnet property tests, the rename task
            // BACnetScanning.ChangeTreeNodePropertyName starts) marks it failed for the rest of the run, and
            // from then on Mono refuses to lay out any class holding a field of that type. Test classes run
            // in a random order, so the Trend classes that keep the window in a field are laid out here,
            // before any test runs.
            RuntimeHelpers.RunClassConstructor(typeof(TrendClient).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(TrendOnUI).TypeHandle);
        }
    }
}
