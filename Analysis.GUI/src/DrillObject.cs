/*
 * Holds the state of a drill-down: a mount-point path plus a growing list of conditions, each
 * paired with the node path it was taken from. One default instance is shared through static
 * methods. The first GetDefaultDrillInstance call creates it, addParameter adds conditions to it,
 * and GetQueryExpression turns it into a query of the form mountPoint[cond and cond ].
 * RemoveDefaultDrillInstance ends the drill, so the next call starts fresh.
 */
namespace Analysis.GUI
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.Text;
	using Analysis.Util;
	using NeoCoreLib;

	public class DrillObject {
		[STAThread]
		public static DrillObject GetDefaultDrillInstance(string mountPoint) { 
			if(defaultDrillObject == null) 
				defaultDrillObject = new DrillObject(mountPoint);

			return defaultDrillObject; 
		}

		[STAThread]
		public static DrillObject GetDefaultDrillInstanceNotCreate() { return defaultDrillObject; }

		[STAThread]
		public static void RemoveDefaultDrillInstance() {
			defaultDrillObject.RemoveMember();
			defaultDrillObject = null;
		}

		/// <summary>
		/// Without a "back-node" setting the last segment is cut, e.g. "/ND/a/b" gives "/ND/a".
		/// With the setting, its value must parse as an integer and is passed on as backCount.
		/// </summary>
		public static string GetPath(string path) {
			Config config = Util.Config.getObject();
			string str = config.getData("back-node");

			if(str != null) {
				int backCount = int.Parse(str);
				return GetPath(path, backCount);
			}
			else
				return path.Substring(0, path.LastIndexOf("/"));
		}

		/// <summary>
		/// Strips up to backCount trailing segments, e.g. "/ND/a/b/c" with 2 gives "/ND/a". A count
		/// of 0 never matches, so every segment is stripped and "" is returned, as it is when
		/// backCount exceeds the number of '/' in path.
		/// </summary>
		public static string GetPath(string path, int backCount) {

			// A negative count falls back to cutting exactly one segment.
			if(backCount >= 0) {
				string basePath = path;
				int count = 0;
				int index = 0;
		
				while(true) {
					index = basePath.LastIndexOf("/");

					if(index == -1)
						break;
				
					basePath = basePath.Substring(0, index);
					count ++;

					if(count == backCount)
						break;
				}

				// The removed tail, e.g. "/b/c" for "/ND/a/b/c" with 2, is only logged.
				string tagName = path.Substring(basePath.Length);

				Util.Logging.Log("===========");
				Util.Logging.Log(basePath);
				Util.Logging.Log(tagName);
				Util.Logging.Log("===========");

				return basePath;
				
			}
			else
				return path.Substring(0, path.LastIndexOf("/"));						
		}

		protected DrillObject(string mount_point) {
			Debug.WriteLine("debug::" + mount_point);
			// The leading '/' is dropped before splitting, so "/ND/a" becomes {"ND","a"}; MakeKey
			// compares against this depth.
			m_MountPoint = mount_point.Substring(1).Split(new char[]{'/'});
			m_MountPointString = mount_point;
		}

		~DrillObject() {
			m_MountPoint = null;
			parameters = null;
			m_SelectNodePoint = null;
		}

		private void RemoveMember() {
			parameters.Clear();
			m_SelectNodePoint.Clear();
		}
		
		public void addParameter(string selectNodePoint, string key, string text) {
			// Both lists grow together, so index i of each describes one condition;
			// GetQueryExpression, GetParameter and GetPath(int) rely on that pairing.
			m_SelectNodePoint.Add( selectNodePoint.Substring(1).Split(new char[]{'/'}) );
			// XPath has no escape in a literal, so a value holding a double quote is single-quoted.
			parameters.Add(key + "=" + (text.IndexOf('"') < 0 ? "\"" + text + "\"" : "'" + text + "'"));
		}

		public int Count { get { return parameters.Count; } }
		public virtual string GetParameter(int index) { return parameters[index].ToString(); }
		public virtual string GetPath(int index) { return "/" + string.Join("/", (string[])m_SelectNodePoint[index]); }

		public static bool DrillMode {
			get { return MODE_DRILL;  }
			set { MODE_DRILL = value; }
		}

		/// <summary>
		/// get query expression
		/// </summary>
		/// <returns>query expression</returns>
		public string GetQueryExpression() { 
			// Example: mount "/ND/a" and one condition from "/ND/a/b" with key c="x" give
			// /ND/a[b/c="x" ]; several conditions are joined by " and ".
			string[] mountPointNodes = m_MountPoint;

			StringBuilder builder = new StringBuilder();
			builder.Append(m_MountPointString + "[");

			int selectPointCount = m_SelectNodePoint.Count;
			for(int i=0; i<selectPointCount; i++) {
				string[] currentNodes = (string[])m_SelectNodePoint[i];

				string key = MakeKey(mountPointNodes, currentNodes, parameters[i].ToString());
				if(i == selectPointCount-1)
					builder.Append(key + " ");
				else
					builder.Append(key + " and ");
			}

			builder.Append("]");
			return builder.ToString();
		}

		private string MakeKey(string[] mountPointNodes, string[] currentNodes, string key) { 
			int mountPointNodeLength = mountPointNodes.Length;
			int currentNodeLength    = currentNodes.Length;

			StringBuilder builder = new StringBuilder();

			// Only depths are compared. A condition from a deeper path gets the extra segments as
			// a relative prefix, e.g. {"ND","a"} against {"ND","a","b"} prefixes "b/". At equal or
			// shallower depth the key is used as it is.
			if(mountPointNodeLength == currentNodeLength)
				return key;
			else if(mountPointNodeLength < currentNodeLength) {
				for(int i=mountPointNodeLength; i<currentNodeLength; i++)
					builder.Append(currentNodes[i] + "/");

				builder.Append(key);

				return builder.ToString();
			}
			else
				return key;
		}

		/// <summary>
		/// Shared across the forms; FormMainTree checks it to decide whether a selection is
		/// filtered by the drill.
		/// </summary>
		private static DrillObject defaultDrillObject = null;
		private static bool MODE_DRILL = false;

		private string[] m_MountPoint = null;
		private string m_MountPointString = "";
		private ArrayList parameters = new ArrayList();
		private ArrayList m_SelectNodePoint = new ArrayList();
	}
}
