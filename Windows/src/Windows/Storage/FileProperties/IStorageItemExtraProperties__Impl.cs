namespace Windows.Storage.FileProperties
{
    /// <summary>
    /// Binds IStorageItemExtraProperties to managed code: Stubs forward each member to its native
    /// vtable slot. The slots follow the native interface order from 6 and must not be renumbered.
    /// </summary>
    public static class IStorageItemExtraProperties__Impl
    {
        static public class Stubs
        {
            static public global::Windows.Foundation.IAsyncOperation<global::System.Collections.Generic.IDictionary<string, object>> RetrievePropertiesAsync(global::System.__ComObject __this, global::System.Collections.Generic.IEnumerable<string> propertiesToRetrieve)
            {
                var retval = __Interop.ForwardComStubs.Stub_24<global::Windows.Storage.FileProperties.IStorageItemExtraProperties, global::System.Collections.Generic.IEnumerable<string>, global::Windows.Foundation.IAsyncOperation<global::System.Collections.Generic.IDictionary<string, object>>>(__this, 6, propertiesToRetrieve);
                global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
                return retval;
            }
        }
    }
}
