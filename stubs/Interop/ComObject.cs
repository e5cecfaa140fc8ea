// Stand-in for the .NET Native interop runtime: the runtime callable wrapper. A "native" Windows
// Runtime object here is a managed object of the stand-in implementing the WinRT interface; an
// RCW (__ComObject) holds one, through a counted pointer of the runtime's handle table.
namespace System
{
    public class __ComObject
    {
        IntPtr pointer;

        /// <summary>The native object this wrapper holds.</summary>
        internal object NativeObject => Runtime.InteropServices.NativeObjects.Target(pointer);

        /// <summary>Takes a reference of its own on the object behind the pointer, then releases the one handed in.</summary>
        protected internal void __AttachAndRelease(IntPtr pComItf)
        {
            pointer = Runtime.InteropServices.NativeObjects.AddRef(Runtime.InteropServices.NativeObjects.Target(pComItf));
            Runtime.InteropServices.NativeObjects.Release(pComItf);
        }

        ~__ComObject() => Runtime.InteropServices.NativeObjects.Release(pointer);
    }
}
