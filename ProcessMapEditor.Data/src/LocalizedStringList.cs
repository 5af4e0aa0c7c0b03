/*
 * Stores LocalizedString entries and looks up a value by language id, falling back to a
 * caller-supplied default when no entry matches. Entries are checked with is, so subclasses are
 * accepted, and null or other types raise ArgumentException.
 */
using System;
using System.Collections;

namespace ProcessMapEditor.Data
{
	public class LocalizedStringList: System.Collections.CollectionBase
	{
		// Typesafe indexer.
		public LocalizedString this[int i]
		{
			get
			{
				return (LocalizedString) List[i];
			}
			set
			{
				List[i] = value;
			}
		}

		public LocalizedStringList()
		{
		}

		// Wrapper to the List.Add.
		public int Add(LocalizedString localizedString)
		{
			return List.Add(localizedString);
		}

		// Wrapper to the List.Remove()
		public void Remove(LocalizedString localizedString)
		{
			List.Remove(localizedString);
		}

		/// <summary>
		/// Compares by reference and returns the first match, or -1.
		/// </summary>
		public int GetIndex(LocalizedString localizedString)
		{
			for (int i=0; i < Count; i++)
			{
				if (this[i] == localizedString)
				{
					return i;
				}
			}
			return -1;
		}

		// Wrapper to the List.Insert()
		public void Insert(int index, LocalizedString localizedString)
		{
			List.Insert(index, localizedString);
		}

		/// <summary>
		/// Linear scan comparing LanguageId by string equality; with duplicate ids the first entry
		/// wins, and -1 means no entry.
		/// </summary>
		public int GetIndexByLanguage(string languageId)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].LanguageId == languageId)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// When no entry has the id, defaultValue is returned as given, even if it is null.
		/// </summary>
		public string GetValueByLanguage(string languageId, string defaultValue)
		{
			int index = GetIndexByLanguage(languageId);
			if (index != -1)
			{
				return this[index].Value;
			}
			return defaultValue;
		}

		/// <summary>
		/// Summarizes by the first entry only. Example: a first entry with Value Hello and
		/// LanguageId en, in a list of three, gives Hello ([en], 3 languages defined).
		/// </summary>
		public override string ToString()
		{
			if (this.Count == 0)
			{
				return "[No Translation set]";
			}
			else
			{
				return this[0].Value + " ([" + this[0].LanguageId + "], " + this.Count + " languages defined)";
			}
		}

		protected override void OnInsert(int index, object value)
		{
			if (!(value is LocalizedString))
			{
				throw new ArgumentException("value must be of type LocalizedString.", "value");
			}
		}

		protected override void OnRemove(int index, object value)
		{
			if (!(value is LocalizedString))
			{
				throw new ArgumentException("value must be of type LocalizedString.", "value");
			}
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (!(newValue is LocalizedString))
			{
				throw new ArgumentException("newValue must be of type LocalizedString.", "newValue");
			}
		}

		protected override void OnValidate(object value)
		{
			if (!(value is LocalizedString))
			{
				throw new ArgumentException("value must be of type LocalizedString.");
			}
		}
	}
}
