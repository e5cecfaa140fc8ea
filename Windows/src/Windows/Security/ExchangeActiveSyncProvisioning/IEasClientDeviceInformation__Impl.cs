/*
 * Reads this device's description strings through the IEasClientDeviceInformation interface of the
 * native object an RCW holds: each getter hands its slot to ForwardComStubs.Stub_3, which runs
 * interface member slot minus 6 in declaration order and turns a failure's HRESULT back into an
 * exception.
 */
namespace Windows.Security.ExchangeActiveSyncProvisioning
{
    /// <summary>
    /// Binds IEasClientDeviceInformation to managed code: Stubs forward each member to its native
    /// vtable slot. The slots follow the native interface order from 6 and must not be renumbered.
    /// </summary>
    public static class IEasClientDeviceInformation__Impl
    {
        static public class Stubs
        {
            static public string get_OperatingSystem(global::System.__ComObject __this)
            {
                // Slot 6 is member 0; if the native member throws, Slots.HResultOf keeps only its
                // HResult, and Forward throws Marshal.GetExceptionForHR of that, so callers get
                // the exception for the HRESULT rather than the one first thrown.
                var retval = __Interop.ForwardComStubs.Stub_3<global::Windows.Security.ExchangeActiveSyncProvisioning.IEasClientDeviceInformation, string>(__this, 6);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public string get_SystemManufacturer(global::System.__ComObject __this)
            {
                // On NativeEasClientDeviceInformation this reads the firmware's sys_vendor file,
                // giving "" where the file is absent.
                var retval = __Interop.ForwardComStubs.Stub_3<global::Windows.Security.ExchangeActiveSyncProvisioning.IEasClientDeviceInformation, string>(__this, 7);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public string get_SystemProductName(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_3<global::Windows.Security.ExchangeActiveSyncProvisioning.IEasClientDeviceInformation, string>(__this, 8);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
        }
    }
}
