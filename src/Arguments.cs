/*
 * Parses /Name:value tokens into values keyed by enum flag, accepting only flags set in
 * ValidArguments, which must be set before Parse; the indexer then returns each value or null.
 */
using System;
using System.Collections.Generic;

namespace NCover.Utilities
{
    [Flags]
    public enum CommandLineArgument
    {
        ResultFile = 1, Min = 2, Report = 4, HighMark = 8, History = 16, Archive = 32
    }

    public class Arguments
    {
        private readonly Dictionary<CommandLineArgument, string> values = new();

        public CommandLineArgument ValidArguments { get; set; }

        public string this[CommandLineArgument argument]
        {
            get { return values.TryGetValue(argument, out string value) ? value : null; }
        }

        public void Parse(string[] args)
        {
            foreach (string arg in args)
            {
                // Case is ignored and the colon is required, so /min:80 yields Min, and a token
                // with no allowed match yields 0.
                var name = Array.Find(Enum.GetValues<CommandLineArgument>(),
                    a => (a & ValidArguments) != 0 && arg.StartsWith("/" + a + ":", StringComparison.OrdinalIgnoreCase));
                if (name == 0)
                    throw new ArgumentException("Unknown argument: " + arg);
                // Skips the slash and colon; a repeated argument keeps its last value.
                values[name] = arg.Substring(name.ToString().Length + 2);
            }
        }
    }
}
