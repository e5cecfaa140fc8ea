// Stand-in for the UWP XAML framework: the loader behind Application.LoadComponent. It reads the
// XAML embedded in the component's assembly, creates each element whose type resolves (through
// the app's IXamlMetadataProvider where the app is one, else by reflection), sets the attributes
// the stand-in control has a property for, and records the x:Name of each element for FindName.
// Layout attributes, attached properties, markup extensions and events are left to the shell and
// the generated InitializeComponent.
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Windows.UI.Xaml.Markup;

namespace Windows.UI.Xaml
{
    internal static class XamlLoader
    {
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static void Load(object component, Uri resourceLocator)
        {
            string file = resourceLocator.AbsolutePath.TrimStart('/');
            using Stream stream = component.GetType().Assembly.GetManifestResourceStream(file)
                ?? throw new FileNotFoundException("No embedded XAML " + file);
            XElement root = XDocument.Load(stream).Root;
            SetAttributes(component, root);
            if (component is FrameworkElement scope)
                foreach (XElement child in root.Elements()) Walk(child, scope);
        }

        static void Walk(XElement element, FrameworkElement scope)
        {
            if (!element.Name.LocalName.Contains('.') && Create(element) is object created)
            {
                SetAttributes(created, element);
                string name = element.Attribute(X + "Name")?.Value;
                if (name != null && created is FrameworkElement named)
                {
                    named.Name = name;
                    scope.Names.Add(new global::System.Collections.Generic.KeyValuePair<string, object>(name, created));
                }
            }
            foreach (XElement child in element.Elements()) Walk(child, scope);
        }

        static object Create(XElement element)
        {
            string ns = element.Name.NamespaceName;
            string fullName = ns == Presentation ? "Windows.UI.Xaml.Controls." + element.Name.LocalName
                : ns.StartsWith("using:") ? ns.Substring(6) + "." + element.Name.LocalName : null;
            if (fullName == null) return null;
            IXamlMetadataProvider provider = Application.Current as IXamlMetadataProvider
                ?? new Microsoft.UI.Xaml.Markup.ReflectionXamlMetadataProvider();
            IXamlType type = provider.GetXamlType(fullName);
            return type?.UnderlyingType == null ? null : type.ActivateInstance();
        }

        static void SetAttributes(object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None
                    || attribute.Name.LocalName.Contains('.') || attribute.Value.StartsWith("{")) continue;
                var property = target.GetType().GetProperty(attribute.Name.LocalName);
                if (property == null || !property.CanWrite) continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value = type == typeof(string) || type == typeof(object) ? attribute.Value
                    : type.IsEnum ? Enum.Parse(type, attribute.Value)
                    : Convert.ChangeType(attribute.Value, type, CultureInfo.InvariantCulture);
                property.SetValue(target, value);
            }
        }
    }
}
