/*
 * Forwards IRandomAccessStream's size, sub-stream, position, seek, clone and capability members to
 * the native object an RCW holds. Each stub picks the ForwardComStubs helper of its shape (Stub_3
 * a result, Stub_19 an argument without result, Stub_24 an argument and a result, Stub_14 a bool)
 * and passes its slot, which Slots.Member maps to interface member slot minus 6 in metadata-token
 * order. Because that mapping is positional, adding, removing or reordering interface members
 * shifts every slot after it.
 */
namespace Windows.Storage.Streams
{
    /// <summary>
    /// Binds IRandomAccessStream to managed code: Stubs forward each member to its native
    /// vtable slot. The slots follow the native interface order from 6 and must not be renumbered.
    /// </summary>
    public static class IRandomAccessStream__Impl
    {
        static public class Stubs
        {
            static public ulong get_Size(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_3<global::Windows.Storage.Streams.IRandomAccessStream, ulong>(__this, 6);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public void put_Size(global::System.__ComObject __this, ulong value)
            {
                // Stub_19 calls Slots.Forward<object> and drops the member's result, so only a
                // failure, as the exception for its HRESULT, reaches the caller.
                __Interop.ForwardComStubs.Stub_19<global::Windows.Storage.Streams.IRandomAccessStream, ulong>(__this, 7, value);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            }
            static public global::Windows.Storage.Streams.IInputStream GetInputStreamAt(global::System.__ComObject __this, ulong position)
            {
                // Slot 8 maps to member 2 (8 − 6); Forward casts the native member's result to
                // IInputStream after the call, so a result of another type throws
                // InvalidCastException here rather than inside the HRESULT handling.
                var retval = __Interop.ForwardComStubs.Stub_24<global::Windows.Storage.Streams.IRandomAccessStream, ulong, global::Windows.Storage.Streams.IInputStream>(__this, 8, position);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public global::Windows.Storage.Streams.IOutputStream GetOutputStreamAt(global::System.__ComObject __this, ulong position)
            {
                var retval = __Interop.ForwardComStubs.Stub_24<global::Windows.Storage.Streams.IRandomAccessStream, ulong, global::Windows.Storage.Streams.IOutputStream>(__this, 9, position);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public ulong get_Position(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_3<global::Windows.Storage.Streams.IRandomAccessStream, ulong>(__this, 10);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public void Seek(global::System.__ComObject __this, ulong position)
            {
                __Interop.ForwardComStubs.Stub_19<global::Windows.Storage.Streams.IRandomAccessStream, ulong>(__this, 11, position);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            }
            static public global::Windows.Storage.Streams.IRandomAccessStream CloneStream(global::System.__ComObject __this)
            {
                // The clone comes back as the native member's own result cast to
                // IRandomAccessStream; Stub_3 builds no new __ComObject wrapper around it.
                var retval = __Interop.ForwardComStubs.Stub_3<global::Windows.Storage.Streams.IRandomAccessStream, global::Windows.Storage.Streams.IRandomAccessStream>(__this, 12);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public bool get_CanRead(global::System.__ComObject __this)
            {
                // Stub_14 is Stub_3 with a bool result, so the native member's boxed result is
                // unboxed by the cast; slots 13 and 14 are members 7 and 8.
                var retval = __Interop.ForwardComStubs.Stub_14<global::Windows.Storage.Streams.IRandomAccessStream>(__this, 13);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            static public bool get_CanWrite(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_14<global::Windows.Storage.Streams.IRandomAccessStream>(__this, 14);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
        }
    }
}
