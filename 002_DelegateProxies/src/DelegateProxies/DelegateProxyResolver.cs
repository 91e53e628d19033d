/*
 * Resolves a type in this assembly's manifest module from typeToken plus a fixed offset, then sets
 * each of its public static fields to a delegate of that type, bound to the method whose token is
 * the field's own metadata token plus another fixed offset.
 */
using System;
using System.Reflection;

namespace DelegateProxies
{
   internal class DelegateProxyResolver
    {
        internal delegate void ObjectAction(object o);
        internal static Module ManifestModule = typeof(DelegateProxyResolver).Assembly.ManifestModule;
        internal static void ResolveDelegates(int typeToken)
        {
            Type type = ManifestModule.ResolveType(33554432 + typeToken);
            foreach (FieldInfo field in type.GetFields())
            {
                MethodInfo method = (MethodInfo)ManifestModule.ResolveMethod(field.MetadataToken + 100663296);
                field.SetValue(null, Delegate.CreateDelegate(type, method));
            }
        }
    }
}
