using System.Collections.Generic;

namespace BrataDor.Utils
{
	/// <summary>
	/// The actions wait in queue in the order they were added; the subclasses run them one at a time.
	/// </summary>
	public class ActionQueueBase<T>
	{
		protected LinkedList<T> queue = new LinkedList<T>();

		public void AddAction(T _action)
		{
			queue.AddLast(_action);
		}
	}
}
