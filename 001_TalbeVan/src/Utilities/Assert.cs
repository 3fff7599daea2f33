using System;

namespace Utilities
{
	/// <summary>
	/// Checks of what the scene must provide; a failed one stops the caller with its message.
	/// </summary>
	public static class Assert
	{
		/// <summary>
		/// A destroyed Unity object counts as null.
		/// </summary>
		public static void NotNull (object value, string message) {
			if (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null))
				throw new NullReferenceException("Assertion failed: " + message);
		}
	}
}
