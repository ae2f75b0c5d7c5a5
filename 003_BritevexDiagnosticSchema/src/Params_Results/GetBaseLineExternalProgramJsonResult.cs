/*
 * Defines a nested JSON shape for external-program baselines. A program holds operating systems,
 * each operating system holds compatible entries of the MSSQL type, and each of those holds
 * compatible SQL and .NET Framework names. Every class that owns a list creates it empty in its
 * constructor, so a newly built tree has no null list at any level. None of these classes carries
 * data-contract attributes.
 */
using System.Collections.Generic;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    public class GetBaseLineExternalProgramNetFrameworksJsonResult
    {
        public string Name { get; set; }
    }

    public class GetBaseLineExternalProgramSQLJsonResult
    {
        public string Name { get; set; }
    }

    public class GetBaseLineExternalProgramMSSQLJsonResult
    {
        public GetBaseLineExternalProgramMSSQLJsonResult()
        {
            CompatibleNetFwList = new List<GetBaseLineExternalProgramNetFrameworksJsonResult>();
            CompatibleSQLList = new List<GetBaseLineExternalProgramSQLJsonResult>();
        }
        public string Name { get; set; }

        public string RecommendedNetFw { get; set; }

        public string InstallerName { get; set; }

        public List<GetBaseLineExternalProgramNetFrameworksJsonResult> CompatibleNetFwList { get; set; }

        public List<GetBaseLineExternalProgramSQLJsonResult> CompatibleSQLList { get; set; }
    }

    public class GetBaseLineExternalProgramOpSystemJsonResult
    {
        public GetBaseLineExternalProgramOpSystemJsonResult()
        {
            CompatibleManagementStudioVersionList = new List<GetBaseLineExternalProgramMSSQLJsonResult>();
        }
        public string Name { get; set; }

        public string RecommendedManagementStudioVersion { get; set; }

        public string RecommendedNetFw { get; set; }

        public string Tags { get; set; }

        /// <summary>
        /// Each item brings its own compatible .NET Framework and SQL name lists, which form the
        /// third level of the tree.
        /// </summary>
        public List<GetBaseLineExternalProgramMSSQLJsonResult> CompatibleManagementStudioVersionList { get; set; }
    }

	public class GetBaseLineExternalProgramJsonResult
	{
		public GetBaseLineExternalProgramJsonResult()
		{
            OperatingSystem = new List<GetBaseLineExternalProgramOpSystemJsonResult>();
        }
		/// <summary>
		/// Name of the external program that the operating-system list below applies to.
		/// </summary>
		public string Program { get; set; }
        public List<GetBaseLineExternalProgramOpSystemJsonResult> OperatingSystem { get; set; }
    }
}
