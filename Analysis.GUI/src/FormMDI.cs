namespace Analysis.GUI {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Analysis.Util;
	using NeoCoreLib;

	/// <summary>
	/// The main window and the program's start. It opens the session from config.xml and shows
	/// the tree, the graph, the detail and the views inside it as child windows.
	/// </summary>
	public class FormMDI : System.Windows.Forms.Form {
		private NeoSession session = null;

		public FormMDI() {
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
			// 
			// FormMDI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(960, 640);
			this.Name = "FormMDI";
			this.Text = "Analysis";
			this.Closed += new System.EventHandler(this.FormMDI_Closed);
			this.Load += new System.EventHandler(this.FormMDI_Load);
		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main() {
			Config.init();
			Application.Run(new FormMDI());
		}

		public static void SetPosition(Form form, int x, int y) {
			form.Location = new Point(x, y);
		}

		private void FormMDI_Load(object sender, System.EventArgs e) {
			try {
				Config config = Config.getObject();
				session = new NeoSession();
				session.open(config.getData("host"), int.Parse(config.getData("port")), config.getData("user"), config.getData("password"));

				FormMainTree formMainTree = new FormMainTree(this);
				formMainTree.TopLevel = false;
				formMainTree.Parent   = this;
				formMainTree.Show();
				formMainTree.StartForm(session);
			}
			catch(Exception ex) {
				MessageBox.Show(ex.Message, ex.GetType().Name);
			}
		}

		private void FormMDI_Closed(object sender, System.EventArgs e) {
			if(session != null)
				session.Dispose();
		}
	}
}
