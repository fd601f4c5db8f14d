// Stand-in for the Ookii.CommandLine 2.x package (not served): a writer that wraps long lines at the console width.
using System;
using System.IO;
using System.Text;

namespace Ookii.CommandLine
{
    public class LineWrappingTextWriter : TextWriter
    {
        private readonly TextWriter BaseWriter;
        private readonly int MaximumLineLength;
        private readonly StringBuilder Line = new StringBuilder();

        public LineWrappingTextWriter(TextWriter baseWriter, int maximumLineLength)
        {
            BaseWriter = baseWriter;
            MaximumLineLength = maximumLineLength;
        }

        public override Encoding Encoding => BaseWriter.Encoding;

        public static LineWrappingTextWriter ForConsoleError() => new LineWrappingTextWriter(Console.Error, ConsoleWidth());

        public static LineWrappingTextWriter ForConsoleOut() => new LineWrappingTextWriter(Console.Out, ConsoleWidth());

        public override void Write(char value)
        {
            if (value == '\r')
                return;
            if (value != '\n')
            {
                Line.Append(value);
                return;
            }

            // Breaks at the last space before the limit, or hard at the limit; the indent of the line is kept.
            var indent = Line.ToString().Length - Line.ToString().TrimStart(' ').Length;
            var text = Line.ToString();
            while (text.Length > MaximumLineLength && MaximumLineLength > indent + 1)
            {
                var cut = text.LastIndexOf(' ', MaximumLineLength, MaximumLineLength - indent);
                if (cut <= indent)
                    cut = MaximumLineLength;
                BaseWriter.WriteLine(text.Substring(0, cut).TrimEnd());
                text = new string(' ', indent) + text.Substring(cut).TrimStart(' ');
            }

            BaseWriter.WriteLine(text);
            Line.Clear();
        }

        public override void Flush()
        {
            if (Line.Length > 0)
                Write('\n');
            BaseWriter.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Flush();
            base.Dispose(disposing);
        }

        private static int ConsoleWidth()
        {
            try
            {
                return Console.IsOutputRedirected || Console.WindowWidth <= 0 ? 80 : Console.WindowWidth - 1;
            }
            catch (IOException)
            {
                return 80;
            }
        }
    }
}
