/*
 * Marks a class or struct, once and not for subclasses, with an optional alias that TypeRegistry
 * uses as its name.
 */
using System;

namespace allalor.common.typeregistry
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public class RemoteClassAttribute : Attribute {
        public RemoteClassAttribute() {
            alias = null;
        }

        public string alias { get; set; }
    }
}
