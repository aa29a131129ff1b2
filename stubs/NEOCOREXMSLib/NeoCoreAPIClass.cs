// Stand-in for the client API of the XML database server, which cannot be had here: the calls
// NeoSession makes, sent over TCP to the stand-in server in NeoCoreServer.cs.
namespace NEOCOREXMSLib
{
	using System.IO;
	using System.Net.Sockets;
	using System.Runtime.InteropServices;

	public class NeoCoreAPIClass
	{
		private TcpClient client;
		private BinaryReader reader;
		private BinaryWriter writer;

		public void connectToNeoCoreXMS(string host, int port)
		{
			client = new TcpClient(host, port);
			reader = new BinaryReader(client.GetStream());
			writer = new BinaryWriter(client.GetStream());
		}

		/// <summary>
		/// Sign-in is not rebuilt: the stand-in server lets every user in.
		/// </summary>
		public void login(string user, string password)
		{
		}

		public string queryTreeXML(string path)
		{
			return Request("tree", path);
		}

		public string queryXML(string query)
		{
			return Request("query", query);
		}

		public void closeConnection()
		{
			client.Close();
		}

		/// <summary>
		/// An error on the server comes back as a COMException with its message.
		/// </summary>
		private string Request(string command, string argument)
		{
			writer.Write(command);
			writer.Write(argument);
			bool ok = reader.ReadBoolean();
			string answer = reader.ReadString();
			if (!ok)
				throw new COMException(answer);
			return answer;
		}
	}
}
