using System.ComponentModel;
using Ookii.CommandLine;

namespace Norlerex.Schraubkurve
{
    [Description("Sample command line application. The application parses the command line and prints the results, but otherwise does nothing and none of the arguments are actually used for anything.")]
    class ProgramArguments
    {
        [CommandLineArgument(IsRequired = false)]
        [Description("The data source.")]
        public string File { get; set; }

        [CommandLineArgument(IsRequired = false, DefaultValue = "english")]
        [Description("The language for the program.")]
        public string Language { get; set; }
    
        [CommandLineArgument(IsRequired=false, DefaultValue = 1)]
        [Description("The X position")]
        public int X { get; set; }
        
        [CommandLineArgument(IsRequired = false, DefaultValue = 1)]
        [Description("The Y position")]
        public int Y { get; set; }
        
        [CommandLineArgument(IsRequired = false, DefaultValue = 800)]
        [Description("The width of the dialog")]
        public int Width { get; set; }

        [CommandLineArgument(IsRequired = false, DefaultValue = 600)]
        [Description("The height of the dialog")]
        public int Height { get; set; }

        [CommandLineArgument(IsRequired = false, DefaultValue = false)]
        [Description("whether to show the file selection button")]
        public bool ShowFileBtn { get; set; }

		[CommandLineArgument(IsRequired = false)]
		[Description("file selection default Path")]
		public string FileBtnPath { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the Help argument was specified.
		/// </summary>
		/// <value>
		/// <see langword="true" /> if the Help argument was specified on the command line; otherwise, <see langword="false" />.
		/// </value>
		[CommandLineArgument]
        [Alias("?")]
        [Description("Displays this help message.")]
        public bool Help { get; set; }

        /// <summary>
        /// Parses the arguments and returns an instance of this class if successful, or null otherwise.
        /// </summary>
        /// <param name="args">The command line arguments.</param>
        public static ProgramArguments Create(string[] args)
        {
            // Parsing is driven by the CommandLineArgument attributes on this class; the defaults
            // given there apply when an argument is omitted.
            CommandLineParser parser = new CommandLineParser(typeof(ProgramArguments));
            // This handler cancels parsing when Help is seen, so Parse returns null and the usage
            // text is written below.
            parser.ArgumentParsed += CommandLineParser_ArgumentParsed;

            try
            {
                // A null result here means parsing was cancelled, which happens for Help; errors
                // arrive as CommandLineArgumentException instead.
                var arguments = parser.Parse(args) as ProgramArguments;

                if (arguments != null) return arguments;
            }
            catch (CommandLineArgumentException ex)
            {
                // LineWrappingTextWriter can be used to wrap long lines on the console.
                using (var writer = LineWrappingTextWriter.ForConsoleError())
                {
                    // Write an error indicating what went wrong.
                    writer.WriteLine(ex.Message);
                    writer.WriteLine();
                }
            }

            // Show the usage (command line argument help).
            var usageWriter = new WriteUsageOptions
            {
                IncludeDefaultValueInDescription = true,
                IncludeAliasInDescription = true
            };

            // Reached on both cancellation and parse errors, so any invalid input also prints the
            // full usage text before returning null.
            parser.WriteUsageToConsole(usageWriter);
            return null;
        }

        // The ArgumentParsed method allows for immediate processing of an argument when it is
        // encountered.
        static void CommandLineParser_ArgumentParsed(object sender, ArgumentParsedEventArgs e)
        {
            // Check if the Help argument was specified.
            if (e.Argument.ArgumentName == "Help")
            {
                // Cancel parsing to indicate that Main() should not continue execution.
                e.Cancel = true;
            }
        }
    }
}
