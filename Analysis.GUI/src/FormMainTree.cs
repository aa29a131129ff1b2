/*
 * Shows the database tree below "/ND" in a TreeView and opens the graph and detail windows for a
 * selected node. StartForm queries "/ND", then Init_Tree and LoopInsert recurse, making one
 * queryTree call per node to fetch its comma-separated child names. Selecting a node queries a
 * histogram for its path, or, while a DrillObject exists, for that path with the drill's predicate
 * spliced in. The XML goes to FrmGraph and FrmDetail, both placed inside the MDI form. CreateView
 * shows a drill query's result in a FormView, and the session must be set by StartForm before any
 * selection or reload.
 */
namespace Analysis.GUI {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.Xsl;
	using System.Xml.XPath;
	using Analysis.Util;
	using NeoCoreLib;

	public class FormMainTree : System.Windows.Forms.Form {
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.ComponentModel.Container components = null;
		private NeoCoreLib.NeoSession session = null;
		private FormMDI mdiForm = null;

		private FrmGraph frmGraph = null;
		private FrmDetail frmDetail = null;

		public FormMainTree(FormMDI mdiForm) {	
			this.mdiForm = mdiForm;
			

			//
			// Windows フォーム デザイナ サポートに必要です
			//
			InitializeComponent();
		}

		~FormMainTree() {
			mdiForm = null;
			session = null;
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.ContextMenu = this.contextMenu1;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(8, 8);
			this.treeView1.Name = "treeView1";
			this.treeView1.PathSeparator = "/";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(272, 256);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem2});
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "reload";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// FormMainTree
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.treeView1});
			this.MinimizeBox = false;
			this.Name = "FormMainTree";
			this.Text = "FormMainTree";
			this.Resize += new System.EventHandler(this.FormMainTree_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMainTree_Closing);
			this.Load += new System.EventHandler(this.FormMainTree_Load);
			this.ResumeLayout(false);
		}
		#endregion

		public void StartForm(NeoSession session) {
			try {
				// A null session keeps the previous one, which is how the reload menu rebuilds the
				// tree.
				if(!(session == null))
					this.session = session;

				treeView1.Nodes.Clear();

				System.Text.StringBuilder builder = new StringBuilder();
				this.session.queryTree("/ND", builder);
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(builder.ToString());

				TreeNode rootNode = new CustomedTreeNode("ROOT");
				treeView1.Nodes.Add(rootNode);
				Init_Tree(xmlDocument, rootNode);
			}
			catch(Exception ex) {
				// Any failure, including a query or XML parse error, reaches the caller wrapped in
				// AnalysisException.
				throw new AnalysisException(ex);
			}
		}

		private void Init_Tree(XmlDocument xmlDocument, TreeNode treeNode) {
			// Only the first "Tree-Results" element is read; its first child's text is the
			// comma-separated list of child names. A missing or childless element leaves the node
			// without children, which ends the recursion.
			XmlNodeList node = xmlDocument.GetElementsByTagName("Tree-Results");

			if(node != null && node.Count != 0) {
				if(node[0].HasChildNodes) {
					string path = node[0].FirstChild.Value;
					path = path.Trim();

					string[] cells = path.Split(new char[] {','});

					// A null treeNode adds the names at the top level of the view instead of under
					// a node.
					if(treeNode == null) {
						foreach(string str in cells) {
							TreeNode newNode = new CustomedTreeNode(str);
							treeView1.Nodes.Add(newNode);
							LoopInsert(treeView1, newNode);
						}
					}
					else {
						foreach(string str in cells) {
							TreeNode newNode = new CustomedTreeNode(str);
							treeNode.Nodes.Add(newNode);
							LoopInsert(treeView1, newNode);
						}
					}
				}
			}
		}

		private void LoopInsert(TreeView view, TreeNode node) {
			// The cast matters: CustomedTreeNode.FullPath hides TreeNode.FullPath rather than
			// overriding it, and only the hiding one yields the "/ND/..." path the session
			// expects.
			string path = ((CustomedTreeNode)node).FullPath;

			StringBuilder builder = new StringBuilder();
			session.queryTree(path, builder);

			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(builder.ToString());

			Init_Tree(xmlDocument, node);
		}

		private void FormMainTree_Load(object sender, System.EventArgs e) {
			FormMDI.SetPosition(this, 0, 0);
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			try {
				TreeNode selectedNode = null;		
				string graphPath = null;
				string detailPath = null;

				DrillObject drillObject = DrillObject.GetDefaultDrillInstanceNotCreate();

				if(drillObject == null) {
					selectedNode = e.Node;
					// Without a drill, the node path is queried directly, e.g. histogram(/ND/a/b).
					detailPath = ((CustomedTreeNode)selectedNode).FullPath;
					graphPath = "histogram(" + detailPath + ")";
				}
				else {
					selectedNode = e.Node;
					
					// detailPath
					string toPath = ((CustomedTreeNode)selectedNode).FullPath;

					string queryExpression = "histogram(" + toPath + ")";

					Logging.Log(toPath);
					Logging.Log(queryExpression);
		
					// graphPath
					string qe = drillObject.GetQueryExpression();
					Logging.Log(qe);
		
					string fromPath = qe.Substring(0, qe.IndexOf("["));
					Logging.Log("--" + qe.IndexOf("["));
					Logging.Log("--" + (qe.IndexOf("]")-qe.IndexOf("[")) );
					// The substring starts one character before '[' and the outer Substring(1)
					// drops that character, so key is the bracketed predicate. For example,
					// /ND/a[b/c="x" ] gives key [b/c="x" ] and fromPath /ND/a.
					string key      = qe.Substring( qe.IndexOf("[") - 1, qe.IndexOf("]") - qe.IndexOf("[") + 2 ).Substring(1);
					Logging.Log("KEY::" + key);

					#region [ORIGINAL]
					// fromPaths holds the selected node's segments and toPaths holds the drill
					// mount point's; the key is inserted after their common prefix.
					string[] fromPaths = toPath.Substring(1).Split(new char[]{'/'});
					string[] toPaths = fromPath.Substring(1).Split(new char[]{'/'});

					// fromPathとtoPathがどのくらいまで等しいか調べる。
					int fromLength = fromPaths.Length;
					int toLength   = toPaths.Length;
					
					int minLength = 0;
	
					if(fromLength > toLength)
						minLength = toLength;
					else
						minLength = fromLength;
	
					ArrayList commonArray = new ArrayList();
					ArrayList diffArray = new ArrayList();

					int diffIndex = minLength;

					// diffIndex ends at the first differing index, or at minLength when one path is a
					// prefix of the other.
					for(int i=0; i<minLength; i++) {
						if(fromPaths[i] != toPaths[i]) {
							diffIndex = i;
							break;
						}

						commonArray.Add(fromPaths[i]);
					}

					for(int i=diffIndex; i<fromLength; i++) 
						diffArray.Add(fromPaths[i]);

					object[] commonPaths = commonArray.ToArray();
					object[] diffPaths = diffArray.ToArray();

					StringBuilder pathBuilder = new StringBuilder();

					foreach(string str in commonPaths)
						pathBuilder.Append("/" + str );

					// Example: selected /ND/a/d with drill expression /ND/a[b/c="x" ] gives the
					// common part ND, a and the remainder d. So detailPath is /ND/a[b/c="x" ]/d
					// and graphPath wraps it in histogram().
					pathBuilder.Append(key);

					foreach(string str in diffPaths)
						pathBuilder.Append("/" + str );

					detailPath = pathBuilder.ToString();
					graphPath = "histogram(" + pathBuilder.ToString() + ")";
					Logging.Log(detailPath);
					Logging.Log(graphPath);
					#endregion
				}


				StringBuilder detailBuilder = new StringBuilder();
				session.queryTree(detailPath, detailBuilder);

				StringBuilder graphBuilder = new StringBuilder();

				session.query(graphPath, graphBuilder);

				string strGraphXml = graphBuilder.ToString();

				// The graph and detail windows are reused until disposed; TopLevel false with
				// mdiForm as Parent embeds them as child controls of the MDI form.
				if(frmGraph == null || frmGraph.IsDisposed)
					frmGraph = new FrmGraph(this);
				
				frmGraph.DrawGraph(detailPath, strGraphXml);

				frmGraph.TopLevel = false;
				frmGraph.Parent   = mdiForm;
				frmGraph.Visible  = true;
				frmGraph.Show();

				if(frmDetail == null || frmDetail.IsDisposed)
					frmDetail = new FrmDetail();

				// Both windows are filled from the same histogram XML.
				frmDetail.Init_Tree(strGraphXml);
				frmDetail.TopLevel = false;
				frmDetail.Parent = mdiForm;
				frmDetail.Size   = new Size(300, 300);
				frmDetail.Visible  = true;
				frmDetail.Show();

				if((e == null)) {
					treeView1.Nodes.Add(selectedNode);
				}

				GUIUtil.GUI_Position_INIT(this, frmDetail, frmGraph);
			}
			catch(Exception ex) {
				// Errors are reported in a message box and go no further than this event handler.
				Logging.Log(ex.StackTrace);
				MessageBox.Show(ex.Message, ex.GetType().Name);
			}
		}

		private void FormMainTree_Resize(object sender, EventArgs e) {
			GUIUtil.Resize(this, treeView1);
		}

		private void FormMainTree_Closing(object sender, CancelEventArgs e) {
			// Cancelling keeps the form alive, since it holds the session and the reused child
			// windows.
			e.Cancel = true;
		}

		public void CreateView(string query) {
			StringBuilder builder = new StringBuilder();
			StringBuilder xmlBuilder = new StringBuilder();

			// select検索
			session.query(query, builder); 

			string strInnerXml = builder.ToString();

			string TOP = "<Query-Results>";
			// Only the text between the first <Query-Results> and the last </Query-Results> is
			// kept.
			int startIndex = strInnerXml.IndexOf(TOP) + TOP.Length;

			string BOTTOM="</Query-Results>";
			int length = strInnerXml.LastIndexOf(BOTTOM) - startIndex; 

			// The query must contain '['; the path before it supplies the wrapper tags. For
			// /ND/a/b[...] the split gives "", ND, a, b, so ND and a are opened here and closed in
			// reverse below, leaving out the last segment: <ND><a>...</a></ND>.
			string[] openTags = query.Substring(0, query.IndexOf("[")).Split(new char[]{'/'});
				
			int length1 = openTags.Length;
			for(int i=1; i<length1-1; i++)
				xmlBuilder.Append("<" + openTags[i] + ">\n");

			xmlBuilder.Append(strInnerXml.Substring(startIndex, length));

			for(int i=length1-1-1; i!=0; i--)
				xmlBuilder.Append("</" + openTags[i] + ">\n");

			FormView f = new FormView();
			f.TopLevel =false;
			f.Parent = mdiForm;
			// The query and the wrapped XML are shown in the form's caption text.
			f.Text = query + "\n\n" + xmlBuilder.ToString();
			f.Location = new Point(300, 300);
			this.ActivateMdiChild(f);
			f.Show();

			MessageBox.Show("--pass--");

			this.ActivateMdiChild(f);
		}

		private void menuItem2_Click(object sender, System.EventArgs e) {
			StartForm(null);
		}
	}

	internal class CustomedTreeNode : TreeNode {
		public CustomedTreeNode(string src) : base(src) {}
		public CustomedTreeNode(string src, int imageIndex, int selectedImageIndex) : base(src, imageIndex, selectedImageIndex) {}

		public string[] GetAncestorNames() {
			string path = FullPath;
			// Example: "/ND/a/b" gives {"ND","a","b"}.
			return path.Substring(1).Split(new char[]{'/'});
		}

		public string FullPath {
			get {
				StringBuilder strBuilder = new StringBuilder();

				// Relies on the view's PathSeparator being "/". "ROOT/a/b" splits into ROOT, a, b;
				// the first label is replaced by "/ND/" and the rest is rejoined, giving /ND/a/b.
				// The ROOT node alone gives /ND/ROOT.
				string strTemp = base.FullPath;

				string[] strTypePath = strTemp.Split(new char[]{'/'});
				int length = strTypePath.Length;

				if(length >= 1) {
					strBuilder.Append("/ND/");

					for(int i=1; i<length-1; i++)
						strBuilder.Append(strTypePath[i] + "/");

					strBuilder.Append(strTypePath[length-1]);
				}

				return strBuilder.ToString();
			}
		}
	}
}
