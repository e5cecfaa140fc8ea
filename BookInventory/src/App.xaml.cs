using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;

namespace BookInventory
{
    /// <summary>
    /// Shows the inventory page at launch, and hands XAML type lookups on to the generated
    /// XamlTypeInfoProvider, so the loader resolves controls:DataGrid through it.
    /// </summary>
    sealed partial class App : Application, IXamlMetadataProvider
    {
        private readonly BookInventory_XamlTypeInfo.XamlTypeInfoProvider _provider = new BookInventory_XamlTypeInfo.XamlTypeInfoProvider();

        public App()
        {
            this.InitializeComponent();
        }

        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            Window.Current.Content = new MainPage();
            Window.Current.Activate();
        }

        public IXamlType GetXamlType(System.Type type) => _provider.GetXamlTypeByType(type);

        public IXamlType GetXamlType(string fullName) => _provider.GetXamlTypeByName(fullName);
    }
}
