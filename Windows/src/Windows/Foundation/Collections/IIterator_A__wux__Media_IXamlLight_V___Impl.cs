/*
 * Wraps a Windows Runtime iterator of IXamlLight objects so managed code can call its native
 * members at fixed vtable slots. Stubs has a static method per member: Current at slot 6,
 * HasCurrent at 7, MoveNext at 8 and GetMany at 9, each converting native output to managed
 * values. Dispatcher is an abstract COM object subclass that implements the iterator interface and
 * forwards every member to its stub with itself as __this. Neither class stores fields, so the
 * iterator's position is held only by the native object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.WindowsRuntime;

using System.Runtime.CompilerServices;
using Windows.Foundation.Collections;

namespace Windows.Foundation.Collections
{
    public static class IIterator_A__wux__Media_IXamlLight_V___Impl
    {
        /// <summary>
        /// Stateless stubs; each takes the COM object to call as __this.
        /// </summary>
        static public class Stubs
        {
            /// <summary>
            /// Slot 6 follows the three IUnknown and three IInspectable methods; the forwarded
            /// result is cast to IXamlLight.
            /// </summary>
            static public Windows.UI.Xaml.Media.IXamlLight get_Current(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_3<Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>, Windows.UI.Xaml.Media.IXamlLight>(__this, 6);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return (Windows.UI.Xaml.Media.IXamlLight)retval;
            }
            /// <summary>
            /// Slot 7 here and slot 8 in MoveNext use the same stub form, as both take no arguments
            /// and produce a bool.
            /// </summary>
            static public bool get_HasCurrent(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_14<Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>>(__this, 7);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return (bool)retval;
            }
            static public bool MoveNext(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_14<Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>>(__this, 8);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return (bool)retval;
            }
            /// <summary>
            /// Fills the supplied array in one native call and returns the count the native side
            /// reports. The array length sets the capacity of a zeroed pointer buffer; for example,
            /// 3 elements in a 64-bit process allocate 24 bytes.
            /// </summary>
            static unsafe public uint GetMany(global::System.__ComObject __this, global::Windows.UI.Xaml.Media.IXamlLight[] items)
            {
                // *** Interop call preparation ***
                uint __itemsIn_length = 0;
                void** __retval_native = default(void**);
                try
                {
                    // A null array leaves the length at 0 and the buffer null, so the native call
                    // gets zero capacity and the copy and release loops do nothing.
                    if (items != null)
                    {
                        __itemsIn_length = (uint)items.Length;
                    }
                    if (items != null)
                    {
                        // checked guards the byte count, and zeroing keeps slots the native side
                        // skips as null pointers.
                        __retval_native = (void**)McgMarshal.CoTaskMemAllocAndZeroMemory((IntPtr)checked((long)__itemsIn_length * sizeof(void*)));
                    }
                    // Call the native method
                    uint __retval;
                    // Slot 9 is GetMany. A failure result in __hr is thrown as its exception.
                    int __hr = __Interop.ComCallHelpers.Call(__this, typeof(Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>).TypeHandle, 9, __itemsIn_length, (void*)__retval_native, (void*)&__retval);
                    DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    if (__hr < 0) throw global::System.Runtime.InteropServices.Marshal.GetExceptionForHR(__hr);
                    // Marshal the returned native value
                    uint retVal = (uint)(__retval);
                    if (items != null)
                    {
                        // Every slot up to the array length is converted, including any past the
                        // returned count, which still hold zeros.
                        for (uint __current = 0; __current < __itemsIn_length; __current++)
                            items[__current] = (Windows.UI.Xaml.Media.IXamlLight)global::System.Runtime.InteropServices.McgMarshal.ComInterfaceToObject((global::System.IntPtr)__retval_native[__current], typeof(Windows.UI.Xaml.Media.IXamlLight).TypeHandle);
                    }
                    return retVal;
                }
                finally
                {
                    // Release the unmanaged objects
                    if (__retval_native != null)
                    {
                        // Runs after success or any exception, releasing each buffered native
                        // reference once before the buffer itself is freed.
                        for (uint __current = 0; __current < __itemsIn_length; __current++)
                            McgMarshal.ComSafeRelease((IntPtr)__retval_native[__current]);
                    }
                    global::System.Runtime.InteropServices.McgMarshal.SafeCoTaskMemFree(__retval_native);
                }
            }
        }

        /// <summary>
        /// Explicit members forward this to the matching stub and return its result unchanged.
        /// </summary>
        [DependencyReductionConditionallyDependentAttribute(typeof(Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>))]
        internal abstract class Dispatcher : global::System.__ComObject, Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>
        {
            /// <summary>
            /// No HasCurrent check precedes the read at slot 6; past-the-end behaviour belongs to
            /// the native iterator.
            /// </summary>
            global::Windows.UI.Xaml.Media.IXamlLight Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>.Current
            {
                get
                {
                    global::Windows.UI.Xaml.Media.IXamlLight retval = IIterator_A__wux__Media_IXamlLight_V___Impl.Stubs.get_Current(this);
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return retval;
                }
            }
            bool Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>.HasCurrent
            {
                get
                {
                    bool retval = IIterator_A__wux__Media_IXamlLight_V___Impl.Stubs.get_HasCurrent(this);
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return retval;
                }
            }
            bool Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>.MoveNext()
            {
                bool retval = IIterator_A__wux__Media_IXamlLight_V___Impl.Stubs.MoveNext(this);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            /// <summary>
            /// The caller's array goes straight to the stub, which writes into it in place.
            /// </summary>
            uint Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLight>.GetMany(global::Windows.UI.Xaml.Media.IXamlLight[] items)
            {
                uint retval = IIterator_A__wux__Media_IXamlLight_V___Impl.Stubs.GetMany(this, items);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
        }
    }
}
