namespace System
{
    /// <summary>
    /// Binds IClosable (IDisposable) to managed code: Stubs forward each member to its native
    /// vtable slot. The slots follow the native interface order from 6 and must not be renumbered.
    /// </summary>
    public static class IDisposable__Impl
    {
        static public class Stubs
        {
            static public void Close(global::System.__ComObject __this)
            {
                __Interop.ForwardComStubs.Stub_1<global::System.IDisposable>(__this, 6);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            }
        }
    }
}
