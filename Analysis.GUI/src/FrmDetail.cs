/*
 * Lists the values of a histogram result in a tree: ROOT, then one key node, then one child per
 * value. Init_Tree parses the XML, and Init_Tree_Impl rebuilds the view from scratch on each call,
 * reading each element child of the root element as one value.
 */
namespace Analysis.GUI {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Xml;
	using Analysis.Util;
	using NeoCoreLib;

	public class FrmDetail : System.Windows.Forms.Form {
		private System.Windows.Forms.TreeView treeView1;
		private System.ComponentModel.Container components = null;

		public FrmDetail() {
			//
			// Windows フォーム デザイナ サポートに必要です
			//
			InitializeComponent();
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
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(16, 16);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(456, 232);
			this.treeView1.TabIndex = 0;
			// 
			// FrmDetail
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(516, 293);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.treeView1});
			this.MinimizeBox = false;
			this.Name = "FrmDetail";
			this.Text = "FrmDetail";
			this.Load += new System.EventHandler(this.FrmDetail_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FrmDetail_Load(object sender, System.EventArgs e) {
			FormMDI.SetPosition(this, 0, 100);
		}

		public void Init_Tree(string xmlResult) {
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(xmlResult);
			Init_Tree_Impl(xmlDocument);
		}

		private void Init_Tree_Impl(XmlDocument xmlDocument) {
			treeView1.Nodes.Clear();
			TreeNode parentRootNode = new TreeNode("ROOT");

			// The root element, past any XML declaration or comment in front of it.
			XmlNodeList list = xmlDocument.DocumentElement.ChildNodes;
			bool isFirst = true;

			TreeNode keyNode = null;

			foreach(XmlNode node in list) {
				string key      = "";
				string nodeText = "";
				int textCount   = 0;
				
				if(node.NodeType == XmlNodeType.Element) {
					key = node.Name;

					// An element with content shows its first child's value. An empty element
					// falls back to its first attribute's name and value, and one with neither
					// shows "".
					if(node.HasChildNodes) {
						nodeText = node.ChildNodes[0].Value;
					}
					else {
						if(node.NodeType == XmlNodeType.Element) {
							XmlElement elm = (XmlElement)node;

							if(elm.HasAttributes) {
								key = elm.Attributes[0].Name;
								nodeText = elm.Attributes[0].Value;
							}
						}
					}

					// Only the first element names the key node; names of later elements are not
					// used.
					if(isFirst) {
						if(key == null) key = "";
						keyNode = new TreeNode(key);
						isFirst = false;			
					}

					XmlNode countNode = node.NextSibling;
					// Each element must be followed by a text sibling holding an integer count; a
					// missing sibling or non-numeric text throws and stops the fill.
					textCount = int.Parse(countNode.Value.Trim());

					TreeNode valueNode = new TreeNode(nodeText);
					keyNode.Nodes.Add(valueNode);
				}
			}
	
			// When no element was found, the view stays cleared and no ROOT node is added.
			if(!(keyNode == null)) {
				parentRootNode.Nodes.Add(keyNode);
				treeView1.Nodes.Add(parentRootNode);
			}
		}
	}
}
