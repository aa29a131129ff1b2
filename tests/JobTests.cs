using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Analysis.GUI;
using NeoCoreLib;
using Xunit;
using static Analysis.Tests.TestEnvironment;

namespace Analysis.Tests
{
	/// <summary>
	/// The jobs of the program, through its forms as they are joined, against the stand-in server.
	/// </summary>
	public class JobTests : IDisposable
	{
		private const string TREE = "ROOT(shop(item(color,size,@id),@name))";
		private FormMDI mdi = new FormMDI();

		public JobTests()
		{
			Configure("<back-node>1</back-node>");
		}

		public void Dispose()
		{
			mdi.Close();
		}

		/// <summary>
		/// Starts as the program does: the main window opens the session and shows the tree.
		/// </summary>
		private FormMainTree Start()
		{
			mdi.Show();
			// Load makes the main window the tree's Parent, so it is among its Controls; Single
			// also fails if opening the session failed, since Load catches the error before adding
			// the tree.
			return mdi.Controls.OfType<FormMainTree>().Single();
		}

		private static TreeView Tree(Form form)
		{
			return Field<TreeView>(form, "treeView1");
		}

		/// <summary>
		/// Selects the node as a click does, e.g. "shop/item/color" under ROOT.
		/// </summary>
		private static void Select(FormMainTree mainTree, string path)
		{
			// Nodes[0] is the ROOT node; Single fails on a missing or repeated name.
			TreeNode node = Tree(mainTree).Nodes[0];
			foreach (string name in path.Split('/'))
				node = node.Nodes.Cast<TreeNode>().Single(child => child.Text == name);
			Tree(mainTree).SelectedNode = node;
		}

		private static Label[] Bars(FormMainTree mainTree)
		{
			return Field<Panel>(Field<FrmGraph>(mainTree, "frmGraph"), "panelGraph").Controls.Cast<Label>().ToArray();
		}

		private static string[] Counts(FormMainTree mainTree)
		{
			return Bars(mainTree).Select(bar => Property<string>(bar, "LabelData") + ":" + Property<int>(bar, "Count")).ToArray();
		}

		[Fact]
		public void StartShowsTheTreeAndClosingDisposesTheSession()
		{
			FormMainTree mainTree = Start();
			Assert.True(mainTree.Visible);
			Assert.Equal(TREE, Describe(Tree(mainTree).Nodes[0]));

			NeoSession session = Field<NeoSession>(mdi, "session");
			mdi.Close();
			// Querying after the close must fail, the session having been disposed.
			Assert.ThrowsAny<Exception>(() => session.query("/ND", new StringBuilder()));
		}

		[Fact]
		public void ReloadRebuildsTheTree()
		{
			FormMainTree mainTree = Start();
			Tree(mainTree).Nodes.Clear();
			// menuItem2 must fill the emptied tree again from the server.
			Field<MenuItem>(mainTree, "menuItem2").PerformClick();
			Assert.Equal(TREE, Describe(Tree(mainTree).Nodes[0]));
		}

		[Fact]
		public void SelectingANodeShowsItsValuesSideBySide()
		{
			FormMainTree mainTree = Start();
			Select(mainTree, "shop/item/color");
			// The items' colors red, blue and red give red:2 and blue:1, in first-seen order.
			Assert.Equal(new[] { "red:2", "blue:1" }, Counts(mainTree));

			FrmDetail detail = Field<FrmDetail>(mainTree, "frmDetail");
			Assert.Equal("ROOT(color(red,blue))", Describe(Tree(detail).Nodes[0]));
			FrmGraph graph = Field<FrmGraph>(mainTree, "frmGraph");
			Assert.Equal(new Point(mainTree.Right, 0), graph.Location);
			Assert.Equal(new Point(0, mainTree.Bottom), detail.Location);

			// A result with an XML declaration in front of its root element; the old bars are disposed.
			Label old = Bars(mainTree)[0];
			string declared = "<?xml version=\"1.0\"?><Histogram-Results><size>S</size>4</Histogram-Results>";
			graph.DrawGraph("/ND/shop/item/size", declared);
			Assert.Equal(new[] { "S:4" }, Counts(mainTree));
			Assert.True(old.IsDisposed);
			detail.Init_Tree(declared);
			Assert.Equal("ROOT(size(S))", Describe(Tree(detail).Nodes[0]));
		}

		[Fact]
		public void DrillBuildsTheQueryOfTheBarAndItSelectsTheElements()
		{
			FormMainTree mainTree = Start();
			Select(mainTree, "shop/item/@id");
			// The histogram of @id lists ids 1, 2 and 3 once each, so the third bar is id 3.
			Label bar = Bars(mainTree)[2];

			// What the bar's "drill" menu item does before CreateView, which ends in a modal MessageBox.
			string path = DrillObject.GetPath(Property<string>(bar, "Path"));
			DrillObject drill = DrillObject.GetDefaultDrillInstance(path);
			drill.addParameter(path, "@" + Property<string>(bar, "LabelName"), Property<string>(bar, "LabelData"));
			// 2 is TYPE_ATTRIBUTE, the third member of NODE_TYPE.
			Assert.Equal(2, Property<int>(bar, "NodeType"));
			Assert.Equal("/ND/shop/item[@id=\"3\" ]", drill.GetQueryExpression());

			StringBuilder builder = new StringBuilder();
			Field<NeoSession>(mainTree, "session").query(drill.GetQueryExpression(), builder);
			Assert.Equal("<Query-Results><item id=\"3\"><color>red</color><size>M</size></item></Query-Results>", builder.ToString());
		}

		[Fact]
		public void DrillStopDiscardsTheDrill()
		{
			FormMainTree mainTree = Start();
			Select(mainTree, "shop/item/color");
			DrillObject.GetDefaultDrillInstance("/ND/shop/item");
			Label bar = Bars(mainTree)[0];
			// A Label has no public click method, so the protected OnClick is invoked by
			// reflection.
			typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(bar, new object[] { EventArgs.Empty });
			Assert.Equal("drill stop", bar.ContextMenu.MenuItems[1].Text);
			bar.ContextMenu.MenuItems[1].PerformClick();
			Assert.Null(DrillObject.GetDefaultDrillInstanceNotCreate());
		}

		[Fact]
		public void SelectingWhileDrillingNarrowsTheHistogram()
		{
			FormMainTree mainTree = Start();
			Select(mainTree, "shop/item/size");
			// Items 1 to 3 have sizes S, M and M.
			Assert.Equal(new[] { "S:1", "M:2" }, Counts(mainTree));

			DrillObject.GetDefaultDrillInstance("/ND/shop/item").addParameter("/ND/shop/item", "color", "red");
			// Selecting color in between makes size a new selection, so its histogram is asked for
			// again.
			Select(mainTree, "shop/item/color");
			Select(mainTree, "shop/item/size");
			// Only items 1 and 3 are red, with sizes S and M.
			Assert.Equal(new[] { "S:1", "M:1" }, Counts(mainTree));
		}

		[Fact]
		public void TreeAndGraphFollowTheirWindows()
		{
			FormMainTree mainTree = Start();
			TreeView tree = Tree(mainTree);
			mainTree.ClientSize = new Size(400, 500);
			// Resize repeats the tree's left and top margins on the right and bottom.
			Assert.Equal(new Size(400 - 2 * tree.Left, 500 - 2 * tree.Top), tree.Size);

			Select(mainTree, "shop/item/color");
			FrmGraph graph = Field<FrmGraph>(mainTree, "frmGraph");
			graph.Size = new Size(700, 500);
			// The panel is expected 40 narrower and 100 shorter than the 700 by 500 window.
			Assert.Equal(new Size(660, 400), Field<Panel>(graph, "panelGraph").Size);
		}
	}
}
