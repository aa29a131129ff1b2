using System;
using System.IO;
using System.Runtime;

namespace Analysis.Util
{
	/// <summary>
	/// Summary description for Logging.
	/// </summary>
	public class Logging : IDisposable
	{
		/// <summary>
		/// This variables keeps reference to the 
		/// object.
		/// </summary>
		private static Logging thisTypeObject = null;
		
		/// <summary>
		/// Defines the destination path.
		/// </summary>
		private string logFilePath = null;

		/// <summary>
		/// Constructor
		/// </summary>
		private Logging()
		{
            // Reads log-path once; Config.init must have run first or this dereferences null.
            Config config = Config.getObject();
		    logFilePath = config.getData("log-path");
		}

		
		/// <summary>
		/// Destructor is used to clean up the Object. so calls Dispose method.
		/// </summary>
		~Logging()
		{
			Dispose(false);
		}

		
		#region IDisposable Members
		///<exclude/>
		/// <summary>
		/// To clean up the Object resourses.
		/// </summary>
		public void Dispose()
		{
			try 
			{
				// Exceptions from public disposal are swallowed so callers never see them.
				Dispose(true);
			}
			catch(Exception)
			{}
		}

		/// <summary>
		/// To clean up all the unmanaged resources used inside the object.
		/// </summary>
		/// <param name="isDestructor"></param>
		private void Dispose(bool isDestructor)
		{
			try 
			{
				// to clean up all the unmanaged resources used in the object
				if (isDestructor)
				{
					
				}
			}
			catch(Exception)
			{
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// To log the information given.
		/// </summary>
		/// <param name="log"></param>
		[STAThread()]
		public static void Log(string log)
		{
            // Lazy creation is unsynchronized; two threads may each build an instance, which is
            // harmless since both read the same path.
            CreateInstance();

			// time data
			DateTime now = DateTime.Now;
			// log into a file
			string logTime   = now.ToLongDateString() + " " + now.ToLongTimeString();
			// append the log time to the log 
			using(StreamWriter sw = new StreamWriter(thisTypeObject.logFilePath, true))
			{
				// Opens and closes the file per message so each entry is flushed immediately; the
				// console copy carries the same stamp.
				sw.WriteLine("[" + logTime + "]" + log);
				// also print to the console
				Console.WriteLine("[" + logTime + "]" + log);
			}
		
		}
		#endregion

		/// <summary>
		/// To create an instance of the object
		/// </summary>
		[STAThread()]
		private static void CreateInstance()
		{
			if (thisTypeObject == null)
				thisTypeObject = new Logging();
		}
	}
}
