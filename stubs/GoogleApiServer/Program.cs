// Stand-in for Google's Drive v3, Sheets v4 and OAuth token servers, which these machines cannot
// reach. It keeps its files in a JSON state file and serves the calls that Sellerix.Storage.Tool makes.
using GoogleApiServer;

GoogleApiStandIn.Build(args).Run();
