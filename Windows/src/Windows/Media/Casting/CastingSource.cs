using System;
using System.Runtime;

using global::System;
using global::System.Runtime.CompilerServices;
using global::__Interop;

#pragma warning disable 169 // "Field is never used" - for eg. m_flags in small structs.
#pragma warning disable 219 // "Variable is assigned but its value is never used"
#pragma warning disable 649 // "Field '{blah}' is never assigned to, and will always have its default value"
#pragma warning disable 162 // "Unreachable code"
namespace Windows.Media.Casting
{
    [global::System.Runtime.CompilerServices.DependencyReductionConditionallyDependentAttribute(typeof(global::Windows.Media.Casting.ICastingSource))]
    [global::System.Runtime.InteropServices.McgWindowsRuntimeVersionAttribute(0)]
    [Internal.Reflection.MetadataTransformedAttribute((Internal.Reflection.MetadataTransformation)32)]
    [Internal.Reflection.ExplicitScopeAttribute("Windows, Version=255.255.255.255, Culture=neutral, PublicKeyToken=null, ContentType=WindowsRuntime")]
    public sealed partial class CastingSource : global::System.__ComObject, global::Windows.Media.Casting.ICastingSource
    {
        // Constructors
        public CastingSource(IntPtr dummy)
        {
        }
    }
}
#pragma warning restore 1591
#pragma warning restore 169 // "Field is never used"
#pragma warning restore 219 // "Variable is assigned but its value is never used"
#pragma warning restore 649 // "Field '{blah}' is never assigned to, and will always have its default value"
#pragma warning restore 162 // "Unreachable code"
