using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using engineeringTool.Services;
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
        }
    }
}
