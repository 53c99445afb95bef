/*
 * Copies values from one object to another by matching member names. Public instance fields and
 * readable, non-indexed properties of the source are read into a name-to-value dictionary first.
 * The target's public members with the same names are then assigned from that snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace allalor.common.objectutils
{
  public static class ObjectUtils
  {
    public static void CopyMembersValue( object from, object to )
    {
      // Both arguments are checked up front, before any member is read, so a null argument fails
      // before anything is copied.
      if ( from == null ) {
        throw new ArgumentNullException( "from" );
      }
      if ( to == null ) {
        throw new ArgumentNullException( "to" );
      }
      var fromMembers = new Dictionary<string,object>();
      var fromType = from.GetType();
      var toType = to.GetType();
      var membersFrom = fromType.GetMembers( BindingFlags.Public | BindingFlags.Instance );
      foreach (var memberFrom in membersFrom) {
        if (memberFrom is FieldInfo) {
          var fieldInfoFrom = (FieldInfo) memberFrom;
          var fromValue = fieldInfoFrom.GetValue( from );
          fromMembers.Add( fieldInfoFrom.Name, fromValue );
        } else if (memberFrom is PropertyInfo) {
          var propertyInfoFrom = (PropertyInfo) memberFrom;
          // Indexers are skipped because reading them needs index arguments. Write-only properties
          // are skipped because there is nothing to read.
          if ( propertyInfoFrom.CanRead && propertyInfoFrom.GetIndexParameters().Length == 0 ) {
            var fromValue = propertyInfoFrom.GetGetMethod().Invoke( from, null );
            fromMembers.Add( propertyInfoFrom.Name, fromValue );
          }
        }
      }

      var membersTo = toType.GetMembers();
      foreach (var memberTo in membersTo) {
        var memberName = memberTo.Name;
        // Source members with no same-named target member are ignored. Values are assigned as-is
        // without conversion, so a field or property whose type cannot accept the source value
        // makes SetValue throw. Target properties without a setter are skipped.
        if ( fromMembers.ContainsKey( memberName ) ) {
          var valueFrom = fromMembers[memberName];
          if (memberTo is FieldInfo) {
            var fieldInfoTo = (FieldInfo) memberTo;
            fieldInfoTo.SetValue( to, valueFrom );
          } else if (memberTo is PropertyInfo) {
            var propertyInfoTo = (PropertyInfo) memberTo;
            if ( propertyInfoTo.CanWrite ) {
              propertyInfoTo.SetValue( to, valueFrom, null );
            }
          }
        }
      }
    }
  }
}
