using System.Collections;

namespace BrataDor.OnDemandResources
{
	/// <summary>
	/// A load that can be yielded from a coroutine: each frame the coroutine polls Update, and it
	/// goes on once IsDone.
	/// </summary>
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			Update();
			return !IsDone();
		}

		public void Reset()
		{
		}

		abstract public bool Update();

		abstract public bool IsDone();

		abstract public float Progress();
	}
}
