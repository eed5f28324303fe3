//
// Implementation of the Add Variable dialog.
//

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel; //-Added for UI
using System.Windows.Forms;  //-Added for UI
using Autodesk.AutoCAD.DatabaseServices;
using Math = System.Math;
using Autodesk.AutoCAD.CalculatorUI;

namespace Autodesk.AutoCAD.CalculatorUI
{
	/// <summary>
	/// A modal dialog that collects a calculator variable's name, value, description and category
	/// and writes the accepted name, value and description into the AcCalcVarItem passed to the
	/// constructor. Each keystroke in the name box re-reads every variable from
	/// QCalcApplication.mEngine and validates the name; OK stays disabled until a non-blank name
	/// without symbols that matches no existing variable is entered. The Edit Expression button
	/// opens QCalcExpressionDialog, first asking the engine for the variable's current value when
	/// the value box is empty. The caller reads DialogResult to tell OK from Cancel.
	/// </summary>
	public class QCalcAddVariableDialog : System.Windows.Forms.Form {
		
		string msValue;
		string msName;
		string msDescription;
		string msCategory;
		Boolean mbIsFunction;
		/// <summary>
		/// Set to false whenever the name check shows an error and to true whenever it clears the
		/// error.
		/// </summary>
		bool mbIsVarNameExist;

		private System.Windows.Forms.TextBox editName;
		private System.Windows.Forms.TextBox editValue;
		private System.Windows.Forms.TextBox editDescription;
		private System.Windows.Forms.Label Categorylabel;
		private System.Windows.Forms.ComboBox editCategory;
		internal System.Windows.Forms.CheckBox checkboxIsFunction;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button  buttonDone;
		private System.Windows.Forms.ErrorProvider mErrorProvider;
		private System.ComponentModel.IContainer components;

		//values for the parameters
		string group;
		string name;
		string value;
		string description;
		/// <summary>
		/// The caller's item, read by CheckIfFunction and overwritten with the trimmed name, value
		/// and description only when OK is clicked.
		/// </summary>
		AcCalcVarItem mResVar;
		/// <summary>
		/// Must not be null: InitializeComponent reads its Count and casts each entry to
		/// AcCalcVarCat to fill the category combo box with the raw, unlocalized names.
		/// </summary>
		ArrayList mCategories; 
		public QCalcAddVariableDialog(AcCalcVarItem var, ArrayList categories)
		{
			mResVar = var;
			group = "";
			name="";
			value="";
			description="";

			mCategories = categories;

			// Init builds the controls, so nothing may touch a control before this call returns.
			Init();

		}

		private void Init()
		{
			Boolean isFunction = false;

			// Runs before InitializeComponent, so it may only query the engine and mResVar, never
			// a control.
			if (CheckIfFunction())
				isFunction = true;
			else
				isFunction = false;

            // Required to support the InitializeComponent for UI
			//
			InitializeComponent();
            // Add any constructor code after InitializeComponent call
            //

			buttonEdit.Enabled = true;

			// The CheckedChanged handler is already attached by InitializeComponent, so this
			// assignment runs OnIsFunction, which also leaves the Edit button enabled.
			checkboxIsFunction.Checked = true;
		
		}

		/// <summary>
		/// Releases the components container, and with it the error provider.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// OK starts disabled under the "cannot be null" error; only editName_TextChanged can
		/// enable it again.
		/// </summary>
		private void InitializeComponent()
		{

			this.components = new System.ComponentModel.Container();

			// Startup position

			Rectangle rect = Autodesk.AutoCAD.Internal.Utils.AcadMainWindowClientRectangle;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Location = new Point(rect.X + rect.Width / 2 - this.Width / 2, rect.Y + rect.Height / 2 - this.Height / 2);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

			this.editName = new System.Windows.Forms.TextBox();
			this.editValue = new System.Windows.Forms.TextBox();
			this.editDescription = new System.Windows.Forms.TextBox();
			this.Categorylabel = new System.Windows.Forms.Label();
			this.editCategory = new System.Windows.Forms.ComboBox();
			this.checkboxIsFunction = new System.Windows.Forms.CheckBox();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonDone = new System.Windows.Forms.Button();
			this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.SuspendLayout();
			// 
			// editName
			// 

			this.editName.BackColor = System.Drawing.SystemColors.Window;
			this.editName.Location = new System.Drawing.Point(176, 8);
			this.editName.Name = "editName";
			//10-12-03-bug fix:added the TextChange
			this.editName.TextChanged += new System.EventHandler(editName_TextChanged);
			this.editName.Size = new System.Drawing.Size(144, 20);
			this.editName.TabIndex = 0;
			this.editName.Text = "";

			this.editValue.BackColor = System.Drawing.SystemColors.Window;
			this.editValue.Location = new System.Drawing.Point(176, 36);
			this.editValue.Name = "editValue";
			this.editValue.Size = new System.Drawing.Size(144, 20);
			this.editValue.TabIndex = 1;
			this.editValue.Text = "";

			this.editDescription.BackColor = System.Drawing.SystemColors.Window;
			this.editDescription.Location = new System.Drawing.Point(176, 64);
			this.editDescription.Name = "editDescription";
			this.editDescription.Size = new System.Drawing.Size(144, 20);
			this.editDescription.TabIndex = 2;
			this.editDescription.Text = "";

			this.Categorylabel.Location = new System.Drawing.Point(40, 96);
			this.Categorylabel.Name = "Categorylabel";
			this.Categorylabel.Size = new System.Drawing.Size(112, 16);
			this.Categorylabel.TabIndex = 3;
			this.Categorylabel.Text = ResHandler.GetResStringByName("#Category:");

			this.editCategory.Location = new System.Drawing.Point(176, 92);
			this.editCategory.Name = "editCategory";
			this.editCategory.Size = new System.Drawing.Size(144, 21);
			this.editCategory.TabIndex = 4;
			for(int i=0;i<mCategories.Count;i++)
			{
				this.editCategory.Items.Add(((AcCalcVarCat)mCategories[i]).mName);
			}

			this.checkboxIsFunction.Location = new System.Drawing.Point(24, 128);
			this.checkboxIsFunction.Name = "checkboxIsFunction";
			this.checkboxIsFunction.Size = new System.Drawing.Size(112, 24);
			this.checkboxIsFunction.TabIndex = 6;
			this.checkboxIsFunction.Text = ResHandler.GetResStringByName("#IsFunction");
			//10-14-03-bug fix:added the checkbox checked
			checkboxIsFunction.CheckedChanged += new System.EventHandler(this.OnIsFunction);

			this.buttonEdit.Location = new System.Drawing.Point(176, 128);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(144, 24);
			this.buttonEdit.TabIndex = 9;
			this.buttonEdit.Text = ResHandler.GetResStringByName("#Edit Expression...");
			this.buttonEdit.Click += new System.EventHandler(this.OnEdit);

			this.buttonCancel.Location = new System.Drawing.Point(112, 160);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = ResHandler.GetResStringByName("#Cancel");
			this.buttonCancel.Click += new System.EventHandler(this.OnCancel);

			this.buttonDone.Location = new System.Drawing.Point(8, 160);
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.Size = new System.Drawing.Size(64, 24);
			this.buttonDone.TabIndex = 8;
			this.buttonDone.Text = ResHandler.GetResStringByName("#OK");
			//10-14-03: connect to the subscriber event
			buttonDone.Click +=new EventHandler(DoneButtonClicked);
		
			//10-12-03-bug fix:added Error provider to the dialog
			// The name field opens empty, so OK waits for a valid name.
			mErrorProvider.SetError(this.editName, ResHandler.GetResStringByName("#Variable names cannot be null!"));
			this.buttonDone.Enabled = false;

			//10-12-03-bug fix:added visibility
			mErrorProvider.SetIconAlignment(this.editName, ErrorIconAlignment.MiddleRight);
		

			this.AcceptButton = this.buttonDone;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(330, 199);
			this.Controls.Add(this.checkboxIsFunction);
			this.Controls.Add(this.editCategory);
			this.Controls.Add(this.Categorylabel);
			this.Controls.Add(this.editDescription);
			this.Controls.Add(this.editValue);
			this.Controls.Add(this.editName);

			this.Controls.Add(this.buttonDone);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QCalcVariableDialog";
			this.Text = ResHandler.GetResStringByName("#AcCalcAddVariableDlg Form Title");
			this.ResumeLayout(false);

		}

		//-------------------------------------------------------------------
		//--button clicked to edit the text property of the combobox editValue
		//-------------------------------------------------------------------
		//10-14-03 added the check for editvalue.text
		private void OnEdit(Object sender, EventArgs e)
		{
            //Don't let the user proceed further till the variable is resolved
            if (editValue.Text.Trim().Length == 0)
            {
                AcCalcVariablesData varData = new AcCalcVariablesData();
                varData.VariableExists(this.editName.Text.Trim());

                string outValue, type;

                // Evaluates "<name>=ECHO" against the engine to fetch the named variable's current
                // value; any non-zero return code leaves the value box empty instead. For example,
                // a typed name of "rate" sends "rate=ECHO".
                if (QCalcApplication.mEngine.GetValue(
                        varData, 0, QCalcConnect.mAppPath,
                        this.editName.Text.Trim() + "=ECHO", false, false,
                        out outValue, out type) != 0)
                        this.editValue.Text = "";
                else
                        this.editValue.Text = outValue;
            }
            string result = "";
			// get a result from the calc pane dialog
            QCalcExpressionDialog dialog = new QCalcExpressionDialog(editValue.Text);
            // An OK that returns an empty m_expr leaves the value box unchanged.
            if (DialogResult.OK == dialog.ShowDialog())
            {
                result = dialog.m_expr;
                if (result != "")
                    editValue.Text = result;
            }
            dialog.Dispose();
		}

		private void OnCancel(Object sender, EventArgs e)
		{
			//tell the function calling this dialog that no changes
			//were made to the data in this dialog box
			DialogResult =  DialogResult.Cancel;
			// DialogResult is set before Close so that ShowDialog in the caller returns Cancel.
			Close();
		}

		private void DoneButtonClicked(Object sender, EventArgs e)
		{
			// Values are trimmed here, although the name check rejects any name that contains a
			// space.
			msName=editName.Text.Trim();
			msValue = editValue.Text.Trim();
			msDescription = editDescription.Text.Trim();
			msCategory = editCategory.Text.Trim();
			mbIsFunction = checkboxIsFunction.Checked;
			

			//set the values in the item passed in
			mResVar.msValue = msValue;
			// Only name, value and description reach mResVar; the category text and the function
			// flag are kept in this dialog's fields.
			mResVar.mName = msName;
			mResVar.msDescription = msDescription;
					
			//10-12-03-bug fix:added the dialog.result
			this.DialogResult = DialogResult.OK;
			Close(); 

		}

		/// <summary>
		/// Scans every category and reports whether a variable with the item's name has the
		/// function type; if the name occurs more than once, the last match wins.
		/// </summary>
		private Boolean CheckIfFunction()
		{
			Boolean isFunction = false;
			AcCalcVariablesData vars = new AcCalcVariablesData();
			group = "";

			// When the engine call fails, the loop is skipped and the result is false.
			if (QCalcApplication.mEngine.GetAllVariables(vars, false))
			{
				for (int k = 0; k < vars.mVarCategories.Count; k++)
				{

					ArrayList itemList = ((AcCalcVarCat)vars.mVarCategories[k]).mVarItems;

					if (itemList != null)
					{
						for (int i = 0; i < itemList.Count; i++)
						{
							// A case-sensitive comparison of the raw stored names.
							if (((AcCalcVarItem)itemList[i]).mName == mResVar.mName)
							{
								if (((AcCalcVarItem)itemList[i]).msType == AcCalcVarItem.varType.function)
									isFunction = true;
								else
									isFunction = false;
							}
						}
					}
				}
			}
			return isFunction;
		}


		private void OnIsFunction(object sender, System.EventArgs e)
		{
			if(this.checkboxIsFunction.Checked)
				buttonEdit.Enabled = true;
			else
				buttonEdit.Enabled = false;
		}


		/// <summary>
		/// Rebuilds the error state on every keystroke, from a fresh snapshot of all engine
		/// variables.
		/// </summary>
		private void editName_TextChanged(object sender, System.EventArgs e)
		{
				AcCalcVariablesData acCalcVariablesData = new AcCalcVariablesData();
				
				bool result = QCalcApplication.mEngine.GetAllVariables(acCalcVariablesData, true);

                // On failure the error and OK state left by the previous keystroke stay as they
                // were.
                if (result == false || acCalcVariablesData == null || acCalcVariablesData.mVarCategories == null)
                    return;

				string sVarName = editName.Text;


                // A blank check must come first, because SymbolCheck reads the first character.
                if (sVarName.Trim().Length == 0)
                {
                    mErrorProvider.SetError(this.editName, ResHandler.GetResStringByName("#Variable names cannot be null!"));
                    //10-12-03-bug fix:added the condition for error validation
                    this.buttonDone.Enabled = false;
                    return;
                }


                //10-12-03-bug fix:check for number and invalid symbol
                if (SymbolCheck(sVarName) == true)
				{
					// The error was set on the line above, so GetError is non-empty and OK is
					// disabled.
					mErrorProvider.SetError(this.editName,ResHandler.GetResStringByName("#Symbols or numbers cannot be used while specifying variable names!"));
					//10-12-03-bug fix:added the condition for error validation
					this.buttonDone.Enabled = mErrorProvider.GetError(this.editName).Length == 0;
					mbIsVarNameExist = false;
				} 
				else if (sVarName != null)
				{
					AcCalcVarCat category;
					// With no categories the loop body never runs, and the previous state remains.
					for (int i = 0; i < acCalcVariablesData.mVarCategories.Count; i++)
					{
						category = (AcCalcVarCat)acCalcVariablesData.mVarCategories[i];
						if ((category.mVarItems != null) && (category.mVarItems.Count > 0))
						{
							AcCalcVarItem variable;
							for (int j = 0; j < category.mVarItems.Count; j++)
							{
								
								variable = (AcCalcVarItem)category.mVarItems[j];
								//For localizaed names
								// Rebuilt for every variable inspected so that localized names can
								// be looked up below.
								QCalcConnect.gCalcRm = new System.Resources.ResourceManager("AcCalcUI", typeof(QCalcV1App).Assembly);
								// The name clashes when a stored name equals the typed text
								// case-insensitively, or when the localized text of the stored
								// name, or of its lowercased form, equals the typed text as typed
								// or lowercased. For example, stored "PI" matches typed "pi"
								// through mName.ToLower() == sVarName. A localized "Pi" matches
								// "Pi" and "pi" but not "PI".
								if (((((ResHandler.GetResStringByName(variable.mName) == sVarName || ResHandler.GetResStringByName(variable.mName.ToLower()) == sVarName || ResHandler.GetResStringByName(variable.mName) == sVarName.ToLower()) || (ResHandler.GetResStringByName(variable.mName) == sVarName.ToLower() || ResHandler.GetResStringByName(variable.mName.ToLower()) == sVarName.ToLower() || ResHandler.GetResStringByName(variable.mName) == sVarName.ToLower())) || ((ResHandler.GetResStringByName(variable.mName) == sVarName || ResHandler.GetResStringByName(variable.mName.ToLower()) == sVarName || ResHandler.GetResStringByName(variable.mName) == sVarName.ToLower()) || (variable.mName == sVarName.ToLower() || variable.mName.ToLower() == sVarName.ToLower() || variable.mName == sVarName.ToLower()))) || ((ResHandler.GetResStringByName(variable.mName) == sVarName || ResHandler.GetResStringByName(variable.mName.ToLower()) == sVarName || ResHandler.GetResStringByName(variable.mName) == sVarName.ToLower()) || (variable.mName == sVarName || variable.mName.ToLower() == sVarName || variable.mName == sVarName.ToLower()))) || (((variable.mName == sVarName || variable.mName.ToLower() == sVarName || variable.mName == sVarName.ToLower()) || (ResHandler.GetResStringByName(variable.mName.ToLower()) == sVarName.ToLower() || variable.mName.ToLower() == sVarName.ToLower() || ResHandler.GetResStringByName(variable.mName.ToLower()) == sVarName.ToLower())) || ((variable.mName == sVarName || variable.mName.ToLower() == sVarName || variable.mName == sVarName.ToLower()) || (variable.mName == sVarName.ToLower() || variable.mName.ToLower() == sVarName.ToLower() || variable.mName == sVarName.ToLower()))))
								{

									mErrorProvider.SetError(this.editName, ResHandler.GetResStringByName("#This variable name is already defined!"));
									//10-12-03-bug fix:added the condition for error validation
									//if it doesn't passes the condition then disbale the done button
									this.buttonDone.Enabled = mErrorProvider.GetError(this.editName).Length == 0;
									// The return skips the remaining items, so a later
									// non-matching item cannot clear this error.
									mbIsVarNameExist = false;
									// A match anywhere ends the check with the error shown.
									return;
								}
                                else
                                {
                                    // If the variable name is not null
                                    buttonDone.Enabled = true;

                                    // Clear the error message
                                    mErrorProvider.SetError(this.editName, "");

                                    // A non-matching item clears the error until a match is found.
                                    mbIsVarNameExist = true;
                                }
							}
						}
						else
						{
                            // If the variable name is not null
                            buttonDone.Enabled = true;

                            // Clear the error message
                            mErrorProvider.SetError(this.editName, "");

                            // A category with no variables also clears any earlier error, until a
                            // later match sets it again.
                            mbIsVarNameExist = true;
						}
					}
				}
				else
				{
                    // If the variable name is not null
                    buttonDone.Enabled = true;

                    // Clear the error message
                    mErrorProvider.SetError(this.editName, "");

                    mbIsVarNameExist = true;
				}		
		}

		/// <summary>
		/// Returns true for a leading digit or any listed symbol. "2x" and "a-b" are rejected and
		/// "rate" passes. A space anywhere is rejected too, so " rate" fails even though OK would
		/// trim it.
		/// </summary>
		private Boolean SymbolCheck(string sVarName)
		{
			if(Char.IsDigit(sVarName,0))
				return true;
			else if(sVarName.IndexOf(" ") >= 0 || sVarName.IndexOf("-") >= 0 || 
				sVarName.IndexOf("+") >= 0 || sVarName.IndexOf("*") >= 0 ||
				sVarName.IndexOf("@") >= 0 || sVarName.IndexOf("#") >= 0 ||
				sVarName.IndexOf("%") >= 0 || sVarName.IndexOf("$") >= 0 ||
				sVarName.IndexOf("^") >= 0 || sVarName.IndexOf("&") >= 0 ||
				sVarName.IndexOf("'") >= 0 || sVarName.IndexOf("~") >= 0 ||
				sVarName.IndexOf("`") >= 0 || sVarName.Length == 0)
				return true;	

			return false;
		}
	}
}
