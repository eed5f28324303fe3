// Stand-in for the host CAD program, which can't be had here: the one namespace and the one
// property that the dialog names, enough to let the library build and run outside the host.

using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DatabaseServices
{
}

namespace Autodesk.AutoCAD.Internal
{
	/// <summary>
	/// Stands in for the host's helpers; the host's main window is taken to fill the primary
	/// screen's working area.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// The client rectangle of the host's main window.
		/// </summary>
		public static Rectangle AcadMainWindowClientRectangle
		{
			get { return Screen.PrimaryScreen.WorkingArea; }
		}
	}
}
