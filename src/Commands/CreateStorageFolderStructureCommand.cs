using System.CommandLine;

namespace Commands
{
    /// <summary>
    /// check and create storage folder structure for environment in current Google account
    /// </summary>
    class CreateStorageFolderStructureCommand : Command
    {
        private const string CommandName = "create_structure";

        /// <summary>
        /// Takes the env name through the -env option, despite the positional form shown in the
        /// description.
        /// </summary>
        protected static string CommandDescription => @"Check storage folder structure for environment
			'create_structure {nameEnv} - create storage folder structure for env;
";

        /// <summary>
        /// Create storage folder structure for environment
        /// </summary>
        public CreateStorageFolderStructureCommand() : base(CommandName, CommandDescription)
        {
            var envOption = new Option<string>(new[] { "--envname", "-env" }, "Environment name")
            {
                IsRequired = true
            };

            AddOption(envOption);
        }
    }
}
