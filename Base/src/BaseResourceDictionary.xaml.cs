/*
 * Code-behind for a XAML resource dictionary compiled at build time, whose constructor loads the
 * markup's resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Base {
	[Xamarin.Forms.Xaml.XamlCompilation (Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class BaseResourceDictionary : global::Xamarin.Forms.ResourceDictionary {
		public BaseResourceDictionary () {
			// Without this call the dictionary holds none of the resources declared in its XAML.
			InitializeComponent ();
		}
	}
}
