/*
 * Declares an enum with four case modes and a delegate type that maps one string to another.
 */
namespace	Se.AlteTec
		{
		public	enum	CharacterCaseModes 
			{
			None,
			Upper,
			Lower,
			Mixed
			}

		public	delegate	string	CoderDelegate(string value);
		}
