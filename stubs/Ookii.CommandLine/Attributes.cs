// Stand-in for the Ookii.CommandLine 2.x package (not served): the attributes and exception the product calls.
using System;

namespace Ookii.CommandLine
{
    /// <summary>Marks a property as a named argument, given as /Name:value, -Name:value or /Name value.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CommandLineArgumentAttribute : Attribute
    {
        public bool IsRequired { get; set; }

        /// <summary>Value the property gets when the argument is not given.</summary>
        public object DefaultValue { get; set; }
    }

    /// <summary>A second name of an argument, e.g. "?" for Help.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class AliasAttribute : Attribute
    {
        public AliasAttribute(string alias) => Alias = alias;

        public string Alias { get; }
    }

    public class CommandLineArgumentException : Exception
    {
        public CommandLineArgumentException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    public class WriteUsageOptions
    {
        public bool IncludeDefaultValueInDescription { get; set; }

        public bool IncludeAliasInDescription { get; set; }
    }
}
