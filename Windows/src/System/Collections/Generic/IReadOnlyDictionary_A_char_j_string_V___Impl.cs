/*
 * Exposes a managed IReadOnlyDictionary<char, string> to Windows Runtime callers as a native
 * interface by building a vtable of function pointers. The Vtbl struct has ten pointer slots:
 * three IUnknown entries, three IInspectable entries, then Lookup, Size, HasKey and Split. The
 * data blob in Vtbl__McgRvaContainer fills these slots, and GetVtbl returns a copy of the filled
 * table. Each native stub finds the managed dictionary from the COM this pointer and calls the
 * matching IMapView_CCWAdapter member. It then writes the results through out-pointers and returns
 * an HRESULT: 0 on success, or one mapped from the caught exception.
 */
#pragma warning disable
namespace System.Collections.Generic {
    public static class IReadOnlyDictionary_A_char_j_string_V___Impl
    {
        [System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::System.Collections.Generic.IReadOnlyDictionary<char, string>))]
        [System.Runtime.InteropServices.McgRootsTypeAttribute(typeof(global::System.Collections.Generic.IReadOnlyDictionary<char, string>))]
        internal partial struct Vtbl
        {
            /// <summary>
            /// The order of these fields is the native slot order. It must match the fixup offsets
            /// 0 to 36 in Vtbl__McgRvaContainer, so reordering or inserting a field moves every
            /// later method to a different slot.
            /// </summary>
            private global::System.IntPtr pfnQueryInterface;
            private global::System.IntPtr pfnAddRef;
            private global::System.IntPtr pfnRelease;
            private global::System.IntPtr pfnGetIids;
            private global::System.IntPtr pfnGetRuntimeClassName;
            private global::System.IntPtr pfnGetTrustLevel;
            private global::System.IntPtr pfnLookup_;
            private global::System.IntPtr pfnget_Size_;
            private global::System.IntPtr pfnHasKey_;
            private global::System.IntPtr pfnSplit_;
            /// <summary>
            /// Loaded from the byte array named here, whose slots the MethodAddrFixup attributes
            /// fill with method addresses, so this struct starts out as the filled table rather
            /// than as zeros.
            /// </summary>
            [System.Runtime.CompilerServices.InitDataBlobAttribute(typeof(global::System.Collections.Generic.IReadOnlyDictionary_A_char_j_string_V___Impl.Vtbl.Vtbl__McgRvaContainer), "RVA_System_Collections_Generic_IReadOnlyDictionary_A_char_j_string_V___Impl_Vtbl_s_staticVtable")]
            private static global::System.Collections.Generic.IReadOnlyDictionary_A_char_j_string_V___Impl.Vtbl s_staticVtable;
            /// <summary>
            /// Used only by GetVtbl, which passes it by reference into each GetCCWVTableCopy call.
            /// </summary>
            private static global::System.IntPtr s_cachedVtable;
            internal static unsafe global::System.IntPtr GetVtbl()
            {
                unsafe
                {
                    // Pinning keeps the static table's address fixed while GetCCWVTableCopy reads
                    // sizeof(Vtbl) bytes from it.
                    fixed (void* pVtbl = &s_staticVtable)
                    {
                        return global::System.Runtime.InteropServices.McgMarshal.GetCCWVTableCopy(pVtbl, ref s_cachedVtable, sizeof(global::System.Collections.Generic.IReadOnlyDictionary_A_char_j_string_V___Impl.Vtbl));
                    }
                }
            }
            // Native->managed stub for property 'Size' on type '@IReadOnlyDictionary`2<Char,String>'
            [global::System.Runtime.InteropServices.NativeCallableAttribute]
            private static unsafe global::System.Int32 get_Size__n(global::System.IntPtr pComThis, global::System.UInt32* @__return_value__unsafe)
            {
                // Follows the COM convention that the return value is the HRESULT and the real
                // result comes back through the out-pointer.
                try
                {
                    unsafe
                    {
                        System.UInt32 ____return_value_managed = global::System.Runtime.InteropServices.WindowsRuntime.IMapView_CCWAdapter.get_Size<System.Char, System.String>(global::System.Runtime.InteropServices.McgMarshal.FastCast<global::System.Collections.Generic.IReadOnlyDictionary<char, string>>(global::System.Runtime.InteropServices.McgMarshal.ThisPointerToTargetObject(pComThis)));
                        global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                        // A null out-pointer is allowed: the count is dropped and the stub still
                        // reports success.
                        if (null != @__return_value__unsafe)
                        {
                            *@__return_value__unsafe = ____return_value_managed;
                        }
                        return 0;
                    }
                }
                catch (global::System.Exception __exception) when (global::System.Runtime.InteropServices.McgMarshal.PropagateException(__exception))
                {
                    // Runs only when the PropagateException filter returns true. The out value is
                    // set to zero so the caller never reads a stale count next to a failure
                    // HRESULT.
                    unsafe
                    {
                        if (null != @__return_value__unsafe)
                        {
                            *@__return_value__unsafe = 0;
                        }
                    }
                    // Converts the managed exception into the failure code the native caller
                    // receives.
                    return global::System.Runtime.InteropServices.McgMarshal.GetHRForExceptionWinRT(__exception);
                }
            }

            // Native->managed stub for method 'HasKey' on type '@IReadOnlyDictionary`2<Char,String>'
            [global::System.Runtime.InteropServices.NativeCallableAttribute]
            private static unsafe global::System.Int32 HasKey__n(global::System.IntPtr pComThis, global::System.UInt16 key, global::System.SByte* @__return_value__unsafe)
            {
                try
                {
                    unsafe
                    {
                        // The native key is a 16-bit code unit passed as UInt16. The cast to char
                        // keeps its bits, so 0x0041 arrives as 'A'.
                        System.Boolean ____return_value_managed = global::System.Runtime.InteropServices.WindowsRuntime.IMapView_CCWAdapter.HasKey<System.Char, System.String>(global::System.Runtime.InteropServices.McgMarshal.FastCast<global::System.Collections.Generic.IReadOnlyDictionary<char, string>>(global::System.Runtime.InteropServices.McgMarshal.ThisPointerToTargetObject(pComThis)), (char)key);
                        global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                        if (null != @__return_value__unsafe)
                        {
                            *@__return_value__unsafe = (sbyte)(____return_value_managed ? 1 : 0);
                        }
                        return 0;
                    }
                }
                catch (global::System.Exception __exception) when (global::System.Runtime.InteropServices.McgMarshal.PropagateException(__exception))
                {
                    unsafe
                    {
                        // Returns "not found" alongside the failure HRESULT so the out byte is
                        // never left undefined.
                        if (null != @__return_value__unsafe)
                        {
                            *@__return_value__unsafe = (sbyte)0;
                        }
                    }
                    // Same exception-to-HRESULT mapping as get_Size__n.
                    return global::System.Runtime.InteropServices.McgMarshal.GetHRForExceptionWinRT(__exception);
                }
            }

            // Native->managed stub for method 'Split' on type '@IReadOnlyDictionary`2<Char,String>'
            [global::System.Runtime.InteropServices.NativeCallableAttribute]
            private static unsafe global::System.Int32 Split__n(global::System.IntPtr pComThis, void** first, void** second)
            {
                unsafe
                {
                    // Both out-pointers are cleared before any work, so a caller that checks them
                    // after a failure sees null rather than leftover data.
                    if (null != first)
                    {
                        *first = null;
                    }
                    global::System.Collections.Generic.IReadOnlyDictionary<char, string> ___first_managed = null;
                    if (null != second)
                    {
                        *second = null;
                    }
                    global::System.Collections.Generic.IReadOnlyDictionary<char, string> ___second_managed = null;
                    // The try covers both the adapter call and the conversion of the two halves
                    // into COM interface pointers. A failure in either step reaches the release
                    // logic below.
                    try
                    {
                        // The adapter splits the dictionary into two managed read-only
                        // dictionaries returned through the out parameters.
                        global::System.Runtime.InteropServices.WindowsRuntime.IMapView_CCWAdapter.Split<System.Char, System.String>(global::System.Runtime.InteropServices.McgMarshal.FastCast<global::System.Collections.Generic.IReadOnlyDictionary<char, string>>(global::System.Runtime.InteropServices.McgMarshal.ThisPointerToTargetObject(pComThis)), out ___first_managed, out ___second_managed);
                        global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                        *second = (void*)global::System.Runtime.InteropServices.McgMarshal.ObjectToComInterface(___second_managed, typeof(global::System.Collections.Generic.IReadOnlyDictionary<char, string>).TypeHandle);
                        *first = (void*)global::System.Runtime.InteropServices.McgMarshal.ObjectToComInterface(___first_managed, typeof(global::System.Collections.Generic.IReadOnlyDictionary<char, string>).TypeHandle);

                        // Success is reported only after both halves have been converted and
                        // stored.
                        return 0;
                    }
                    catch (global::System.Exception __exception) when (global::System.Runtime.InteropServices.McgMarshal.PropagateException(__exception))
                    {
                        {
                            // The failure path may run after one half was already converted.
                            // Releasing whatever *first holds, and then nulling it, keeps the
                            // caller from owning an interface next to a failure code.
                            if (null != first)
                            {
                                global::System.Runtime.InteropServices.McgMarshal.ComSafeRelease(new global::System.IntPtr(*first));
                                *first = null;
                            }

                            // Same cleanup for the second half, so on failure both out-pointers
                            // end up null.
                            if (null != second)
                            {
                                global::System.Runtime.InteropServices.McgMarshal.ComSafeRelease(new global::System.IntPtr(*second));
                                *second = null;
                            }
                        }
                        // The HRESULT is derived from the exception only after the cleanup above.
                        return global::System.Runtime.InteropServices.McgMarshal.GetHRForExceptionWinRT(__exception);
                    }
                }
            }

            /// <summary>
            /// Holds the raw data that s_staticVtable is loaded from. Each MethodAddrFixup places a
            /// method's address at a byte offset in the array.
            /// </summary>
            private static class Vtbl__McgRvaContainer
            {
                /// <summary>
                /// Offsets step by 4 bytes per slot. Offsets 0 to 20 take the shared IUnknown and
                /// IInspectable methods, and offsets 24 to 36 take this type's stubs in the same
                /// order as the struct fields. For example, offset 32 is the ninth slot,
                /// pfnHasKey_, and receives HasKey__n. The array size, 10 * 4 bytes, matches these
                /// ten slots, so adding a slot means changing both the count and the offsets.
                /// </summary>
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(0, typeof(global::System.Runtime.InteropServices.__vtable_IUnknown), "QueryInterface")]
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(4, typeof(global::System.Runtime.InteropServices.__vtable_IUnknown), "AddRef")]
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(8, typeof(global::System.Runtime.InteropServices.__vtable_IUnknown), "Release")]
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(12, typeof(global::System.Runtime.InteropServices.__vtable_IInspectable), "GetIIDs")]
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(16, typeof(global::System.Runtime.InteropServices.__vtable_IInspectable), "GetRuntimeClassName")]
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(20, typeof(global::System.Runtime.InteropServices.__vtable_IInspectable), "GetTrustLevel")]
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(24, typeof(global::System.Collections.Generic.IReadOnlyDictionary_A_char_j_string_V___Impl.Vtbl), "Lookup__n")]
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(28, typeof(global::System.Collections.Generic.IReadOnlyDictionary_A_char_j_string_V___Impl.Vtbl), "get_Size__n")]
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(32, typeof(global::System.Collections.Generic.IReadOnlyDictionary_A_char_j_string_V___Impl.Vtbl), "HasKey__n")]
                [System.Runtime.CompilerServices.MethodAddrFixupAttribute(36, typeof(global::System.Collections.Generic.IReadOnlyDictionary_A_char_j_string_V___Impl.Vtbl), "Split__n")]
                [System.Runtime.CompilerServices.NonArrayAttribute]
                private static readonly byte[] RVA_System_Collections_Generic_IReadOnlyDictionary_A_char_j_string_V___Impl_Vtbl_s_staticVtable = new byte[10 * 4]; // IReadOnlyDictionary`2<Char,String>
            }
        }
    }
}
