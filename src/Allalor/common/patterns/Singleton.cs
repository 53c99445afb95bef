/*
 * Gives each subclass T one shared instance, reached through Instance.
 */
using System;
using allalor.common.utils;

namespace allalor.common.patterns
{
    public abstract class Singleton<T> : Singleton where T : Singleton {

        [Obsolete("Use 'Instance' instead.")]
        public static T instance {
            get { return Instance; }
        }

        public static T Instance
        {
            get { return Supplier.Value; }
        }

        /// <summary>
        /// Activator.CreateInstance is called with nonPublic true, so T can keep its constructor
        /// protected or private.
        /// </summary>
        private static readonly Supplier<T> Supplier = Suppliers.Memoize(() => (T) Activator.CreateInstance(typeof(T), true));   
    }

    public abstract class Singleton 
    {
        protected Singleton() {}
    }
}
