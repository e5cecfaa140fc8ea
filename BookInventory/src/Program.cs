/*
 * Entry point that starts the XAML application and creates the App object inside the start
 * callback.
 */
namespace BookInventory
{
    public static class Program
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 10.0.18362.1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        static void Main(string[] args)
        {
            // Application.Start invokes this callback during startup; the new App is kept only in
            // a local variable.
            global::Windows.UI.Xaml.Application.Start(p => { var app = new BookInventory.App(); });
        }
    }
}
