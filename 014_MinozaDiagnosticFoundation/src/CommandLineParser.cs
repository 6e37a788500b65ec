/*
 * Parses command-line arguments into an options object of type T with the CommandLine library,
 * then runs a validation function supplied by the caller. Parse errors are printed under a heading
 * and thrown as an ArgumentException. Validation messages are printed under a warning heading
 * without stopping. On success the parsed options are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommandLine;

namespace Minoza.DiagnosticFoundation
{
    public static class  CommandLineParser<T> where T : new()
    {
        private const string CommandLineErrorTitle = "COMMAND LINE ERRORS";
        private const string CommandLineWarningTitle = "COMMAND LINE WARNING";

        public static T Parse(string[] args, Func<T, List<string>> validateOptions)
        {
            // Parsing "--help" makes the default parser write the usage text, so usage is shown on
            // every call before the real arguments are parsed.
            Parser.Default.ParseArguments<T>(new[] {"--help"}); // Triggers shows usage
            var parserResult = Parser.Default.ParseArguments<T>(args);
            T options = default(T);
            if (parserResult.Tag == ParserResultType.Parsed)
            {
                options = ((Parsed<T>)parserResult).Value;
                // validateOptions returns warning messages. A null or empty list prints nothing.
                HandleWarnings(validateOptions(options));
            }
            else
                HandleErrors(((NotParsed<T>)parserResult).Errors);

            return options;
        }

        private static void HandleErrors(IEnumerable<Error> result)
        {
            var errors = GetErrors(result);
            // A failure that yields no errors returns without throwing, and Parse then
            // returns default(T).
            if (errors.Count == 0)
                return;

            // The heading goes first, so the printed and thrown message reads "COMMAND LINE
            // ERRORS" followed by one error per line.
            errors.Insert(0, CommandLineErrorTitle);
            var message = MergeLines(errors);
            Console.WriteLine(message);
            throw new ArgumentException(message);
        }

        private static List<string> GetErrors(IEnumerable<Error> result)
        {
            return result.Select(error => error.ToString()).ToList();
        }

        private static string MergeLines(IEnumerable<string> lines)
        {
            var builder = new StringBuilder();
            foreach (var line in lines)
            {
                builder.Append(line);
                builder.AppendLine();
            }
            return builder.ToString();
        }

        private static void HandleWarnings(IList<string> messages)
        {
            if (messages == null || messages.Count <= 0)
                return;

            messages.Insert(0, CommandLineWarningTitle);
            Console.WriteLine(MergeLines(messages));
        }
    }
}
