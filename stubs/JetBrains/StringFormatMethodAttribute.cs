// Stand-in for the JetBrains code annotations (repackaged): StringFormatMethod.
using System;

namespace Repackaged.JetBrains.Annotations
{
    /// <summary>Marks a method whose named parameter is a composite format string.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Delegate)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        public string FormatParameterName { get; private set; }
    }
}
