/*
 * Extension methods for string-keyed dictionaries: lookups that report whether a key exists
 * through a bool and an out value instead of throwing on a missing key, plus copying entries into
 * a new dictionary and merging one dictionary into another.
 */
using System.Collections.Generic;

namespace xpulsar.Util
{
	public static class IDictionaryExtension
	{
		public static bool safeGetItem(this IDictionary<string, string> dict, string key, out string val)
		{
			val = null;
			if(dict.Keys.Contains(key))
			{
				val = dict[key];
				return true;
			}

			return false;
		}

		public static bool TryGetStringValue(this IDictionary<string, object> dict, string key, out string val)
		{
			val = null;
			if(dict.Keys.Contains(key))
			{
				// A key whose value is not a string still returns true, with val set to null.
				val = dict[key] as string;
				return true;
			}

			return false;
		}

		public static bool TryGetStringArrayValue(this IDictionary<string, object> dict, string key, out IList<string> val)
		{
			val = null;
			if(dict.Keys.Contains(key))
			{
				// Unlike the string lookup, a value that is not an IList<string> makes this return
				// false.
				val = dict[key] as IList<string>;
				return (val != null);
			}

			return false;
		}

		public static bool TryGetBoolFromStringValue(this IDictionary<string, object> dict, string key, out bool val)
		{
			val = false;
			if(dict.Keys.Contains(key))
			{
				var tmp = dict[key] as string;
				// A value that is not a string reaches BoolUtil.ToBoolean as null, and the key is
				// still reported as found.
				val = BoolUtil.ToBoolean(tmp);
				return true;
			}

			return false;
		}

		public static Dictionary<string,string> toDictionary(this IDictionary<string, string> dict)
		{
			var ret = new Dictionary<string, string>();

			foreach(var entry in dict)
			{
				ret[entry.Key] = entry.Value;
			}

			return ret;
		}

		public static void Merge(this IDictionary<string, string> dict, IDictionary<string, string> source)
		{
			// A null source leaves dict unchanged.
			if(source == null) return;

			foreach(var entry in source)
			{
				// On a shared key the source value wins, so {a:1} merged with {a:2} ends as {a:2}.
				dict[entry.Key] = entry.Value;
			}
		}

		public static Garnovia.StringStringDict ToBridgedDict(this IDictionary<string, string> dict)
		{
			Garnovia.StringStringDict ret = new Garnovia.StringStringDict();
			foreach(var entry in dict)
			{
				ret[entry.Key] = entry.Value;
			}

			return ret;
		}
	}
}
