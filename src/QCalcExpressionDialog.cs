//
// Implementation of the expression editor that Edit Expression opens.
//

using System;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.CalculatorUI
{
	/// <summary>
	/// Dialog for editing an expression; on OK the edited text is left in m_expr.
	/// </summary>
	public class QCalcExpressionDialog : System.Windows.Forms.Form {

		/// <summary>
		/// Holds the expression text: the constructor's value until Done, then the edited text,
		/// which the opening form reads after the dialog closes.
		/// </summary>
		public string m_expr;

		private System.Windows.Forms.TextBox editExpression;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonDone;

		/// <summary>
		/// m_expr is set before InitializeComponent because the text box takes its starting text
		/// from it.
		/// </summary>
		public QCalcExpressionDialog(string expr)
		{
			m_expr = expr;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.editExpression = new System.Windows.Forms.TextBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonDone = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.editExpression.Location = new System.Drawing.Point(8, 8);
			this.editExpression.Name = "editExpression";
			this.editExpression.Size = new System.Drawing.Size(312, 20);
			this.editExpression.TabIndex = 0;
			this.editExpression.Text = m_expr;

			this.buttonDone.Location = new System.Drawing.Point(8, 40);
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.Size = new System.Drawing.Size(64, 24);
			this.buttonDone.TabIndex = 1;
			this.buttonDone.Text = ResHandler.GetResStringByName("#OK");
			this.buttonDone.Click += new System.EventHandler(this.DoneButtonClicked);

			this.buttonCancel.Location = new System.Drawing.Point(112, 40);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = ResHandler.GetResStringByName("#Cancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;

			this.AcceptButton = this.buttonDone;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(330, 72);
			this.Controls.Add(this.editExpression);
			this.Controls.Add(this.buttonDone);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QCalcExpressionDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = ResHandler.GetResStringByName("#QCalcExpressionDlg Form Title");
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Only Done copies the text back; Cancel closes through its DialogResult and leaves m_expr
		/// unchanged.
		/// </summary>
		private void DoneButtonClicked(Object sender, EventArgs e)
		{
			m_expr = editExpression.Text;
			this.DialogResult = DialogResult.OK;
			Close();
		}
	}
}
