/*
 * Loads a search engine from an assembly path and returns one instance of the first type in it
 * whose direct base class is named ISearch. The instance is cached on the factory, so every later
 * call returns it whatever arguments are passed, including a different index folder. Any exception
 * during loading or creation is logged, and the method then returns whatever is cached, which is
 * null after a first failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using log4net;

namespace PrinoVex.ISearch 
{
    public class SearchFactory
    {
        private ISearch ObjSearch = null;
        private static object lockObject = new object();
        private static ILog ObjLogger = LogManager.GetLogger("");

        public ISearch GetSearcher(string AssemblyPath, string IndexFolderPath)
        {
            try
            {
                if (ObjSearch == null) 
                {
				    if(string.IsNullOrEmpty(AssemblyPath))
				    {
                        ObjLogger.Error("GetSearcher Class -> GetLogger :: AssemblyPath is null ");
					    return null;
                    }
                    System.Reflection.Assembly activeSXASM = null;
                    // Reuses an assembly already loaded from the same location, matched by exact
                    // string comparison. Location throws for dynamic assemblies, hence the catch
                    // around each assembly. If several assemblies match, the last one wins.
                    foreach (System.Reflection.Assembly tASM in System.AppDomain.CurrentDomain.GetAssemblies())
                    {
                        try
                        {
                            if (tASM.Location == AssemblyPath)
                            {
                                activeSXASM = tASM;
                            }
                        }
                        catch (Exception) { }
                    }
                    if (activeSXASM == null) activeSXASM = System.Reflection.Assembly.LoadFrom(AssemblyPath);
                    System.Type[] cTypes = activeSXASM.GetTypes();
                    System.Type SearchType = null;
                    // Only the base type's simple name is checked, so a class two levels below
                    // ISearch is skipped, and GetTypes order decides which match is taken. If
                    // nothing matches, SearchType stays null, CreateInstance throws, and the catch
                    // logs the error.
                    foreach(System.Type tSingleType in cTypes){
                        if(tSingleType.BaseType != null)
                        {
                            if(tSingleType.BaseType.Name == "ISearch")
                            {
                                SearchType = tSingleType;
                                break;
                            }
                        }
                    }
                    // The lock object is static and shared by every factory, but only the creation
                    // and the path assignment run inside it.
                    lock (lockObject)
                    {
                        ObjSearch = (ISearch)System.Activator.CreateInstance(SearchType);
                        ObjSearch.IndexPath = IndexFolderPath;
                    }
                    if (ObjSearch == null)
                    {
                        ObjLogger.Error("ExportFactory Class -> GetSearcher :: Unable to instantiate IExporter class ");
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                ObjLogger.Error("SearchFactory Class -> GetSearcher :: " + ex.Message);
                ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            return ObjSearch;
        }
    }
}
