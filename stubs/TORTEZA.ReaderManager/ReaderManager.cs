// Stands in for the maker's TORTEZA.ReaderManager library: loads a reader plug-in by path and
// creates its reader.
using System;
using System.IO;
using System.Reflection;

namespace TORTEZA.ReaderManager
{
    public class ReaderManager
    {
        /// <summary>
        /// Loads the assembly at p_strDllPath and creates the class p_strClassName (full or short
        /// name). A reader factory (IReaderFactory2) is asked for its reader through the
        /// CreateInstance overload that takes p_objArgs; any other class is constructed with
        /// p_objArgs. Throws when the assembly, class or a matching method is missing.
        /// </summary>
        public object GetReader(string p_strDllPath, string p_strClassName, object[] p_objArgs)
        {
            if (!File.Exists(p_strDllPath))
                p_strDllPath = p_strDllPath.Replace('\\', Path.DirectorySeparatorChar);
            Assembly objAssembly = Assembly.LoadFrom(p_strDllPath);
            Type objType = objAssembly.GetType(p_strClassName);
            if (objType == null)
            {
                foreach (Type objCandidate in objAssembly.GetTypes())
                {
                    if (objCandidate.Name == p_strClassName)
                    {
                        objType = objCandidate;
                        break;
                    }
                }
            }
            if (objType == null)
                throw new TypeLoadException(p_strClassName + " not found in " + p_strDllPath);

            if (!typeof(IReaderFactory2).IsAssignableFrom(objType))
                return Activator.CreateInstance(objType, p_objArgs);

            Type[] arrArgTypes = new Type[p_objArgs.Length];
            for (int i = 0; i < p_objArgs.Length; i++)
                arrArgTypes[i] = p_objArgs[i] == null ? typeof(object) : p_objArgs[i].GetType();
            MethodInfo objCreate = objType.GetMethod("CreateInstance", arrArgTypes);
            if (objCreate == null)
                throw new MissingMethodException(objType.FullName, "CreateInstance");
            object objFactory = Activator.CreateInstance(objType);
            return objCreate.Invoke(objFactory, p_objArgs);
        }
    }
}
