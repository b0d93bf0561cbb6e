/*
 * Copies the fields of an SObjectData into an ObservableDictionary of field name to value string,
 * wiring the caller's change handler to the new dictionary.
 */
using Garnovia;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Specialized;

namespace xpulsar.Util
{
    public static partial class SObjectDataExtension
    {
        public static ObservableDictionary<string, string> toDictionary(this SObjectData source, NotifyCollectionChangedEventHandler collectionChanged)
        {
            var dict = new ObservableDictionary<string, string>();
            // The handler is attached before the loop, so any change notifications raised while
            // the fields are copied in also reach the caller.
            dict.CollectionChanged += collectionChanged;
            var fields = source.getFieldsCopy();
            foreach (var field in fields)
            {
                dict[field.Key] = field.Value.value;
            }
            return dict;
        }

    }
}
