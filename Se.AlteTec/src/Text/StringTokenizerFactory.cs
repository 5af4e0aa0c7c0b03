/*
 * Holds tokenizer settings and passes them to a new StringTokenizer on each Tokenize call, so one
 * configured factory produces tokenizers that split alike. The settings are public fields that
 * start from the TokenizerGroupToken defaults, with no group tokens until assigned. Reassigning a
 * field affects only tokenizers created afterwards.
 */
using System.Text.RegularExpressions;

namespace Se.AlteTec.Text
{
	public class StringTokenizerFactory
	{
		public string[] Delimiters = TokenizerGroupToken.DefaultDelimiters;
		public RegexOptions DelimiterOptions = TokenizerGroupToken.DefaultDelimiterOptions;
		/// <summary>
		/// Null means no grouping pairs; CreateGenericStringTokenizerFactory fills it with the
		/// default list.
		/// </summary>
		public GroupTokenList GroupTokens = null;
		public RegexOptions GroupOptions = TokenizerGroupToken.DefaultGroupOptions;
		public bool IncludeWhiteSpaceInDelimiters = TokenizerGroupToken.DefaultIncludeWhiteSpaceInDelimiters;

		public StringTokenizerFactory()
		{
		}

		public StringTokenizerFactory(string[] delimiters, RegexOptions delimiterOptions, GroupTokenList groupTokens, RegexOptions groupOptions, bool includeWhiteSpaceInDelimiters)
		{
			this.Delimiters = delimiters;
			this.DelimiterOptions = delimiterOptions;
			this.GroupTokens = groupTokens;
			this.GroupOptions = groupOptions;
			this.IncludeWhiteSpaceInDelimiters = includeWhiteSpaceInDelimiters;
		}

		/// <summary>
		/// Calling with no arguments leaves an empty delimiter array.
		/// </summary>
		public void SetDelimiters(params string[] delimiters)
		{
			this.Delimiters = delimiters;
		}

		public StringTokenizer Tokenize(string source)
		{
			// Uses the current Delimiters. The overload below lets one call use other delimiters
			// without changing the factory.
			return Tokenize(source, this.Delimiters);
		}

		public StringTokenizer Tokenize(string source, params string[] delimiters)
		{
			return new StringTokenizer(source, delimiters, DelimiterOptions, this.GroupTokens,
				GroupOptions, IncludeWhiteSpaceInDelimiters);
		}

		public static StringTokenizerFactory CreateGenericStringTokenizerFactory()
		{
			StringTokenizerFactory template = new StringTokenizerFactory();
			template.GroupTokens = GroupTokenList.DefaultGroupTokens;
			template.DelimiterOptions = RegexOptions.IgnoreCase;
			template.GroupOptions = RegexOptions.IgnoreCase;
			template.IncludeWhiteSpaceInDelimiters = true;

			return template;
		}
	}
}
