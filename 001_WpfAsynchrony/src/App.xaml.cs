namespace WpfAsynchrony {
    using System.Windows;

    /// <summary>
    /// Interaction logic for App
    /// </summary>
    public partial class App : Application {
    }
}
