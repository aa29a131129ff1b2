// Stand-in for the XML database server that NEOCOREXMSLib talks to, which cannot be had here. It
// answers tree and query requests from NeoCoreAPIClass on an XML data file whose root element is
// ND, on 127.0.0.1 only. Run it as: NEOCOREXMSLib.exe DATAFILE PORT
namespace NEOCOREXMSLib
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;
	using System.Xml;

	public class NeoCoreServer
	{
		private XmlDocument document = new XmlDocument();

		public static void Main(string[] args)
		{
			Start(args[0], int.Parse(args[1]));
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Loads the data file and answers every connection on its own thread. Port 0 takes a free
		/// port, which the returned listener's LocalEndpoint tells.
		/// </summary>
		public static TcpListener Start(string dataFile, int port)
		{
			NeoCoreServer server = new NeoCoreServer();
			server.document.Load(dataFile);
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(() => {
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					new Thread(() => server.Serve(client)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
			return listener;
		}

		/// <summary>
		/// Each request is a command and its argument; each answer is true and the result, or false
		/// and the error's message. Ends when the client closes the connection.
		/// </summary>
		private void Serve(TcpClient client)
		{
			using (client)
			{
				BinaryReader reader = new BinaryReader(client.GetStream());
				BinaryWriter writer = new BinaryWriter(client.GetStream());
				try
				{
					while (true)
					{
						string command = reader.ReadString();
						string argument = reader.ReadString();
						try
						{
							string answer;
							lock (document)
								answer = command == "tree" ? Tree(argument) : Query(argument);
							writer.Write(true);
							writer.Write(answer);
						}
						catch (Exception ex)
						{
							writer.Write(false);
							writer.Write(ex.Message);
						}
					}
				}
				catch (IOException)
				{
				}
			}
		}

		/// <summary>
		/// The distinct names of the child elements, and of the attributes as @name, of the nodes
		/// that path selects.
		/// </summary>
		private string Tree(string path)
		{
			List<string> names = new List<string>();
			foreach (XmlNode node in document.SelectNodes(path))
			{
				foreach (XmlNode child in node.ChildNodes)
					if (child is XmlElement && !names.Contains(child.Name))
						names.Add(child.Name);
				if (node.Attributes != null)
					foreach (XmlAttribute attribute in node.Attributes)
						if (!names.Contains("@" + attribute.Name))
							names.Add("@" + attribute.Name);
			}
			if (names.Count == 0)
				return "<Tree-Results/>";
			return "<Tree-Results>" + string.Join(",", names) + "</Tree-Results>";
		}

		/// <summary>
		/// histogram(PATH) counts the values of the nodes PATH selects: each distinct value, in
		/// first-seen order, as a value element followed by its count, e.g. <price>10</price>3 for an
		/// element's text and <book id="1" />2 for an attribute. Any other query gives the XML of the
		/// nodes it selects.
		/// </summary>
		private string Query(string query)
		{
			StringBuilder builder = new StringBuilder();
			if (query.StartsWith("histogram(") && query.EndsWith(")"))
			{
				List<string> values = new List<string>();
				Dictionary<string, int> counts = new Dictionary<string, int>();
				foreach (XmlNode node in document.SelectNodes(query.Substring(10, query.Length - 11)))
				{
					XmlElement value;
					if (node is XmlAttribute)
					{
						value = document.CreateElement(((XmlAttribute)node).OwnerElement.Name);
						value.SetAttribute(node.Name, node.Value);
					}
					else
					{
						value = document.CreateElement(node is XmlElement ? node.Name : node.ParentNode.Name);
						if (node.InnerText.Length > 0)
							value.InnerText = node.InnerText;
					}
					string xml = value.OuterXml;
					if (!counts.ContainsKey(xml))
					{
						values.Add(xml);
						counts[xml] = 0;
					}
					counts[xml]++;
				}
				builder.Append("<Histogram-Results>");
				foreach (string xml in values)
					builder.Append(xml).Append(counts[xml]);
				return builder.Append("</Histogram-Results>").ToString();
			}
			builder.Append("<Query-Results>");
			foreach (XmlNode node in document.SelectNodes(query))
				builder.Append(node.OuterXml);
			return builder.Append("</Query-Results>").ToString();
		}
	}
}
