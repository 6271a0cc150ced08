/*
 * Command-line entry point that parses the report arguments, fills an NCoverReportAction from
 * them, runs it, and turns the returned coverage into the process exit code. The action must be
 * fully configured before Execute is called. Exit code 0 means coverage reached the minimum plus
 * 0.1, -1 means it is within that margin, and -2 means it is below the minimum.
 */
using NCover.Actions;
using NCover.CommandLine;
using NCover.Utilities;

namespace NCover.CommandLine
{
    class NCoverReport
    {
        [System.STAThread]
        static void Main(string[] args)
        {
            var arguments = new NCover.Utilities.Arguments
            {
                ValidArguments =
                      CommandLineArgument.ResultFile | CommandLineArgument.Min
                    | CommandLineArgument.Report | CommandLineArgument.HighMark
                    | CommandLineArgument.History | CommandLineArgument.Archive
            };

            arguments.Parse(args);

            var action = new NCoverReportAction();

            // Minimum is only assigned when Min was given, and decimal.Parse throws on text that
            // is not a number.
            if (arguments[CommandLineArgument.Min] != null)
                action.Minimum = decimal.Parse(arguments[CommandLineArgument.Min]);
            action.ReportName = arguments[CommandLineArgument.Report];
            action.PublishDir = arguments[CommandLineArgument.Archive];
            // HighMark is split on semicolons, so "a;b" yields two entries.
            action.Actuals = arguments[CommandLineArgument.HighMark].Split(';');
            action.DebugOutput = System.Console.WriteLine;
            action.InfoOutput = System.Console.WriteLine;
            action.HistoryFile = arguments[CommandLineArgument.History];

            decimal coverage = action.Execute();

            // With Minimum 0.8, a coverage of 0.75 exits -2, 0.85 exits -1 and 0.9 exits 0.
            if (coverage < action.Minimum)
            {
                System.Console.Error.WriteLine(
                    string.Format(
                        "Test coverage has fallen below minimum standard of {0:P}, coverage now at {1:P}",
                            action.Minimum, coverage));
                System.Environment.Exit(-2);
            }
            else if (coverage < action.Minimum + 0.1m)
            {
                System.Console.Error.WriteLine(
                    string.Format(
                        "WARNING: Test coverage within 10% of {0:P} minimum (coverage now {1:P})",
                            action.Minimum, coverage));
                System.Environment.Exit(-1);
            }

            System.Environment.Exit(0);
       }
    }
}
