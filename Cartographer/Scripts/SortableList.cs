/*
 * Keeps scripts or globals in stored order in list and a reordered copy in sorted. Sorter orders
 * by syntax index or name, ascending or descending. Add and Remove re-sort after each change, and
 * the holder subclasses only retype the indexer.
 */
using System;
using System.Collections.Generic;


namespace Cartographer.Scripts
{
    public class SortableList
    {
		public List<BaseClass> list, sorted;
		public SortType sortMethod = SortType.Order;
		
		public SortableList() { }
		public SortableList(List<BaseClass> list)
		{
			this.list = list;
			// No copy is made here: sorted is the same list object, kept in the given order.
			this.sorted = list;
			this.sortMethod = SortType.Order;
		}
		public SortableList(List<BaseClass> list, SortType method)
		{
			this.list = list;
			this.Sort(method);
		}
		public void Sort(SortType method)
		{
			// Sorting a fresh copy leaves list, which the indexer reads, in its original order.
			this.sorted = new List<BaseClass>();
			this.sorted.AddRange(this.list);
			this.sortMethod = method;
			Sorter compare = new Sorter(method);
			this.sorted.Sort(compare);
		}
		
		public class Sorter : IComparer<BaseClass>
	    {
	    	public SortType method;
			
		    public Sorter(SortType method)
		    {
		    	this.method = method;
		    }
		    public int Compare(BaseClass x, BaseClass y)
		    {
		    	switch (this.method)
		    	{
			    	case SortType.Order:
		                return x.syntaxOffset.CompareTo(y.syntaxOffset);
			    	case SortType.Reverse:
		                return y.syntaxOffset.CompareTo(x.syntaxOffset);
			    	case SortType.Alphabetical:
		                // Names are compared with string.CompareTo, which is culture-sensitive.
		                return x.name.CompareTo(y.name);
			    	case SortType.Reverse_Alphabetical:
		                return y.name.CompareTo(x.name);
			    	default:
		                // An unknown method treats all items as equal.
		                return 0;
		    	}
		    }
	    }
		
		public BaseClass this[int i] { 
			get { return list[i]; } 
			// Setting an item does not refresh sorted.
			set { list[i] = value; }
		}
		public void Add(BaseClass item)
		{
			list.Add(item);
			Sort(sortMethod);
		}
		public void Remove(int i)
		{
			list.RemoveAt(i);
			Sort(sortMethod);
		}
    }

    public class ScriptHolder :  SortableList
    {
		public ScriptHolder() : base() { }
		public ScriptHolder(List<BaseClass> list) : base(list) { }
		public ScriptHolder(List<BaseClass> list, SortType method) : base(list, method) { }
		
		public new Script this[int i] { 
			// Throws InvalidCastException if the slot holds a BaseClass that is not a Script.
			get { return (Script)list[i]; } 
			set { 
				list[i] = value;
			}
		}
    }

    public class GlobalHolder :  SortableList
    {
		public GlobalHolder() : base() { }
		public GlobalHolder(List<BaseClass> list) : base(list) { }
		public GlobalHolder(List<BaseClass> list, SortType method) : base(list, method) { }
		
		public new Global this[int i] { 
			get { return (Global)list[i]; } 
			set { 
				list[i] = value;
			}
		}
    }
}
