/*
 * Wraps Salesforce subsystem calls. It runs a SQL query into a caller-supplied data list,
 * reporting errors through an ErrorContainer and returning an int. It also reads list view field
 * names, labels and full definitions.
 */
using System.Collections.Generic;
using Garnovia;

namespace xpulsar.ListViewPerformance
{
    public interface ISalesforceSubsystemAdapter
    {
        int readSqlList(ErrorContainer ec, string sqlQuery, SObjectDataList list);
	    IList<string> getListViewFieldList(string sobjectType, string listviewId);
	    IList<string> getListViewFieldLabelList(string sobjectType, string listviewId);
        Dictionary<string, object> GetListViewFullDictionary(string sobjectType, string listviewId);
    }
}
