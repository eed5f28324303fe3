using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.CalculatorUI;
using Xunit;

public class DialogTests
{
	/// <summary>
	/// Controls[name] searches only the form's direct children and gives null when no control has
	/// that name.
	/// </summary>
	static Control Find(Form form, string name) { return form.Controls[name]; }

	static void Type(Form form, string name, string text) { Find(form, name).Text = text; }

	static string ErrorOf(QCalcAddVariableDialog dialog)
	{
		// Reads the private mErrorProvider by reflection; GetError gives "" when editName carries
		// no error.
		FieldInfo field = typeof(QCalcAddVariableDialog).GetField("mErrorProvider", BindingFlags.NonPublic | BindingFlags.Instance);
		return ((ErrorProvider)field.GetValue(dialog)).GetError(Find(dialog, "editName"));
	}

	/// <summary>Shows the dialog modally, acts on it once shown, and gives how it ended.</summary>
	static DialogResult Run(QCalcAddVariableDialog dialog, Action act)
	{
		Exception failure = null;
		// act runs inside the modal loop; its exception is kept and rethrown after ShowDialog
		// returns, and the dialog is closed if still open so ShowDialog cannot block.
		dialog.Shown += (s, e) =>
		{
			try { act(); } catch (Exception ex) { failure = ex; }
			if (dialog.Visible) dialog.Close();
		};
		DialogResult result = dialog.ShowDialog();
		if (failure != null) throw failure;
		return result;
	}

	[Fact]
	public void OkWritesTheTypedFieldsIntoTheItem()
	{
		AcCalcVarItem item = new AcCalcVarItem();
		QCalcAddVariableDialog dialog = new QCalcAddVariableDialog(item, Given.Engine(Given.Store()));
		ComboBox category = (ComboBox)Find(dialog, "editCategory");
		Assert.Equal(new[] { "A", "B" }, category.Items.Cast<string>());
		Assert.False(Find(dialog, "buttonDone").Enabled);
		Assert.Equal("Variable names cannot be null!", ErrorOf(dialog));

		DialogResult result = Run(dialog, () =>
		{
			Type(dialog, "editName", "radius");
			// The padded " 5 " is expected back in the item as "5".
			Type(dialog, "editValue", " 5 ");
			Type(dialog, "editDescription", "wheel radius");
			((Button)Find(dialog, "buttonDone")).PerformClick();
		});

		Assert.Equal(DialogResult.OK, result);
		Assert.Equal(new[] { "radius", "5", "wheel radius" }, new[] { item.mName, item.msValue, item.msDescription });
	}

	[Fact]
	public void CancelLeavesTheItem()
	{
		AcCalcVarItem item = Given.Var("old", "0");
		QCalcAddVariableDialog dialog = new QCalcAddVariableDialog(item, Given.Engine(Given.Store()));

		DialogResult result = Run(dialog, () =>
		{
			Type(dialog, "editName", "radius");
			Type(dialog, "editValue", "5");
			((Button)Find(dialog, "buttonCancel")).PerformClick();
		});

		Assert.Equal(DialogResult.Cancel, result);
		Assert.Equal(new[] { "old", "0" }, new[] { item.mName, item.msValue });
	}

	[Theory]
	[InlineData("", false)]
	[InlineData("9lives", false)]
	[InlineData("a-b", false)]
	[InlineData("ALPHA", false)]
	[InlineData("gamma", true)]
	public void NameCheckRefusesBadAndHeldNames(string name, bool accepted)
	{
		QCalcAddVariableDialog dialog = new QCalcAddVariableDialog(new AcCalcVarItem(), Given.Engine(Given.Store()));
		// Typing x first makes the later text a change even when name is empty; "ALPHA" is refused
		// because alpha is already held, whatever its case.
		Type(dialog, "editName", "x");
		Type(dialog, "editName", name);

		Assert.Equal(accepted, Find(dialog, "buttonDone").Enabled);
		Assert.Equal(accepted, ErrorOf(dialog) == "");
	}

	[Fact]
	public void IsFunctionTogglesEditExpression()
	{
		QCalcAddVariableDialog dialog = new QCalcAddVariableDialog(new AcCalcVarItem(), Given.Engine(Given.Store()));
		CheckBox isFunction = (CheckBox)Find(dialog, "checkboxIsFunction");

		isFunction.Checked = false;
		Assert.False(Find(dialog, "buttonEdit").Enabled);
		isFunction.Checked = true;
		Assert.True(Find(dialog, "buttonEdit").Enabled);
	}

	/// <summary>
	/// Types name and value, clicks Edit Expression, and once the expression dialog shows, records its
	/// text, puts typed into it and clicks button; gives the expression it opened with and Value after.
	/// </summary>
	static string[] EditExpression(string name, string value, string typed, string button)
	{
		string seen = null, after = null;
		QCalcAddVariableDialog dialog = new QCalcAddVariableDialog(new AcCalcVarItem(), Given.Engine(Given.Store()));
		Run(dialog, () =>
		{
			Type(dialog, "editName", name);
			Type(dialog, "editValue", value);
			// The Edit click opens the editor modally and blocks; this timer ticks inside that
			// nested loop, waits until the editor is visible, then fills it and closes it.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				Form editor = Application.OpenForms.OfType<QCalcExpressionDialog>().FirstOrDefault();
				if (editor == null || !editor.Visible) return;
				timer.Stop();
				seen = Find(editor, "editExpression").Text;
				Type(editor, "editExpression", typed);
				((Button)Find(editor, button)).PerformClick();
			};
			timer.Start();
			((Button)Find(dialog, "buttonEdit")).PerformClick();
			// Reached only once the editor has closed and its modal loop has ended.
			timer.Dispose();
			after = Find(dialog, "editValue").Text;
		});
		return new[] { seen, after };
	}

	[Fact]
	public void EditExpressionSeedsValueAndTakesTheEditedExpression()
	{
		// BETA seeds beta's held x+1 and Done writes x+2; unheld gamma seeds empty; Done on an
		// emptied editor keeps x+1; a typed 7 is seeded instead and Cancel keeps it.
		Assert.Equal(new[] { "x+1", "x+2" }, EditExpression("BETA", "", "x+2", "buttonDone"));
		Assert.Equal(new[] { "", "" }, EditExpression("gamma", "", "", "buttonDone"));
		Assert.Equal(new[] { "x+1", "x+1" }, EditExpression("beta", "", "", "buttonDone"));
		Assert.Equal(new[] { "7", "7" }, EditExpression("beta", "7", "9", "buttonCancel"));
	}
}
