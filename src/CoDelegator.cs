/*
 * Runs and stops coroutines on the shared CoDelegator object for code without its own
 * MonoBehaviour.
 */
using System.Collections;
using UnityEngine;

public class CoDelegator : SingletonMonoBehavior<CoDelegator>
{
    public static Coroutine Coroutine(IEnumerator routine)
    {
        return Instance.StartCoroutine(routine);
    }

    public static void StopCoroutineEx(IEnumerator routine)
    {
        Instance.StopCoroutine(routine);
    }
}
