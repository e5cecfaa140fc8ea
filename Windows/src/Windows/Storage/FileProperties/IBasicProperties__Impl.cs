namespace Windows.Storage.FileProperties
{
    /// <summary>
    /// Binds IBasicProperties to managed code: Stubs forward each member to its native
    /// vtable slot. The slots follow the native interface order from 6 and must not be renumbered.
    /// </summary>
    public static class IBasicProperties__Impl
    {
        static public class Stubs
        {
            static public ulong get_Size(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_3<global::Windows.Storage.FileProperties.IBasicProperties, ulong>(__this, 6);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public global::System.DateTimeOffset get_DateModified(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_3<global::Windows.Storage.FileProperties.IBasicProperties, global::System.DateTimeOffset>(__this, 7);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
        }
    }
}
