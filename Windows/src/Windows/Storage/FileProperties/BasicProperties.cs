/*
 * Wraps a Windows Runtime file-properties object, exposing its size, its modification time and an
 * asynchronous lookup of further properties by name. Each member forwards to a static stub,
 * IBasicProperties__Impl or IStorageItemExtraProperties__Impl, passing this wrapper, and returns
 * the stub's result as-is. The only constructor shown takes an IntPtr, has an empty body and
 * attaches no object.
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
    [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Storage.FileProperties.IBasicProperties))]
    [global::System.Runtime.InteropServices.McgWindowsRuntimeVersionAttribute(0)]
    [Internal.Reflection.MetadataTransformedAttribute((Internal.Reflection.MetadataTransformation)32)]
    [Internal.Reflection.ExplicitScopeAttribute("Windows, Version=255.255.255.255, Culture=neutral, PublicKeyToken=null, ContentType=WindowsRuntime")]
    public sealed partial class BasicProperties : global::System.__ComObject, global::Windows.Storage.FileProperties.IBasicProperties, global::Windows.Storage.FileProperties.IStorageItemExtraProperties
    {
        //
        // Instance Properties
        //
        [global::System.Runtime.InteropServices.McgAccessorAttribute((global::System.Runtime.InteropServices.McgAccessorKind)0, "Size")]
        public unsafe ulong get_Size()
        {
            // Size is a ulong, so it can never be negative; the McgAccessor attribute above ties
            // this method to the property name Size.
            ulong __retval = IBasicProperties__Impl.Stubs.get_Size(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        public unsafe global::System.DateTimeOffset get_DateModified()
        {
            // The value is a DateTimeOffset, so the offset travels with the time and needs no
            // conversion here.
            global::System.DateTimeOffset __retval = IBasicProperties__Impl.Stubs.get_DateModified(this);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            return __retval;
        }
        //
        // Implementing: global::Windows.Storage.FileProperties.IStorageItemExtraProperties
        //
        public unsafe global::Windows.Foundation.IAsyncOperation<global::System.Collections.Generic.IDictionary<string, object>> RetrievePropertiesAsync(global::System.Collections.Generic.IEnumerable<string> propertiesToRetrieve)
        {
            // The property names are handed on unchecked, even when the sequence is null or empty.
            // The call returns the pending operation at once, and the dictionary is only available
            // when that operation completes.
            global::Windows.Foundation.IAsyncOperation<global::System.Collections.Generic.IDictionary<string, object>> __retval = IStorageItemExtraProperties__Impl.Stubs.RetrievePropertiesAsync(this, propertiesToRetrieve);
            global::System.Diagnostics.DebugAnnotations.PreviousCallContainsDebuggerStepInCode();
            // The operation is returned without being started, awaited or observed here, so
            // callers must wait on it themselves.
            return __retval;
        }
        // Constructors
        public BasicProperties(IntPtr dummy)
        {
        }
    }
}
#pragma warning restore 1591
#pragma warning restore 169 // "Field is never used"
#pragma warning restore 219 // "Variable is assigned but its value is never used"
#pragma warning restore 649 // "Field '{blah}' is never assigned to, and will always have its default value"
#pragma warning restore 162 // "Unreachable code"
