/*
 * Offers the same child listing as ComponentExtensions.GetChildren for a GameObject, plus
 * GetActive, which reads activeInHierarchy so an inactive parent makes it false.
 */
using UnityEngine;
using System.Linq;
 
public static class GameObjectExtensions {
    public static GameObject[] GetChildren(this GameObject self, bool includeInactive = false) {
        return self.GetComponentsInChildren<Transform>( includeInactive)
            .Where(c=>c!=self.transform)
            .Select(c=>c.gameObject).ToArray();
    }
	
	public static bool GetActive(this GameObject target) {
		return target.activeInHierarchy;
	}
}
