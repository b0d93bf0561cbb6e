using Garnovia;
using Xamarin.Forms;
using Resources;
using System.Threading.Tasks;
using System;
using xpulsar.Util;

namespace xpulsar.Util
{
    /// <summary>
    /// Caches the current user's server record in a static field until ClearUserRecordCache is
    /// called.
    /// </summary>
    class SFObjectDataUtil
    {
		private static SObjectData serverUserData = new SObjectData();

        public static SObjectData ObjectDataForId(string sObjectId)
        {
            if (sObjectId == null)
            {
				log.Warn("SFObjectDataUtil.ObjectDataForId: Attempting to find ObjectData for NULL Id.");
                return null;
            }

            ISalesforceSubsystem _sfSub = App.currentSession.SfSub;

            ErrorContainer ec = new ErrorContainer();

            var namespaceStr = StringUtil.EmptyString;

            // The object type is looked up from the id first, because the record read needs that
            // type.
            int intResult = _sfSub.findSObjectforId(ec, sObjectId, out namespaceStr);

            if (intResult != (int)DbResult_t.DB_RESULT_OK)
            {
				log.Warn("SFObjectDataUtil.ObjectDataForId: Unable to find SObject schema for object with ID: " + sObjectId + ".");
                return null;
            }

            var sObjectData = _sfSub.readSObjectData(ec, namespaceStr, sObjectId, ref intResult, false);

            if (intResult != (int)DbResult_t.DB_RESULT_OK)
            {
                log.Warn("SFObjectDataUtil.ObjectDataForId: Unable to find SObjectData for " + namespaceStr + " object with ID: " + sObjectId + ".");
                return null;
            }

            return sObjectData;
        }

        public static async Task<SObjectDataList> SObjectListForQuery(string query)
        {
            if (query == null)
            {
                log.Warn("SFObjectDataUtil.ObjectDataForId: Attempting to find SObjectDataList for NULL query.");
                return null;
            }

            // The read runs on a worker thread, and null signals either a null query or a failed
            // read.
            var sObjectData = await Task.Run<SObjectDataList>(delegate {
		        ISalesforceSubsystem _sfSub = App.currentSession.SfSub;

		        ErrorContainer ec = new ErrorContainer();

		        SObjectDataList sObjectData1 = new SObjectDataList();
		        var intResult = (DbResult_t)_sfSub.readSqlList(ec, query, sObjectData1);

		        if (intResult != DbResult_t.DB_RESULT_OK)
		        {
			        log.Warn("SFObjectDataUtil.ObjectDataForId: Error executing readSqlList with query: " + query + ". " + ec.getRootCauseMessage());
			        return null;
		        }

		        return sObjectData1;
	        });

            return sObjectData;
        }

        public static string GetStringFromObject(string sObjectId, string sObjectFieldKey)
        {
            string value;

            SObjectData sObjectData = SFObjectDataUtil.ObjectDataForId(sObjectId);

            if (sObjectData == null)
            {
                return null;
            }

            if (!sObjectData.getField(sObjectFieldKey, out value))
            {
                log.Warn("SFObjectDataUtil.GetStringFromObject: Unable to find SObjectData field " + sObjectFieldKey + " for object with ID: " + sObjectId + ".");
                return null;
            }

            return value;
        }

        public static bool IsSafeToEditSObject(IObjectDetailPageViewModel odvm)
        {
            ISalesforceSubsystem _sfSub = App.currentSession.SfSub;

            // A missing subsystem is treated as not safe to edit, so an alert is shown.
            var safe = _sfSub?.isSafeToEditObjectData() ?? false;
            if (!safe)
            {
	            string task = odvm.LayoutMode == SFLayoutMode.LayoutModeCreate ? AppResources.Create : AppResources.Edit;
                var message = String.Format(AppResources.SyncInProgressMessage, task);
                string title = AppResources.SyncInProgress;
                ErrorUtil.ShowAlert(title, message, AppResources.OK, "", null);
                return false;
            }

            return true;
        }

        public static StringStringDict DictionaryFromSObjectData(SObjectData objectData)
        {
	        StringStringDict dict = new StringStringDict();

            SObjectFieldDataDict fields = objectData.getFieldsCopy();

            foreach (var fieldKeyPair in fields)
            {
                string key = fieldKeyPair.Key;
                SObjectFieldData fieldData = fieldKeyPair.Value;

                // Null fields map to "" so every key in the dictionary has a non-null value.
                dict[key] = fieldData.isNull == true ? "" : fieldData.value;
            }

            return dict;
        }

        //Get current user id for currentSession

		public static string ResolveUserRecordVar(string inputString)
		{
			string userSobjectType = "User";
			string userID = App.currentSession.sessionDetails.UserId;
			string userVarPrefix = PSL.VarCurrentUserPrefix;
			string userVarSuffix = null;
			return ReplaceStringWithValuesFromSObject(inputString, userSobjectType, userID, userVarPrefix, userVarSuffix);
		}

		/// <summary>
		/// Replaces variables in UrlString with values from their sobject fields.
		/// Replaced URL is then returned:
		///	Ter demo variables look like: {!MyTermDemo__c_MyField}.
		/// This result can by used to call user's ter web services. 
		/// </summary>
		public static string UrlStringWithValuesReplacedBySObject(string urlString, string sobjectType, string sobjectId, bool uriEscape)
        {
           string userVarPrefix = "{!";
           userVarPrefix += sobjectType;
           userVarPrefix += "_";
           string userVarSuffix = "}";
           return ReplaceStringWithValuesFromSObject(urlString, sobjectType, sobjectId, userVarPrefix, userVarSuffix, uriEscape);
        }

		public static void ClearUserRecordCache()
		{
			SFObjectDataUtil.serverUserData.clear();
		}

		/// <summary>
		/// The input is returned unchanged if a required argument is blank. Replacement stops at
		/// the first unresolvable variable, leaving the rest as they stand.
		/// </summary>
		public static string ReplaceStringWithValuesFromSObject(string inputString, string sobjectType, string sobjectId, string varPrefix, string varSuffix, bool uriEscape = false)
		{
			if (string.IsNullOrWhiteSpace(inputString) ||
				string.IsNullOrWhiteSpace(sobjectType) ||
				string.IsNullOrWhiteSpace(sobjectId) ||
				string.IsNullOrWhiteSpace(varPrefix))
			{
				log.Error("ReplaceStringWithValuesFromSObject:  missing required input(s). urlString(" + inputString + "), sobjectType(" + sobjectType + "), sobjectId(" + sobjectId + "), varPrefix(" + varPrefix + ")");
				return inputString;
			}

			if (varSuffix == null) varSuffix = "";

			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			String urlString = inputString;

			//Search thru urlString for variable names
			int varNameIdx = urlString.IndexOf(varPrefix);

			bool sobjectIsUser = sobjectType.Equals("User");

			SObjectData sObjectData = null;
			SObject sObject = null;

			if (varNameIdx >= 0)
			{
				ISalesforceSubsystem salesforceSubsystem = App.currentSession.SfSub;

				if (sobjectIsUser)
				{
					bool haveConnectivity = NetworkUtil.HasConnectivity();
					var fieldsRef = SFObjectDataUtil.serverUserData?.getFieldsRef_DANGEROUS();
					// A non-empty cached server copy is reused; otherwise one fetch is attempted
					// only when online.
					if (fieldsRef != null && fieldsRef.Count > 0)
					{
						//Have previously retrieved server copy - no need to do so, again
						sObjectData = SFObjectDataUtil.serverUserData;
					}
					else if (haveConnectivity)
					{
						//Attempt to retrieve server version
						ErrorContainer tmpErrorContainer = new ErrorContainer();
						DbResult_t tmpResult = (DbResult_t)salesforceSubsystem.readServerUserData(tmpErrorContainer, SFObjectDataUtil.serverUserData);

						if (tmpResult == DbResult_t.DB_RESULT_OK)
						{
							sObjectData = SFObjectDataUtil.serverUserData;
						}
					}

					fieldsRef = sObjectData?.getFieldsRef_DANGEROUS();
					// Without a server copy, the code falls back to the locally synced User
					// record.
					if (sObjectData == null || fieldsRef == null || fieldsRef.Count == 0)
					{
						//all else failed
						//Retrieve sObject info
						if (salesforceSubsystem.haveSObject("User"))
						{
							sObject = salesforceSubsystem.safeGetSObject(sobjectType);

							//Retrieve sObjectData from the global data store
							sObjectData = ObjectDataForId(sobjectId);
							fieldsRef = sObjectData?.getFieldsRef_DANGEROUS();
						}
					}

					if (sObjectData == null || fieldsRef == null || fieldsRef.Count == 0)
					{
						log.Error($"ReplaceStringWithValuesFromSObject: user record not found locally and could not be queried from server");
					}
				}
				else
				{
					//Make sure the custom object has been synced
					if (!salesforceSubsystem.haveSObject(sobjectType))
					{
						log.Error("ReplaceStringWithValuesFromSObject: table not synced (" + sobjectType + ")");
						return urlString;
					}

					//Retrieve sObjectData from the global data store
					sObject = salesforceSubsystem.safeGetSObject(sobjectType);

					//Retrieve sObjectData from the custom object id
					sObjectData = new SObjectData();
					ErrorContainer ec = new ErrorContainer();
					var result = (DbResult_t)salesforceSubsystem.readSObjectData(ec, sobjectType, sobjectId, sObjectData);
					result = ErrorUtil.handleDbResult(result, ec);
					if (result != DbResult_t.DB_RESULT_OK)
					{
						log.Error($"ReplaceStringWithValuesFromSObject: failed to load record. sobjectType({sobjectType}), sobjectId({sobjectId}), result({result})");
						return urlString;
					}
				}
			}

			// The field check is skipped when the schema is unknown or has no fields, and any name
			// is then tried against the record.
			var sobjectHasFields = sObject != null ? sObject.getFields().Count > 0 : false;

			//Check if the string has more than just an empty user table prefix
			while (varNameIdx >= 0)
			{
				//Make copy of what remains of the string starting with the remainder
				String varHelper = urlString.Substring(varNameIdx + varPrefix.Length);

				//Clear the field name
				stringBuilder.Clear();

				char endChar = '0';

				//Check if this is the last variable in the string
				Boolean lastChar = false;
				int lastCharIndex = varHelper.Length - 1;

				if (varSuffix.Length > 0)
				{
					// The search runs over the whole string, not from the prefix, so a suffix that
					// appears earlier gives a negative length and the method bails out.
					int idxOfVarSuffix = urlString.IndexOf(varSuffix);

					if (idxOfVarSuffix == -1)
					{
						//varSuffix not found after varPrefix. Bail out.
						log.Error("ReplaceStringWithValuesFromSObject: string missing variable suffix. (" + urlString + ")");
						return urlString;
					}

					//Compute the length of the variable field name
					int varNameLength = idxOfVarSuffix - varNameIdx - varPrefix.Length;

					if (varNameLength < 1)
					{
						//No variable name. Bail out.
						log.Error("ReplaceStringWithValuesFromSObject: variable suffix found before variable prefix. (" + urlString + ")");
						return urlString;
					}

					//Copy the field name to an array to compare.
					string tmpString = varHelper.Substring(0, varNameLength);

					stringBuilder.Append(tmpString);
				}
				else
				{
					//Go thru remainder of string (varHelper) until end or find special non-alphanumeric character
					for (int ii = 0; ii < varHelper.Length; ii++)
					{
						//If this is the last character of the string, finish the loop after processing
						lastChar = ii == lastCharIndex ? true : false;

						char readChar = varHelper[ii];
						//Only save character if it's a letter or number. All other characters are ignored
						if (Char.IsLetterOrDigit(readChar))
						{
							stringBuilder.Append(readChar);
						}
						else
						{
							//Keep track of the char we are ending the field name with, as well as where we ended the field name
							endChar = readChar;
							break;
						}
					}
				}

				//Get the field name
				String fieldName = stringBuilder.ToString();
				
				if (String.IsNullOrEmpty(fieldName))
				{
					//No field name found at this beginning of this varPrefix
					log.Error("ReplaceStringWithValuesFromSObject: user prefix found but no field detected");
					break;
				}

				if (sobjectHasFields && !sObject.hasField(fieldName))
				{
					//The field does not exist on the sobject
					log.Error($"ReplaceStringWithValuesFromSObject: table does not contain field. table({sobjectType}), field({fieldName})");
					break;
				}

				String sobjectFieldValue = null;

				//Get the value of the field for the current user object data
				bool getFieldResult = sObjectData?.getField( fieldName, out sobjectFieldValue ) ?? false;

				if (getFieldResult == false)
				{
					//User data does not contain the desired field Info is likely outdated or wrong
					log.Error("ReplaceStringWithValuesFromSObject: User data does not contain field (" + fieldName + ")");
					break;
				}

				String varToReplace;
				String valueToReplace;

				if (varSuffix.Length > 0)
				{
					varToReplace = varPrefix + fieldName + varSuffix;
					valueToReplace = sobjectFieldValue;
				}
				else
				{
					// The terminating character is consumed with the name and then written back
					// after the value.
					varToReplace = lastChar == true ? varPrefix + fieldName : String.Format("{0}{1}{2}", varPrefix, fieldName, endChar);
					valueToReplace = lastChar == true ? sobjectFieldValue : String.Format( "{0}{1}", sobjectFieldValue, endChar );
				}

				if (uriEscape)
				{
					// The value is escaped only when URI escaping is requested.
					valueToReplace = System.Uri.EscapeDataString(valueToReplace);
				}

				//Replace it with a value in the urlString
				urlString = urlString.TryReplaceIgnoreCase(varToReplace, valueToReplace);

				//Move on to the next match
				varNameIdx = urlString.IndexOf(varPrefix);
			}

			return urlString;
		}
    }
}
