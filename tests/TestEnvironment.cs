using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Analysis.GUI;
using Analysis.Util;
using NEOCOREXMSLib;
using Xunit;

// Config, Logging and the drill are shared by the whole program, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Analysis.Tests
{
	/// <summary>
	/// Runs the stand-in server on the tests' own data and writes the config.xml that the program
	/// reads from its working directory.
	/// </summary>
	static class TestEnvironment
	{
		public static readonly string Dir = Path.Combine(Path.GetTempPath(), "analysis-tests-" + Guid.NewGuid());
		public static readonly int Port;

		static TestEnvironment()
		{
			Directory.CreateDirectory(Path.Combine(Dir, "config"));
			string data = Path.Combine(Dir, "data.xml");
			File.WriteAllText(data, "<ND><shop name=\"a\"><item id=\"1\"><color>red</color><size>S</size></item>"
				+ "<item id=\"2\"><color>blue</color><size>M</size></item><item id=\"3\"><color>red</color><size>M</size></item></shop></ND>");
			Port = ((IPEndPoint)NeoCoreServer.Start(data, 0).LocalEndpoint).Port;
		}

		/// <summary>
		/// Points the program at the server with these extra settings, and ends any drill.
		/// </summary>
		public static void Configure(string settings)
		{
			File.WriteAllText(Path.Combine(Dir, "config", "config.xml"), "<config><log-path>test.log</log-path>" + settings
				+ "<host>localhost</host><port>" + Port + "</port><user>u</user><password>p</password></config>");
			Environment.CurrentDirectory = Dir;
			Config.init();
			if (DrillObject.GetDefaultDrillInstanceNotCreate() != null)
				DrillObject.RemoveDefaultDrillInstance();
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static T Property<T>(object owner, string name)
		{
			return (T)owner.GetType().GetProperty(name).GetValue(owner);
		}

		/// <summary>
		/// A node and its children, e.g. "ROOT(shop(item,@name))".
		/// </summary>
		public static string Describe(TreeNode node)
		{
			if (node.Nodes.Count == 0)
				return node.Text;
			return node.Text + "(" + string.Join(",", node.Nodes.Cast<TreeNode>().Select(Describe)) + ")";
		}
	}
}
