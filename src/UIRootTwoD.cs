/*
 * Creates an empty modalCanvas child in Awake; WindowMgr and HBMgr place windows and effects under
 * it.
 */
using UnityEngine;

public class UIRootTwoD : SingletonMonoBehavior<UIRootTwoD>
{
    public GameObject modalCanvas;

    private void Awake()
    {
        modalCanvas = new GameObject("modalCanvas");
        modalCanvas.transform.SetParent(transform);
    }
}
