using System;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar.Models
{
	/// <summary>
	/// Holds one validation rule for an object type, read from the platform.
	/// </summary>
	public class ValidationRule
	{
        public string Id { get; set; } // SF ID of the Validation object.

        public string objType { get; set; } // The Object Type that this rule applies to

		/// <summary>
		/// A true result from this formula means the record is invalid.
		/// </summary>
		public string errorConditionFormula { get; set; }  //formula that upon executions returns a bool; True if Error and False if not.

		public string ErrorMessage { get; set; } // this will return the error message that will be displayed to the user when error condition is met.

		public string ErrorDisplayField { get; set; } // this is the field that will be displayed when error condition is met.

		//this is the name of such validation that will correspond to a record for such validation i.e. State_Required
		//a corresponding validation record for State_Required will be available.
		public string ValidationName { get; set; }		
	}
}
