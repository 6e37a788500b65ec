/*
 * Console prompt helpers that keep asking until the typed line is acceptable: an integer within a
 * range, a yes/no answer, or a numbered menu entry. Menu and yes/no prompts share one loop that
 * repeats the whole question after each rejected line. The integer prompt prints its question once
 * and prints only error lines on retries.
 */
using System;
using System.Linq;
using System.Text;

namespace Minoza.DiagnosticFoundation.Profiling
{
    public static class ConsoleAsker
    {
        private const string PressEnterToFormat = "Press 'enter' to {0} : ";
        private const string ConfirmationQuestionFormat = "{0}  (y = yes, n = no) : ";
        private const string YesShort = "y";
        private const string YesLong = "yes";
        private const string NoShort = "n";
        private const string NoLong = "no";
        private const string QuestionFormat = "{0} : ";
        private const string IdFormat = " - {0} : {1}";
        private const string InvalidInputError = "Invalid input.";
        private const string OutOfRangeFormatableError = "Out of range input : must be within {0} and {1}.";

        public static void AskEnterConfirmation(string actionToContinue)
        {
            Console.Write(String.Format(PressEnterToFormat, actionToContinue));
            Console.ReadLine();
        }

        /// <summary>
        /// With int.MinValue and int.MaxValue as the bounds, any text that parses as an int is
        /// accepted.
        /// </summary>
        public static int AskTimeSpan(string question)
        {
            return AskTimeSpan(question, int.MinValue, int.MaxValue);
        }

        public static int AskTimeSpan(string question, int minimum, int maximum)
        {
            int value = 0;
            Console.Write(String.Format(QuestionFormat, question));
            bool valid = false;
            while (!valid)
            {
                bool couldParse = int.TryParse(Console.ReadLine(), out value);
                if (!couldParse)
                {
                    Console.WriteLine(InvalidInputError);
                    continue;
                }
                // Both bounds are inclusive. A parse failure skips the range check and reads the
                // next line.
                valid = value >= minimum && value <= maximum;
                if (!valid)
                    Console.WriteLine(FormatOutOfRangeInput(minimum, maximum));
            }
            Console.WriteLine();
            return value;
        }

        public static bool AskYesNo(string question)
        {
            // The valid answers are matched exactly and with case, so "Y" or "Yes" is rejected and
            // the question is asked again. The case-insensitive comparison then maps "y" and "yes"
            // to true and "n" and "no" to false.
            string result = AskValid(String.Format(ConfirmationQuestionFormat, question), new string[] {"y", "yes", "n", "no"});
            return string.Compare(result, "y", true) == 0 || string.Compare(result, "yes", true) == 0;
        }

        public static int AskChoice(string question, string[] choices)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(String.Format(QuestionFormat, question));
            int choiceIndex = 0;
            string[] indices = new string[choices.Count()];
            foreach(string c in choices )
            {
                // Menu numbers start at 1, and only they are accepted as input. The chosen number
                // is turned back into a zero-based index, so with choices {"a","b"} typing 2
                // returns 1.
                indices[choiceIndex] = (choiceIndex + 1).ToString();
                builder.Append(String.Format(IdFormat, indices[choiceIndex], c));
                builder.AppendLine();
                ++choiceIndex;
            }

            string result = AskValid(builder.ToString(), indices);
            return int.Parse(result) - 1;
        }

        private static string AskValid(string question, string[] expectedValues)
        {
            string result = null;
            bool valid = false;
            while (!valid)
            {
                Console.Write(question);
                result = Console.ReadLine();
                valid = expectedValues.Contains(result);
                if (!valid)
                    Console.WriteLine(InvalidInputError);
            }
            return result;
        }

        private static string FormatOutOfRangeInput(object minimum, object maximum)
        {
            return String.Format(OutOfRangeFormatableError, minimum, maximum);
        }
    }
}
