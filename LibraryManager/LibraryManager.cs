/*
 * Loads plugins: Add tries every file in a directory as an assembly and adds one new instance of
 * each type directly derived from EngineerLibrary to the Library list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace LibraryManager {
	/// <summary>
	/// Загрузчик библиотек.
	/// </summary>
	public class LibraryManager {
		
		/// <summary> Массив загруженных библиотек </summary>
		public LibraryManagerList Library = new LibraryManagerList();
		
		public LibraryManager() { }
		

		public class LibraryManagerList : List<EngineerLibrary> {
			
			/// <summary> Загрузка библиотеки из каталога libraryPath </summary>
			/// <param name="libraryPath">Каталог с библиотеками</param>
			public void Add(string libraryPath) {
				
				DirectoryInfo libraries = new DirectoryInfo(libraryPath);
				FileInfo[] libraryList = libraries.GetFiles();
				
				foreach(FileInfo file in libraryList) {
					Assembly assembly = null;
					
					try {
						assembly = Assembly.LoadFile(file.FullName);
					} catch {
						// Files that do not load as assemblies are skipped.
						continue;
					}
					
					Type[] modules = assembly.GetTypes();
					foreach(Type t in modules) {
						// Only direct subclasses match; a type derived through an intermediate
						// class is not picked up.
						if(t.BaseType == typeof(EngineerLibrary)) {
							base.Add((EngineerLibrary)Activator.CreateInstance(t));
						}
					}
				}
			}
		}
	}
}
