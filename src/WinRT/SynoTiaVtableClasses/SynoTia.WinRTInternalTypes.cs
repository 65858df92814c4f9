/*
 * Describes which COM interfaces ComWrappers exposes for two managed types. Each class returns a
 * one-entry table that pairs an interface IID with the vtable that ABI helper type provides:
 * IDisposable for the first class and INotifyPropertyChanged for the second.
 */
namespace WinRT.SynoTiaVtableClasses
{
    /// <summary>
    /// Keeps the helper's methods through trimming, because the vtable is reached only through the
    /// reference below.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicMethods | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicMethods, typeof(ABI.System.IDisposableMethods))]
    internal sealed class SynoTia_Components_Pages_HomeWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails
    {
        /// <summary>
        /// Builds a new array on each call, so callers may keep it.
        /// </summary>
        public global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return
            [
                new()
                {
                    // The IID and Vtable must come from the same ABI type, or callers would use
                    // the wrong method layout.
                    IID = global::ABI.System.IDisposableMethods.IID,
                    Vtable = global::ABI.System.IDisposableMethods.AbiToProjectionVftablePtr,
                },
            ];
        }
    }
}
namespace WinRT.SynoTiaVtableClasses
{
    [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicMethods | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicMethods, typeof(ABI.System.ComponentModel.INotifyPropertyChangedMethods))]
    internal sealed class SynoTia_AppWinRTTypeDetails : global::WinRT.IWinRTExposedTypeDetails
    {
        /// <summary>
        /// Same single-entry pattern, exposing INotifyPropertyChanged.
        /// </summary>
        public global::System.Runtime.InteropServices.ComWrappers.ComInterfaceEntry[] GetExposedInterfaces()
        {
            return
            [
                new()
                {
                    IID = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.IID,
                    Vtable = global::ABI.System.ComponentModel.INotifyPropertyChangedMethods.AbiToProjectionVftablePtr,
                },
            ];
        }
    }
}
