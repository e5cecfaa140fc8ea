// Stand-in for the .NET Native interop runtime: the marshalling helpers the generated glue calls.
// Interface and delegate pointers are counted handles to the objects behind them (NativeObjects);
// HSTRINGs are real native UTF-16 strings; memory comes from the native allocator.
using System.Collections.Generic;
using System.Threading;

namespace System.Runtime.InteropServices
{
    /// <summary>A Windows Runtime string: a native block holding its length, then its UTF-16 characters.</summary>
    public struct HSTRING
    {
        public IntPtr handle;
    }

    /// <summary>The handle table: a pointer names one object and counts the references to it.</summary>
    internal static class NativeObjects
    {
        sealed class Entry { public object Target; public int References; public GCHandle Handle; }
        static readonly Dictionary<object, Entry> entries = new Dictionary<object, Entry>(ReferenceEqualityComparer.Instance);

        internal static IntPtr AddRef(object target)
        {
            if (target == null) return IntPtr.Zero;
            lock (entries)
            {
                if (!entries.TryGetValue(target, out Entry entry))
                {
                    entry = new Entry { Target = target };
                    entry.Handle = GCHandle.Alloc(entry);
                    entries[target] = entry;
                }
                entry.References++;
                return GCHandle.ToIntPtr(entry.Handle);
            }
        }

        internal static object Target(IntPtr pointer) =>
            pointer == IntPtr.Zero ? null : ((Entry)GCHandle.FromIntPtr(pointer).Target).Target;

        internal static void Release(IntPtr pointer)
        {
            if (pointer == IntPtr.Zero) return;
            lock (entries)
            {
                var entry = (Entry)GCHandle.FromIntPtr(pointer).Target;
                if (--entry.References > 0) return;
                entries.Remove(entry.Target);
                entry.Handle.Free();
            }
        }
    }

    public static unsafe class McgMarshal
    {
        /// <summary>Creates the stand-in's native object for a runtime class name; an unknown name is an unregistered class.</summary>
        public static IntPtr ActivateInstance(string typeName)
        {
            if (!ActivatableClasses.Factories.TryGetValue(typeName, out var create))
                throw new COMException("Class not registered: " + typeName, unchecked((int)0x80040154));
            return NativeObjects.AddRef(create());
        }

        public static HSTRING StringToHStringForField(string value)
        {
            if (string.IsNullOrEmpty(value)) return default;
            IntPtr block = Marshal.AllocHGlobal(sizeof(int) + (value.Length + 1) * sizeof(char));
            *(int*)block = value.Length;
            fixed (char* chars = value)
                Buffer.MemoryCopy(chars, (byte*)block + sizeof(int), value.Length * sizeof(char), value.Length * sizeof(char));
            ((char*)((byte*)block + sizeof(int)))[value.Length] = '\0';
            return new HSTRING { handle = block };
        }

        public static string HStringToString(HSTRING value) =>
            value.handle == IntPtr.Zero ? "" : new string((char*)((byte*)value.handle + sizeof(int)), 0, *(int*)value.handle);

        public static void FreeHString(IntPtr handle)
        {
            if (handle != IntPtr.Zero) Marshal.FreeHGlobal(handle);
        }

        public static IntPtr DelegateToComInterface(Delegate del, RuntimeTypeHandle typeHandle) => NativeObjects.AddRef(del);

        public static Delegate ComInterfaceToDelegate(IntPtr pComItf, RuntimeTypeHandle typeHandle) => (Delegate)NativeObjects.Target(pComItf);

        public static IntPtr ObjectToComInterface(object obj, RuntimeTypeHandle typeHandle) =>
            NativeObjects.AddRef(obj is __ComObject rcw ? rcw.NativeObject : obj);

        /// <summary>
        /// Gives the managed view of the object behind a pointer: a new wrapper of the asked class
        /// where that class is an RCW class, else the native object itself, which implements the
        /// interface asked for.
        /// </summary>
        public static object ComInterfaceToObject(IntPtr pComItf, RuntimeTypeHandle typeHandle)
        {
            object target = NativeObjects.Target(pComItf);
            Type type = Type.GetTypeFromHandle(typeHandle);
            if (target == null || !typeof(__ComObject).IsAssignableFrom(type)) return target;
            var rcw = (__ComObject)(type.GetConstructor(new[] { typeof(IntPtr) }) is Reflection.ConstructorInfo withDummy
                ? withDummy.Invoke(new object[] { IntPtr.Zero })
                : Activator.CreateInstance(type, nonPublic: true));
            rcw.__AttachAndRelease(NativeObjects.AddRef(target));
            return rcw;
        }

        public static void ComSafeRelease(IntPtr pComItf) => NativeObjects.Release(pComItf);

        public static IntPtr CoTaskMemAllocAndZeroMemory(IntPtr size) => (IntPtr)NativeMemory.AllocZeroed((nuint)(long)size);

        public static void SafeCoTaskMemFree(void* pv)
        {
            if (pv != null) NativeMemory.Free(pv);
        }

        /// <summary>Copies a vtable template to native memory once and keeps the copy in the cache field.</summary>
        public static IntPtr GetCCWVTableCopy(void* pStaticVtable, ref IntPtr pVtableCache, int size)
        {
            if (pVtableCache == IntPtr.Zero)
            {
                void* copy = NativeMemory.Alloc((nuint)size);
                Buffer.MemoryCopy(pStaticVtable, copy, size, size);
                if (Interlocked.CompareExchange(ref pVtableCache, (IntPtr)copy, IntPtr.Zero) != IntPtr.Zero) NativeMemory.Free(copy);
            }
            return pVtableCache;
        }

        public static T FastCast<T>(object value) where T : class => (T)value;

        public static object ThisPointerToTargetObject(IntPtr pUnk) => NativeObjects.Target(pUnk);

        /// <summary>Every managed exception becomes an HRESULT at the native boundary.</summary>
        public static bool PropagateException(Exception ex) => true;

        public static int GetHRForExceptionWinRT(Exception ex) => ex.HResult;
    }
}
