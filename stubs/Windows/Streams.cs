// Stand-in for the Windows Runtime API: buffers (Windows.Storage.Streams.IBuffer over a byte
// array, made by AsBuffer as in the real projection), DataReader, CryptographicBuffer.
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using Windows.Storage.Streams;

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
        uint Capacity { get; }
        uint Length { get; set; }
    }

    public sealed class DataReader
    {
        readonly byte[] bytes;
        int position;
        DataReader(byte[] bytes) { this.bytes = bytes; }

        public static DataReader FromBuffer(IBuffer buffer) => new DataReader(buffer.ToArray());

        /// <summary>Reads a UTF-8 string of that many bytes from the current place.</summary>
        public string ReadString(uint codeUnitCount)
        {
            string text = Encoding.UTF8.GetString(bytes, position, (int)codeUnitCount);
            position += (int)codeUnitCount;
            return text;
        }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    /// <summary>A buffer over a managed byte array.</summary>
    public sealed class WindowsRuntimeBuffer : IBuffer
    {
        internal readonly byte[] Bytes;
        internal WindowsRuntimeBuffer(byte[] bytes) { Bytes = bytes; Length = (uint)bytes.Length; }
        public uint Capacity => (uint)Bytes.Length;
        public uint Length { get; set; }
    }

    public static class WindowsRuntimeBufferExtensions
    {
        public static IBuffer AsBuffer(this byte[] source) => new WindowsRuntimeBuffer(source);

        public static byte[] ToArray(this IBuffer source) =>
            ((WindowsRuntimeBuffer)source).Bytes.AsSpan(0, (int)source.Length).ToArray();
    }
}

namespace Windows.Security.Cryptography
{
    public enum BinaryStringEncoding { Utf8 = 0 }

    public static class CryptographicBuffer
    {
        public static string EncodeToHexString(IBuffer buffer) => Convert.ToHexString(buffer.ToArray()).ToLowerInvariant();

        public static string ConvertBinaryToString(BinaryStringEncoding encoding, IBuffer buffer) => Encoding.UTF8.GetString(buffer.ToArray());
    }
}
