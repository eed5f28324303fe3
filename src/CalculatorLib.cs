using System;
using System.Xml;
using System.Text;
using System.Globalization;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;


namespace Autodesk.AutoCAD.CalculatorUI 
{
/// <summary>
/// Event data for a list view sub item; the index is -1 until it is set.
/// </summary>
public class SubItemEventArgs : System.EventArgs
{
	private System.Windows.Forms.ListViewItem _item;
	private int _subItemIndex = -1;

	/// <summary>
	/// Initializes a new instance of the SubItemEventArgs class.
	/// </summary>
	/// <param name="item">The ListViewItem to which the sub item is associated.</param>
	/// <param name="subItem">The index of the SubItem being edited.</param>
	public SubItemEventArgs(System.Windows.Forms.ListViewItem item, int subItem)
	{
		_subItemIndex = subItem; _item = item;
	}

	/// <summary>
	/// Retrieves the SubItem index where the user clicked.
	/// </summary>
	public int SubItem { get { return _subItemIndex; } }

	/// <summary>
	/// Retrieves the ListViewItem clicked.
	/// </summary>
	public System.Windows.Forms.ListViewItem Item { get { return _item; } }
}

/// <summary>
/// Contains information about the SubItem being edited.
/// </summary>
public class SubItemEndEditingEventArgs : SubItemEventArgs
{
	private bool _RetainEditor;

	private string _text = string.Empty;
	/// <summary>
	/// Defaults to cancelled, but the constructor always overwrites it.
	/// </summary>
	private bool _cancel = true;

	/// <summary>
	/// Specifies the string being displayed
	/// </summary>
	public string DisplayText 
	{ get {return _text;} set {_text = value; } }
	

	/// <summary>
	/// Get or set a value indicating whether the edit operation was cancelled.
	/// </summary>
	public bool Cancel { get { return _cancel; } set { _cancel = value; } }

	/// <summary>
	/// Get or set a value indicating whether the editor stays open
	/// </summary> 
	public bool RetainEditor { get { return _RetainEditor; } set { _RetainEditor = value; } } 

	/// <summary>
	/// Initializes a new instance
	/// </summary>
	public SubItemEndEditingEventArgs(System.Windows.Forms.ListViewItem item, int subItem, string display, bool cancel) : base( item, subItem )
	{
		_text = display; _cancel = cancel;
	}

}

/// <summary>
/// Handler for resources
/// </summary>
internal class ResHandler
{
	/// <summary>
	/// This method returns the localized string
	/// </summary>
	/// <param name="sName">string - name.
	/// If the string passed in starts with "#" then the the string to lookup
	/// is the all the characters after the "#" (this is a PropertyPane convention).
	/// </param>
	/// <returns></returns>
	public static string GetResStringByName(string sName)
	{
		// return empty string
		if (sName == null || sName.Equals(""))
		{
			return "";
		}

		// if this is not a locale-specific, return it
		if (!sName.StartsWith("#"))
		{
			return sName;
		}

		sName = sName.Remove(0, 1);			// remove the '#'
		
		string locString;
		
		locString = LocalResources.GetString(sName);	// and look it up
        // A missing resource yields the bare key, so lookups never return null except on null
        // input.
        if (locString == null)
			locString = sName;

		return locString;
	}
}

internal class GlobalResources
{
	static private System.Resources.ResourceManager rm_;
	public static Object GetObject(string name)
	{
		// The ResourceManager is created lazily on first use; the lazy creation is not
		// thread-synchronized.
		if (rm_==null)
			rm_ = new System.Resources.ResourceManager(typeof(GlobalResources));
		// Always uses the invariant culture, so these objects are not localized.
		return rm_.GetObject(name, System.Globalization.CultureInfo.InvariantCulture);
	}
}

internal class LocalResources
{
	static private System.Resources.ResourceManager rm_;
	public static String GetString(string name)
	{
		if (rm_==null)
			rm_ = new System.Resources.ResourceManager(typeof(LocalResources));
		return rm_.GetString(name);
	}
}

/// <summary>
/// Root of the serialized variable store: categories, each holding variable items.
/// </summary>
public class AcCalcVariablesData
{
	[XmlElement(typeof(AcCalcVarCat), ElementName = "VarCategory")]
	public ArrayList mVarCategories;
	[XmlElement(ElementName = "Path")]
	public string msPath;

	//add a variable to a categoery. If the category is "",
	//the variable will be added to a new category
	public bool AddVarToData(AcCalcVarItem var, string sCatName)
	{
		if (var == null || sCatName == null)
		{
			return false;
		}

		if (mVarCategories == null)
		{
            return false;
		}
        foreach (AcCalcVarCat cat in mVarCategories)
		{
            
			if (cat.mName == sCatName)
			{
				if (cat.mVarItems == null)
				{
                    cat.mVarItems = new ArrayList();
				}
				//add variable to the variables for this category
				cat.mVarItems.Add(var);
                return true;
            }
		}
        //the category does not exist yet, make a new one
		AcCalcVarCat newCat = new AcCalcVarCat();
		if (sCatName.Equals(""))
		{
			// Picks the first free name from the localized "Constants" base, then base1, base2 and
			// so on, e.g. base, base1, base2 when the first two are taken.
			int num = 1;
			string baseName = ResHandler.GetResStringByName("#Constants");
			string newName = baseName;
			while (CategoryExists(newName))
			{
				newName = baseName + num++;
			}

			sCatName = newName;
		}
		newCat.mName = sCatName;

		// The command line category is flagged by matching its localized name.
		if (newCat.mName == ResHandler.GetResStringByName("#Command line defined"))
		{
			newCat.msDescription = ResHandler.GetResStringByName("#Command line defined description");
			newCat.CLIDefined = true;
		}

		newCat.mVarItems = new ArrayList();
		newCat.mVarItems.Add(var);
		mVarCategories.Add(newCat);
		return true;
	}

	//changes the value of the Variable object by being set to a new value
	public bool ChangeVarInData(AcCalcVarItem var)
	{
		if (mVarCategories == null)
		{
			return false;
		}

		foreach (AcCalcVarCat cat in mVarCategories)
		{
			if (cat.mVarItems != null)
			{
				foreach (AcCalcVarItem v in cat.mVarItems)
				{
					// The match is case-insensitive on the raw or localized name; only the first
					// matching item is updated, and its name is kept.
					if (ResHandler.GetResStringByName(v.mName).ToLower() == var.mName.ToLower()  
						|| v.mName.ToLower() == var.mName.ToLower())
					{
						v.msDescription = var.msDescription;
						v.msValue = var.msValue;
						v.msType = var.msType;
						return true;
					}
				}
			}
		} 
		//item not found if gets to this point
		return false;
	}

	//removes a variable from the data
	public bool RemoveVarFromData(string sName)
	{
		if (mVarCategories == null)
		{
			return false;
		}

		foreach(AcCalcVarCat cat in mVarCategories)
		{
			if (cat.mVarItems != null)
			{
				foreach (AcCalcVarItem v in cat.mVarItems)
				{
					if (ResHandler.GetResStringByName(v.mName).ToLower() == sName.ToLower()
						|| v.mName.ToLower() == sName.ToLower())
					{
						// Returning right after Remove avoids continuing to enumerate a list that
						// has just been modified.
						cat.mVarItems.Remove(v);
						return true;
					}
				}
			}
		}
		//item not found if gets to this point
		return false;
	}


	//returns true if the variable sName exists and false if it doesn't
	public bool VariableExists(string sName)
	{
		if (mVarCategories == null)
		{
			return false;
		}

		foreach (AcCalcVarCat cat in mVarCategories)
		{
			if (cat.mVarItems != null)
			{
				foreach(AcCalcVarItem v in cat.mVarItems)
				{
					if (v != null)
					{
						if (ResHandler.GetResStringByName(v.mName).ToLower() == sName.ToLower()
							|| v.mName.ToLower() == sName.ToLower())
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	// add a catagory to the data
	public void AddCategory(string sName)
	{
		AcCalcVarCat cat = new AcCalcVarCat();
		if (sName == (ResHandler.GetResStringByName("#Command line defined")))
		{
			cat.CLIDefined = true;
		}
		cat.mName = sName;
		if (mVarCategories == null)
		{
			mVarCategories = new ArrayList();
		}

		mVarCategories.Add(cat);
	}

	// removes a category and all its variables
	public bool DeleteCategory(string sName)
	{
		if (mVarCategories == null)
		{
			return false;
		}

		foreach(AcCalcVarCat cat in mVarCategories)
		{
			if (ResHandler.GetResStringByName(cat.mName) == sName 
				|| cat.mName == sName)
			{
				//remove it all the variables from AcCalc
				if (cat.mVarItems != null)
				{
					// Removes each variable from the engine before the category is dropped from
					// the data.
					foreach (AcCalcVarItem v in cat.mVarItems)
					{
						//remove all the variables
						QCalcApplication.mEngine.RemoveGlobalVariable(v.mName);
					}
				}
				// remove it from the data
				mVarCategories.Remove(cat);
				return true;
			}
		}
		//not found
		return false;
	}

	//renames a category
	public bool RenameCategory(string sOldName, string sNewName)
	{
		if (mVarCategories == null)
		{
			return false;
		}

		foreach (AcCalcVarCat cat in mVarCategories)
		{
			if (ResHandler.GetResStringByName(cat.mName) == sOldName
                || cat.mName == sOldName)
			{
				cat.mName = sNewName;
			
                // Renaming can clear the command line flag but never set it.
                if (!sNewName.Equals(ResHandler.GetResStringByName("#Command line defined")))
				{
					cat.CLIDefined = false;
				}
				return true;
			}
		}
		//not found
		return false;
	}

	/// <summary>
	/// Copies only the description; the category is matched by its raw or localized name.
	/// </summary>
	public bool EditCategory(AcCalcVarCat newcat)
	{
		if (mVarCategories == null)
		{
			return false;
		}

		foreach (AcCalcVarCat cat in mVarCategories)
		{
			if (ResHandler.GetResStringByName(cat.mName) == newcat.mName
				|| cat.mName == newcat.mName)
			{
				cat.msDescription = newcat.msDescription;
				return true;
			}
		}
		//not found
		return false;
	}

	public bool CategoryExists(string sName)
	{
		if (mVarCategories == null)
		{
			return false;
		}

		foreach (AcCalcVarCat cat in mVarCategories)
		{
			if (ResHandler.GetResStringByName(cat.mName) == sName
				|| cat.mName == sName)
			{
                return true;
			}
		}
		//not found
		return false;
	}

	/// <summary>
	/// An unknown category reports false, the same result as a category that has items.
	/// </summary>
	public bool CategoryEmpty(string sName)
	{
		if (mVarCategories == null)
		{
			return false;
		}

		foreach (AcCalcVarCat cat in mVarCategories)
		{
			if (ResHandler.GetResStringByName(cat.mName) == sName
				|| cat.mName == sName)
			{
				if (cat.mVarItems == null || cat.mVarItems.Count == 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		//not found
		return false;
	}
}

public class AcCalcVarCat : System.IComparable
{
	[XmlAttribute("Name")]
	public string mName;
	[XmlAttribute("Description")]
	public string msDescription;
	[XmlElement(typeof(AcCalcVarItem), ElementName = "Variable")]
	public ArrayList mVarItems;
	private bool isCLIDefined_;

	public bool CLIDefined
	{
		get
		{
			return isCLIDefined_;
		}
		set
		{
			isCLIDefined_ = value;
		}
	}

	/// <summary>
	/// For now, can only compare against another AcCalcVarCat.
	/// Sorted in order to put all the Var Cats in ascending order.
	/// </summary>
	/// <returns></returns>
	public int CompareTo(Object obj)
	{
		// Sorts by localized display name with culture-sensitive string comparison; obj must be an
		// AcCalcVarCat or the cast throws.
		string sName, sOtherName;

		sName = ResHandler.GetResStringByName(mName);
		sOtherName = ResHandler.GetResStringByName(((AcCalcVarCat)obj).mName);

		return sName.CompareTo(sOtherName);

	}
}

public class AcCalcVarItem
{
	//enumerated variable of the types availabe
	public enum varType {int_constant = 1, double_constant, vector_constant, function};

	[XmlAttribute("Name")]
	public string mName;
	[XmlAttribute("Value")]
	public string msValue;
	[XmlAttribute("Type")]
	public varType msType;
	[XmlAttribute("Description")]
	public string msDescription;
}

public class VariableTreeControl : TreeView
{
    protected override void WndProc(ref Message msg)
    {
        // Discards the background erase so the tree view does not flicker on repaint.
        if (msg.Msg == 0x14)  // WM_ERASEBKGND
            msg.Msg = 0;
        base.WndProc(ref msg);
    }
}

}
