/*
 * Exercises the layer that turns native Windows Runtime objects into managed wrappers. Managed
 * classes that implement the native interfaces are passed through McgMarshal to get a wrapper. The
 * wrapper is then driven through the Stubs members or the wrapper classes, and the results are
 * compared with what the managed side holds. The cases cover struct round trips, async operations
 * that complete, fail or are closed, iterators over shared lists, device information read from the
 * machine, and file properties and streams over a real temporary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.Graphics.Canvas.Text;
using Windows.Devices.PointOfService;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Security.ExchangeActiveSyncProvisioning;
using Windows.Storage.FileProperties;
using Windows.Storage.Streams;
using Xunit;
using PrinterOperation = Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl;
using ClaimOperation = Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl;

namespace Tests
{
    public class InteropGlueTests
    {
        /// <summary>Wraps a native object in an RCW of the given class, as the runtime does for a pointer it is handed.</summary>
        static T Wrap<T>(object native) where T : class
        {
            // The object is handed out under the object type handle, so the wrapper is built from
            // the pointer alone. The pointer is released in finally whether or not the cast
            // succeeds.
            IntPtr pointer = McgMarshal.ObjectToComInterface(native, typeof(object).TypeHandle);
            try { return (T)McgMarshal.ComInterfaceToObject(pointer, typeof(T).TypeHandle); }
            finally { McgMarshal.ComSafeRelease(pointer); }
        }

        [Fact]
        public void Win2DStructs_RoundTripThroughTheirNativeForm()
        {
            var script = new CanvasScriptProperties { IsoScriptCode = "Arab", IsoScriptNumber = 160, ClusterLookahead = 2, JustificationCharacter = "\u0640", IsCursiveWriting = true };
            // The string field becomes a native handle, and the bool becomes a one-byte flag of 1.
            CanvasScriptProperties__Impl.Marshal__SafeToUnsafe(ref script, out var native);
            Assert.NotEqual(IntPtr.Zero, native.IsoScriptCode.handle);
            Assert.Equal((sbyte)1, native.IsCursiveWriting);
            // Setting the flag to -1 checks that any nonzero byte reads back as true.
            native.IsBlockWriting = -1;
            CanvasScriptProperties__Impl.Marshal__UnsafeToSafe(ref native, out var back);
            // Cleanup runs only after the copy back, because the copy back still reads the native
            // string handle.
            CanvasScriptProperties__Impl.Cleanup__Unsafe(ref native);
            // Fields set on the managed side come back unchanged, UsesWordDividers stays false
            // because it was never set, and IsBlockWriting is true from the -1.
            Assert.Equal(("Arab", 160, 2, "\u0640", true, true, false), (back.IsoScriptCode, back.IsoScriptNumber, back.ClusterLookahead, back.JustificationCharacter, back.IsCursiveWriting, back.IsBlockWriting, back.UsesWordDividers));

            var shaping = new CanvasGlyphShaping { Justification = CanvasGlyphJustification.Kashida, IsDiacritic = true };
            CanvasGlyphShaping__Impl.Marshal__SafeToUnsafe(ref shaping, out var nativeShaping);
            CanvasGlyphShaping__Impl.Marshal__UnsafeToSafe(ref nativeShaping, out var shapingBack);
            Assert.Equal(shaping, shapingBack);

            // Each struct must come back equal to the one sent, including its float and priority
            // fields.
            var opportunity = new CanvasJustificationOpportunity { ExpansionMinimum = 1, ExpansionMaximum = 3.5f, CompressionMaximum = 0.25f, ExpansionPriority = 255, CompressionPriority = 7, AllowResidualCompression = true, ApplyToLeadingEdge = true };
            CanvasJustificationOpportunity__Impl.Marshal__SafeToUnsafe(ref opportunity, out var nativeOpportunity);
            CanvasJustificationOpportunity__Impl.Marshal__UnsafeToSafe(ref nativeOpportunity, out var opportunityBack);
            Assert.Equal(opportunity, opportunityBack);
        }

        [Fact]
        public void AsyncOperations_OfPrinterAndClaim_DriveThroughTheStubs()
        {
            var operation = Wrap<__ComObject>(PosPrinter.FromIdAsync("printer-1"));
            AsyncStatus seen = AsyncStatus.Started;
            AsyncOperationCompletedHandler<PosPrinter> handler = (op, status) => seen = status;
            // The operation has already finished, so registering the handler calls it at once, and
            // seen is Completed right after put_Completed.
            PrinterOperation.Stubs.put_Completed(operation, handler);
            Assert.Equal(AsyncStatus.Completed, seen);
            // Reading Completed back returns the very delegate that was set.
            Assert.Same(handler, PrinterOperation.Stubs.get_Completed(operation));
            PosPrinter printer = PrinterOperation.Stubs.GetResults(operation);
            Assert.Equal("printer-1", printer.DeviceId);

            // Claiming goes through a second operation type and must yield a claimed printer.
            var claim = Wrap<__ComObject>(printer.ClaimPrinterAsync());
            ClaimOperation.Stubs.put_Completed(claim, (op, status) => seen = status);
            Assert.NotNull(ClaimOperation.Stubs.GetResults(claim));
        }

        [Fact]
        public void FailedNativeCalls_ComeBackAsTheExceptionsForTheirHResults()
        {
            var failing = new AsyncOperation<PosPrinter>();
            failing.Fail(new UnauthorizedAccessException());
            // The failure crosses as an HRESULT, and GetResults rethrows it as the same exception
            // type; its HResult value is checked here too.
            var error = Assert.Throws<UnauthorizedAccessException>(() => PrinterOperation.Stubs.GetResults(Wrap<__ComObject>(failing)));
            Assert.Equal(unchecked((int)0x80070005), error.HResult);

            // ClosedOperation throws from every member, and the stubs let the
            // InvalidOperationException through for both operation types.
            var closed = Wrap<__ComObject>(new ClosedOperation<PosPrinter>());
            Assert.Throws<InvalidOperationException>(() => PrinterOperation.Stubs.put_Completed(closed, (op, status) => { }));
            Assert.Throws<InvalidOperationException>(() => PrinterOperation.Stubs.get_Completed(closed));
            var closedClaim = Wrap<__ComObject>(new ClosedOperation<ClaimedPosPrinter>());
            Assert.Throws<InvalidOperationException>(() => ClaimOperation.Stubs.put_Completed(closedClaim, (op, status) => { }));
            Assert.Throws<InvalidOperationException>(() => ClaimOperation.Stubs.get_Completed(closedClaim));

            var pointers = new List<Windows.UI.Xaml.Input.IPointer> { new Pointer() };
            var lights = new List<Windows.UI.Xaml.Media.IXamlLight> { new Light() };
            var protectedLights = new List<Windows.UI.Xaml.Media.IXamlLightProtected> { new Light() };
            var pointerIterator = Wrap<__ComObject>(new NativeIterator<Windows.UI.Xaml.Input.IPointer>(pointers));
            var lightIterator = Wrap<__ComObject>(new NativeIterator<Windows.UI.Xaml.Media.IXamlLight>(lights));
            var protectedIterator = Wrap<__ComObject>(new NativeIterator<Windows.UI.Xaml.Media.IXamlLightProtected>(protectedLights));
            // Each iterator captured the list's count when it was built, so growing the list
            // afterward makes its GetMany throw. Each of the three element types must surface that
            // as InvalidOperationException.
            pointers.Add(new Pointer());
            lights.Add(new Light());
            protectedLights.Add(new Light());
            Assert.Throws<InvalidOperationException>(() => IIterator_A__wux__Input_IPointer_V___Impl.Stubs.GetMany(pointerIterator, new Windows.UI.Xaml.Input.IPointer[2]));
            Assert.Throws<InvalidOperationException>(() => IIterator_A__wux__Media_IXamlLight_V___Impl.Stubs.GetMany(lightIterator, new Windows.UI.Xaml.Media.IXamlLight[2]));
            Assert.Throws<InvalidOperationException>(() => IIterator_A__wux__Media_IXamlLightProtected_V___Impl.Stubs.GetMany(protectedIterator, new Windows.UI.Xaml.Media.IXamlLightProtected[2]));
        }

        /// <summary>A native operation after Close: every member fails, as a closed one's do.</summary>
        sealed class ClosedOperation<T> : IAsyncOperation<T>
        {
            static Exception Closed => new InvalidOperationException("The operation is closed.");
            public uint Id => throw Closed;
            public AsyncStatus Status => throw Closed;
            public Exception ErrorCode => throw Closed;
            public void Cancel() => throw Closed;
            public void Close() => throw Closed;
            public void put_Completed(AsyncOperationCompletedHandler<T> handler) => throw Closed;
            public AsyncOperationCompletedHandler<T> Completed => throw Closed;
            public T GetResults() => throw Closed;
        }

        sealed class Pointer : Windows.UI.Xaml.Input.IPointer { }
        sealed class Light : Windows.UI.Xaml.Media.IXamlLight, Windows.UI.Xaml.Media.IXamlLightProtected { }

        /// <summary>A native iterator over a list, as the Windows Runtime hands one out.</summary>
        sealed class NativeIterator<T> : IIterator<T>
        {
            readonly IList<T> items;
            /// <summary>
            /// The count when the iterator was made; GetMany compares it with the list's count to
            /// notice a change.
            /// </summary>
            readonly int count;
            /// <summary>
            /// Index of the current item, starting at 0, so a new iterator over a non-empty list
            /// already has a current item.
            /// </summary>
            int at;
            public NativeIterator(IList<T> items) { this.items = items; count = items.Count; }
            public T Current => HasCurrent ? items[at] : throw new InvalidOperationException();
            public bool HasCurrent => at < items.Count;
            /// <summary>
            /// Advances first, then reports whether the new index is still inside the list.
            /// </summary>
            public bool MoveNext() => ++at < items.Count;
            public uint GetMany(T[] buffer)
            {
                if (items.Count != count) throw new InvalidOperationException("The collection changed.");
                uint n = 0;
                // Copies from the current index until the buffer or the list runs out, moving the
                // index past each item. With 4 items, index 1 and a buffer of 5, it copies 3,
                // leaves index 4 and leaves the last two slots null.
                for (; n < buffer.Length && at < items.Count; n++, at++) buffer[n] = items[at];
                return n;
            }
        }

        [Fact]
        public void Iterators_WalkThroughTheStubs()
        {
            var pointers = new[] { new Pointer(), new Pointer(), new Pointer(), new Pointer() };
            var iterator = Wrap<__ComObject>(new NativeIterator<Windows.UI.Xaml.Input.IPointer>(pointers));
            Assert.True(IIterator_A__wux__Input_IPointer_V___Impl.Stubs.get_HasCurrent(iterator));
            Assert.Same(pointers[0], IIterator_A__wux__Input_IPointer_V___Impl.Stubs.get_Current(iterator));
            // After one MoveNext, the remaining three pointers fill slots 0 to 2, and HasCurrent
            // turns false.
            Assert.True(IIterator_A__wux__Input_IPointer_V___Impl.Stubs.MoveNext(iterator));
            var items = new Windows.UI.Xaml.Input.IPointer[5];
            Assert.Equal(3u, IIterator_A__wux__Input_IPointer_V___Impl.Stubs.GetMany(iterator, items));
            Assert.Equal(pointers.Skip(1).Append(null).Append(null), items);
            Assert.False(IIterator_A__wux__Input_IPointer_V___Impl.Stubs.get_HasCurrent(iterator));

            var lights = new[] { new Light(), new Light() };
            var lightIterator = Wrap<__ComObject>(new NativeIterator<Windows.UI.Xaml.Media.IXamlLight>(lights));
            Assert.Same(lights[0], IIterator_A__wux__Media_IXamlLight_V___Impl.Stubs.get_Current(lightIterator));
            Assert.True(IIterator_A__wux__Media_IXamlLight_V___Impl.Stubs.MoveNext(lightIterator));
            // With two lights, the first MoveNext lands on the second light and the next one runs
            // off the end.
            Assert.False(IIterator_A__wux__Media_IXamlLight_V___Impl.Stubs.MoveNext(lightIterator));

            // The same Light array serves the protected iterator, since Light implements both
            // interfaces.
            var protectedIterator = Wrap<__ComObject>(new NativeIterator<Windows.UI.Xaml.Media.IXamlLightProtected>(lights));
            var protectedItems = new Windows.UI.Xaml.Media.IXamlLightProtected[2];
            Assert.Equal(2u, IIterator_A__wux__Media_IXamlLightProtected_V___Impl.Stubs.GetMany(protectedIterator, protectedItems));
            Assert.Equal(lights, protectedItems);
            Assert.False(IIterator_A__wux__Media_IXamlLightProtected_V___Impl.Stubs.get_HasCurrent(protectedIterator));
        }

        [Fact]
        public void GetMany_WithNoItemsArray_FetchesNothingAndLeavesTheIteratorWhereItWas()
        {
            var pointers = new[] { new Pointer(), new Pointer() };
            var iterator = Wrap<__ComObject>(new NativeIterator<Windows.UI.Xaml.Input.IPointer>(pointers));
            Assert.Equal(0u, IIterator_A__wux__Input_IPointer_V___Impl.Stubs.GetMany(iterator, null));
            Assert.Same(pointers[0], IIterator_A__wux__Input_IPointer_V___Impl.Stubs.get_Current(iterator));
        }

        [Fact]
        public void EasClientDeviceInformation_ReadsThisMachine()
        {
            var device = new EasClientDeviceInformation();
            Assert.Equal(RuntimeInformation.OSDescription, device.get_OperatingSystem());
            // Each firmware value is a trimmed file under /sys/class/dmi/id, or empty when the
            // file is absent, so the test also holds on a machine without these files.
            string Firmware(string name) => File.Exists("/sys/class/dmi/id/" + name) ? File.ReadAllText("/sys/class/dmi/id/" + name).Trim() : "";
            Assert.Equal(Firmware("sys_vendor"), device.get_SystemManufacturer());
            Assert.Equal(Firmware("product_name"), device.get_SystemProductName());
        }

        /// <summary>Native property objects and a native stream of a real file.</summary>
        sealed class NativeFile : IBasicProperties, IStorageItemExtraProperties, IStorageItemContentProperties
        {
            readonly FileInfo file;
            public NativeFile(string path) { file = new FileInfo(path); }
            public ulong get_Size() => (ulong)file.Length;
            /// <summary>
            /// LastWriteTime is local time, and converting it to DateTimeOffset gives it the local
            /// offset; the test builds its expected value the same way.
            /// </summary>
            public DateTimeOffset get_DateModified() => file.LastWriteTime;
            /// <summary>
            /// Only System.FileName and System.Size get values, any other name maps to null, and
            /// the operation is already complete when returned.
            /// </summary>
            public IAsyncOperation<IDictionary<string, object>> RetrievePropertiesAsync(IEnumerable<string> names) =>
                AsyncOperation<IDictionary<string, object>>.FromResult(names.ToDictionary(n => n, n => n == "System.FileName" ? file.Name : n == "System.Size" ? (object)(ulong)file.Length : null));
        }

        sealed class NativeStream : IRandomAccessStreamWithContentType
        {
            readonly FileStream stream;
            public NativeStream(FileStream stream) { this.stream = stream; }
            public ulong get_Size() => (ulong)stream.Length;
            public void put_Size(ulong value) => stream.SetLength((long)value);
            public IInputStream GetInputStreamAt(ulong position) => At(position);
            public IOutputStream GetOutputStreamAt(ulong position) => At(position);
            /// <summary>
            /// Each positioned stream is a new FileStream on the same file, so seeking it leaves
            /// this stream's position alone.
            /// </summary>
            NativeStream At(ulong position) { var clone = CloneStream(); clone.Seek(position); return (NativeStream)clone; }
            public ulong get_Position() => (ulong)stream.Position;
            public void Seek(ulong position) => stream.Position = (long)position;
            /// <summary>
            /// The file is opened with ReadWrite sharing, which lets the clone and the original be
            /// open together.
            /// </summary>
            public IRandomAccessStream CloneStream() => new NativeStream(new FileStream(stream.Name, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite));
            public bool get_CanRead() => stream.CanRead;
            public bool get_CanWrite() => stream.CanWrite;
            public IAsyncOperationWithProgress<IBuffer, uint> ReadAsync(IBuffer buffer, uint count, InputStreamOptions options)
            {
                var bytes = new byte[count];
                var op = new AsyncOperationWithProgress<IBuffer, uint>();
                // The caller's buffer is not used. A new array of count bytes is read into and cut
                // to the number of bytes actually read, so near the end of the file it comes back
                // shorter.
                op.Complete(bytes.AsSpan(0, stream.Read(bytes, 0, (int)count)).ToArray().AsBuffer());
                return op;
            }
            public IAsyncOperationWithProgress<uint, uint> WriteAsync(IBuffer buffer)
            {
                stream.Write(buffer.ToArray());
                var op = new AsyncOperationWithProgress<uint, uint>();
                // Reports the whole buffer as written, since FileStream.Write writes all of it or
                // throws.
                op.Complete(buffer.Length);
                return op;
            }
            /// <summary>
            /// Flush pushes buffered writes to the file, where a FileStream opened later can see
            /// them.
            /// </summary>
            public IAsyncOperation<bool> FlushAsync() { stream.Flush(); return AsyncOperation<bool>.FromResult(true); }
            public void Dispose() => stream.Dispose();
        }

        [Fact]
        public void FileProperties_AndThumbnailStream_ReadARealFile()
        {
            string path = Path.Combine(Built.TempDir(), "cover.png");
            // The file's 100 bytes hold the values 0 to 99, so each byte read equals its offset.
            File.WriteAllBytes(path, Enumerable.Range(0, 100).Select(i => (byte)i).ToArray());
            var native = new NativeFile(path);

            // The same NativeFile is wrapped as two property classes, each over its own interface.
            var basic = Wrap<BasicProperties>(native);
            Assert.Equal(100ul, basic.get_Size());
            Assert.Equal(new DateTimeOffset(File.GetLastWriteTime(path)), basic.get_DateModified());
            var asked = basic.RetrievePropertiesAsync(new[] { "System.FileName", "System.Size" }).GetResults();
            Assert.Equal("cover.png", asked["System.FileName"]);
            Assert.Equal(100ul, asked["System.Size"]);
            var content = Wrap<StorageItemContentProperties>(native);
            // Only the requested name comes back as a key.
            Assert.Equal(new[] { "System.FileName" }, content.RetrievePropertiesAsync(new[] { "System.FileName" }).GetResults().Keys);

            var thumbnail = Wrap<StorageItemThumbnail>(new NativeStream(new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite)));
            Assert.Equal(100ul, thumbnail.get_Size());
            Assert.True(thumbnail.get_CanRead() && thumbnail.get_CanWrite());
            thumbnail.Seek(10);
            Assert.Equal(10ul, thumbnail.get_Position());
            // ReadAsync moves the shared position, so the write after it lands at offsets 13 and
            // 14.
            Assert.Equal(new byte[] { 10, 11, 12 }, thumbnail.ReadAsync(new byte[3].AsBuffer(), 3, InputStreamOptions.None).GetResults().ToArray());
            Assert.Equal(13ul, thumbnail.get_Position());
            Assert.Equal(2u, thumbnail.WriteAsync(new byte[] { 200, 201 }.AsBuffer()).GetResults());
            Assert.True(thumbnail.FlushAsync().GetResults());
            var at = (IInputStream)thumbnail.GetInputStreamAt(13);
            // The positioned stream is a fresh FileStream, so it sees the two written bytes only
            // because they were flushed. The null buffer does no harm because the read never uses
            // it.
            Assert.Equal(new byte[] { 200, 201 }, at.ReadAsync(null, 2, InputStreamOptions.None).GetResults().ToArray());
            // A clone starts at position 0, whatever the position of the stream it came from.
            Assert.Equal(0ul, ((IRandomAccessStream)thumbnail.CloneStream()).get_Position());
            // put_Size truncates the file from 100 to 50 bytes.
            thumbnail.put_Size(50);
            Assert.Equal(50ul, thumbnail.get_Size());
            thumbnail.Dispose();
            // After Dispose, the FileStream's Length throws ObjectDisposedException, which reaches
            // the caller through the wrapper.
            Assert.Throws<ObjectDisposedException>(() => thumbnail.get_Size());
        }
    }
}
