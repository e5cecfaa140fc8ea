/*
 * Moves CanvasScriptProperties across the native boundary, turning its two strings into HSTRING
 * handles and its seven flags into signed bytes. SafeToUnsafe creates the handles, and
 * UnsafeToSafe reads them back into managed strings. Cleanup__Unsafe frees those handles, so a
 * struct filled by SafeToUnsafe needs a Cleanup__Unsafe call once the native side is done with it.
 * Both conversions return 0.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Diagnostics.Tracing;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.Win32.SafeHandles;

namespace Microsoft.Graphics.Canvas.Text
{
    public static class CanvasScriptProperties__Impl
    {
        public struct UnsafeType
        {
            /// <summary>
            /// The two HSTRING fields are the only members holding something to release; the
            /// integers and flag bytes are plain values.
            /// </summary>
            public HSTRING IsoScriptCode;
            public System.Int32 IsoScriptNumber;
            public System.Int32 ClusterLookahead;
            public HSTRING JustificationCharacter;
            public sbyte RestrictCaretToClusters;
            public sbyte UsesWordDividers;
            public sbyte IsDiscreteWriting;
            public sbyte IsBlockWriting;
            public sbyte IsDistributedWithinCluster;
            public sbyte IsConnectedWriting;
            public sbyte IsCursiveWriting;
        }

        public static unsafe Int32 Marshal__SafeToUnsafe(ref CanvasScriptProperties safeSource, out UnsafeType unsafeDest)
        {
            // Each string gets its own handle through the field helper, and these two handles are
            // what Cleanup__Unsafe later frees.
            unsafeDest.IsoScriptCode = McgMarshal.StringToHStringForField(safeSource.IsoScriptCode);
            unsafeDest.IsoScriptNumber = safeSource.IsoScriptNumber;
            unsafeDest.ClusterLookahead = safeSource.ClusterLookahead;
            unsafeDest.JustificationCharacter = McgMarshal.StringToHStringForField(safeSource.JustificationCharacter);
            unsafeDest.RestrictCaretToClusters = safeSource.RestrictCaretToClusters ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.UsesWordDividers = safeSource.UsesWordDividers ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.IsDiscreteWriting = safeSource.IsDiscreteWriting ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.IsBlockWriting = safeSource.IsBlockWriting ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.IsDistributedWithinCluster = safeSource.IsDistributedWithinCluster ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.IsConnectedWriting = safeSource.IsConnectedWriting ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.IsCursiveWriting = safeSource.IsCursiveWriting ? (sbyte)(1) : (sbyte)(0);
            return 0;
        }

        public static unsafe Int32 Marshal__UnsafeToSafe(ref UnsafeType unsafeSource, out CanvasScriptProperties safeDest)
        {
            // The handle is only read here and is not freed, so the unsafe struct still owns it
            // after this call.
            safeDest.IsoScriptCode = McgMarshal.HStringToString(unsafeSource.IsoScriptCode);
            safeDest.IsoScriptNumber = unsafeSource.IsoScriptNumber;
            safeDest.ClusterLookahead = unsafeSource.ClusterLookahead;
            safeDest.JustificationCharacter = McgMarshal.HStringToString(unsafeSource.JustificationCharacter);
            // A nonzero byte means true, which matches the 1 or 0 that SafeToUnsafe writes for
            // each flag.
            safeDest.RestrictCaretToClusters = unsafeSource.RestrictCaretToClusters != 0;
            safeDest.UsesWordDividers = unsafeSource.UsesWordDividers != 0;
            safeDest.IsDiscreteWriting = unsafeSource.IsDiscreteWriting != 0;
            safeDest.IsBlockWriting = unsafeSource.IsBlockWriting != 0;
            safeDest.IsDistributedWithinCluster = unsafeSource.IsDistributedWithinCluster != 0;
            safeDest.IsConnectedWriting = unsafeSource.IsConnectedWriting != 0;
            safeDest.IsCursiveWriting = unsafeSource.IsCursiveWriting != 0;
            return 0;
        }

        /// <summary>
        /// Frees the IsoScriptCode handle and then the JustificationCharacter handle by their raw
        /// values. The fields are not reset afterwards, so the struct still holds the released
        /// handle values.
        /// </summary>
        public static unsafe void Cleanup__Unsafe(ref UnsafeType unsafeStruct)
        {
            McgMarshal.FreeHString(unsafeStruct.IsoScriptCode.handle);
            McgMarshal.FreeHString(unsafeStruct.JustificationCharacter.handle);
        }
    }
}
