using System;

namespace Allalor.Igloo.CheatManager
{
    /// <summary>
    /// Marks a static method (or property) as a cheat: its category, its title, whether it is the
    /// validation of its category (a static bool method that tells whether the category shows),
    /// the default values of its parameters and its order in the category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public class CheatAttribute : Attribute
    {
        public CheatAttribute(string aCategory, string aTitle, bool aIsValidation = false, object[] aDefaultParameters = null, int aOrder = 0)
        {
            Category = aCategory;
            Title = aTitle;
            IsValidation = aIsValidation;
            DefaultParameters = aDefaultParameters;
            Order = aOrder;
        }

        public string Category { get; private set; }
        public string Title { get; private set; }
        public bool IsValidation { get; private set; }
        public object[] DefaultParameters { get; private set; }
        public int Order { get; private set; }

        /// <summary>
        /// The name of the category the attribute belongs to.
        /// </summary>
        public string Name { get { return Category; } }
    }
}
