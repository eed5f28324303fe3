//
// Plays the host's part: loads a variables file into the engine stand-in and opens the Add
// Variable dialog with the engine's categories.
//

using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using Autodesk.AutoCAD.CalculatorUI;

class Program
{
	[STAThread]
	static int Main(string[] args)
	{
		if (args.Length != 1)
		{
			Console.Error.WriteLine("usage: AcCalcExample.exe VARIABLES.xml");
			return 2;
		}
		AcCalcVariablesData globals;
		using (StreamReader reader = new StreamReader(args[0]))
			globals = (AcCalcVariablesData)new XmlSerializer(typeof(AcCalcVariablesData)).Deserialize(reader);
		QCalcApplication.mEngine = new AcCalcEngine(globals);

		AcCalcVariablesData vars = new AcCalcVariablesData();
		QCalcApplication.mEngine.GetAllVariables(vars, false);
		AcCalcVarItem item = new AcCalcVarItem();
		DialogResult result = new QCalcAddVariableDialog(item, vars.mVarCategories).ShowDialog();
		if (result == DialogResult.OK)
			Console.WriteLine("OK {0} = {1} ({2})", item.mName, item.msValue, item.msDescription);
		else
			Console.WriteLine(result);
		return 0;
	}
}
