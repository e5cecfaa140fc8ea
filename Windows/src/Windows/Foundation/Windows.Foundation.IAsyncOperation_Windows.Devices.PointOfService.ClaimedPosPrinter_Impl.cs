/*
 * Connects the Windows Runtime interface IAsyncOperation<ClaimedPosPrinter> between managed code
 * and native COM, in both directions. Going out, Dispatcher implements the interface on a
 * __ComObject. It forwards put_Completed, the Completed getter and GetResults to Stubs, which call
 * vtable slots 6, 7 and 8 of the native object and turn a negative HRESULT into an exception.
 * Coming in, Vtbl lays out a nine-slot table whose last three entries point at NativeCallable
 * methods; these find the managed target, call it and return an HRESULT. The byte blob in
 * Vtbl__McgRvaContainer is bound to s_staticVtable, and GetVtbl returns a table built from it.
 */
#pragma warning disable 1591, 0109, 1573, 0114

namespace Windows.Foundation
{
    public static class IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl
    {
        /// <summary>
        /// Static helpers that take the wrapping __ComObject as an explicit this and make the
        /// native call; Dispatcher's interface members are thin forwards to these.
        /// </summary>
        public static class Stubs
        {
            /// <summary>
            /// Registers a managed completion handler on the native operation by wrapping the
            /// delegate as a COM pointer and passing it to slot 6.
            /// </summary>
            public static unsafe void put_Completed(global::System.__ComObject __this, global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter> handler)
            {
                // Starts as null so the finally block has a defined pointer to release even if
                // DelegateToComInterface throws before assigning it.
                void* __retVal = default(void*);

                try
                {
                    // The wrapper reference created here belongs to this method and is dropped in
                    // finally; a native callee that keeps an input interface takes its own
                    // reference during the call, as COM requires.
                    __retVal = (void*)global::System.Runtime.InteropServices.McgMarshal.DelegateToComInterface(handler, typeof(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter>).TypeHandle);
                    {
                        // Slot 6 is the first entry after the six IUnknown and IInspectable slots,
                        // matching pfnput_Completed_ in Vtbl; the pointer goes in by value as an
                        // input argument.
                        int __hr = global::__Interop.ComCallHelpers.Call(__this, typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.ClaimedPosPrinter>).TypeHandle, 6, __retVal);

                        global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                        // HRESULTs with the severity bit set are negative as an int, so failures
                        // throw, while S_OK (0) and success codes such as S_FALSE (1) fall
                        // through.
                        if (__hr < 0) throw global::System.Runtime.InteropServices.Marshal.GetExceptionForHR(__hr);
                    }
                }
                finally
                {
                    // Runs on success and on every throw, including the HRESULT exception above,
                    // so the wrapper reference made for the call is given back in every case.
                    global::System.Runtime.InteropServices.McgMarshal.ComSafeRelease(new global::System.IntPtr(__retVal));
                }
            }

            /// <summary>
            /// Reads the handler currently set on the native operation through slot 7 and returns
            /// it as a managed delegate.
            /// </summary>
            public static unsafe global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter> get_Completed(global::System.__ComObject __this)
            {
                void* __retVal = default(void*);

                global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter> handler = default(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter>);
                try
                {
                    // Null going into the call, so a failure that leaves the out slot untouched
                    // still leaves a known value for the finally block.
                    __retVal = null;
                    {
                        // The address of __retVal is the out parameter; on success the native
                        // method writes an interface pointer there, and this method owns that
                        // reference.
                        int __hr = global::__Interop.ComCallHelpers.Call(__this, typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.ClaimedPosPrinter>).TypeHandle, 7, (void*)&__retVal);

                        global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                        if (__hr < 0) throw global::System.Runtime.InteropServices.Marshal.GetExceptionForHR(__hr);
                    }
                    // The pointer is turned into a managed delegate of the handler type while the
                    // native reference is still held.
                    handler = (global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter>)global::System.Runtime.InteropServices.McgMarshal.ComInterfaceToDelegate(new global::System.IntPtr(__retVal), typeof(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter>).TypeHandle);
                    // The return value is evaluated before finally runs, so the delegate already
                    // exists when __retVal is released.
                    return handler;
                }
                finally
                {
                    // Releases the out reference on the success path and on the throw path alike.
                    global::System.Runtime.InteropServices.McgMarshal.ComSafeRelease(new global::System.IntPtr(__retVal));
                }
            }

            /// <summary>
            /// Hands the slot 8 call, the pfnGetResults_ entry, to ForwardComStubs.Stub_3 with the
            /// interface and result types as type arguments; this method itself has no HRESULT
            /// check or release.
            /// </summary>
            public static global::Windows.Devices.PointOfService.ClaimedPosPrinter GetResults(global::System.__ComObject __this)
            {
                global::Windows.Devices.PointOfService.ClaimedPosPrinter __retval;

                __retval = global::__Interop.ForwardComStubs.Stub_3<global::Windows.Foundation.IAsyncOperation<Windows.Devices.PointOfService.ClaimedPosPrinter>, global::Windows.Devices.PointOfService.ClaimedPosPrinter>(__this, 8);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();

                return __retval;
            }
        }

        /// <summary>
        /// Managed view of a native IAsyncOperation&lt;ClaimedPosPrinter&gt;: as a __ComObject it
        /// stands for the native object, and its explicit interface members pass this to Stubs.
        /// </summary>
        [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.ClaimedPosPrinter>))]
        internal abstract class Dispatcher : global::System.__ComObject, IAsyncOperation<global::Windows.Devices.PointOfService.ClaimedPosPrinter>
        {
            /// <summary>
            /// All five IAsyncInfo members here only call McgHelpers.FailFastForReducedMethod; the
            /// default return after it just satisfies each signature, and none of them reaches a
            /// native slot from this class.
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
            /// Passes this so the stub can reach the native object behind the __ComObject.
            /// </summary>
            void global::Windows.Foundation.IAsyncOperation<Windows.Devices.PointOfService.ClaimedPosPrinter>.put_Completed(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter> handler)
            {
                global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl.Stubs.put_Completed(this, handler);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            }

            global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter> global::Windows.Foundation.IAsyncOperation<Windows.Devices.PointOfService.ClaimedPosPrinter>.Completed
            {
                get
                {
                    // The interface exposes Completed as a get-only property, so setting the
                    // handler goes through the separate put_Completed method above.
                    global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter> __retVal = global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl.Stubs.get_Completed(this);

                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return __retVal;
                }
            }

            /// <summary>
            /// Returns whatever Stubs.GetResults yields for slot 8, with no further handling.
            /// </summary>
            global::Windows.Devices.PointOfService.ClaimedPosPrinter global::Windows.Foundation.IAsyncOperation<Windows.Devices.PointOfService.ClaimedPosPrinter>.GetResults()
            {
                global::Windows.Devices.PointOfService.ClaimedPosPrinter __retVal = global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl.Stubs.GetResults(this);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();

                return __retVal;
            }
        }

        /// <summary>
        /// Layout of the COM vtable offered to native callers for a managed
        /// IAsyncOperation&lt;ClaimedPosPrinter&gt;; the nine IntPtr fields must stay in this order
        /// because native code finds entries by position.
        /// </summary>
        [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.ClaimedPosPrinter>))]
        [global::System.Runtime.InteropServices.McgRootsTypeAttribute(typeof(global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.ClaimedPosPrinter>))]
        internal unsafe struct Vtbl
        {
            /// <summary>
            /// Slots 0 to 2 are IUnknown and 3 to 5 are IInspectable, the base every Windows
            /// Runtime interface starts with.
            /// </summary>
            private global::System.IntPtr pfnQueryInterface;
            private global::System.IntPtr pfnAddRef;
            private global::System.IntPtr pfnRelease;
            private global::System.IntPtr pfnGetIids;
            private global::System.IntPtr pfnGetRuntimeClassName;
            private global::System.IntPtr pfnGetTrustLevel;
            /// <summary>
            /// Slots 6 to 8 hold the interface's own methods, in the same order the Stubs use as
            /// indices 6, 7 and 8.
            /// </summary>
            private global::System.IntPtr pfnput_Completed_;
            private global::System.IntPtr pfnget_Completed_;
            private global::System.IntPtr pfnGetResults_;

            /// <summary>
            /// InitDataBlobAttribute names the container's byte-array field by string, so renaming
            /// either one breaks the link between this table and its initial data.
            /// </summary>
            [global::System.Runtime.CompilerServices.InitDataBlobAttribute(typeof(Vtbl__McgRvaContainer), "RVA_Windows_Foundation_IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl_Vtbl_s_staticVtable")]
            static Vtbl s_staticVtable;
            /// <summary>
            /// Nothing in this code assigns it; it is only handed to GetCCWVTableCopy by reference.
            /// </summary>
            static global::System.IntPtr s_cachedVtable;

            /// <summary>
            /// Pins s_staticVtable so its address stays fixed for the call, then returns the IntPtr
            /// that GetCCWVTableCopy produces from it, s_cachedVtable and sizeof(Vtbl).
            /// </summary>
            internal static unsafe global::System.IntPtr GetVtbl()
            {
                fixed (void* pStaticVtable = &s_staticVtable)
                    return global::System.Runtime.InteropServices.McgMarshal.GetCCWVTableCopy(pStaticVtable, ref s_cachedVtable, sizeof(Vtbl));
            }

            /// <summary>
            /// Native callers reach this through slot 6: it turns the incoming pointer into a
            /// delegate, finds the managed object for pComThis, calls its put_Completed and returns
            /// 0 (S_OK).
            /// </summary>
            [global::System.Runtime.InteropServices.NativeCallable]
            private static unsafe int put_Completed__n(global::System.IntPtr pComThis, void* unsafe_handler)
            {
                // Exceptions that the PropagateException filter accepts become an HRESULT through
                // GetHRForExceptionWinRT; any it rejects are not caught here and leave the method.
                try
                {
                    global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter> handler;

                    // The incoming pointer is the caller's input argument, so this method does not
                    // release it.
                    handler = (global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter>)global::System.Runtime.InteropServices.McgMarshal.ComInterfaceToDelegate(new global::System.IntPtr(unsafe_handler), typeof(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter>).TypeHandle);
                    // ThisPointerToTargetObject maps the native this pointer back to the managed
                    // object, and the call goes through the interface, so that object's own
                    // put_Completed runs.
                    global::System.Runtime.InteropServices.McgMarshal.FastCast<global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.ClaimedPosPrinter>>(global::System.Runtime.InteropServices.McgMarshal.ThisPointerToTargetObject(pComThis)).put_Completed(handler);
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    return 0;
                }
                catch (global::System.Exception __exception) when (global::System.Runtime.InteropServices.McgMarshal.PropagateException(__exception))
                {
                    return global::System.Runtime.InteropServices.McgMarshal.GetHRForExceptionWinRT(__exception);
                }
            }

            /// <summary>
            /// Native callers reach this through slot 7; it reads the managed Completed handler and
            /// writes it out as a COM pointer.
            /// </summary>
            [global::System.Runtime.InteropServices.NativeCallable]
            private static unsafe int get_Completed__n(global::System.IntPtr pComThis, void** unsafe___value__retval)
            {
                try
                {
                    // The out slot is set to null first, so a failed call never leaves it
                    // uninitialized; a null out pointer is accepted and just receives nothing.
                    if (unsafe___value__retval != null)
                        *unsafe___value__retval = (void*)default(global::System.IntPtr);
                    global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter> handler;

                    handler = global::System.Runtime.InteropServices.McgMarshal.FastCast<global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.ClaimedPosPrinter>>(global::System.Runtime.InteropServices.McgMarshal.ThisPointerToTargetObject(pComThis)).Completed;
                    global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                    // The conversion runs only after the getter succeeds, so a fresh interface
                    // pointer is written only on the success path, and the caller then owns that
                    // reference.
                    if (unsafe___value__retval != null)
                        *unsafe___value__retval = (void*)global::System.Runtime.InteropServices.McgMarshal.DelegateToComInterface(handler, typeof(global::Windows.Foundation.AsyncOperationCompletedHandler<global::Windows.Devices.PointOfService.ClaimedPosPrinter>).TypeHandle);
                    return 0;
                }
                catch (global::System.Exception __exception) when (global::System.Runtime.InteropServices.McgMarshal.PropagateException(__exception))
                {
                    // If the throw came after the slot was written, that reference is released and
                    // the slot reset to null, so a failing call hands back none; an earlier throw
                    // finds the null written at the start.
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
            /// from it with VirtualAddrOf, and lets ReverseComStubs.Stub_10 call it and fill the
            /// out slot, returning that helper's int as the HRESULT.
            /// </summary>
            [global::System.Runtime.InteropServices.NativeCallable]
            private static unsafe int GetResults__n(global::System.IntPtr pComThis, void** unsafe___value__retval)
            {
                global::System.Object __this = global::System.Runtime.InteropServices.McgMarshal.ThisPointerToTargetObject(pComThis);
                global::System.IntPtr pfnThis = global::__Interop.Intrinsics.VirtualAddrOf<global::Windows.Foundation.IAsyncOperation<global::Windows.Devices.PointOfService.ClaimedPosPrinter>>(__this, 2);
                int __retval = global::__Interop.ReverseComStubs.Stub_10<global::Windows.Devices.PointOfService.ClaimedPosPrinter>(__this, unsafe___value__retval, pfnThis);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return __retval;
            }

            /// <summary>
            /// Holds the raw bytes that InitDataBlobAttribute binds to s_staticVtable, plus the
            /// fixups that place method addresses into them.
            /// </summary>
            private static class Vtbl__McgRvaContainer
            {
                /// <summary>
                /// Each fixup offset is a byte offset of slot number times 4: put_Completed__n at
                /// slot 6 lands at 6 * 4 = 24, and GetResults__n at slot 8 at 32. The array below
                /// matches this, with nine 4-byte entries or 36 bytes.
                /// </summary>
                [global::System.Runtime.CompilerServices.NonArray]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(0, typeof(global::System.Runtime.InteropServices.__vtable_IUnknown), "QueryInterface")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(4, typeof(global::System.Runtime.InteropServices.__vtable_IUnknown), "AddRef")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(8, typeof(global::System.Runtime.InteropServices.__vtable_IUnknown), "Release")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(12, typeof(global::System.Runtime.InteropServices.__vtable_IInspectable), "GetIIDs")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(16, typeof(global::System.Runtime.InteropServices.__vtable_IInspectable), "GetRuntimeClassName")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(20, typeof(global::System.Runtime.InteropServices.__vtable_IInspectable), "GetTrustLevel")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(24, typeof(global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl.Vtbl), "put_Completed__n")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(28, typeof(global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl.Vtbl), "get_Completed__n")]
                [global::System.Runtime.CompilerServices.MethodAddrFixup(32, typeof(global::Windows.Foundation.IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl.Vtbl), "GetResults__n")]

#pragma warning disable 169, 414, 649
                private static readonly byte[]
                RVA_Windows_Foundation_IAsyncOperation_A__w_Devices_PointOfService_ClaimedPosPrinter_V___Impl_Vtbl_s_staticVtable = new byte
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
