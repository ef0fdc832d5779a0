/*
 * Declares the root command, whose parse delegates validate each option and write its value into
 * the static AppConfig as a side effect. Configuration is therefore set during parsing, before any
 * handler runs. Later Google Drive work depends on it: GoogleDriveServices builds credentials from
 * ConfigPath, and CopyStorageDoc throws when GoogleApplicationName or ProjectShortName is empty.
 * The branch name is the only optional value.
 */
using Spectre.Console;
using Sellerix.Storage.Tool;
using System.CommandLine;

namespace Commands
{
    /// <summary>
    /// incapsulate logic for init and using ProjectId folders/files from current Google account 
    /// </summary>
    class InitCommand : RootCommand
    {
        /// <summary>
        /// config initialization:
        /// 1 set config json file path in google, config json file should be contains storage tool config and google service account refresh token
        /// 2 set Project and short project names (using for copying doc)
        /// </summary>
        public InitCommand() : base("Set the link to google config folder with config file, set project name and it's short version, set branch name if needed")
        {
            var configPathOption = new Option<string>(new[] { "--configlink", "-cfgl" }, ((argumentResult) =>
            {
                // This guards the case where the option appears but no value reaches the parser.
                // Returning null together with ErrorMessage turns it into a parse error instead of
                // a stored value.
                if (argumentResult.Tokens.Count == 0)
                {
                    argumentResult.ErrorMessage = "Link is not valid, pls repeat.";
                    return null;
                }

                // Single() throws if more than one token is present. A single-valued string option
                // normally supplies exactly one.
                var configPath = argumentResult.Tokens.Single().Value;

                // The path is checked as given, relative to the working directory.
                // LoadCredentialsFromFile later removes "~/" from it and resolves it under the
                // application base directory.
                if (!File.Exists(configPath))
                {
                    argumentResult.ErrorMessage = $"The config file does not exist. File path: {configPath}";
                    return null;
                }

                // The path is stored only after the file check passes. The credential is built
                // from it on first use and then cached for that GoogleDriveServices instance.
                AppConfig.ConfigPath = configPath;

                return configPath;

            }), false, "Config Link")
            {
                IsRequired = true
            };

            AddOption(configPathOption);

            var projectNameOption = new Option<string>(new[] { "--projectname", "-p_name" }, (argumentResult) =>
            {
                if (argumentResult.Tokens.Count == 0)
                {
                    argumentResult.ErrorMessage = "Project name is not valid, pls repeat.";
                    return null;
                }

                var projectName = argumentResult.Tokens.Single().Value;

                // CheckStorageFolderStructure looks for a Drive folder with this name,
                // case-insensitively, as the project root.
                AppConfig.GoogleApplicationName = projectName;

                AnsiConsole.WriteLine($"Project name added - {projectName}.");

                return projectName;

            }, false, "Project name")
            {
                IsRequired = true
            };

            AddOption(projectNameOption);

            var projectShortNameOption = new Option<string>(new[] { "--projectshortname", "-p_sh_name", "-p_sn" }, (argumentResult) =>
            {
                if (argumentResult.Tokens.Count == 0)
                {
                    argumentResult.ErrorMessage = "Short project name is not valid, pls repeat.";
                    return null;
                }

                var projectShortName = argumentResult.Tokens.Single().Value;

                // CopyStorageDoc refuses to run while this value is empty.
                AppConfig.ProjectShortName = projectShortName;

                AnsiConsole.WriteLine($"Short project name is - {projectShortName}.");

                return projectShortName;

            }, false, "Project short name")
            {
                IsRequired = true
            };

            AddOption(projectShortNameOption);

            var branchOption = new Option<string>(new[] { "--branchname", "-branch"}, (argumentResult) =>
            {
                if (argumentResult.Tokens.Count == 0)
                {
                    const string message = "Branch name is not valid, pls repeat.";

                    AnsiConsole.Write(
                        new Text(message,
                            new Style(foreground: Color.Red)));

                    // The message is printed in red here and also reported as the parse error.
                    argumentResult.ErrorMessage = message;
                    return null;
                }

                var branchName = argumentResult.Tokens.Single().Value;

                AppConfig.BranchName = branchName;

                AnsiConsole.WriteLine($"Branch name is - {branchName}.");

                return branchName;

            }, false, "Branch name")
            {
                // Because the option is optional, AppConfig.BranchName is left unassigned here
                // when -branch is omitted.
                IsRequired = false,
            };

            AddOption(branchOption);
        }
    }
}
