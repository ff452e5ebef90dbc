using System.Collections.Generic;

namespace BrataDor.Utils
{
	// two classes are identical in their implementatoin; unfortunately, we can't just
	// form an array of 2 actions and run that because we cant create an array of actions with
	// 2 different parameters:
	//		Action<bool, bool>[]		VS		Action<bool>[] and Action<bool>[]
	// as it would be possible for first of 2 actions to store the same kind of actions
	// as 2nd action
	public class ActionQueue : ActionQueueBase<System.Action>
	{
		public ActionQueue()
		{
		}
			
		public void StartNextAction()
		{
			// An empty queue is a no-op, not an error.
			if( queue.Count == 0 ) { return; }

			LinkedListNode<System.Action> action = queue.First;
			// Removed before running, so a callback that calls StartNextAction again gets the next
			// one instead of rerunning itself; the detached node still holds its Value.
			queue.RemoveFirst();
			action.Value();
		}
	}

	// same as ActionQueue, but used when we want to store 2 different types of action queues
	// in a single container
	public class ActionQueueBool : ActionQueueBase<System.Action<bool>>
	{
		public ActionQueueBool()
		{
		}

		public void StartNextAction( bool _parameter )
		{
			if( queue.Count == 0 ) { return; }

			LinkedListNode<System.Action<bool>> action = queue.First;
			queue.RemoveFirst();
			action.Value( _parameter );
		}
	}
}
