/*
 * Gives managed code a Windows Runtime iterator of IXamlLightProtected objects by invoking the
 * native COM object's members at fixed vtable slots. The static Stubs methods make the calls: slot
 * 6 reads Current, 7 reads HasCurrent, 8 is MoveNext and 9 is GetMany, which fills an array in a
 * single round trip. Dispatcher derives from the COM object base class, implements the iterator
 * interface explicitly and sends every member to the matching stub with itself as the target. No
 * field is kept in either class, so iteration state exists only on the native side.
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
    public static class IIterator_A__wux__Media_IXamlLightProtected_V___Impl
    {
        /// <summary>
        /// One static method per iterator member; __this is the raw COM object that receives the
        /// call.
        /// </summary>
        static public class Stubs
        {
            /// <summary>
            /// Current is the interface's first member and follows the six IUnknown and
            /// IInspectable slots, hence slot 6; the result is cast to IXamlLightProtected.
            /// </summary>
            static public Windows.UI.Xaml.Media.IXamlLightProtected get_Current(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_3<Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>, Windows.UI.Xaml.Media.IXamlLightProtected>(__this, 6);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return (Windows.UI.Xaml.Media.IXamlLightProtected)retval;
            }
            /// <summary>
            /// HasCurrent (slot 7) and MoveNext (slot 8) share a stub shape, since both take no
            /// arguments and return a bool.
            /// </summary>
            static public bool get_HasCurrent(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_14<Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>>(__this, 7);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return (bool)retval;
            }
            static public bool MoveNext(global::System.__ComObject __this)
            {
                var retval = __Interop.ForwardComStubs.Stub_14<Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>>(__this, 8);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return (bool)retval;
            }
            /// <summary>
            /// Batch read into a caller-supplied array. Its length caps how many pointers the
            /// native side may write into a zeroed CoTaskMem buffer, and the native count is what
            /// the method returns. Example: 10 elements in a 64-bit process means an 80-byte
            /// buffer.
            /// </summary>
            static unsafe public uint GetMany(global::System.__ComObject __this, global::Windows.UI.Xaml.Media.IXamlLightProtected[] items)
            {
                // *** Interop call preparation ***
                uint __itemsIn_length = 0;
                void** __retval_native = default(void**);
                try
                {
                    // With a null array the length stays 0 and no buffer is allocated, so nothing
                    // is copied back or released afterwards.
                    if (items != null)
                    {
                        __itemsIn_length = (uint)items.Length;
                    }
                    if (items != null)
                    {
                        // The multiplication is checked against overflow, and the zero fill leaves
                        // unwritten slots as null pointers.
                        __retval_native = (void**)McgMarshal.CoTaskMemAllocAndZeroMemory((IntPtr)checked((long)__itemsIn_length * sizeof(void*)));
                    }
                    // Call the native method
                    uint __retval;
                    // A failure HRESULT in __hr is thrown as its exception; otherwise the outcome
                    // is read from the count the call writes to __retval.
                    int __hr = __Interop.ComCallHelpers.Call(__this, typeof(Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>).TypeHandle, 9, __itemsIn_length, (void*)__retval_native, (void*)&__retval);
                    DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    if (__hr < 0) throw global::System.Runtime.InteropServices.Marshal.GetExceptionForHR(__hr);
                    // Marshal the returned native value
                    uint retVal = (uint)(__retval);
                    if (items != null)
                    {
                        // Converts every slot up to the array length rather than up to retVal, so
                        // positions past the native count take the zeroed values.
                        for (uint __current = 0; __current < __itemsIn_length; __current++)
                            items[__current] = (Windows.UI.Xaml.Media.IXamlLightProtected)global::System.Runtime.InteropServices.McgMarshal.ComInterfaceToObject((global::System.IntPtr)__retval_native[__current], typeof(Windows.UI.Xaml.Media.IXamlLightProtected).TypeHandle);
                    }
                    return retVal;
                }
                finally
                {
                    // Release the unmanaged objects
                    if (__retval_native != null)
                    {
                        // Releases each native reference in the buffer whether the call succeeded,
                        // threw on its HRESULT or failed during conversion, then frees the buffer.
                        for (uint __current = 0; __current < __itemsIn_length; __current++)
                            McgMarshal.ComSafeRelease((IntPtr)__retval_native[__current]);
                    }
                    global::System.Runtime.InteropServices.McgMarshal.SafeCoTaskMemFree(__retval_native);
                }
            }
        }

        /// <summary>
        /// Each explicit member forwards this to the same-named stub and passes back its result
        /// without change.
        /// </summary>
        [DependencyReductionConditionallyDependentAttribute(typeof(Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>))]
        internal abstract class Dispatcher : global::System.__ComObject, Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>
        {
            /// <summary>
            /// Reads slot 6 without consulting HasCurrent; what a read past the end does is up to
            /// the native iterator.
            /// </summary>
            global::Windows.UI.Xaml.Media.IXamlLightProtected Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>.Current
            {
                get
                {
                    global::Windows.UI.Xaml.Media.IXamlLightProtected retval = IIterator_A__wux__Media_IXamlLightProtected_V___Impl.Stubs.get_Current(this);
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return retval;
                }
            }
            bool Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>.HasCurrent
            {
                get
                {
                    bool retval = IIterator_A__wux__Media_IXamlLightProtected_V___Impl.Stubs.get_HasCurrent(this);
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return retval;
                }
            }
            /// <summary>
            /// Advancing happens entirely in the native object; the bool from slot 8 is returned as
            /// is.
            /// </summary>
            bool Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>.MoveNext()
            {
                bool retval = IIterator_A__wux__Media_IXamlLightProtected_V___Impl.Stubs.MoveNext(this);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
            /// <summary>
            /// The array is passed through unchanged so the stub fills it in place.
            /// </summary>
            uint Windows.Foundation.Collections.IIterator<Windows.UI.Xaml.Media.IXamlLightProtected>.GetMany(global::Windows.UI.Xaml.Media.IXamlLightProtected[] items)
            {
                uint retval = IIterator_A__wux__Media_IXamlLightProtected_V___Impl.Stubs.GetMany(this, items);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
        }
    }
}
