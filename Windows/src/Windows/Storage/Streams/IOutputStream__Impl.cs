namespace Windows.Storage.Streams
{
    /// <summary>
    /// Binds IOutputStream to managed code: Stubs forward each member to its native
    /// vtable slot. The slots follow the native interface order from 6 and must not be renumbered.
    /// </summary>
    public static class IOutputStream__Impl
    {
        static public class Stubs
        {
            static public global::Windows.Foundation.IAsyncOperationWithProgress<uint, uint> WriteAsync(global::System.__ComObject __this, global::Windows.Storage.Streams.IBuffer buffer)
            {
                var retval = __Interop.ForwardComStubs.Stub_24<global::Windows.Storage.Streams.IOutputStream, global::Windows.Storage.Streams.IBuffer, global::Windows.Foundation.IAsyncOperationWithProgress<uint, uint>>(__this, 6, buffer);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public global::Windows.Foundation.IAsyncOperation<bool> FlushAsync(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_3<global::Windows.Storage.Streams.IOutputStream, global::Windows.Foundation.IAsyncOperation<bool>>(__this, 7);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
        }
    }
}
