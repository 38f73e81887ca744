using System;
using System.IO;
using System.Reflection;
using ITestLibrary;

namespace Testing
{
    class LoadAndRun
    {
        // Event will use this function to load assemblies

        private static Assembly loadFailHandler(object source, ResolveEventArgs e)
        {
            string path = new AssemblyName(e.Name).Name;   // the path Load was given, without the display name's parts
            string filename = Path.GetFileName(path);    // since Load doesn't locate it
            Console.Write("\n  Resolving load failure for {0}", filename);
            return Assembly.LoadFile(path);
        }

        private LoadAndRun()
        {
            /*
             * When Load fails it raises an event.  The second argument
             * contains short name of assembly when Load failed.  In 
             * loadFailHandler you should call Assembly.LoadFile(name).
             */
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(loadFailHandler);
        }

        // This function will load test from path given by user

        private bool load(string path)
        {
            Console.Write("\n  retrieving assemblies from:\n  {0}\n", Path.GetFullPath(path));
            string[] files = Directory.GetFiles(Path.GetFullPath(path), "*.dll");
            if (files.Length == 0)
            { 
                Console.Write("\n  couldn't find assemblies");
                return false;
            }

            // we know there is at least one file

            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                Console.Write("\n  loading file \"{0}\"", fileName);
                Type[] types = null;
                try
                {
                    Assembly assem = Assembly.Load(file);
                    types = assem.GetTypes();
      
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // Run the tests among the types that did load
                    types = ex.Types;
                }

                foreach (Type t in types)
                {
                    // Kept as a guard because a partially loaded type array may hold null entries.
                    if (t == null)
                        continue;
                    ITest Obj = null;
                    // CreateInstance needs a concrete class with a public parameterless constructor
                    if (t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && typeof(ITest).IsAssignableFrom(t))
                    {
                        Console.Write("\n  type {0} implements interface {1}", t.Name, typeof(ITest).Name);
                        Obj = (ITest)Activator.CreateInstance(t);
                        if (Obj.test())
                            Console.Write("\n    test passed");
                        else
                            Console.Write("\n    test failed");
                    }
                }

                if (types.Length == 0)
                    Console.Write("\n  no exported types");

                Console.WriteLine();
            }
            // Always true at this point, since an empty folder already returned false.
            return files.Length > 0;
        }

        static void Main(string[] args)
        {
            Console.Write("\n  Demonstrating creation of type instances using reflection");
            Console.Write("\n ===========================================================");
            // Relative to the process working directory, which GetFullPath resolves against.
            string path = "../../../LibrariesToLoad/";

            LoadAndRun lar = new LoadAndRun();
            lar.load(path);
            Console.Write("\n\n");
        }
    }
}
