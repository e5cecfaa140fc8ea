/*
 * Converts CanvasGlyphShaping to and from a blittable layout that stores each boolean flag in one
 * signed byte. The two methods are independent, share no state and return 0 on every path.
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
    public static class CanvasGlyphShaping__Impl
    {
        /// <summary>
        /// Justification passes through unchanged; each flag is written as 1 for true and 0 for
        /// false.
        /// </summary>
        public struct UnsafeType
        {
            public CanvasGlyphJustification Justification;
            public sbyte IsClusterStart;
            public sbyte IsDiacritic;
            public sbyte IsZeroWidthSpace;
        }

        public static Int32 Marshal__SafeToUnsafe(ref CanvasGlyphShaping safeSource, out UnsafeType unsafeDest)
        {
            unsafeDest.Justification = safeSource.Justification;
            unsafeDest.IsClusterStart = safeSource.IsClusterStart ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.IsDiacritic = safeSource.IsDiacritic ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.IsZeroWidthSpace = safeSource.IsZeroWidthSpace ? (sbyte)(1) : (sbyte)(0);
            return 0;
        }

        public static Int32 Marshal__UnsafeToSafe(ref UnsafeType unsafeSource, out CanvasGlyphShaping safeDest)
        {
            safeDest.Justification = unsafeSource.Justification;
            // Any nonzero byte reads as true, so a native -1 becomes true and is written back out
            // as 1.
            safeDest.IsClusterStart = unsafeSource.IsClusterStart != 0;
            safeDest.IsDiacritic = unsafeSource.IsDiacritic != 0;
            safeDest.IsZeroWidthSpace = unsafeSource.IsZeroWidthSpace != 0;
            return 0;
        }
    }
}
