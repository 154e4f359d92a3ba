/*
 * Code-behind for a user control whose content comes wholly from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SignalIslandUi.Views
{
	/// <summary>
	/// Interaction logic for ExtensionPlate.xaml
	/// </summary>
	public partial class ExtensionPlate : UserControl
	{
		#region Constructors

		public ExtensionPlate()
		{
			this.InitializeComponent();
		}

		#endregion // Constructors
	}
}
