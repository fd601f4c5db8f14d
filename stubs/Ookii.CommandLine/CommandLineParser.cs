// Stand-in for the Ookii.CommandLine 2.x package (not served): a small parser for the members the product calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Ookii.CommandLine
{
    /// <summary>One argument of the arguments type: a public property with <see cref="CommandLineArgumentAttribute"/>.</summary>
    public sealed class CommandLineArgument
    {
        internal CommandLineArgument(PropertyInfo property, CommandLineArgumentAttribute attribute)
        {
            Property = property;
            Attribute = attribute;
            Aliases = property.GetCustomAttributes<AliasAttribute>().Select(a => a.Alias).ToArray();
            Description = property.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }

        public string ArgumentName => Property.Name;

        internal PropertyInfo Property { get; }

        internal CommandLineArgumentAttribute Attribute { get; }

        internal string[] Aliases { get; }

        internal string Description { get; }

        internal bool IsSwitch => Property.PropertyType == typeof(bool);

        internal object Convert(string value)
        {
            try
            {
                return TypeDescriptor.GetConverter(Property.PropertyType).ConvertFromInvariantString(value);
            }
            catch (Exception e)
            {
                throw new CommandLineArgumentException($"The value provided for the argument '{ArgumentName}' was invalid.", e);
            }
        }
    }

    public class ArgumentParsedEventArgs : EventArgs
    {
        public ArgumentParsedEventArgs(CommandLineArgument argument, object value)
        {
            Argument = argument;
            Value = value;
        }

        public CommandLineArgument Argument { get; }

        public object Value { get; }

        /// <summary>Set to stop parsing; Parse then returns null.</summary>
        public bool Cancel { get; set; }
    }

    public class CommandLineParser
    {
        private readonly Type ArgumentsType;
        private readonly List<CommandLineArgument> Arguments;

        public CommandLineParser(Type argumentsType)
        {
            ArgumentsType = argumentsType;
            Arguments = argumentsType.GetProperties()
                .Select(p => new { p, a = p.GetCustomAttribute<CommandLineArgumentAttribute>() })
                .Where(x => x.a != null)
                .Select(x => new CommandLineArgument(x.p, x.a))
                .ToList();
        }

        public event EventHandler<ArgumentParsedEventArgs> ArgumentParsed;

        /// <summary>
        /// Returns a new arguments object, or null when a handler of <see cref="ArgumentParsed"/> cancels.
        /// Unknown, repeated, missing required, positional or unconvertible arguments throw
        /// <see cref="CommandLineArgumentException"/>.
        /// </summary>
        public object Parse(string[] args)
        {
            var result = Activator.CreateInstance(ArgumentsType, true);
            var given = new HashSet<CommandLineArgument>();
            for (var i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                if (arg.Length < 2 || (arg[0] != '/' && arg[0] != '-'))
                    throw new CommandLineArgumentException($"Too many arguments: '{arg}'.");

                var colon = arg.IndexOf(':');
                var name = colon < 0 ? arg.Substring(1) : arg.Substring(1, colon - 1);
                var argument = Find(name) ?? throw new CommandLineArgumentException($"Unknown argument name '{name}'.");
                if (!given.Add(argument))
                    throw new CommandLineArgumentException($"The argument '{argument.ArgumentName}' was supplied more than once.");

                string text = colon >= 0 ? arg.Substring(colon + 1) : null;
                if (text == null && !argument.IsSwitch)
                {
                    if (++i >= args.Length)
                        throw new CommandLineArgumentException($"No value was supplied for the argument '{argument.ArgumentName}'.");
                    text = args[i];
                }

                var value = text == null ? true : argument.Convert(text);
                argument.Property.SetValue(result, value);

                var e = new ArgumentParsedEventArgs(argument, value);
                ArgumentParsed?.Invoke(this, e);
                if (e.Cancel)
                    return null;
            }

            foreach (var argument in Arguments.Where(a => !given.Contains(a)))
            {
                if (argument.Attribute.IsRequired)
                    throw new CommandLineArgumentException($"The required argument '{argument.ArgumentName}' was not supplied.");
                if (argument.Attribute.DefaultValue != null)
                {
                    var value = argument.Attribute.DefaultValue;
                    argument.Property.SetValue(result, value is string s && argument.Property.PropertyType != typeof(string) ? argument.Convert(s) : value);
                }
            }

            return result;
        }

        public void WriteUsageToConsole(WriteUsageOptions options)
        {
            using (var writer = LineWrappingTextWriter.ForConsoleOut())
                WriteUsage(writer, options);
        }

        public void WriteUsage(TextWriter writer, WriteUsageOptions options)
        {
            var description = ArgumentsType.GetCustomAttribute<DescriptionAttribute>()?.Description;
            if (!string.IsNullOrEmpty(description))
            {
                writer.WriteLine(description);
                writer.WriteLine();
            }

            var exe = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()?.Location ?? ArgumentsType.Assembly.Location);
            writer.WriteLine("Usage: " + exe + " " + string.Join(" ", Arguments.Select(a =>
            {
                var usage = "/" + a.ArgumentName + (a.IsSwitch ? "" : " <" + a.Property.PropertyType.Name + ">");
                return a.Attribute.IsRequired ? usage : "[" + usage + "]";
            })));
            writer.WriteLine();

            foreach (var a in Arguments)
            {
                var text = a.Description;
                if (options.IncludeAliasInDescription && a.Aliases.Length > 0)
                    text += " Alias: " + string.Join(", ", a.Aliases) + ".";
                if (options.IncludeDefaultValueInDescription && a.Attribute.DefaultValue != null)
                    text += " Default value: " + a.Attribute.DefaultValue + ".";
                writer.WriteLine("    /" + a.ArgumentName + " <" + a.Property.PropertyType.Name + ">");
                writer.WriteLine("        " + text);
                writer.WriteLine();
            }
        }

        private CommandLineArgument Find(string name) =>
            Arguments.FirstOrDefault(a => string.Equals(a.ArgumentName, name, StringComparison.OrdinalIgnoreCase)
                                          || a.Aliases.Any(alias => string.Equals(alias, name, StringComparison.OrdinalIgnoreCase)));
    }
}
