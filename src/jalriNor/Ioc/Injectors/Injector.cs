/*
 * Keeps a process-wide registry that matches exported values to members that import them, by key
 * when one is given and by type otherwise. Add reflects over an object's public instance fields
 * and properties. Values marked Export, and the object itself when its type carries Export, become
 * exporter entries. Members marked Import are filled at once from current matches, and
 * single-value members are also kept as importers. Adding an exporter pushes its value into
 * matching importers and removing one nulls them. The query methods read the same shared exporter
 * list, and the static constructor calls ExportPreAttribute.LoadServices before first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using jalriNor.Cs;
using jalriNor.Ioc.Injectors.Exports;
using jalriNor.Ioc.Injectors.Imports;
using jalriNor.Devs;

namespace jalriNor.Ioc.Injectors
{
	public class Injector
	{
		/// <summary>
		/// Base for a member waiting on an export; Clear and Update do nothing here, so subclasses
		/// decide how a value is written.
		/// </summary>
		public class Importer
		{
			public object instance;
			public Type memberType;
			public ImportAttribute import;

			/// <summary>
			/// With no attribute the importer counts as unkeyed and is matched by type.
			/// </summary>
			public string Key { get { return import == null ? null : import.Key; } }
			public bool HasKey { get { return import == null ? false : import.HasKey; } }

			public virtual void Clear () { }
			public virtual void Update (object obj) { }
		}

		/// <summary>
		/// memberType is the declared field or property type used for matching, while member is
		/// where the value is written.
		/// </summary>
		public class MemberInfoImporter : Importer
		{
			public readonly MemberInfo member;

			public MemberInfoImporter (object instance, Type memberType, MemberInfo member, ImportAttribute import)
			{
				this.instance = instance;
				this.memberType = memberType;
				this.member = member;
				this.import = import;
			}

			//Important to clear object as many objects may contain stale values even after instance destruction.
			public override void Clear ()
			{
				member.SetMemberValue (instance, null);
			}

			/// <summary>
			/// Runs whenever a matching exporter is added, replacing whatever the member held.
			/// </summary>
			public override void Update (object obj)
			{
				member.SetMemberValue (instance, obj);
			}
		}

		/// <summary>
		/// Pairs an exported value with its runtime type, not a declared member type, and the
		/// attribute that may carry its key.
		/// </summary>
		public class Exporter
		{
			public object instance;
			public Type type;
			public ExportAttribute export;

			public Exporter (object instance, Type type, ExportAttribute export)
			{
				this.instance = instance;
				this.type = type;
				this.export = export;
			}

			public string Key { get { return export == null ? null : export.Key; } }
			public bool HasKey { get { return export == null ? false : export.HasKey; } }
		}

		public class GoImporter : Importer
		{
		}

		/// <summary>
		/// Shared by every caller; entries stay until removed explicitly, keeping their target
		/// objects reachable.
		/// </summary>
		static readonly List<Importer> importers = new List<Importer> ();
		static readonly List<Exporter> exporters = new List<Exporter> ();

		static Injector () {
			ExportPreAttribute.LoadServices ();
		}

		/// <summary>
		/// A non-empty key selects exporters by key alone, ignoring type; otherwise any exporter,
		/// keyed or not, whose runtime type equals or derives from memberType matches.
		/// </summary>
		static IEnumerable<Exporter> GetExporters (Type memberType, string key)
		{
			if (!string.IsNullOrEmpty (key)) {
				return exporters.Where (o => o.HasKey && o.Key == key);
			} else {
				return exporters.Where (o => memberType == o.type || memberType.IsAssignableFrom (o.type));
			}
		}

		/// <summary>
		/// A keyed exporter reaches only importers with that key. An unkeyed one reaches any
		/// importer, keyed ones included, whose type equals it or is a base or assignable type, or
		/// whose array element or first generic argument accepts it.
		/// </summary>
		static IEnumerable<Importer> GetImporters (Exporter export)
		{
			if (export.HasKey) {
				return importers.Where (o => o.HasKey && o.Key == export.Key);
			} else {
				return importers.Where (o => o.memberType == export.type || IsInHerit(o.memberType, export.type) ||
					o.memberType.IsAssignableFrom (export.type) ||
					(o.memberType.IsArray && o.memberType.GetElementType().IsAssignableFrom (export.type)) ||
					(o.memberType.IsGenericType && o.memberType.GetGenericArguments ().First ().IsAssignableFrom (export.type))
				);
			}
		}

		/// <summary>
		/// Walks type2's base-class chain, so IsInHerit(typeof(Component), typeof(Transform)) steps
		/// Transform to Component and returns true; interfaces are never visited.
		/// </summary>
		static bool IsInHerit(Type type1, Type type2)
		{
			if (type1 == type2) {return true;}
			if(type2.BaseType != null) { return IsInHerit (type1, type2.BaseType); }
			return false;
		}


		/// <summary>
		/// Analyze instance for exported fields / properties and imported fields and properties. Add to injector.
		/// </summary>
		/// <param name="instance">Instance.</param>
		public static void Add (object instance)
		{
			// Exports are registered before imports are resolved, so this instance's own import
			// members can be filled from its own exports.
			var exportFields = instance.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ExportAttribute> ()).ToArray ();
			var exportProperties = instance.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ExportAttribute> ()).ToArray ();

			for (int i = 0; i < exportFields.Length; i++) {
				AddExporter (exportFields [i].GetValue (instance), exportFields[i].GetAttribute<ExportAttribute> ());
			}
			for (int i = 0; i < exportProperties.Length; i++) {
				AddExporter (exportProperties [i].GetValue (instance, null), exportProperties[i].GetAttribute<ExportAttribute> ());
			}
			//Export the instance as well
			AddExporter (instance);


			var importFields = instance.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ImportAttribute> ()).ToArray ();
			var importProperties = instance.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ImportAttribute> ()).ToArray ();

			for (int i = 0; i < importFields.Length; i++) {
				AddImporter (instance, importFields [i], importFields[i].GetAttribute<ImportAttribute> ());
			}
			for (int i = 0; i < importProperties.Length; i++) {
				AddImporter (instance, importProperties [i], importProperties[i].GetAttribute<ImportAttribute> ());
			}
		}

		/// <summary>
		/// Analyze instance for exported fields / properties and imported fields and properties. Remove from injector.
		/// </summary>
		/// <param name="instance">Instance.</param>
		public static void Remove (object instance)
		{
			// Exported values and the instance lose their entries first, which nulls matching
			// importers, before this instance's importers are dropped.
			var exportFields = instance.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ExportAttribute> ()).ToArray ();
			var exportProperties = instance.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ExportAttribute> ()).ToArray ();

			for (int i = 0; i < exportFields.Length; i++) {
				RemoveExporter (exportFields [i].GetValue (instance));
			}
			for (int i = 0; i < exportProperties.Length; i++) {
				RemoveExporter (exportProperties [i].GetValue (instance, null));
			}
			RemoveExporter (instance);	

			var importFields = instance.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ImportAttribute> ()).ToArray ();
			var importProperties = instance.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ImportAttribute> ()).ToArray ();

			for (int i = 0; i < importFields.Length; i++) {
				// Each call drops every importer targeting this instance, not only the current
				// member's.
				RemoveImporter (instance);
			}
			for (int i = 0; i < importProperties.Length; i++) {
				RemoveImporter (instance);
			}
		}

		/// <summary>
		/// Add a new exporter with instance. Will attempt to extract the ExportAttribute of the object.
		/// </summary>
		/// <param name="instance">Instance.</param>
		public static void AddExporter (object instance)
		{
			var type = instance.GetType ();

			// Arrays and generic types are refused with an error log, and nothing is registered.
			if (type.IsGenericType || type.IsArray) {
				Logger.E ("Generics and Arrays are not valid exports. Export individually or a container.");
				return;
			}

			// A repeat only logs; the instance is registered again, so lookups can return it
			// twice.
			if (exporters.Any (o => o.instance == instance)) {
				//Can not throw errors here as the MonoBehaviour will end up throwing exceptions during the OnLoad phase
				Logger.D ("Export is being added multiple times ! " + instance.GetType ());
			}

			// Without an Export attribute on the type, the call registers nothing and no importer
			// changes.
			var export = type.GetAttribute<ExportAttribute> ();

			if (export != null) {
				var exporter = new Exporter (instance, type, export);
				exporters.Add (exporter);

				// ToList snapshots the matches before Update overwrites each member with this
				// instance.
				foreach (var importer in GetImporters(exporter).ToList()) {
					importer.Update (instance);
				}
			}
		}

		/// <summary>
		/// Add a new exporter with instance and attribute.
		/// </summary>
		/// <param name="instance">Instance.</param>
		/// <param name="attr">Attribute.</param>
		public static void AddExporter (object instance, ExportAttribute attr)
		{
			// Null member values, such as an unassigned exported field, are skipped.
			if (instance == null) { return; }
			var type = instance.GetType ();

			if (type.IsGenericType || type.IsArray) {
				Logger.E ("Generics and Arrays are not valid exports. Export individually or a container.");
				return;
			}

			if (exporters.Any (o => o.instance == instance)) {
				//Can not throw errors here as the MonoBehaviour will end up throwing exceptions during the OnLoad phase
				Logger.D ("Export is being added multiple times ! " + instance.GetType ());
			}

			// The supplied attribute is used instead of one on the type, so a member's value can
			// be exported even when its class has no Export attribute.
			var export = new Exporter (instance, type, attr);
			exporters.Add (export);

			foreach (var importer in GetImporters(export).ToList()) {
				importer.Update (instance);
			}
		}

		/// <summary>
		/// Remove exporter by instance
		/// </summary>
		/// <param name="instance">Instance.</param>
		public static void RemoveExporter (object instance)
		{			
			// Entries are collected before removal so their keys and types can still find
			// importers afterwards.
			var exports = exporters.Where (o => o.instance == instance).ToArray();
			exporters.RemoveAll (o => o.instance == instance);

			for (int i = 0; i < exports.Length; i++) {
				var export = exports [i];
				//Must destroy references to service instance in all importers;
				foreach (var importer in GetImporters(export).ToList()) {
					importer.Clear ();
				}
			}
		}

		/// <summary>
		/// Add an importer
		/// </summary>
		/// <param name="instance">Instance.</param>
		public static void AddImporter (object instance)
		{
			// Same scan as the import half of Add, without registering any exports.
			var importFields = instance.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ImportAttribute> ()).ToArray ();
			var importProperties = instance.GetType ().GetProperties (BindingFlags.Instance | BindingFlags.Public).Where (o => o.HasAttribute<ImportAttribute> ()).ToArray ();

			for (int i = 0; i < importFields.Length; i++) {
				AddImporter (instance, importFields [i], importFields[i].GetAttribute<ImportAttribute> ());
			}
			for (int i = 0; i < importProperties.Length; i++) {
				AddImporter (instance, importProperties [i], importProperties[i].GetAttribute<ImportAttribute> ());
			}
		}

		public static void AddImporter (object instance, MemberInfo memberInfo, ImportAttribute import)
		{
			var type = memberInfo.GetMemberType ();

			// Arrays receive every current match at once and are not recorded as importers, so
			// later exports or removals leave the array unchanged.
			if (type.IsArray) {
				var arrayMember = type.GetElementType ();

				var instances = GetExporters (arrayMember, import.Key).Select (o => ConvertTo (o.instance, arrayMember)).ToArray ();
				// The array is created with the element type so it can be assigned to the member;
				// Array.Copy casts each object into it.
				var instancesArray = Array.CreateInstance (arrayMember, instances.Length);
				Array.Copy (instances, instancesArray, instances.Length);
				memberInfo.SetMemberValue (instance, instancesArray);

			} else if (type.IsGenericType) {
				var genericArrayMember = type.GetGenericArguments ().First ();
				// Only interface generics such as IEnumerable<T> are filled, and they receive a
				// plain T[]; a concrete generic such as List<T> gets an error log and no value.
				if (type.IsInterface) {
					var instances = GetExporters (genericArrayMember, import.Key).Select (o => ConvertTo(o.instance, genericArrayMember)).ToArray ();
					var instancesArray = Array.CreateInstance (genericArrayMember, instances.Length);
					Array.Copy (instances, instancesArray, instances.Length);
					memberInfo.SetMemberValue (instance, instancesArray);
				} else {
					Logger.E ("Injecting into non-Array / non-IEnumerable not supported.");
				}
			} 
			else {
				// A single-valued member takes the earliest-registered match.
				var exporter = GetExporters (type, import.Key).FirstOrDefault ();

				if (exporter != null) {
					memberInfo.SetMemberValue (instance, exporter.instance);
				} else {
					//Null value, will attempt to update when new export becomes available.
				}

				// Recorded even when already filled, so later matching exports replace the value
				// and removals null it.
				importers.Add (new MemberInfoImporter (instance, type, memberInfo, import));
			}
		}



		/// <summary>
		/// Values already of the target type, and any interface target, pass through; others go
		/// through Convert.ChangeType, so an int 5 exported under the same key as a long[] member
		/// becomes 5L.
		/// </summary>
		static object ConvertTo(object instance, Type type)
		{
			if (type.IsInterface || type.IsInstanceOfType (instance)) return instance;

			return Convert.ChangeType (instance, type);
		}

		public static void RemoveImporter (object instance)
		{
			// Member values already set are left in place.
			importers.RemoveAll (o => o.instance == instance); 
		}
		#region Export Querying

		public static bool HasExporter<T> ()
		{
			return HasExporter (typeof(T));
		}

		/// <summary>
		/// Matches by type only, so keyed exporters count too.
		/// </summary>
		public static bool HasExporter (Type t)
		{
			return exporters.Any (o => o.type == t || t.IsAssignableFrom (o.type));
		}

		/// <summary>
		/// For a value-type T with no match, unboxing the null result throws
		/// NullReferenceException.
		/// </summary>
		public static T GetFirst<T> ()
		{
			return (T)GetFirst (typeof(T));
		}

		/// <summary>
		/// Several matches only log a debug message and the earliest-registered one wins; no match
		/// gives null.
		/// </summary>
		public static object GetFirst (Type t)
		{
			var result = GetExporters (t, null).ToArray ();
			if (result.Count () > 1) {
				Logger.D ("Multiple exports of type : " + t);
			}
			if (!result.Any ()) {
				return null;
			}
			return result.First ().instance;
		}

		public static IEnumerable<T> GetAll<T> ()
		{
			return GetAll (typeof(T)).Cast<T> ();
		}

		public static IEnumerable<object> GetAll (Type t)
		{
			// Copied to an array, so later registry changes do not alter the returned sequence.
			return GetExporters (t, null).Select (o => o.instance).ToArray ();
		}

		public static bool HasExporter (string key)
		{
			// Only keyed exporters are considered, and their type is not checked.
			return exporters.Any (o => o.HasKey && o.Key == key);
		}

		public static T GetFirst<T> (string key)
		{
			return (T)GetFirst (key);
		}

		public static object GetFirst (string key)
		{
			// Same first-match and logging rule as the type overload, but selected by key.
			var result = exporters.Where (o => o.HasKey && o.Key == key).ToArray ();
			if (result.Count () > 1) {
				Logger.D ("Multiple exports of key : " + key);
			}
			if (!result.Any ()) {
				return null;
			}
			return result.First ().instance;
		}

		public static IEnumerable<T> GetAll<T> (string key)
		{
			return GetAll (key).Cast<T> ();
		}

		public static IEnumerable<object> GetAll (string key)
		{
			return exporters.Where (o => o.HasKey && o.Key == key).Select (o => o.instance).ToArray ();
		}

		#endregion
	}
}
