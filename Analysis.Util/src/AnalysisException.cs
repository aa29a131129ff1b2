/*
 * Application exception that logs its message, or a wrapped exception's text and stack trace, as
 * it is constructed.
 */
using System;

namespace Analysis.Util
{
	/// <summary>
	/// Summary description for Exception.
	/// </summary>
	public class AnalysisException : System.ApplicationException
	{
		public AnalysisException ()
		{
		}
		
		public AnalysisException(Exception e) : base(e.Message, e)
		{
			Logging.Log(e.ToString());
			Logging.Log(e.Message);
			Logging.Log(e.StackTrace);
		}
		
		public AnalysisException (string msg) : base (msg)
		{
			Logging.Log(msg);        
			// Not yet thrown, so StackTrace is null here.
			Logging.Log(this.StackTrace);
		}
	}
}
