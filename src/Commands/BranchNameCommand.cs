/*
 * Defines the branchname command with one required string option that carries the branch name.
 */
using System.CommandLine;

namespace Commands
{
    /// <summary>
    /// Branch name command.
    /// </summary>
    internal class BranchNameCommand : Command
    {
        private const string CommandName = "branchname";
        protected static string CommandDescription => "Set branch name.";

        /// <summary>
        /// Ctor.
        /// </summary>
        public BranchNameCommand() : base(CommandName, CommandDescription)
        {
            var branchNameOption = new Option<string>(aliases: new[]
            {
                "--branchname", "-branch"
            }, description: "Branch name")
            {
                // System.CommandLine rejects the command when neither --branchname nor -branch is
                // given.
                IsRequired = true
            };

            AddOption(branchNameOption);
        }
    }
}
