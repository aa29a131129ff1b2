namespace Analysis.GUI {
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Shows the text set on it, a query and its result, in a read-only box.
	/// </summary>
	public class FormView : System.Windows.Forms.Form {
		private System.Windows.Forms.TextBox textBox1;

		public FormView() {
			//
			// Windows フォーム デザイナ サポートに必要です
			//
			InitializeComponent();
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.TabIndex = 0;
			this.textBox1.WordWrap = false;
			// 
			// FormView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(400, 300);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBox1});
			this.MinimizeBox = false;
			this.Name = "FormView";
			this.Text = "FormView";
			this.TextChanged += new System.EventHandler(this.FormView_TextChanged);
			this.ResumeLayout(false);
		}
		#endregion

		private void FormView_TextChanged(object sender, System.EventArgs e) {
			textBox1.Text = this.Text.Replace("\n", Environment.NewLine);
		}
	}
}
