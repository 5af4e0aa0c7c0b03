using System;
using System.Collections.Generic;
using System.IO;

namespace Se.AlteTec.IO
{
	public static class IOUtil
	{
		/// <summary>
		/// Copies the files of source into target, creating target when missing. A file that
		/// exists is replaced only with overwrite; subfolders are copied only with recursive.
		/// Files that fail to copy are added to filesFailed and the copy goes on.
		/// </summary>
		public static void CopyDirectory(string source, string target, bool overwrite, bool recursive, List<string> filesFailed)
		{
			Directory.CreateDirectory(target);
			foreach (string file in Directory.GetFiles(source))
			{
				string targetFile = Path.Combine(target, Path.GetFileName(file));
				try
				{
					if (overwrite || !File.Exists(targetFile))
						File.Copy(file, targetFile, true);
				}
				catch (Exception)
				{
					filesFailed.Add(targetFile);
				}
			}
			if (recursive)
			{
				foreach (string folder in Directory.GetDirectories(source))
					CopyDirectory(folder, Path.Combine(target, Path.GetFileName(folder)), overwrite, recursive, filesFailed);
			}
		}
	}
}
