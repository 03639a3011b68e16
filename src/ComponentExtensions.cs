/*
 * Lists the GameObjects under a component's object, excluding the object itself; inactive ones are
 * included only with includeInactive.
 */
using UnityEngine;
using System.Linq;
 
public static class ComponentExtensions {
    public static GameObject[] GetChildren(this Component self, bool includeInactive = false) {
        return self.GetComponentsInChildren<Transform>(includeInactive)
            .Where(c=>c!=self.transform)
            .Select(c=>c.gameObject).ToArray();
    }
}
