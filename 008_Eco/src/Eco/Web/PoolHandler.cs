/*
 * Keeps one EcoSpacePool per web application in application state, created on first use with the
 * maximum size and age read from appSettings. Pooling counts as enabled when MaxPool parses to a
 * positive number. That answer is cached in application state, so later changes to the setting are
 * not read again.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Web;

namespace Eco.Web
{
	/// <summary>
	/// This class provides access to a pool of EcoSpaces.
	/// </summary>
	public sealed class PoolHandler
	{
		// Prevent instantiation
		private PoolHandler()
		{
		}

		private const string PoolKey = "Eco.EcoSpacePool";
		private const string PoolingEnabledKey = "Eco.PoolingEnabled";
		
		public const string MaxPoolKey = "Eco.Web.MaxPool";
		public const string MaxAgeKey = "Eco.Web.MaxAge";

		private static bool ApplicationExists
		{
			get
			{
				return HttpContext.Current != null && HttpContext.Current.Application != null;
			}
		}

		public static bool Enabled
		{
			get
			{
				if (ApplicationExists)
				{
					object obj = HttpContext.Current.Application[PoolingEnabledKey];
					if (obj != null)
					{
						return (bool) obj;
					}
					bool enabled = GetIntKey(MaxPoolKey) > 0;
					HttpContext.Current.Application[PoolingEnabledKey] = enabled;
					return enabled;
				}
				// With no HTTP context or application state, pooling is off.
				return false;
			}
		}

		public static int GetIntKey(string key)
		{
			// A missing, malformed or out-of-range setting reads as 0, so a MaxPool of "abc" turns
			// pooling off.
			var s = ConfigurationManager.AppSettings[key];
			if (s == null) return 0;
			try
			{
				return Int32.Parse(s, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return 0;
			}
			catch (OverflowException)
			{
				return 0;
			}
		}

		private static void ApplicationDisposed(object sender, EventArgs e)
		{
			if (ApplicationExists)
			{
				var pool = (EcoSpacePool) HttpContext.Current.Application[PoolKey];
				if (pool != null) pool.RemoveAndDeactiveateAll();
			}
		}

		public static EcoSpacePool GetPool()
		{
			var pool = (EcoSpacePool) HttpContext.Current.Application[PoolKey];

			if (pool == null)
			{
				int maxPool = GetIntKey(MaxPoolKey);
				int maxAge = GetIntKey(MaxAgeKey);

				// Double-checked creation: the second read under the application lock stops two
				// requests from each creating a pool.
				HttpContext.Current.Application.Lock();

				pool = (EcoSpacePool) HttpContext.Current.Application[PoolKey];

				if (pool == null)
				{
					pool = new EcoSpacePool(maxPool, maxAge);
					HttpContext.Current.Application[PoolKey] = pool;
					// Deactivates all pooled spaces when the application instance is disposed.
					if (HttpContext.Current.ApplicationInstance != null)
						HttpContext.Current.ApplicationInstance.Disposed += ApplicationDisposed;
				}

				HttpContext.Current.Application.UnLock();
			}

			return pool;
		}
	}
}
