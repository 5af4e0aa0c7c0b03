/*
 * An abstract application exception base that renders itself, or any exception passed to its
 * static helpers, as one text: the full type name, an optional extra message, the message, any
 * nested inner exceptions and the stack trace. The ShowMessageBox overloads all funnel into the
 * four-argument one. That overload prepends a caller message and shows the text in an error
 * dialog, owned by a window when one is given.
 */
using System;
using System.Windows.Forms;

namespace Se.AlteTec
{
	public abstract class BaseException : System.ApplicationException
	{
		protected BaseException(string message) : base(message) {}
		protected BaseException(string message, Exception innerException) : base(message, innerException) {}
		protected BaseException() {}

		public override string ToString()
		{
			return ToString(null);
		}

		protected string ToString(string innerMessage)
		{
			return ExceptionToString(this, innerMessage);
		}

		public static string ExceptionToString(Exception ex)
		{
			return ExceptionToString(ex, null);
		}

		public static string ExceptionToString(Exception ex, string innerMessage)
		{
			if(ex == null)
				throw new ArgumentNullException("ex");

			string returnValue = ex.GetType().FullName + " : ";
			if(innerMessage != null)
				returnValue += innerMessage + " ";
			if (ex.Message != null)
				returnValue += ex.Message;
			// Inner exceptions are formatted recursively without the extra message, so the inner
			// text and its own trace sit between the outer message and the outer stack trace.
			if(ex.InnerException != null)
				returnValue += "\n" + ExceptionToString(ex.InnerException);
			
			returnValue += System.Environment.NewLine + ex.StackTrace;
			return returnValue;
		}

		public static void ShowMessageBox(Exception ex)
		{
			ShowMessageBox(ex, null);
		}

		public static void ShowMessageBox(Exception ex, string caption)
		{
			ShowMessageBox(ex, null, caption);
		}

		public static void ShowMessageBox(Exception ex, string message, string caption)
		{
			ShowMessageBox(ex, null, message, caption);
		}

		public static void ShowMessageBox(Exception ex, IWin32Window owner, 
			string message, string caption)
		{
			// A caller message is followed by a newline so the exception text starts on its own
			// line; null becomes empty.
			if(message != null)
				message += "\n";
			else
				message = "";

			message += ExceptionToString(ex);
			
			if(owner == null)
				MessageBox.Show(message, caption, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			else
				MessageBox.Show(owner, message, caption, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
		}
	}
}
