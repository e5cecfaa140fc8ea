/*
 * Lets managed code walk a Windows Runtime iterator of IPointer objects by calling the native COM
 * object's methods at fixed vtable slots. Stubs holds one static method per iterator member: slot
 * 6 for Current, 7 for HasCurrent, 8 for MoveNext and 9 for GetMany. Each stub takes the raw COM
 * object, makes the call and converts the native result to a managed value. Dispatcher is a COM
 * object subclass that implements the iterator interface and forwards every member to the matching
 * stub, passing itself. Neither class has fields, so the iterator's position lives only in the
 * native object.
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
    public static class IIterator_A__wux__Input_IPointer_V___Impl
    {
        /// <summary>
        /// Static entry points keyed by vtable slot; each receives the COM object as __this and
        /// keeps nothing between calls.
        /// </summary>
        static public class Stubs
        {
            /// <summary>
            /// Slots 0 to 5 hold the IUnknown and IInspectable methods, so the interface's first
            /// member, Current, sits at slot 6; the forwarding stub's result is cast to IPointer.
            /// </summary>
            static public Windows.UI.Xaml.Input.IPointer get_Current(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_3<Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>, Windows.UI.Xaml.Input.IPointer>(__this, 6);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return (Windows.UI.Xaml.Input.IPointer)retval;
            }
            /// <summary>
            /// HasCurrent and MoveNext go through the same stub shape because both take no
            /// arguments and yield a bool; only the slot differs, 7 here and 8 below.
            /// </summary>
            static public bool get_HasCurrent(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_14<Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>>(__this, 7);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return (bool)retval;
            }
            static public bool MoveNext(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_14<Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>>(__this, 8);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return (bool)retval;
            }
            /// <summary>
            /// Fills the caller's array in one native call. The array's length sets how many
            /// pointers the native side may write, and the count it reports is returned. For
            /// example, a 4-element array in a 64-bit process gets a 32-byte zeroed buffer.
            /// </summary>
            static unsafe public uint GetMany(global::System.__ComObject __this, global::Windows.UI.Xaml.Input.IPointer[] items)
            {
                // *** Interop call preparation ***
                uint __itemsIn_length = 0;
                void** __retval_native = default(void**);
                try
                {
                    // A null array keeps the length at 0 and the buffer null, so the native call
                    // is passed a zero capacity and the copy and release loops are skipped.
                    if (items != null)
                    {
                        __itemsIn_length = (uint)items.Length;
                    }
                    if (items != null)
                    {
                        // checked guards the byte count; zero-filling means slots the native side
                        // does not write stay null pointers.
                        __retval_native = (void**)McgMarshal.CoTaskMemAllocAndZeroMemory((IntPtr)checked((long)__itemsIn_length * sizeof(void*)));
                    }
                    // Call the native method
                    uint __retval;
                    // A failure HRESULT is thrown as its exception; otherwise the reported count
                    // is taken from __retval.
                    int __hr = __Interop.ComCallHelpers.Call(__this, typeof(Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>).TypeHandle, 9, __itemsIn_length, (void*)__retval_native, (void*)&__retval);
                    DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    if (__hr < 0) throw global::System.Runtime.InteropServices.Marshal.GetExceptionForHR(__hr);
                    // Marshal the returned native value
                    uint retVal = (uint)(__retval);
                    if (items != null)
                    {
                        // Every slot up to the array length is converted, not just the reported
                        // count, so entries past that count come from the zeroed slots.
                        for (uint __current = 0; __current < __itemsIn_length; __current++)
                            items[__current] = (Windows.UI.Xaml.Input.IPointer)global::System.Runtime.InteropServices.McgMarshal.ComInterfaceToObject((global::System.IntPtr)__retval_native[__current], typeof(Windows.UI.Xaml.Input.IPointer).TypeHandle);
                    }
                    return retVal;
                }
                finally
                {
                    // Release the unmanaged objects
                    if (__retval_native != null)
                    {
                        // Runs on success, on a failure HRESULT and on a conversion exception, so
                        // each native reference in the buffer is released once; the loop uses the
                        // same length as the allocation.
                        for (uint __current = 0; __current < __itemsIn_length; __current++)
                            McgMarshal.ComSafeRelease((IntPtr)__retval_native[__current]);
                    }
                    global::System.Runtime.InteropServices.McgMarshal.SafeCoTaskMemFree(__retval_native);
                }
            }
        }

        /// <summary>
        /// Each explicit member passes this to the stub for the same member and returns its result
        /// unchanged.
        /// </summary>
        [DependencyReductionConditionallyDependentAttribute(typeof(Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>))]
        internal abstract class Dispatcher : global::System.__ComObject, Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>
        {
            /// <summary>
            /// Reads slot 6 without checking HasCurrent first; behaviour past the end is up to the
            /// native iterator.
            /// </summary>
            global::Windows.UI.Xaml.Input.IPointer Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>.Current
            {
                get
                {
                    global::Windows.UI.Xaml.Input.IPointer retval = IIterator_A__wux__Input_IPointer_V___Impl.Stubs.get_Current(this);
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return retval;
                }
            }
            bool Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>.HasCurrent
            {
                get
                {
                    bool retval = IIterator_A__wux__Input_IPointer_V___Impl.Stubs.get_HasCurrent(this);
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return retval;
                }
            }
            bool Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>.MoveNext()
            {
                bool retval = IIterator_A__wux__Input_IPointer_V___Impl.Stubs.MoveNext(this);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            /// <summary>
            /// The caller's array is handed through so the stub can fill it in place.
            /// </summary>
            uint Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Input.IPointer>.GetMany(global::Windows.UI.Xaml.Input.IPointer[] items)
            {
                uint retval = IIterator_A__wux__Input_IPointer_V___Impl.Stubs.GetMany(this, items);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
        }
    }
}
