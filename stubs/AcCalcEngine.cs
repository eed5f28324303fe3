// Stand-in for the host's calculator engine, which can't be had here: it holds one
// AcCalcVariablesData as its global variables and answers the three calls the library makes.
// It evaluates no expression but "NAME=ECHO".

using System;
using System.Collections;

namespace Autodesk.AutoCAD.CalculatorUI
{
	/// <summary>
	/// Calculator engine stand-in holding the global variables.
	/// </summary>
	public class AcCalcEngine
	{
		AcCalcVariablesData mGlobals;

		/// <summary>
		/// The engine holds globals as its global variables.
		/// </summary>
		public AcCalcEngine(AcCalcVariablesData globals)
		{
			mGlobals = globals;
		}

		/// <summary>
		/// Fills vars with a copy of each category held, so that a caller may change its lists while
		/// the engine changes its own.
		/// </summary>
		public bool GetAllVariables(AcCalcVariablesData vars, bool unused)
		{
			vars.mVarCategories = new ArrayList();
			if (mGlobals.mVarCategories == null)
				return true;
			foreach (AcCalcVarCat cat in mGlobals.mVarCategories)
			{
				AcCalcVarCat copy = new AcCalcVarCat();
				copy.mName = cat.mName;
				copy.msDescription = cat.msDescription;
				copy.CLIDefined = cat.CLIDefined;
				copy.mVarItems = cat.mVarItems == null ? null : new ArrayList(cat.mVarItems);
				vars.mVarCategories.Add(copy);
			}
			return true;
		}

		/// <summary>
		/// Removes the named variable from the global variables.
		/// </summary>
		public void RemoveGlobalVariable(string sName)
		{
			mGlobals.RemoveVarFromData(sName);
		}

		/// <summary>
		/// Evaluates "NAME=ECHO": 0 with the held variable's value and type; any other expression, or
		/// a name not held, gives 1 and empty outs.
		/// </summary>
		public int GetValue(AcCalcVariablesData vars, int unused, string sAppPath, string sExpr,
			bool unused2, bool unused3, out string sValue, out string sType)
		{
			sValue = "";
			sType = "";
			const string echo = "=ECHO";
			if (sExpr == null || !sExpr.EndsWith(echo) || mGlobals.mVarCategories == null)
				return 1;
			string sName = sExpr.Substring(0, sExpr.Length - echo.Length);
			foreach (AcCalcVarCat cat in mGlobals.mVarCategories)
			{
				if (cat.mVarItems == null)
					continue;
				foreach (AcCalcVarItem v in cat.mVarItems)
				{
					if (String.Compare(v.mName, sName, true) == 0)
					{
						sValue = v.msValue;
						sType = v.msType.ToString();
						return 0;
					}
				}
			}
			return 1;
		}
	}
}
