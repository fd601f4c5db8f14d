using System;
using System.IO;
using Xunit;

namespace Norlerex.Schraubkurve.Tests
{
    public class ArgumentsTests
    {
        [Fact]
        public void TheArgumentsThePlugInPasses_AreRead_AndOmittedOnesTakeTheirDefaults()
        {
            var args = ProgramArguments.Create(new[]
            {
                "/File:C:\\data\\curve.dat", "/Language:Deutsch", "/X:5", "/Y:6", "/Width:700", "/Height:500",
                "/ShowFileBtn:True", "/FileBtnPath:C:\\data"
            });

            Assert.Equal("C:\\data\\curve.dat", args.File);
            Assert.Equal("Deutsch", args.Language);
            Assert.Equal((5, 6, 700, 500), (args.X, args.Y, args.Width, args.Height));
            Assert.True(args.ShowFileBtn);
            Assert.Equal("C:\\data", args.FileBtnPath);

            var defaults = ProgramArguments.Create(new[] { "-file", "a.dat" });
            Assert.Equal("a.dat", defaults.File);
            Assert.Equal("english", defaults.Language);
            Assert.Equal((1, 1, 800, 600), (defaults.X, defaults.Y, defaults.Width, defaults.Height));
            Assert.False(defaults.ShowFileBtn);
        }

        [Theory]
        [InlineData("/?", "")]
        [InlineData("/Help", "")]
        [InlineData("/X:abc", "'X'")]
        [InlineData("/Colour:red", "'Colour'")]
        [InlineData("curve.dat", "curve.dat")]
        public void HelpAndInvalidArguments_PrintTheUsage_AndGiveNoArguments(string arg, string error)
        {
            var output = new StringWriter();
            var errors = new StringWriter();
            TextWriter oldOut = Console.Out, oldError = Console.Error;
            Console.SetOut(output);
            Console.SetError(errors);
            try
            {
                Assert.Null(ProgramArguments.Create(new[] { "/Width:700", arg }));
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetError(oldError);
            }

            Assert.Contains("/FileBtnPath <String>", output.ToString());
            Assert.Contains("Default value: 800.", output.ToString());
            if (error == "") Assert.Equal("", errors.ToString());
            else Assert.Contains(error, errors.ToString());
        }
    }
}
