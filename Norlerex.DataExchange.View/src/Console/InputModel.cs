using System;

namespace Norlerex.DataExchange.View.Console
{
    /// <summary>
    /// Console arguments: input=&lt;file or folder&gt; output=&lt;extension&gt; outputdir=&lt;folder&gt;.
    /// </summary>
    public class InputModel
    {
        public string Input { get; set; }

        public string Output { get; set; }

        public string Outputdir { get; set; }
    }

    public static class InputModelSetup
    {
        /// <summary>
        /// Takes name=value arguments, names ignoring case; true when all three are given.
        /// </summary>
        public static bool SetUpInputModel(string[] args, InputModel model)
        {
            foreach (string arg in args)
            {
                string[] pair = arg.Split(new[] { '=' }, 2);
                string value = pair.Length == 2 ? pair[1].Trim('"') : null;
                switch (pair[0].TrimStart('-', '/').ToLowerInvariant())
                {
                    case "input":
                        model.Input = value;
                        break;
                    case "output":
                        model.Output = value;
                        break;
                    case "outputdir":
                        model.Outputdir = value;
                        break;
                }
            }

            return !string.IsNullOrEmpty(model.Input) && !string.IsNullOrEmpty(model.Output) && !string.IsNullOrEmpty(model.Outputdir);
        }
    }
}
