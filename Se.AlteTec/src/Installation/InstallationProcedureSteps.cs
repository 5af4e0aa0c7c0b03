namespace Se.AlteTec.Installation
{
	/// <summary>
	/// The points of an installation at which each step is called, in the order they are run.
	/// The upper-case names are the older version's, the others the newer's.
	/// </summary>
	public enum InstallationProcedureSteps
	{
		/// <summary>The chosen web folder has been validated.</summary>
		VERIFICATION_COMPLETED,
		/// <summary>The files have been copied.</summary>
		COPY_FILES,
		/// <summary>The assemblies have been copied.</summary>
		COPY_ASSEMBLIES,
		/// <summary>The configuration is updated.</summary>
		UpdateConfiguration,
		/// <summary>The web.config is cleaned up, last.</summary>
		CleanWebConfig
	}
}
