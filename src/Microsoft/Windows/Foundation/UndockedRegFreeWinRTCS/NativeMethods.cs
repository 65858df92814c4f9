/*
 * A P/Invoke entry that calls WindowsAppRuntime_EnsureIsLoaded in Microsoft.WindowsAppRuntime.dll
 * and returns its Int32 result.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    internal static class NativeMethods
    {
        [DllImport("Microsoft.WindowsAppRuntime.dll", EntryPoint = "WindowsAppRuntime_EnsureIsLoaded", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern Int32 WindowsAppRuntime_EnsureIsLoaded();
    }
}
