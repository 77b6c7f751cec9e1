/*
 * Creates one shared T lazily on the first Instance access. Double-checked locking ensures that
 * concurrent first calls build only one instance, and Exists checks for it without creating one.
 */
using System.Diagnostics;

public class Singleton<T> where T : new()
{
	protected Singleton()
	{
		Debug.Assert(instance == null);
	}

	public static bool Exists { get { return instance != null; } }

	public static T Instance		
	{
		get
		{
			if (instance == null)
			{
				lock (_lock)
				{
					if (instance == null)
					{
						instance = new T();
					}
				}
			}

			return instance;
		}
	}

	private static readonly object _lock = new object();
	private static T instance;
}
