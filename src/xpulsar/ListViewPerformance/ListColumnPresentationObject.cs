/*
 * Bindable cell for one column of a list row, holding a field name, its raw value and a header.
 * The constructor starts formatting without awaiting it, so PresentationValue is null at first and
 * is assigned later through SetProperty, either to the formatted value or to the raw value when
 * GetSFObjectInfo finds no info for the object type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
	public class ListColumnPresentationObject : Bindable, IListColumnPresentationObject
    {
		private readonly string _sobjectType;

		private string _presentationValue;
		private string _header;
		public ListColumnPresentationObject(string sobjectType, KeyValuePair<string, string> pair, string header)
        {
			Header = header;

			_sobjectType = sobjectType;
			Id = pair.Key;
			RawValue = pair.Value;

			GetPresentationValue(pair);
        }

		public string Id { get; }
		public string RawValue { get; }
		public string PresentationValue
		{
			get => _presentationValue;
			private set => SetProperty(ref _presentationValue, value);
		}
		public string Header 
		{
			get => _header;
			private set => SetProperty(ref _header, value);
		}

		private async Task GetPresentationValue(KeyValuePair<string, string> pair)
		{
			var presentationValue = pair.Value;

			await Task.Run(() =>
			{
				if (SFObjectInfo.GetSFObjectInfo(_sobjectType, out var info))
				{
					presentationValue = LayoutUtil.formattedValueForField(pair.Key, pair.Value, info);
				}
			});

			PresentationValue = presentationValue;
		}
    }
}
