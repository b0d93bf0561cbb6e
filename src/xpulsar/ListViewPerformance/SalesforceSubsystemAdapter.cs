/*
 * Wraps the current user session's Salesforce subsystem behind ISalesforceSubsystemAdapter,
 * forwarding SQL and list-view field reads, while the full list-view dictionary comes from
 * ISFSubUtil instead.
 */
using System.Collections.Generic;
using Garnovia;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
	public class SalesforceSubsystemAdapter : ISalesforceSubsystemAdapter
	{
		private readonly ISFSubUtil _sfSubUtil;
		public SalesforceSubsystemAdapter(ISFSubUtil sfSubUtil)
		{
			_sfSubUtil = sfSubUtil;
		}

		/// <summary>
		/// Resolved on every access, so each call goes to whichever session UserSessionLocator
		/// holds at that moment.
		/// </summary>
		private ISalesforceSubsystem _subsystem => UserSessionLocator.UserSession.SfSub;

		public int readSqlList(ErrorContainer ec, string sqlQuery, SObjectDataList list)
		{
			return _subsystem.readSqlList(ec, sqlQuery, list);
		}


		public IList<string> getListViewFieldList(string sobjectType, string listviewId)
		{
			return _subsystem.getListViewFieldList(sobjectType, listviewId);
		}

		public IList<string> getListViewFieldLabelList(string sobjectType, string listviewId)
		{
			return _subsystem.getListViewFieldLabelList(sobjectType, listviewId);
		}

		public Dictionary<string, object> GetListViewFullDictionary(string sobjectType, string listviewId)
		{
			return _sfSubUtil.GetListViewFullDictionary(sobjectType, listviewId);
		}
	}
}
