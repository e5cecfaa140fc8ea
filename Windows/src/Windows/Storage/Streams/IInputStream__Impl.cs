namespace Windows.Storage.Streams
{
    /// <summary>
    /// Binds IInputStream to managed code: Stubs forward each member to its native
    /// vtable slot. The slots follow the native interface order from 6 and must not be renumbered.
    /// </summary>
    public static class IInputStream__Impl
    {
        static public class Stubs
        {
            static public global::Windows.Foundation.IAsyncOperationWithProgress<global::Windows.Storage.Streams.IBuffer, uint> ReadAsync(global::System.__ComObject __this, global::Windows.Storage.Streams.IBuffer buffer, uint count, global::Windows.Storage.Streams.InputStreamOptions options)
            {
                var retval = __Interop.ForwardComStubs.Stub_29<global::Windows.Storage.Streams.IInputStream, global::Windows.Storage.Streams.IBuffer, uint, global::Windows.Storage.Streams.InputStreamOptions, global::Windows.Foundation.IAsyncOperationWithProgress<global::Windows.Storage.Streams.IBuffer, uint>>(__this, 6, buffer, count, options);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
        }
    }
}
