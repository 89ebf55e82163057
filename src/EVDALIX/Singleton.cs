namespace EVDALIX
{
	/// <summary>
	/// Process-wide instance of a plain class (data pools, KLP messages, game helpers): made on first use.
	/// </summary>
	public class Singleton<T>
	{
		private static T instance;
		private static bool created;

		public static T Instance
		{
			get
			{
				if (!created)
				{
					created = true;
					instance = (T)System.Activator.CreateInstance(typeof(T), true);
					Singleton<T> self = instance as Singleton<T>;
					if (self != null)
					{
						self.OnCreateInstance();
					}
				}
				return instance;
			}
		}

		public static bool IsActive
		{
			get { return created; }
		}

		protected virtual void OnCreateInstance() {}
	}
}
