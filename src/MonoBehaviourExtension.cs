using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// MonoBehaviour with small helpers for its subclasses.
/// </summary>
public class MonoBehaviourExtension : MonoBehaviour
{
    /// <summary>
    /// Runs _action after _seconds of scaled time; each call counts from when it is made.
    /// </summary>
    public void WaitAfterExec(float _seconds, Action _action)
    {
        StartCoroutine(_WaitAfterExec(_seconds, _action));
    }

    private IEnumerator _WaitAfterExec(float _seconds, Action _action)
    {
        yield return new WaitForSeconds(_seconds);

        _action();
    }
}
