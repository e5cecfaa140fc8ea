/*
 * Wraps a Windows Runtime device-information object. The parameterless constructor creates the
 * underlying object from its runtime class name and attaches it to this wrapper. Each string
 * getter then forwards to a matching stub on IEasClientDeviceInformation__Impl, passing this
 * wrapper, and returns the result as-is. The IntPtr constructor has an empty body and attaches
 * nothing.
 */
using System;
using System.Runtime;

using global::System;
using global::System.Runtime.CompilerServices;
using global::__Interop;

#pragma warning disable 169 // "Field is never used" - for eg. m_flags in small structs.
#pragma warning disable 219 // "Variable is assigned but its value is never used"
#pragma warning disable 649 // "Field '{blah}' is never assigned to, and will always have its default value"
#pragma warning disable 162 // "Unreachable code"
namespace Windows.Security.ExchangeActiveSyncProvisioning
{
    [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Security.ExchangeActiveSyncProvisioning.IEasClientDeviceInformation))]
    [global::System.Runtime.InteropServices.McgWindowsRuntimeVersionAttribute(65536)]
    [Internal.Reflection.MetadataTransformedAttribute((Internal.Reflection.MetadataTransformation)32)]
    [Internal.Reflection.ExplicitScopeAttribute("Windows, Version=255.255.255.255, Culture=neutral, PublicKeyToken=null, ContentType=WindowsRuntime")]
    public sealed partial class EasClientDeviceInformation : global::System.__ComObject, global::Windows.Security.ExchangeActiveSyncProvisioning.IEasClientDeviceInformation
    {
        //
        // Constructor
        //
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EasClientDeviceInformation()
        {
            // The class is chosen by this full namespace-qualified string, not by the C# type, so
            // renaming the class alone does not change what gets activated.
            IntPtr __retVal = McgMarshal.ActivateInstance("Windows.Security.ExchangeActiveSyncProvisioning.EasClientDeviceInformation");
            // This debugger annotation follows every interop call in these files and has no effect
            // on __retVal or the returned values.
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            // __retVal is passed by ref, so this call may replace the pointer before it is
            // attached; the order activate, adjust, attach must be kept.
            McgHelpers.GetIUnknownForFactoryReturn(ref __retVal);
            // From here on the wrapper holds the pointer, and __retVal is not used again.
            __AttachAndRelease(__retVal);
        }
        //
        // Instance Properties
        //
        public unsafe string get_OperatingSystem()
        {
            // The stub receives this wrapper itself, so it needs an object attached by the
            // parameterless constructor; the string comes back unchanged.
            string __retval = IEasClientDeviceInformation__Impl.Stubs.get_OperatingSystem(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        public unsafe string get_SystemManufacturer()
        {
            // Same forwarding pattern as get_OperatingSystem, through a different stub.
            string __retval = IEasClientDeviceInformation__Impl.Stubs.get_SystemManufacturer(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        public unsafe string get_SystemProductName()
        {
            // Same forwarding pattern again; nothing is cached, so every call goes to the stub.
            string __retval = IEasClientDeviceInformation__Impl.Stubs.get_SystemProductName(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        // Constructors
        public EasClientDeviceInformation(IntPtr dummy)
        {
        }
    }
}
#pragma warning restore 1591
#pragma warning restore 169 // "Field is never used"
#pragma warning restore 219 // "Variable is assigned but its value is never used"
#pragma warning restore 649 // "Field '{blah}' is never assigned to, and will always have its default value"
#pragma warning restore 162 // "Unreachable code"
