/*
 * Wraps a Windows Runtime random-access stream that carries a content type. It exposes size,
 * position, seeking, cloning, input and output streams at an offset, asynchronous read, write and
 * flush, and disposal. Each member forwards to a static stub for the interface that declares it,
 * passing this wrapper, and returns the stub's result unchanged. Dispose calls Close through the
 * IDisposable stub. Size and position are read from and written to the underlying stream through
 * these stubs, not kept by the class.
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
namespace Windows.Storage.FileProperties
{
    [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Storage.Streams.IRandomAccessStreamWithContentType))]
    [global::System.Runtime.InteropServices.McgWindowsRuntimeVersionAttribute(0)]
    [Internal.Reflection.MetadataTransformedAttribute((Internal.Reflection.MetadataTransformation)32)]
    [Internal.Reflection.ExplicitScopeAttribute("Windows, Version=255.255.255.255, Culture=neutral, PublicKeyToken=null, ContentType=WindowsRuntime")]
    public sealed partial class StorageItemThumbnail : global::System.__ComObject, global::Windows.Storage.Streams.IRandomAccessStreamWithContentType
    {
        //
        // Implementing: global::System.IDisposable
        //
        public void Dispose()
        {
            // this calls Close()
            global::System.IDisposable__Impl.Stubs.Close((global::System.__ComObject)this);
        }
        //
        // Implementing: global::Windows.Storage.Streams.IRandomAccessStream
        //
        [global::System.Runtime.InteropServices.McgAccessorAttribute((global::System.Runtime.InteropServices.McgAccessorKind)0, "Size")]
        public unsafe ulong get_Size()
        {
            // The length is read from the stream on every call and never cached, so a value taken
            // before put_Size can be stale.
            ulong __retval = Windows.Storage.Streams.IRandomAccessStream__Impl.Stubs.get_Size(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        /// <summary>
        /// This attribute uses accessor kind 1, while get_Size uses kind 0; both name Size, which
        /// pairs this setter with that getter.
        /// </summary>
        [global::System.Runtime.InteropServices.McgAccessorAttribute((global::System.Runtime.InteropServices.McgAccessorKind)1, "Size")]
        public unsafe void put_Size(ulong value)
        {
            // The new size goes straight to the stream with no check here; any limit on it, for
            // example relative to the current position, is enforced there.
            Windows.Storage.Streams.IRandomAccessStream__Impl.Stubs.put_Size(this, value);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
        }
        public unsafe global::Windows.Storage.Streams.IInputStream GetInputStreamAt(ulong position)
        {
            // position is passed on without range checking; a value beyond Size reaches the stream
            // as-is.
            global::Windows.Storage.Streams.IInputStream __retval = Windows.Storage.Streams.IRandomAccessStream__Impl.Stubs.GetInputStreamAt(this, position);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        public unsafe global::Windows.Storage.Streams.IOutputStream GetOutputStreamAt(ulong position)
        {
            // Same as GetInputStreamAt but returns an output stream; position is again unchecked
            // here.
            global::Windows.Storage.Streams.IOutputStream __retval = Windows.Storage.Streams.IRandomAccessStream__Impl.Stubs.GetOutputStreamAt(this, position);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        [global::System.Runtime.InteropServices.McgAccessorAttribute((global::System.Runtime.InteropServices.McgAccessorKind)0, "Position")]
        public unsafe ulong get_Position()
        {
            // Reports the position as the underlying stream holds it, so it reflects Seek calls
            // made through this wrapper.
            ulong __retval = Windows.Storage.Streams.IRandomAccessStream__Impl.Stubs.get_Position(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        public unsafe void Seek(ulong position)
        {
            // There is no bounds check here, so a position past Size is handed to the stream
            // unchanged.
            Windows.Storage.Streams.IRandomAccessStream__Impl.Stubs.Seek(this, position);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
        }
        public unsafe global::Windows.Storage.Streams.IRandomAccessStream CloneStream()
        {
            // The clone is typed as IRandomAccessStream, not as this class, so callers must cast
            // to reach the content-type interface.
            global::Windows.Storage.Streams.IRandomAccessStream __retval = Windows.Storage.Streams.IRandomAccessStream__Impl.Stubs.CloneStream(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        public unsafe bool get_CanRead()
        {
            // ReadAsync does not consult this flag before forwarding, so callers who need the
            // check must make it themselves.
            bool __retval = Windows.Storage.Streams.IRandomAccessStream__Impl.Stubs.get_CanRead(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        public unsafe bool get_CanWrite()
        {
            // WriteAsync and FlushAsync do not consult this flag either, so the check is left to
            // callers.
            bool __retval = Windows.Storage.Streams.IRandomAccessStream__Impl.Stubs.get_CanWrite(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        //
        // Implementing: global::Windows.Storage.Streams.IInputStream
        //
        public unsafe global::Windows.Foundation.IAsyncOperationWithProgress<global::Windows.Storage.Streams.IBuffer, uint> ReadAsync(global::Windows.Storage.Streams.IBuffer buffer, uint count, global::Windows.Storage.Streams.InputStreamOptions options)
        {
            // buffer, count and options are passed through unchanged. The returned operation
            // yields an IBuffer when it completes and reports progress as a uint.
            global::Windows.Foundation.IAsyncOperationWithProgress<global::Windows.Storage.Streams.IBuffer, uint> __retval = Windows.Storage.Streams.IInputStream__Impl.Stubs.ReadAsync(this, buffer, count, options);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        //
        // Implementing: global::Windows.Storage.Streams.IOutputStream
        //
        public unsafe global::Windows.Foundation.IAsyncOperationWithProgress<uint, uint> WriteAsync(global::Windows.Storage.Streams.IBuffer buffer)
        {
            // Both the result and the progress of the returned operation are uint values. The
            // buffer is forwarded without a null check.
            global::Windows.Foundation.IAsyncOperationWithProgress<uint, uint> __retval = Windows.Storage.Streams.IOutputStream__Impl.Stubs.WriteAsync(this, buffer);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        public unsafe global::Windows.Foundation.IAsyncOperation<bool> FlushAsync()
        {
            // The call returns at once with a pending operation whose result is a bool; nothing
            // here waits for the flush to finish.
            global::Windows.Foundation.IAsyncOperation<bool> __retval = Windows.Storage.Streams.IOutputStream__Impl.Stubs.FlushAsync(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        // Constructors
        public StorageItemThumbnail(IntPtr dummy)
        {
        }
    }
}
#pragma warning restore 1591
#pragma warning restore 169 // "Field is never used"
#pragma warning restore 219 // "Variable is assigned but its value is never used"
#pragma warning restore 649 // "Field '{blah}' is never assigned to, and will always have its default value"
#pragma warning restore 162 // "Unreachable code"
