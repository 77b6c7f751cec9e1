/*
 * Adapts a generic enumerator of string-to-JsonData pairs to the non-generic
 * IDictionaryEnumerator. It forwards MoveNext and Reset to the wrapped enumerator and reads each
 * pair from its Current.
 */
#region Using Directives
using System.Collections;
using System.Collections.Generic;
#endregion

namespace LitJson
{
	internal class OrderedDictionaryEnumerator : IDictionaryEnumerator, IEnumerator
	{
		IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;
		
		
		public object Current { get { return Entry; } }
		/// <summary>
		/// Builds a fresh DictionaryEntry from the current pair on each read, and Current returns
		/// it boxed.
		/// </summary>
		public DictionaryEntry Entry {
			get {
				KeyValuePair<string, JsonData> curr = list_enumerator.Current;
				return new DictionaryEntry (curr.Key, curr.Value);
			}
		}
		public object Key { get { return list_enumerator.Current.Key; } }
		public object Value { get { return list_enumerator.Current.Value; } }
		
		public OrderedDictionaryEnumerator (IEnumerator<KeyValuePair<string, JsonData>> enumerator)
		{
			list_enumerator = enumerator;
		}
		
		public bool MoveNext ()
		{
			return list_enumerator.MoveNext ();
		}
		
		public void Reset ()
		{
			list_enumerator.Reset ();
		}
	}
}
