/*
 * Checks the drill's path and query rules, the keys of CurrentNodeImage, config lookup and
 * logging, each test starting from a config with back-node 2.
 */
using System.IO;
using System.Xml;
using Analysis.GUI;
using Analysis.Util;
using Xunit;
using static Analysis.Tests.TestEnvironment;

namespace Analysis.Tests
{
	/// <summary>
	/// The rules that the jobs rest on.
	/// </summary>
	public class RuleTests
	{
		public RuleTests()
		{
			Configure("<back-node>2</back-node>");
		}

		[Fact]
		public void GetPathStripsBackNodeSegmentsOrOnlyTheLastWithoutIt()
		{
			// Back-node 2 strips two segments; an explicit -1 strips only the last, and 0 leaves
			// nothing.
			Assert.Equal("/ND/a", DrillObject.GetPath("/ND/a/b/c"));
			Assert.Equal("/ND/a/b", DrillObject.GetPath("/ND/a/b/c", -1));
			Assert.Equal("", DrillObject.GetPath("/ND/a/b/c", 0));
			Configure("");
			// With no back-node setting, only the last segment is stripped.
			Assert.Equal("/ND/a/b", DrillObject.GetPath("/ND/a/b/c"));
		}

		[Fact]
		public void QueryExpressionJoinsStepsAndPrefixesDeeperPaths()
		{
			DrillObject drill = DrillObject.GetDefaultDrillInstance("/ND/a");
			drill.addParameter("/ND/a", "price", "10");
			drill.addParameter("/ND/a/b", "@id", "1");
			// Steps are joined with and; the parameter under /ND/a/b is prefixed with b/, relative
			// to the drill's path.
			Assert.Equal("/ND/a[price=\"10\" and b/@id=\"1\" ]", drill.GetQueryExpression());
		}

		[Fact]
		public void CurrentNodeImageKeysElementsTextsAndAttributesAndRejectsOthers()
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml("<book id=\"1\"><price>10</price><!--note--></book>");
			XmlNode price = document.DocumentElement.FirstChild;
			Assert.Equal("[price]", new CurrentNodeImage("/ND", price).key);
			// A text node is keyed by its parent's name and its value, an attribute by its own
			// name and value; a comment is refused.
			Assert.Equal(" [price=\"10\" ]", new CurrentNodeImage("/ND", price.FirstChild).key);
			Assert.Equal(" [ @id=\"1\" ]", new CurrentNodeImage("/ND", document.DocumentElement.Attributes[0]).key);
			Assert.Throws<AnalysisException>(() => new CurrentNodeImage("/ND", price.NextSibling));
		}

		[Fact]
		public void GetDataGivesNullForAMissingTag()
		{
			Assert.Equal("2", Config.getObject().getData("back-node"));
			Assert.Null(Config.getObject().getData("missing"));
		}

		[Fact]
		public void LogAppendsAStampedLine()
		{
			string log = Path.Combine(Dir, "test.log");
			// The log file stays in Dir across tests, so only the line added now is checked.
			int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
			Logging.Log("entry");
			string[] lines = File.ReadAllLines(log);
			Assert.Equal(before + 1, lines.Length);
			Assert.Matches(@"^\[.+\]entry$", lines[before]);
		}
	}
}
