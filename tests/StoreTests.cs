using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.AutoCAD.CalculatorUI;
using Xunit;

public class StoreTests
{
	static AcCalcVarCat Category(AcCalcVariablesData data, string name)
	{
		// Single throws on none or on duplicates, so each lookup also checks that the name is
		// unique.
		return data.mVarCategories.Cast<AcCalcVarCat>().Single(c => c.mName == name);
	}

	[Fact]
	public void AddVarToDataPutsTheVariableInItsCategory()
	{
		AcCalcVariablesData data = Given.Store();
		data.AddCategory("Constants");
		AcCalcVarItem toA = Given.Var("a2", "2"), toNew = Given.Var("c", "3"), unnamed = Given.Var("d", "4"), cli = Given.Var("e", "5");

		Assert.True(data.AddVarToData(toA, "A"));
		Assert.True(data.AddVarToData(toNew, "C"));
		// An empty category name is expected to land in a new category, Constants1, beside
		// Constants.
		Assert.True(data.AddVarToData(unnamed, ""));
		// The command-line category is expected to come out flagged CLIDefined with its own
		// description; the plain new category C is not flagged.
		Assert.True(data.AddVarToData(cli, "Command line defined"));

		Assert.Same(toA, Category(data, "A").mVarItems[1]);
		Assert.Same(toNew, Category(data, "C").mVarItems.Cast<object>().Single());
		Assert.Same(unnamed, Category(data, "Constants1").mVarItems.Cast<object>().Single());
		AcCalcVarCat cliCategory = Category(data, "Command line defined");
		Assert.True(cliCategory.CLIDefined);
		Assert.Equal("Variables defined on the command line", cliCategory.msDescription);
		Assert.False(Category(data, "C").CLIDefined);
	}

	[Fact]
	public void VariablesAreChangedRemovedAndFoundWithoutRegardToCase()
	{
		AcCalcVariablesData data = Given.Store();
		// ResHandler gives "Is function" for #IsFunction, so the later lookups by "is FUNCTION"
		// expect names to be compared by their localized text without regard to case.
		data.AddVarToData(Given.Var("#IsFunction", "0"), "B");

		Assert.True(data.ChangeVarInData(Given.Var("ALPHA", "2.5", AcCalcVarItem.varType.double_constant)));
		AcCalcVarItem alpha = (AcCalcVarItem)Category(data, "A").mVarItems[0];
		// The held name alpha stays, but the value, the type and the description ALPHA text are
		// taken from the new item.
		Assert.Equal(new[] { "alpha", "2.5", "ALPHA text" }, new[] { alpha.mName, alpha.msValue, alpha.msDescription });
		Assert.Equal(AcCalcVarItem.varType.double_constant, alpha.msType);
		Assert.True(data.ChangeVarInData(Given.Var("is FUNCTION", "1")));
		Assert.Equal("1", ((AcCalcVarItem)Category(data, "B").mVarItems[1]).msValue);
		Assert.True(data.VariableExists("is FUNCTION"));
		Assert.False(data.ChangeVarInData(Given.Var("gamma", "1")));

		Assert.True(data.VariableExists("Beta"));
		Assert.True(data.RemoveVarFromData("BETA"));
		Assert.False(data.VariableExists("beta"));
		Assert.False(data.RemoveVarFromData("beta"));
	}

	[Fact]
	public void AStoreWithNoCategoryListAnswersFalse()
	{
		// The default constructor leaves mVarCategories null; each call below answers false and
		// doesn't throw.
		AcCalcVariablesData data = new AcCalcVariablesData();
		Assert.False(data.AddVarToData(Given.Var("a", "1"), "A"));
		Assert.False(data.ChangeVarInData(Given.Var("a", "1")));
		Assert.False(data.RemoveVarFromData("a"));
		Assert.False(data.VariableExists("a"));
		Assert.False(data.DeleteCategory("A"));
		Assert.False(data.RenameCategory("A", "B"));
		Assert.False(data.EditCategory(new AcCalcVarCat { mName = "A" }));
		Assert.False(data.CategoryExists("A"));
		Assert.False(data.CategoryEmpty("A"));
	}

	[Fact]
	public void DeletingACategoryRemovesItsVariablesFromTheEngine()
	{
		AcCalcVariablesData globals = Given.Store();
		// vars gets the engine's copied category lists, while globals stays the engine's own
		// store, so deleting A from vars is expected to reach globals through the engine, removing
		// alpha and keeping beta.
		AcCalcVariablesData vars = new AcCalcVariablesData { mVarCategories = Given.Engine(globals) };

		Assert.True(vars.DeleteCategory("A"));

		Assert.False(vars.CategoryExists("A"));
		Assert.False(globals.VariableExists("alpha"));
		Assert.True(globals.VariableExists("beta"));
		Assert.False(vars.DeleteCategory("A"));
	}

	[Fact]
	public void CategoriesAreAddedRenamedDescribedAndAsked()
	{
		AcCalcVariablesData data = new AcCalcVariablesData();
		data.AddCategory("Command line defined");
		data.AddCategory("#Constants");
		// The command-line name sets CLIDefined; a rename clears it, and the old name is no longer
		// found.
		Assert.True(Category(data, "Command line defined").CLIDefined);

		Assert.True(data.RenameCategory("Command line defined", "Mine"));
		Assert.False(Category(data, "Mine").CLIDefined);
		Assert.False(data.RenameCategory("Command line defined", "Other"));

		// #Constants is reached by the bare name Constants, for editing and for the existence
		// check alike.
		Assert.True(data.EditCategory(new AcCalcVarCat { mName = "Constants", msDescription = "fixed" }));
		Assert.Equal("fixed", Category(data, "#Constants").msDescription);

		Assert.True(data.CategoryExists("Constants"));
		Assert.True(data.CategoryEmpty("Mine"));
		data.AddVarToData(Given.Var("a", "1"), "Mine");
		Assert.False(data.CategoryEmpty("Mine"));
		// An unknown category answers false, the same as a category that holds variables.
		Assert.False(data.CategoryEmpty("Unknown"));
	}

	[Fact]
	public void CategoriesSortByLocalizedName()
	{
		ArrayList categories = new ArrayList();
		foreach (string name in new[] { "Ae", "#AcCalcAddVariableDlg Form Title", "Ad" })
			categories.Add(new AcCalcVarCat { mName = name });

		// Sort is expected to put the #-keyed name between Ad and Ae, so categories are ordered by
		// localized name and not by raw key.
		categories.Sort();

		Assert.Equal(new[] { "Ad", "#AcCalcAddVariableDlg Form Title", "Ae" }, categories.Cast<AcCalcVarCat>().Select(c => c.mName));
	}

	[Theory]
	[InlineData("#IsFunction", "Is function")]
	[InlineData("#NoSuchKey", "NoSuchKey")]
	[InlineData("plain", "plain")]
	[InlineData(null, "")]
	public void ResStringsAreLookedUpByHashKeys(string name, string text)
	{
		Assert.Equal(text, ResHandler.GetResStringByName(name));
	}

	[Fact]
	public void TheStoreIsSavedAsXmlAndReadBack()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(AcCalcVariablesData));
		StringWriter writer = new StringWriter();
		serializer.Serialize(writer, Given.Store());

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(writer.ToString());
		// Pins the XML form: VarCategory elements under the root, and each Variable with Name,
		// Value, Type and Description attributes, the enum written by name.
		Assert.NotNull(doc.SelectSingleNode("/AcCalcVariablesData/VarCategory[@Name='B']/Variable[@Name='beta' and @Value='x+1' and @Type='function' and @Description='beta text']"));

		AcCalcVariablesData back = (AcCalcVariablesData)serializer.Deserialize(new StringReader(writer.ToString()));
		AcCalcVarItem beta = (AcCalcVarItem)Category(back, "B").mVarItems[0];
		Assert.Equal(new[] { "beta", "x+1", "beta text" }, new[] { beta.mName, beta.msValue, beta.msDescription });
		Assert.Equal(AcCalcVarItem.varType.function, beta.msType);
	}

	[Fact]
	public void VariableTreePaintsItsNodesAndDropsTheEraseMessage()
	{
		using (Form form = new Form { ClientSize = new Size(200, 100) })
		{
			VariableTreeControl tree = new VariableTreeControl { Dock = DockStyle.Fill, BackColor = Color.White, BorderStyle = BorderStyle.None };
			tree.Nodes.Add("Geometry").Nodes.Add("radius");
			tree.ExpandAll();
			form.Controls.Add(tree);
			form.Show();
			// Refresh and DoEvents let the tree paint before the screen is sampled; any pixel
			// darker than half brightness shows that text was drawn on the white background.
			tree.Refresh();

			Application.DoEvents();

			Bitmap bitmap = new Bitmap(tree.Width, tree.Height);
			using (Graphics screen = Graphics.FromImage(bitmap))
				screen.CopyFromScreen(tree.PointToScreen(Point.Empty), Point.Empty, tree.Size);
			Assert.Contains(Enumerable.Range(0, bitmap.Width * bitmap.Height), i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width).GetBrightness() < 0.5);

			// Reflection calls the protected WndProc and copies the ref Message back into args;
			// the control is expected to set Msg to 0.
			object[] args = { Message.Create(tree.Handle, 0x14, System.IntPtr.Zero, System.IntPtr.Zero) };
			typeof(VariableTreeControl).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, args);
			Assert.Equal(0, ((Message)args[0]).Msg);
		}
	}
}
