// Stand-in for the Windows Runtime API: the interfaces that the interop glue of one app (006)
// implements or calls, each with the members in the shape and order its classes use (a member's
// place gives its vtable slot), and the Win2D text structs it marshals.
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Foundation
{
    /// <summary>
    /// The WinRT interface also has Progress and Completed properties. This stub declares only
    /// GetResults.
    /// </summary>
    public interface IAsyncOperationWithProgress<TResult, TProgress> : IAsyncInfo
    {
        TResult GetResults();
    }

    public class AsyncOperationWithProgress<TResult, TProgress> : AsyncOperation<TResult>, IAsyncOperationWithProgress<TResult, TProgress> { }
}

namespace Windows.Foundation.Collections
{
    public interface IIterator<T>
    {
        T Current { get; }
        bool HasCurrent { get; }
        bool MoveNext();
        uint GetMany(T[] items);
    }
}

namespace Windows.UI.Xaml.Input
{
    public interface IPointer { }
}

namespace Windows.UI.Xaml.Media
{
    public interface IXamlLight { }
    public interface IXamlLightProtected { }
}

namespace Windows.Media.Casting
{
    public interface ICastingSource { }
}

namespace Windows.Security.ExchangeActiveSyncProvisioning
{
    /// <summary>
    /// The WinRT interface has more getters than these three, among them Id, FriendlyName and
    /// SystemSku. Id also comes ahead of OperatingSystem there.
    /// </summary>
    public interface IEasClientDeviceInformation
    {
        string get_OperatingSystem();
        string get_SystemManufacturer();
        string get_SystemProductName();
    }
}

namespace Windows.Storage.FileProperties
{
    /// <summary>
    /// WinRT's IBasicProperties also exposes ItemDate, which this stub leaves out.
    /// </summary>
    public interface IBasicProperties
    {
        ulong get_Size();
        DateTimeOffset get_DateModified();
    }

    /// <summary>
    /// The WinRT interface also has SavePropertiesAsync. Here only RetrievePropertiesAsync is
    /// declared.
    /// </summary>
    public interface IStorageItemExtraProperties
    {
        IAsyncOperation<IDictionary<string, object>> RetrievePropertiesAsync(IEnumerable<string> propertiesToRetrieve);
    }

    public interface IStorageItemContentProperties { }
}

namespace Windows.Storage.Streams
{
    public enum InputStreamOptions : uint { None = 0, Partial = 1, ReadAhead = 2 }

    public interface IInputStream : IDisposable
    {
        IAsyncOperationWithProgress<IBuffer, uint> ReadAsync(IBuffer buffer, uint count, InputStreamOptions options);
    }

    public interface IOutputStream : IDisposable
    {
        IAsyncOperationWithProgress<uint, uint> WriteAsync(IBuffer buffer);
        IAsyncOperation<bool> FlushAsync();
    }

    public interface IRandomAccessStream : IInputStream, IOutputStream
    {
        ulong get_Size();
        void put_Size(ulong value);
        IInputStream GetInputStreamAt(ulong position);
        IOutputStream GetOutputStreamAt(ulong position);
        ulong get_Position();
        void Seek(ulong position);
        IRandomAccessStream CloneStream();
        bool get_CanRead();
        bool get_CanWrite();
    }

    public interface IRandomAccessStreamWithContentType : IRandomAccessStream { }
}

namespace Microsoft.Graphics.Canvas.Text
{
    public enum CanvasGlyphJustification { None = 0, Whitespace = 1, Character = 2, Kashida = 3, Blank = 4, Arabic = 5, Character2 = 6, Punctuation = 7, Space = 8 }

    public struct CanvasGlyphShaping
    {
        public CanvasGlyphJustification Justification;
        public bool IsClusterStart;
        public bool IsDiacritic;
        public bool IsZeroWidthSpace;
    }

    public struct CanvasJustificationOpportunity
    {
        public float ExpansionMinimum;
        public float ExpansionMaximum;
        public float CompressionMaximum;
        public byte ExpansionPriority;
        public byte CompressionPriority;
        public bool AllowResidualExpansion;
        public bool AllowResidualCompression;
        public bool ApplyToLeadingEdge;
        public bool ApplyToTrailingEdge;
    }

    public struct CanvasScriptProperties
    {
        public string IsoScriptCode;
        public int IsoScriptNumber;
        public int ClusterLookahead;
        public string JustificationCharacter;
        public bool RestrictCaretToClusters;
        public bool UsesWordDividers;
        public bool IsDiscreteWriting;
        public bool IsBlockWriting;
        public bool IsDistributedWithinCluster;
        public bool IsConnectedWriting;
        public bool IsCursiveWriting;
    }
}
