/*
 * Data holder describing a requested layout: sobject type, record type Id, layout kind and action
 * name.
 */
using System;
using Newtonsoft.Json.Linq;

namespace xpulsar
{
    public class SFLayoutInfo
    {
        public SFLayoutInfo()
        {
        }

        public string SObjectType { get; set; }

        public string RecordTypeId { get; set; }

        public LayoutType Type { get; set; }

        public string ActionName { get; set; }
    }
}
