// Stand-in for the .NET Native interop runtime: the attributes its generated glue carries (read by
// its compiler, which does not run here), the debugger annotation, and the vtable templates of
// IUnknown and IInspectable that the glue's fixups name.
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class DependencyReductionConditionallyDependentAttribute : Attribute
    {
        public DependencyReductionConditionallyDependentAttribute(Type dependentType) { DependentType = dependentType; }
        public Type DependentType { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class InitDataBlobAttribute : Attribute
    {
        public InitDataBlobAttribute(Type container, string fieldName) { Container = container; FieldName = fieldName; }
        public Type Container { get; }
        public string FieldName { get; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class MethodAddrFixupAttribute : Attribute
    {
        public MethodAddrFixupAttribute(int offset, Type type, string methodName) { Offset = offset; Type = type; MethodName = methodName; }
        public int Offset { get; }
        public Type Type { get; }
        public string MethodName { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NonArrayAttribute : Attribute { }
}

namespace System.Runtime.InteropServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Delegate)]
    public sealed class McgWindowsRuntimeVersionAttribute : Attribute
    {
        public McgWindowsRuntimeVersionAttribute(int version) { Version = version; }
        public int Version { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class McgRootsTypeAttribute : Attribute
    {
        public McgRootsTypeAttribute(Type rootType) { RootType = rootType; }
        public Type RootType { get; }
    }

    public enum McgAccessorKind { PropertyGet = 0, PropertySet = 1, EventAdd = 2, EventRemove = 3 }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class McgAccessorAttribute : Attribute
    {
        public McgAccessorAttribute(McgAccessorKind kind, string name) { Kind = kind; Name = name; }
        public McgAccessorKind Kind { get; }
        public string Name { get; }
    }

    /// <summary>Marks a method that native code calls through a vtable.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NativeCallableAttribute : Attribute { }

    /// <summary>The IUnknown slots of every vtable, which the glue's fixups name.</summary>
    public static class __vtable_IUnknown { }

    /// <summary>The IInspectable slots of every Windows Runtime vtable, which the glue's fixups name.</summary>
    public static class __vtable_IInspectable { }
}

namespace System.Diagnostics
{
    public static class DebugAnnotations
    {
        /// <summary>Tells a debugger that the call before holds code to step into; nothing to do at run time.</summary>
        public static void PreviousCallContainsDebuggerStepInCode() { }
    }
}

namespace Internal.Reflection
{
    public enum MetadataTransformation { None = 0, OriginallyNotWindowsRuntime = 1, ProjectedFromWindowsRuntime = 32 }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class MetadataTransformedAttribute : Attribute
    {
        public MetadataTransformedAttribute(MetadataTransformation transformation) { Transformation = transformation; }
        public MetadataTransformation Transformation { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExplicitScopeAttribute : Attribute
    {
        public ExplicitScopeAttribute(string scope) { Scope = scope; }
        public string Scope { get; }
    }
}
