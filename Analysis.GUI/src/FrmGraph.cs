/*
 * Draws a histogram result as a row of bars in a scrolling panel and starts drill queries from
 * them. DrawGraph_Impl parses the XML, reads each element's value and the count in the text node
 * after it, and adds one CustomedLabel per element. The largest count goes into the static
 * CustomedLabel.MaxCount, which every bar's painting scales by. Clicking a bar attaches a menu:
 * its "drill" item adds that bar's value as a condition to the shared DrillObject and has
 * FormMainTree show the resulting query, and its "drill stop" item discards the drill.
 */
namespace Analysis.GUI {
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.Xsl;
	using System.Xml.XPath;
	using Analysis.Util;

	public class FrmGraph : System.Windows.Forms.Form {
		public static readonly int LABEL_HEIGHT = 300;
		public static readonly int LABEL_WIDTH = 130;

		private System.Windows.Forms.Panel panelGraph;
		private System.ComponentModel.Container components = null;
		private string path = null;
		private FormMainTree mainTree = null;

		public FrmGraph(FormMainTree mainTree) {
			InitializeComponent();
			this.mainTree = mainTree;
		}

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
			this.panelGraph = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panelGraph
			// 
			this.panelGraph.AutoScroll = true;
			this.panelGraph.BackColor = System.Drawing.SystemColors.Info;
			this.panelGraph.Location = new System.Drawing.Point(16, 24);
			this.panelGraph.Name = "panelGraph";
			this.panelGraph.Size = new System.Drawing.Size(584, 360);
			this.panelGraph.TabIndex = 0;
			// 
			// FrmGraph
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(620, 409);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelGraph});
			this.MinimizeBox = false;
			this.Name = "FrmGraph";
			this.Text = "frmGraph";
			this.Resize += new System.EventHandler(this.FrmGraph_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmGraph_Closing);
			this.Load += new System.EventHandler(this.frmGraph_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmGraph_Load(object sender, System.EventArgs e) {
			FormMDI.SetPosition(this, 200, 0);
		}

		public void DrawGraph(string path, string xmlResult) {
			try {
				// The path is kept so each new bar records where its value came from; the drill
				// derives its mount point from it.
				this.path = path;				
				DrawGraph_Impl(xmlResult);
			}
			catch(Exception ex) {
				Logging.Log(ex.StackTrace);
				throw new AnalysisException(ex);
			}
		}
	
		private void DrawGraph_Impl(string xmlResult) {
			// The old bars are disposed, not just removed: a removed bar could still be painted
			// after MaxCount is reset below, and divide by zero.
			while(panelGraph.Controls.Count > 0)
				panelGraph.Controls[0].Dispose();

			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(xmlResult);
			XmlNodeList list = xmlDocument.DocumentElement.ChildNodes;

			int positionCount = -1;

			CustomedLabel.MaxCount = 0;

			foreach(XmlNode node in list) {
				positionCount ++;

				string key      = "";
				string nodeText = "";
				// flag records where the value came from: 1 for element text, 2 for the first
				// attribute, -1 for neither. For 2, the drill prefixes "@" to the name.
				int flag        = -1;
				int textCount   = 0;
				
				if(node.NodeType == XmlNodeType.Element) {
					key = node.Name;

					if(node.HasChildNodes) {
						nodeText = node.ChildNodes[0].Value;
						flag = 1;
					}
					else {
						if(node.NodeType == XmlNodeType.Element) {
							XmlElement elm = (XmlElement)node;

							if(elm.HasAttributes) {
								key = elm.Attributes[0].Name;
								nodeText = elm.Attributes[0].Value;
								flag = 2;
							}
						}
					}

					XmlNode countNode = node.NextSibling;
					textCount = int.Parse(countNode.Value.Trim());

					if(CustomedLabel.MaxCount < textCount)
						CustomedLabel.MaxCount = textCount;

					CustomedLabel customedLabel = new CustomedLabel(path, node, key, nodeText, textCount, flag);

					customedLabel.Size     = new System.Drawing.Size(LABEL_WIDTH, LABEL_HEIGHT);
					// positionCount counts every child, count text nodes included. With
					// alternating element and count nodes the bars sit at x = 0, 300, 600, each
					// step being 2 × (130 + 20).
					customedLabel.Location = new System.Drawing.Point(positionCount * (LABEL_WIDTH + 20), 10);	
					customedLabel.Visible  = true;

					customedLabel.Paint += new PaintEventHandler(customedLabel.Graph_Paint);
					customedLabel.Click += new EventHandler(this.Event_Graph_Click);
					panelGraph.Controls.Add(customedLabel);
				}
			}
		}
		
		private void Event_Graph_Click(object sender, EventArgs e) {
			CustomedLabel label = (CustomedLabel)sender;

			CustomedMenuItem[] items = new CustomedMenuItem[2];
			items[0] = new CustomedMenuItem();
			items[0].Text = "drill";
			items[0].InnerLabel = label;
			items[0].Click += new EventHandler(this.Event_Menu_Selected_Drill);

			items[1] = new CustomedMenuItem();
			items[1].Text = "drill stop";
			items[1].InnerLabel = label;
			items[1].Click += new EventHandler(this.Event_Menu_Selected_StopDrill);

			// The menu is attached only here, so it appears on a right-click after the bar has
			// been clicked. Each click replaces it with a fresh menu bound to this bar.
			label.ContextMenu = new ContextMenu(items); 
		} 
		
		private void Event_Menu_Selected_Drill(object sender, EventArgs e) {
			try {
				CustomedMenuItem item = (CustomedMenuItem)sender;

				string labelName = item.InnerLabel.LabelName;
				string labelData = item.InnerLabel.LabelData;
				string labelPath = item.InnerLabel.Path;

				// The mount point is the bar's path cut by GetPath, e.g. /ND/a/b becomes /ND/a
				// without a "back-node" setting.
				labelPath = DrillObject.GetPath(labelPath);												

				// Only the first drill creates the instance with this mount point; later drills
				// add ANDed conditions to the existing one.
				DrillObject obj = DrillObject.GetDefaultDrillInstance(labelPath);
	
				if(item.InnerLabel.NodeType == 2)
					obj.addParameter(labelPath, "@" + labelName, labelData);
				else
					obj.addParameter(labelPath, labelName, labelData);

				string expression = obj.GetQueryExpression();
				
				mainTree.CreateView(expression);
			}
			catch(Exception ex) {
				Debug.WriteLine(ex.StackTrace);
				MessageBox.Show(ex.Message, ex.GetType().Name);
			}			
		}

		private void Event_Menu_Selected_StopDrill(object sender, EventArgs e) {
			try {
				// If no drill is active the call throws, and the message box reports it.
				DrillObject.RemoveDefaultDrillInstance(); 
			}
			catch(Exception ex)  {
				MessageBox.Show(ex.Message, ex.GetType().Name);
			}
		}

		private void FrmGraph_Resize(object sender, System.EventArgs e) {
			panelGraph.AutoScroll = false;
			// The panel stays 40 px narrower and 100 px shorter than the form.
			panelGraph.Size = new Size(this.Width - 40, this.Height - 100);
			panelGraph.AutoScroll = true;
		}

		private void FrmGraph_Closing(object sender, CancelEventArgs e) {
			// Cancelling keeps the window alive for FormMainTree to reuse.
			e.Cancel = true;
		}
	}

	internal class CustomedLabel : System.Windows.Forms.Label {
		public static int MaxCount = 0;

		private string m_name;
		private string m_data;
		private string m_path;
		private int m_count;
		private int m_nodeType;

		public CustomedLabel(string path, XmlNode node, string name, string text, int count, int nodeType) {
			m_name = name;
			m_data = text;
			m_count = count;		
			m_nodeType = nodeType;

			m_path = path;
		}

		public string LabelName { get { return m_name; } }
		public string LabelData { get { return m_data; } }
		public int    Count  { get { return m_count; } }
		public int    NodeType { get { return m_nodeType; } }
		public string Path { get { return m_path; } }

		public void Graph_Paint(object sender, PaintEventArgs e) {
			CustomedLabel label = (CustomedLabel)sender;

			Graphics g = e.Graphics;	

			using(Font font = new Font("MSゴシック", 10))
			using(SolidBrush brush = new SolidBrush(Color.Black)) {
				// A null or empty value is labelled *blank*, and the count follows in parentheses,
				// e.g. red(3).
				if(label.LabelData == null || label.LabelData.Length == 0)
					g.DrawString("*blank*(" + label.Count + ")", 
						font, brush,	
						0, FrmGraph.LABEL_HEIGHT -20);
				else 
					g.DrawString(label.LabelData + "(" + label.Count + ")", 
						font, brush,	
						0, FrmGraph.LABEL_HEIGHT -20);
			}

			int maxCount = 0;

			// The bar spans up to LABEL_HEIGHT-50 = 250 px, bottom-aligned at 250. With MaxCount 5
			// and count 3 it starts at y = 2 × 250 / 5 = 100 with height 150. A MaxCount of 1 is
			// treated as 2, so a lone count of 1 fills half, starting at y = 125.
			if(CustomedLabel.MaxCount == 1)
				maxCount = 2;
			else
				maxCount = CustomedLabel.MaxCount;

			using(Pen pen = new Pen(Color.Blue, 10))
				g.DrawRectangle(pen,
					20, (maxCount - label.Count) * (FrmGraph.LABEL_HEIGHT-50) / maxCount,     
					45, label.Count * (FrmGraph.LABEL_HEIGHT-50) / maxCount);
		}
	}

	internal class CustomedMenuItem : MenuItem {
		/// <summary>
		/// Carries the bar the menu was built for, so the drill handler can read its name, value,
		/// path and flag.
		/// </summary>
		public CustomedLabel InnerLabel { 
			get { return m_label; }
			set { m_label = value; } 
		}

		private CustomedLabel m_label = null;
	}
}
