/*
 * Exposes a native Windows Runtime content-properties object to managed code as a sealed
 * __ComObject wrapper that implements both IStorageItemContentProperties and
 * IStorageItemExtraProperties. RetrievePropertiesAsync passes this wrapper and the requested
 * property names to the shared IStorageItemExtraProperties stub and returns the native
 * asynchronous operation as it comes back. The IntPtr constructor ignores its argument and does no
 * activation or attaching of its own, and RetrievePropertiesAsync keeps nothing between calls.
 */
using System;
using System.Runtime;
using System.Collections.Generic;

using global::System;
using global::System.Runtime.CompilerServices;
using global::__Interop;

#pragma warning disable 169 // "Field is never used" - for eg. m_flags in small structs.
#pragma warning disable 219 // "Variable is assigned but its value is never used"
#pragma warning disable 649 // "Field '{blah}' is never assigned to, and will always have its default value"
#pragma warning disable 162 // "Unreachable code"
namespace Windows.Storage.FileProperties
{
    [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Storage.FileProperties.IStorageItemContentProperties))]
    [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Storage.FileProperties.IStorageItemExtraProperties))]
    [global::System.Runtime.InteropServices.McgWindowsRuntimeVersionAttribute(0)]
    [Internal.Reflection.MetadataTransformedAttribute((Internal.Reflection.MetadataTransformation)32)]
    [Internal.Reflection.ExplicitScopeAttribute("Windows, Version=255.255.255.255, Culture=neutral, PublicKeyToken=null, ContentType=WindowsRuntime")]
    public sealed partial class StorageItemContentProperties : global::System.__ComObject, global::Windows.Storage.FileProperties.IStorageItemContentProperties, global::Windows.Storage.FileProperties.IStorageItemExtraProperties
    {
        //
        // Implementing: global::Windows.Storage.FileProperties.IStorageItemExtraProperties
        //
        public unsafe global::Windows.Foundation.IAsyncOperation<global::System.Collections.Generic.IDictionary<string, object>> RetrievePropertiesAsync(global::System.Collections.Generic.IEnumerable<string> propertiesToRetrieve)
        {
            // This is the same extra-properties call as on BasicProperties, going through the
            // shared IStorageItemExtraProperties stub with the names passed through unchanged.
            global::Windows.Foundation.IAsyncOperation<global::System.Collections.Generic.IDictionary<string, object>> __retval = IStorageItemExtraProperties__Impl.Stubs.RetrievePropertiesAsync(this, propertiesToRetrieve);
            // The marker refers to the call just before it, so any new code put between the stub
            // call and this line would change which call the debugger steps into.
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            // The operation is returned without being awaited, so the dictionary is only available
            // once the caller awaits or completes it; errors from the native lookup surface there,
            // not at this return.
            return __retval;
        }
        // Constructors
        public StorageItemContentProperties(IntPtr dummy)
        {
        }
    }
}
#pragma warning restore 1591
#pragma warning restore 169 // "Field is never used"
#pragma warning restore 219 // "Variable is assigned but its value is never used"
#pragma warning restore 649 // "Field '{blah}' is never assigned to, and will always have its default value"
#pragma warning restore 162 // "Unreachable code"
