// Stand-in for the .NET Native interop runtime: the call helpers of the generated glue. A forward
// call on vtable slot N of an interface runs the interface's member N-6 (after the three IUnknown
// and three IInspectable slots), in declaration order, on the native object the RCW holds; a
// failure becomes an HRESULT, which the forward stubs turn back into the exception for it.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace __Interop
{
    internal static class Slots
    {
        internal static MethodInfo Member(Type iface, int slot) =>
            iface.GetMethods().OrderBy(m => m.MetadataToken).ElementAt(slot - 6);

        internal static object Invoke(object target, Type iface, int slot, params object[] args)
        {
            try { return Member(iface, slot).Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>Runs the call and gives its HRESULT: 0, or the failure's.</summary>
        internal static int HResultOf(Action call)
        {
            try { call(); return 0; }
            catch (Exception e) { return McgMarshal.GetHRForExceptionWinRT(e); }
        }

        internal static T Forward<T>(Func<object> call)
        {
            object result = null;
            int hr = HResultOf(() => result = call());
            if (hr < 0) throw Marshal.GetExceptionForHR(hr);
            return (T)result;
        }
    }

    public static unsafe class ComCallHelpers
    {
        /// <summary>A call with one pointer: the in-parameter (an interface or delegate) or, for a getter, its out slot.</summary>
        public static int Call(__ComObject __this, RuntimeTypeHandle iface, int slot, void* arg)
        {
            Type type = Type.GetTypeFromHandle(iface);
            MethodInfo member = Slots.Member(type, slot);
            return Slots.HResultOf(() =>
            {
                if (member.GetParameters().Length == 1)
                    Slots.Invoke(__this.NativeObject, type, slot, NativeObjects.Target((IntPtr)arg));
                else
                    *(IntPtr*)arg = NativeObjects.AddRef(Slots.Invoke(__this.NativeObject, type, slot));
            });
        }

        /// <summary>A call filling an array: its length and native buffer in, the count it filled out.</summary>
        public static int Call(__ComObject __this, RuntimeTypeHandle iface, int slot, uint length, void* items, void* retval)
        {
            Type type = Type.GetTypeFromHandle(iface);
            Array array = Array.CreateInstance(Slots.Member(type, slot).GetParameters()[0].ParameterType.GetElementType(), length);
            return Slots.HResultOf(() =>
            {
                *(uint*)retval = (uint)Slots.Invoke(__this.NativeObject, type, slot, array);
                for (int i = 0; i < length; i++) ((IntPtr*)items)[i] = NativeObjects.AddRef(array.GetValue(i));
            });
        }
    }

    /// <summary>Forward stubs by the shape of the call.</summary>
    public static class ForwardComStubs
    {
        /// <summary>No argument, a result.</summary>
        public static TResult Stub_3<TInterface, TResult>(__ComObject __this, int slot) =>
            Slots.Forward<TResult>(() => Slots.Invoke(__this.NativeObject, typeof(TInterface), slot));

        /// <summary>No argument, a bool result.</summary>
        public static bool Stub_14<TInterface>(__ComObject __this, int slot) => Stub_3<TInterface, bool>(__this, slot);

        /// <summary>No argument, no result.</summary>
        public static void Stub_1<TInterface>(__ComObject __this, int slot) => Stub_3<TInterface, object>(__this, slot);

        /// <summary>One argument, no result.</summary>
        public static void Stub_19<TInterface, TArg>(__ComObject __this, int slot, TArg arg) =>
            Slots.Forward<object>(() => Slots.Invoke(__this.NativeObject, typeof(TInterface), slot, arg));

        /// <summary>One argument, a result.</summary>
        public static TResult Stub_24<TInterface, TArg, TResult>(__ComObject __this, int slot, TArg arg) =>
            Slots.Forward<TResult>(() => Slots.Invoke(__this.NativeObject, typeof(TInterface), slot, arg));

        /// <summary>Three arguments, a result.</summary>
        public static TResult Stub_29<TInterface, TArg1, TArg2, TArg3, TResult>(__ComObject __this, int slot, TArg1 arg1, TArg2 arg2, TArg3 arg3) =>
            Slots.Forward<TResult>(() => Slots.Invoke(__this.NativeObject, typeof(TInterface), slot, arg1, arg2, arg3));
    }

    /// <summary>Reverse stubs: native code calling a managed object's member.</summary>
    public static unsafe class ReverseComStubs
    {
        /// <summary>Runs the member that pfn names on the object and writes its result's pointer to the out slot.</summary>
        public static int Stub_10<TResult>(object __this, void** retval, IntPtr pfn)
        {
            if (retval != null) *retval = null;
            var member = (MethodInfo)GCHandle.FromIntPtr(pfn).Target;
            return Slots.HResultOf(() =>
            {
                object result;
                try { result = member.Invoke(__this, null); }
                catch (TargetInvocationException e) { throw e.InnerException; }
                if (retval != null) *retval = (void*)NativeObjects.AddRef(result);
            });
        }
    }

    public static class Intrinsics
    {
        static readonly System.Collections.Concurrent.ConcurrentDictionary<MethodInfo, IntPtr> addresses = new System.Collections.Concurrent.ConcurrentDictionary<MethodInfo, IntPtr>();

        /// <summary>The address of an interface member: a handle naming it, which the reverse stubs call.</summary>
        public static IntPtr VirtualAddrOf<TInterface>(object obj, int index) =>
            addresses.GetOrAdd(Slots.Member(typeof(TInterface), index + 6), member => GCHandle.ToIntPtr(GCHandle.Alloc(member)));
    }

    public static class McgHelpers
    {
        /// <summary>The glue calls this where the compiler removed a member nothing was meant to call.</summary>
        public static void FailFastForReducedMethod() => Environment.FailFast("A reduced interop method was called.");

        /// <summary>The stand-in's factories return the object's own pointer, which is already what attaching takes.</summary>
        public static void GetIUnknownForFactoryReturn(ref IntPtr pComItf) { }
    }
}
