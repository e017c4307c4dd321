using UnityEngine;

/// <summary>
/// Hierarchy helpers.
/// </summary>
public static class Utils
{
	/// <summary>
	/// The first transform of that name below root, depth first, or null.
	/// </summary>
	public static Transform FindTransform(Transform root, string name)
	{
		foreach (Transform child in root) {
			if (child.name == name) return child;

			Transform found = FindTransform(child, name);
			if (found != null) return found;
		}
		return null;
	}
}
