/*
 * Keeps a static two-way map between types and string names. A type's name is its full name, or a
 * non-empty RemoteClassAttribute alias. Registering an assembly walks its exported types once per
 * assembly full name. GetRegisteredClassName registers unknown types lazily, and RebaseClass
 * renames an already mapped type. Lookups by an unknown name return object or null rather than
 * throwing.
 */
using System;
using allalor.common.typeregistry;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace allalor.common.typeregistry
{
  public static class TypeRegistry
  {
    private static readonly HashSet<string> RegisteredAssemblies = new HashSet<string>();
    private static readonly Dictionary<string, Type> TypesByName= new Dictionary<string, Type>();
    private static readonly Dictionary<Type,string> NamesByType = new Dictionary<Type, string>();

    #region public members

    public static void RegisterAssemblies( params Assembly[] assemblies ) {
      foreach (var assembly in assemblies) {
        RegisterAssembly( assembly );
      }
    }

    public static void RegisterAssembly( Assembly assembly ) {
      // HashSet.Add returns false for an assembly name already seen, so each assembly's types are
      // scanned at most once.
      if ( !RegisteredAssemblies.Add( assembly.GetNameSafe().FullName ) ) {
        return;
      }

      IEnumerable<Type> exportedTypes;
      try {
        exportedTypes = assembly.GetExportedTypes();
      }
      catch (ReflectionTypeLoadException e) {
        // When some types fail to load, e.Types still holds those that loaded, with null in the
        // failed slots. That is why null entries are skipped below.
        exportedTypes = e.Types;
      }
      if ( exportedTypes == null ) {
        return;
      }
      foreach (var type in exportedTypes) {
        if (type == null) continue; // Seen at least once on some platforms
        RegisterType( type );
      }
    }

    public static string RegisterType(Type type)
    {
      string canonicalName = type.FullName;
      object[] attributes = type.GetCustomAttributes(typeof(RemoteClassAttribute), inherit: false);
      if (attributes.Any()) {
        var remoteClass = (RemoteClassAttribute)attributes[0];
        if ( remoteClass.alias != null && remoteClass.alias.Length > 0 ) {
          canonicalName = remoteClass.alias;
        }
      }

      string registeredName;
      // An existing mapping wins over the current alias. After RebaseClass, this returns the
      // rebased name, not the attribute or full name.
      if (NamesByType.TryGetValue(type, out registeredName))
      {
        return registeredName;
      }

      // If another type already holds this name, the name is returned but this type is not
      // recorded. For example, with two types aliased "Foo", the second gets "Foo", yet
      // GetTypeFromClassName("Foo") still yields the first.
      if (TypesByName.ContainsKey(canonicalName))
      {
        return canonicalName;
      }

      TypesByName.Add(canonicalName, type);
      NamesByType.Add(type, canonicalName);
      return canonicalName;
    }

    public static void RebaseClass(Type type, string newCanonicalName)
    {
      if (type == null) throw new ArgumentNullException("type");
      if (string.IsNullOrEmpty(newCanonicalName)) throw new ArgumentNullException("newCanonicalName");

      Type existingType; 
      // If the name already maps to this same type, nothing changes. If it maps to a different
      // type, an exception is thrown with both maps left untouched.
      if (TypesByName.TryGetValue(newCanonicalName, out existingType))
      {
        if (type == existingType) {
          return;
        }
        throw new InvalidOperationException(string.Format("Canonical name '{0}' already taken by type '{1}'.", newCanonicalName, existingType));
      }

      string oldCanonicalName;
      // The old name is removed from both maps, so it no longer resolves to this type.
      if (NamesByType.TryGetValue(type, out oldCanonicalName))
      {
        NamesByType.Remove(type);
        TypesByName.Remove(oldCanonicalName);
      }

      NamesByType.Add(type, newCanonicalName);
      TypesByName.Add(newCanonicalName, type);
    }

    public static string GetRegisteredClassName( Type type ) {
      if ( type == null ) {
        throw new ArgumentNullException( "type" );
      }

      // object is answered with its full name and is never added to the maps. This pairs with
      // GetTypeFromClassName, which falls back to object.
      if ( type == typeof(object) ) {
        return typeof(object).FullName;
      }

      string canonicalName;
      if ( NamesByType.TryGetValue( type, out canonicalName ) ) {
        return canonicalName;
      }

      return RegisterType( type );
    }

    public static Type GetTypeFromClassName( string className ) {
      if ( string.IsNullOrEmpty( className ) ) {
        throw new ArgumentNullException( "className" );
      }

      Type type;
      if ( TypesByName.TryGetValue( className, out type ) ) {
        return type;
      }
      // An unknown name yields typeof(object), not null or an exception.
      return typeof(object);
    }

    public static object CreateInstanceFromClassName( string className ) {
      if ( string.IsNullOrEmpty( className ) ) {
        throw new ArgumentNullException( "className" );
      }
      Type type;
      if ( !TypesByName.TryGetValue( className, out type ) ) {
        // An unknown name returns null. Otherwise the type needs a public parameterless
        // constructor, and any failure is rethrown as TypeLoadException with the cause as inner
        // exception.
        return null;
      }
      try {
        return Activator.CreateInstance( type );
      }
      catch ( Exception e ) {
        var message =
          string.Format(
            "Instantiation failed for Type={0}. Check innerException for details.",
            type);
        throw new TypeLoadException( message, e );
      }
    }

    #endregion

  }
}
