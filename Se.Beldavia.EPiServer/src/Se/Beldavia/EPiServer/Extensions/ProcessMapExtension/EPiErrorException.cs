/*
 * Exception that keeps an error path as its raw message and returns the translated text whenever
 * Message is read.
 */
using System;

namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
	public class EPiErrorException : Exception
	{
		public override string Message
		{
			// Translation runs on every read of Message, not once when the exception is built.
			get { return EPiUtil.Translate(base.Message); }
		}
		public EPiErrorException(string xmlErrorPath) : base(xmlErrorPath)
		{
		}

		public EPiErrorException(string xmlErrorPath, Exception innerException) : base(xmlErrorPath, innerException)
		{
		}
	}
}
