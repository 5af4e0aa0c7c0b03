/*
 * A token type adding nothing beyond the base span constructor.
 */
namespace Se.AlteTec.Text
{
	public class ItemToken : TokenizerToken
	{
		public ItemToken(int index, int length, string source) : base(index, length, source)
		{
		}
	}
}
