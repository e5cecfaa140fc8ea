/*
 * Connects the Windows Runtime interface IAsyncOperation<PosPrinter> between managed code and
 * native COM, both ways. For a native object, Dispatcher wraps it as a __ComObject, and its
 * put_Completed, Completed and GetResults members call Stubs, which invoke vtable slots 6, 7 and 8
 * and throw on a negative HRESULT. For a managed object handed to native code, Vtbl gives the
 * nine-entry table; its last three slots point at NativeCallable methods that find the managed
 * target, run the member and report an HRESULT. GetVtbl returns a table built from s_staticVtable,
 * whose bytes come from Vtbl__McgRvaContainer.
 */
#pragma warning disable 1591, 0109, 1573, 0114

namespace Windows.Foundation
{
    public static class IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl
    {
        /// <summary>
        /// Each helper takes the __ComObject as an explicit first argument and performs the native
        /// call; Dispatcher only forwards to them.
        /// </summary>
        public static class Stubs
        {
            /// <summary>
            /// Passes a managed completion handler to the native operation by wrapping it as a COM
            /// interface pointer for slot 6.
            /// </summary>
            public static unsafe void put_Completed(global::System.__ComObject __this, global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter> handler)
            {
                // Null until the wrapper exists, so the finally block releases a defined value
                // even when DelegateToComInterface fails.
                void* __retVal = default(void*);

                try
                {
                    // This method owns the wrapper reference and drops it in finally; the native
                    // side takes its own reference during the call if it keeps the handler, as COM
                    // requires.
                    __retVal = (void*)global::System.Runtime.InteropServices.McgMarshal.DelegateToComInterface(handler, typeof(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter>).TypeHandle);
                    {
                        // Index 6 follows the three IUnknown and three IInspectable slots and
                        // matches pfnput_Completed_.
                        int __hr = global::__Interop.ComCallHelpers.Call(__this, typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>).TypeHandle, 6, __retVal);

                        global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                        // Any HRESULT with the high bit set is negative as an int and throws; 0
                        // and other non-negative success codes continue.
                        if (__hr < 0) throw global::System.Runtime.InteropServices.Marshal.GetExceptionForHR(__hr);
                    }
                }
                finally
                {
                    // Runs whether the call succeeded or threw, so the wrapper reference is
                    // released on every path.
                    global::System.Runtime.InteropServices.McgMarshal.ComSafeRelease(new global::System.IntPtr(__retVal));
                }
            }

            /// <summary>
            /// Fetches the handler stored on the native operation through slot 7 and converts it
            /// back into a managed delegate.
            /// </summary>
            public static unsafe global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter> get_Completed(global::System.__ComObject __this)
            {
                void* __retVal = default(void*);

                global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter> handler = default(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter>);
                try
                {
                    // Null before the call, so if the native method fails without writing, the
                    // finally block still releases a known value.
                    __retVal = null;
                    {
                        // Passes the address of __retVal as the out parameter; after a successful
                        // call it holds an interface pointer whose reference this method owns.
                        int __hr = global::__Interop.ComCallHelpers.Call(__this, typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>).TypeHandle, 7, (void*)&__retVal);

                        global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                        if (__hr < 0) throw global::System.Runtime.InteropServices.Marshal.GetExceptionForHR(__hr);
                    }
                    // Conversion happens while that native reference is still held, before finally
                    // releases it.
                    handler = (global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter>)global::System.Runtime.InteropServices.McgMarshal.ComInterfaceToDelegate(new global::System.IntPtr(__retVal), typeof(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter>).TypeHandle);
                    // The return expression is evaluated before finally runs, so releasing
                    // __retVal cannot affect the delegate already built.
                    return handler;
                }
                finally
                {
                    // Drops the out reference both after a normal return and after an exception.
                    global::System.Runtime.InteropServices.McgMarshal.ComSafeRelease(new global::System.IntPtr(__retVal));
                }
            }

            /// <summary>
            /// Delegates slot 8, the pfnGetResults_ entry, to ForwardComStubs.Stub_3 with the
            /// interface and PosPrinter as type arguments; this method itself has no HRESULT test
            /// or release.
            /// </summary>
            public static global::Windows.Devices.PointOfService.PosPrinter GetResults(global::System.__ComObject __this)
            {
                global::Windows.Devices.PointOfService.PosPrinter __retval;

                __retval = global::__Interop.ForwardComStubs.Stub_3<global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>, global::Windows.Devices.PointOfService.PosPrinter>(__this, 8);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();

                return __retval;
            }
        }

        /// <summary>
        /// Managed view of a native IAsyncOperation&lt;PosPrinter&gt;: the __ComObject base stands
        /// for the native object, and each explicit member hands this to the matching Stubs method.
        /// </summary>
        [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>))]
        internal abstract class Dispatcher : global::System.__ComObject, IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>
        {
            /// <summary>
            /// Every IAsyncInfo member in this class only calls
            /// McgHelpers.FailFastForReducedMethod; the return of a default value after it only
            /// satisfies the signature, and no native slot is called.
            /// </summary>
            uint Windows.Foundation.IAsyncInfo.Id
            {
                get
                {
                    global::__Interop.McgHelpers.FailFastForReducedMethod();
                    return default(uint);
                }
            }

            global::Windows.Foundation.AsyncStatus Windows.Foundation.IAsyncInfo.Status
            {
                get
                {
                    global::__Interop.McgHelpers.FailFastForReducedMethod();
                    return default(global::Windows.Foundation.AsyncStatus);
                }
            }

            global::System.Exception Windows.Foundation.IAsyncInfo.ErrorCode
            {
                get
                {
                    global::__Interop.McgHelpers.FailFastForReducedMethod();
                    return default(global::System.Exception);
                }
            }

            void Windows.Foundation.IAsyncInfo.Cancel()
            {
                global::__Interop.McgHelpers.FailFastForReducedMethod();
            }

            void Windows.Foundation.IAsyncInfo.Close()
            {
                global::__Interop.McgHelpers.FailFastForReducedMethod();
            }

            /// <summary>
            /// Hands this to Stubs.put_Completed, which does the marshaling and the slot 6 call.
            /// </summary>
            void global::Windows.Foundation.IAsyncOperation<Windows.Devices.PointOfService.PosPrinter>.put_Completed(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter> handler)
            {
                global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl.Stubs.put_Completed(this, handler);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            }

            global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter> global::Windows.Foundation.IAsyncOperation<Windows.Devices.PointOfService.PosPrinter>.Completed
            {
                get
                {
                    // The interface declares Completed as a get-only property, so the getter goes
                    // to slot 7 while setting uses put_Completed above.
                    global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter> __retVal = global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl.Stubs.get_Completed(this);

                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return __retVal;
                }
            }

            /// <summary>
            /// Passes through whatever Stubs.GetResults returns for slot 8.
            /// </summary>
            global::Windows.Devices.PointOfService.PosPrinter global::Windows.Foundation.IAsyncOperation<Windows.Devices.PointOfService.PosPrinter>.GetResults()
            {
                global::Windows.Devices.PointOfService.PosPrinter __retVal = global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl.Stubs.GetResults(this);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();

                return __retVal;
            }
        }

        /// <summary>
        /// Native layout of the IAsyncOperation&lt;PosPrinter&gt; vtable offered for managed
        /// objects; native callers index these nine IntPtr fields by position, so their order
        /// cannot change.
        /// </summary>
        [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>))]
        [global::System.Runtime.InteropServices.McgRootsTypeAttribute(typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>))]
        internal unsafe struct Vtbl
        {
            /// <summary>
            /// The first six fields are the IUnknown and IInspectable methods every Windows Runtime
            /// interface begins with.
            /// </summary>
            private global::System.IntPtr pfnQueryInterface;
            private global::System.IntPtr pfnAddRef;
            private global::System.IntPtr pfnRelease;
            private global::System.IntPtr pfnGetIids;
            private global::System.IntPtr pfnGetRuntimeClassName;
            private global::System.IntPtr pfnGetTrustLevel;
            /// <summary>
            /// The interface's own three methods follow at slots 6, 7 and 8, the same indices the
            /// Stubs call.
            /// </summary>
            private global::System.IntPtr pfnput_Completed_;
            private global::System.IntPtr pfnget_Completed_;
            private global::System.IntPtr pfnGetResults_;

            /// <summary>
            /// The string must equal the byte-array field name in Vtbl__McgRvaContainer, since
            /// InitDataBlobAttribute finds the initial data by that name.
            /// </summary>
            [global::System.Runtime.CompilerServices.InitDataBlobAttribute(typeof(Vtbl__McgRvaContainer), "RVA_Windows_Foundation_IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl_Vtbl_s_staticVtable")]
            static Vtbl s_staticVtable;
            /// <summary>
            /// Not assigned in this code; GetCCWVTableCopy receives it by reference.
            /// </summary>
            static global::System.IntPtr s_cachedVtable;

            /// <summary>
            /// Pins s_staticVtable during the call and returns the pointer GetCCWVTableCopy builds
            /// from it, s_cachedVtable and sizeof(Vtbl).
            /// </summary>
            internal static unsafe global::System.IntPtr GetVtbl()
            {
                fixed (void* pStaticVtable = &s_staticVtable)
                    return global::System.Runtime.InteropServices.McgMarshal.GetCCWVTableCopy(pStaticVtable, ref s_cachedVtable, sizeof(Vtbl));
            }

            /// <summary>
            /// Entry for native calls through slot 6: it turns the borrowed handler pointer into a
            /// delegate, calls put_Completed on the managed object behind pComThis and returns 0
            /// (S_OK).
            /// </summary>
            [global::System.Runtime.InteropServices.NativeCallable]
            private static unsafe int put_Completed__n(global::System.IntPtr pComThis, void* unsafe_handler)
            {
                // Exceptions the PropagateException filter accepts are returned as a Windows
                // Runtime HRESULT; any it rejects are not caught and leave the method.
                try
                {
                    global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter> handler;

                    // The caller keeps ownership of this input pointer, so no release happens
                    // here.
                    handler = (global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter>)global::System.Runtime.InteropServices.McgMarshal.ComInterfaceToDelegate(new global::System.IntPtr(unsafe_handler), typeof(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter>).TypeHandle);
                    // ThisPointerToTargetObject turns the native this pointer back into the
                    // managed object, and the interface call runs that object's put_Completed.
                    global::System.Runtime.InteropServices.McgMarshal.FastCast<global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>>(global::System.Runtime.InteropServices.McgMarshal.ThisPointerToTargetObject(pComThis)).put_Completed(handler);
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return 0;
                }
                catch (global::System.Exception __exception) when (global::System.Runtime.InteropServices.McgMarshal.PropagateException(__exception))
                {
                    return global::System.Runtime.InteropServices.McgMarshal.GetHRForExceptionWinRT(__exception);
                }
            }

            /// <summary>
            /// Entry for native calls through slot 7; it writes the managed Completed handler to
            /// the out slot as a COM pointer.
            /// </summary>
            [global::System.Runtime.InteropServices.NativeCallable]
            private static unsafe int get_Completed__n(global::System.IntPtr pComThis, void** unsafe___value__retval)
            {
                try
                {
                    // The slot is zeroed before any work, so a failing call never leaves it
                    // uninitialized; a null out pointer is allowed and receives nothing.
                    if (unsafe___value__retval != null)
                        *unsafe___value__retval = (void*)default(global::System.IntPtr);
                    global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter> handler;

                    handler = global::System.Runtime.InteropServices.McgMarshal.FastCast<global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>>(global::System.Runtime.InteropServices.McgMarshal.ThisPointerToTargetObject(pComThis)).Completed;
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    // The out pointer is written only after the getter returns, so the caller gets
                    // and owns a new reference only on success.
                    if (unsafe___value__retval != null)
                        *unsafe___value__retval = (void*)global::System.Runtime.InteropServices.McgMarshal.DelegateToComInterface(handler, typeof(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.PosPrinter>).TypeHandle);
                    return 0;
                }
                catch (global::System.Exception __exception) when (global::System.Runtime.InteropServices.McgMarshal.PropagateException(__exception))
                {
                    // If a reference was already written when the throw happened, it is released
                    // and the slot reset to null; otherwise the slot still holds the null from the
                    // start.
                    if (unsafe___value__retval != null)
                    {
                        global::System.Runtime.InteropServices.McgMarshal.ComSafeRelease(new global::System.IntPtr(*unsafe___value__retval));
                        *unsafe___value__retval = null;
                    }
                    return global::System.Runtime.InteropServices.McgMarshal.GetHRForExceptionWinRT(__exception);
                }
            }

            /// <summary>
            /// Has no try block of its own: it finds the target object, gets a function pointer
            /// from it with VirtualAddrOf, and leaves the call, the out slot and the HRESULT to
            /// ReverseComStubs.Stub_10.
            /// </summary>
            [global::System.Runtime.InteropServices.NativeCallable]
            private static unsafe int GetResults__n(global::System.IntPtr pComThis, void** unsafe___value__retval)
            {
                global::System.Object __this = global::System.Runtime.InteropServices.McgMarshal.ThisPointerToTargetObject(pComThis);
                global::System.IntPtr pfnThis = global::__Interop.Intrinsics.VirtualAddrOf<global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.PosPrinter>>(__this, 2);
                int __retval = global::__Interop.ReverseComStubs.Stub_10<global::Windows.Devices.PointOfService.PosPrinter>(__this, unsafe___value__retval, pfnThis);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return __retval;
            }

            /// <summary>
            /// Holds the byte array bound to s_staticVtable through InitDataBlobAttribute, along
            /// with the fixups that put method addresses into it.
            /// </summary>
            private static class Vtbl__McgRvaContainer
            {
                /// <summary>
                /// Offsets are byte offsets, slot times 4: get_Completed__n at slot 7 goes to 7 * 4
                /// = 28, and GetResults__n at slot 8 goes to 32. The array is nine 4-byte entries,
                /// 36 bytes, ending right after that last fixup.
                /// </summary>
                [global::System.Runtime.CompilerServices.NonArray]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(0, typeof(global::System.Runtime.InteropServices.__vtable_IUnknown), "QueryInterface")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(4, typeof(global::System.Runtime.InteropServices.__vtable_IUnknown), "AddRef")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(8, typeof(global::System.Runtime.InteropServices.__vtable_IUnknown), "Release")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(12, typeof(global::System.Runtime.InteropServices.__vtable_IInspectable), "GetIIDs")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(16, typeof(global::System.Runtime.InteropServices.__vtable_IInspectable), "GetRuntimeClassName")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(20, typeof(global::System.Runtime.InteropServices.__vtable_IInspectable), "GetTrustLevel")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(24, typeof(global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl.Vtbl), "put_Completed__n")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(28, typeof(global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl.Vtbl), "get_Completed__n")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(32, typeof(global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl.Vtbl), "GetResults__n")]

#pragma warning disable 169, 414, 649
                private static readonly byte[]
                RVA_Windows_Foundation_IAsyncOperation_A__w_Devices_PointOfService_PosPrinter_V___Impl_Vtbl_s_staticVtable = new byte
                [4 + // pfnQueryInterface__retval
                     4 + // pfnAddRef__retval
                     4 + // pfnRelease__retval
                     4 + // pfnGetIids__retval
                     4 + // pfnGetRuntimeClassName__retval
                     4 + // pfnGetTrustLevel__retval
                     4 + // pfnput_Completed__retval
                     4 + // pfnget_Completed__retval
                     4]; // pfnGetResults__retval
#pragma warning restore 169, 414, 649
            }
        }
    }
}

#pragma warning restore 1591, 0109, 1573, 0114
