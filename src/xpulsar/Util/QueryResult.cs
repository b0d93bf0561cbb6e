/*
 * Outcome of a query: the returned rows, a success flag and a status message.
 */
using Garnovia;

namespace xpulsar.Util
{
	public class QueryResult
	{
		public SObjectDataList Data { get; set; }
		public bool Success { get; set; }
		public string Message { get; set; }
	}
}
