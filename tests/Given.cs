using System.Collections;
using Autodesk.AutoCAD.CalculatorUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Given
{
	public static AcCalcVarItem Var(string name, string value, AcCalcVarItem.varType type = AcCalcVarItem.varType.int_constant)
	{
		return new AcCalcVarItem { mName = name, msValue = value, msType = type, msDescription = name + " text" };
	}

	/// <summary>Category A holds alpha = 1, category B holds the function beta = x+1.</summary>
	public static AcCalcVariablesData Store()
	{
		AcCalcVariablesData data = new AcCalcVariablesData { mVarCategories = new ArrayList() };
		data.AddVarToData(Var("alpha", "1"), "A");
		data.AddVarToData(Var("beta", "x+1", AcCalcVarItem.varType.function), "B");
		return data;
	}

	/// <summary>Sets the engine holding globals, as the host does, and gives its categories.</summary>
	public static ArrayList Engine(AcCalcVariablesData globals)
	{
		QCalcApplication.mEngine = new AcCalcEngine(globals);
		AcCalcVariablesData vars = new AcCalcVariablesData();
		QCalcApplication.mEngine.GetAllVariables(vars, false);
		return vars.mVarCategories;
	}
}
