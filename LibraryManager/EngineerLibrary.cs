using System.Windows.Forms;

namespace LibraryManager {
	/// <summary>
	/// Графический элемент, отображения интерфейса.
	/// </summary>
	public class EngineerLibrary : UserControl {
		/// <summary> Наименование библиотеки </summary>
		public string LibraryName;
		
		public string Author;
		/// <summary> Маска тегов </summary>
		public string TagType = "*.*";
		
		/// <summary>
		/// The loader creates modules through a public parameterless constructor, so subclasses
		/// need one.
		/// </summary>
		public EngineerLibrary() {
			// The panel fills its whole host area.
			this.Dock = DockStyle.Fill;
			LibraryName = "Default Library";
			InitializeComponent();
		}
		
		/// <summary> Выполнение библиотеки </summary>
		public virtual void Run(int mapnum, ref ToolStripProgressBar progressbar) { }
		
		/// <summary> Выполнение библиотеки для тега MetaIndex карты map </summary>
		public virtual void Run(Halo3Map.Map.Map map, int MetaIndex) { }
		
		/// <summary> Обновление библиотеки для другого тега </summary>
		public virtual void RefreshTag(Halo3Map.Map.Map map, int MetaIndex) { }
		
		/// <summary> Получение имени библиотеки </summary>
		public string GetName() {
			return LibraryName;
		}
		
		void InitializeComponent() {
			this.SuspendLayout();
			// 
			// EngineerLibrary
			// 
			this.Name = "EngineerLibrary";
			this.ResumeLayout(false);
		}
	}
}
