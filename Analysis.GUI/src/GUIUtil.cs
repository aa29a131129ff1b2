namespace Analysis.GUI {
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Lays out the child windows inside the main window.
	/// </summary>
	public class GUIUtil {
		/// <summary>
		/// The tree at the top left, the graph to its right and the detail below the tree, so that
		/// none covers another.
		/// </summary>
		public static void GUI_Position_INIT(FormMainTree mainTree, FrmDetail detail, FrmGraph graph) {
			mainTree.Location = new Point(0, 0);
			graph.Location    = new Point(mainTree.Right, 0);
			detail.Location   = new Point(0, mainTree.Bottom);
		}

		/// <summary>
		/// Fits the tree to its window's client area, keeping its margin.
		/// </summary>
		public static void Resize(Form form, TreeView treeView) {
			treeView.Size = new Size(form.ClientSize.Width - treeView.Left * 2, form.ClientSize.Height - treeView.Top * 2);
		}
	}
}
