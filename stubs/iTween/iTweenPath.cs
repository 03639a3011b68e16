// Stand-in for iTween's iTweenPath: a named list of path nodes placed in the scene.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    // The nodes of the active path with that name, each moved by offset; null when there is none.
    public static Vector3[] GetPath(string requestedName, Vector3 offset)
    {
        foreach (var p in FindObjectsOfType<iTweenPath>())
            if (p.pathName == requestedName) return p.nodes.ConvertAll(n => n + offset).ToArray();
        Debug.LogWarning("iTweenPath: no path named " + requestedName);
        return null;
    }
}
