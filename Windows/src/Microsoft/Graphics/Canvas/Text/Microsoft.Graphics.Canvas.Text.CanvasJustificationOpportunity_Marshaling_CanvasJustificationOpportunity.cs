/*
 * Translates CanvasJustificationOpportunity between its managed form and a flat struct of three
 * floats, two priority bytes and four flags held as signed bytes. SafeToUnsafe and UnsafeToSafe
 * mirror each other field for field and keep no state. Both return 0 unconditionally, so a caller
 * checking the Int32 result never sees a failure from here.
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
    public static class CanvasJustificationOpportunity__Impl
    {
        /// <summary>
        /// The floats and the two priority bytes are copied unchanged in both directions, and only
        /// the four flags change representation.
        /// </summary>
        public struct UnsafeType
        {
            public System.Single ExpansionMinimum;
            public System.Single ExpansionMaximum;
            public System.Single CompressionMaximum;
            public byte ExpansionPriority;
            public byte CompressionPriority;
            public sbyte AllowResidualExpansion;
            public sbyte AllowResidualCompression;
            public sbyte ApplyToLeadingEdge;
            public sbyte ApplyToTrailingEdge;
        }

        public static Int32 Marshal__SafeToUnsafe(ref CanvasJustificationOpportunity safeSource, out UnsafeType unsafeDest)
        {
            unsafeDest.ExpansionMinimum = safeSource.ExpansionMinimum;
            unsafeDest.ExpansionMaximum = safeSource.ExpansionMaximum;
            unsafeDest.CompressionMaximum = safeSource.CompressionMaximum;
            unsafeDest.ExpansionPriority = safeSource.ExpansionPriority;
            unsafeDest.CompressionPriority = safeSource.CompressionPriority;
            // True becomes 1 and false becomes 0, so this method hands the native side only those
            // two values for each flag.
            unsafeDest.AllowResidualExpansion = safeSource.AllowResidualExpansion ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.AllowResidualCompression = safeSource.AllowResidualCompression ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.ApplyToLeadingEdge = safeSource.ApplyToLeadingEdge ? (sbyte)(1) : (sbyte)(0);
            unsafeDest.ApplyToTrailingEdge = safeSource.ApplyToTrailingEdge ? (sbyte)(1) : (sbyte)(0);
            return 0;
        }

        public static Int32 Marshal__UnsafeToSafe(ref UnsafeType unsafeSource, out CanvasJustificationOpportunity safeDest)
        {
            safeDest.ExpansionMinimum = unsafeSource.ExpansionMinimum;
            safeDest.ExpansionMaximum = unsafeSource.ExpansionMaximum;
            safeDest.CompressionMaximum = unsafeSource.CompressionMaximum;
            safeDest.ExpansionPriority = unsafeSource.ExpansionPriority;
            safeDest.CompressionPriority = unsafeSource.CompressionPriority;
            // The test is against zero rather than equality with 1, so any nonzero byte such as -1
            // reads as true, and a round trip through SafeToUnsafe normalizes it to 1.
            safeDest.AllowResidualExpansion = unsafeSource.AllowResidualExpansion != 0;
            safeDest.AllowResidualCompression = unsafeSource.AllowResidualCompression != 0;
            safeDest.ApplyToLeadingEdge = unsafeSource.ApplyToLeadingEdge != 0;
            safeDest.ApplyToTrailingEdge = unsafeSource.ApplyToTrailingEdge != 0;
            return 0;
        }
    }
}
