namespace Autodesk.AutoCAD.CalculatorUI
{
	/// <summary>
	/// The calculator application: holds the engine that the variables work with.
	/// </summary>
	public class QCalcApplication
	{
		public static AcCalcEngine mEngine;
	}

	/// <summary>
	/// Connection to the host: where the library lies, and the resources for localized names.
	/// </summary>
	public class QCalcConnect
	{
		public static string mAppPath = System.IO.Path.GetDirectoryName(typeof(QCalcConnect).Assembly.Location);
		public static System.Resources.ResourceManager gCalcRm;
	}

	/// <summary>
	/// The calculator's application class; its type names the library's assembly.
	/// </summary>
	public class QCalcV1App
	{
	}
}
