/*
 * Wires GameObjects and components chosen in the Inspector into the jalriNor.Ioc Injector. Awake
 * registers exporters under a string key, either whole GameObjects or a component looked up by
 * type name. Start registers importers: either every component on a GameObject, or one named
 * member of a component that is filled under a key. OnDestroy unregisters importers first, then
 * exporters. Because Unity runs Awake on the objects in a loaded scene before any Start, exports
 * from one UnityInjector are in place before another's imports are added.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity.GameObjects;

/// <summary>
/// Unity引擎下的依赖注入
/// </summary>
public class UnityInjector : MonoBehaviour
{
    /// <summary>
    /// Exports the whole GameObject under goName. When goName is empty, Awake overwrites it with
    /// the GameObject's name, so the serialized entry itself keeps that name afterwards.
    /// </summary>
    [System.Serializable]
    public class GoExporter
    {
        public string goName;
        public GameObject go;
    }
    /// <summary>
    /// Exports the component that GetComponentOrNew returns for the type name compType on go, keyed
    /// by goName, which defaults to go.name as in GoExporter.
    /// </summary>
    [System.Serializable]
    public class CompExporter
    {
        public string goName;
        public string compType;
        public GameObject go;
    }
    /// <summary>
    /// Start hands every component on go to Injector.Add, and OnDestroy hands each one to
    /// Injector.Remove; goName is not read by this class.
    /// </summary>
    [System.Serializable]
    public class GoImporter
    {
        public string goName;
        public GameObject go;
    }
    /// <summary>
    /// Used only when go is set and all three strings are non-empty. goName is the import key, and
    /// compMemberType is the member name looked up by reflection on the component.
    /// </summary>
    [System.Serializable]
    public class CompImporter
    {
        public string goName;
        public string compType;
        public string compMemberType;
        public GameObject go;
    }

    /// <summary>
    /// When true, Awake and Start register nothing, but OnDestroy still runs all of its removal
    /// loops.
    /// </summary>
    public bool inited;

    public List<GoExporter> goExporters;

    public List<CompExporter> compExporters;

    public List<GoImporter> goImporters;

    public List<CompImporter> compImporters;

    /// <summary>
    /// Each list is read through Count, so a null list throws here. An entry with no go is skipped
    /// silently.
    /// </summary>
    public void Awake()
    {
        if (!inited)
        {
            for (int i = 0; i < goExporters.Count; i++)
            {
                var goExporter = goExporters[i];
                if (goExporter.go != null)
                {
                    var exportAttribute = new jalriNor.Ioc.Injectors.Exports.ExportAttribute();
                    // For example, a GameObject named "Player" with an empty goName is exported
                    // under the key "Player".
                    if (string.IsNullOrEmpty(goExporter.goName))
                    {
                        goExporter.goName = goExporter.go.name;
                    }
                    exportAttribute.Key = goExporter.goName;
                    jalriNor.Ioc.Injectors.Injector.AddExporter(goExporter.go, exportAttribute);
                }
            }
            for (int i = 0; i < compExporters.Count; i++)
            {
                var compExporter = compExporters[i];
                if (compExporter.go != null)
                {
                    var exportAttribute = new jalriNor.Ioc.Injectors.Exports.ExportAttribute();
                    if (string.IsNullOrEmpty(compExporter.goName))
                    {
                        compExporter.goName = compExporter.go.name;
                    }
                    exportAttribute.Key = compExporter.goName;
                    // The component comes from the type-name string, so a misspelled compType is
                    // only found at run time.
                    Component component = compExporter.go.GetComponentOrNew(compExporter.compType);
                    jalriNor.Ioc.Injectors.Injector.AddExporter(component, exportAttribute);
                }
            }
        }
    }
    
    public void Start()
    {
        if (!inited)
        {
            for (int i = 0; i < goImporters.Count; i++)
            {
                var goImporter = goImporters[i];
                if (goImporter.go != null)
                {
                    // GetComponents(typeof(Component)) returns every component on the object,
                    // Transform included, so all of them go to the Injector.
                    var comps = goImporter.go.GetComponents(typeof(Component));
                    for (int j = 0; j < comps.Length; j++)
                    {
                        jalriNor.Ioc.Injectors.Injector.Add(comps[j]);
                    }
                }
            }

            for (int i = 0; i < compImporters.Count; i++)
            {
                var compImporter = compImporters[i];
                // A partly filled entry is skipped here, and OnDestroy applies the same test, so
                // the same entries are added and removed.
                if (compImporter.go != null &&
                    !string.IsNullOrEmpty(compImporter.goName) &&
                    !string.IsNullOrEmpty(compImporter.compType) &&
                    !string.IsNullOrEmpty(compImporter.compMemberType))
                {
                    var importAttribute = new jalriNor.Ioc.Injectors.Imports.ImportAttribute();
                    importAttribute.Key = compImporter.goName;
                    var component = compImporter.go.GetComponentOrNew(compImporter.compType);
                    // GetMember returns every member with that name, and only the first is used.
                    // When nothing matches, the array is empty and indexing it throws
                    // IndexOutOfRangeException.
                    var memberInfo = component.GetType().GetMember(compImporter.compMemberType)[0];
                    jalriNor.Ioc.Injectors.Injector.AddImporter(component, memberInfo, importAttribute);
                }
            }
        }
    }

    /// <summary>
    /// Removal runs in the opposite order to registration: importers first, then exporters.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < goImporters.Count; i++)
        {
            var goImporter = goImporters[i];
            if (goImporter.go != null)
            {
                var comps = goImporter.go.GetComponents(typeof(Component));
                for (int j = 0; j < comps.Length; j++)
                {
                    jalriNor.Ioc.Injectors.Injector.Remove(comps[j]);
                }
            }
        }

        for (int i = 0; i < compImporters.Count; i++)
        {
            var compImporter = compImporters[i];
            if (compImporter.go != null &&
                !string.IsNullOrEmpty(compImporter.goName) &&
                !string.IsNullOrEmpty(compImporter.compType) &&
                !string.IsNullOrEmpty(compImporter.compMemberType))
            {
                // Resolves the component the same way Start did, so RemoveImporter receives the
                // instance that was registered.
                var component = compImporter.go.GetComponentOrNew(compImporter.compType);
                jalriNor.Ioc.Injectors.Injector.RemoveImporter(component);
            }
        }

        for (int i = 0; i < goExporters.Count; i++)
        {
            var goExporter = goExporters[i];
            if (goExporter.go != null)
            {
                jalriNor.Ioc.Injectors.Injector.RemoveExporter(goExporter.go);
            }
        }
        for (int i = 0; i < compExporters.Count; i++)
        {
            var compExporter = compExporters[i];
            if (compExporter.go != null)
            {
                // Uses Unity's GetComponent(string), which returns null when no component of that
                // type name exists, rather than creating one.
                Component component = compExporter.go.GetComponent(compExporter.compType);
                jalriNor.Ioc.Injectors.Injector.RemoveExporter(component);
            }
        }
    }
}
