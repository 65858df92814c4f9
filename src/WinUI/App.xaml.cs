using Microsoft.UI.Xaml;

namespace SynoTia.WinUI;

/// <summary>
/// Provides application-specific behavior to supplement the default Application class.
/// </summary>
public partial class App : MauiWinUIApplication
{
	/// <summary>
	/// Initializes the singleton application object.
	/// </summary>
	public App()
	{
		// Loads the resources declared in App.xaml.
		this.InitializeComponent();
	}

	/// <summary>
	/// Windows hands app construction to the shared MauiProgram setup.
	/// </summary>
	protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
