using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "+beans" effect of a tap reward; hides itself after a moment so the pool can reuse it.
/// </summary>
public class FXHBProxy : MonoBehaviour
{
    private float showTime = 1f;

    public void Show(Vector3 position, int beans)
    {
        transform.position = position;
        GetComponent<Text>().text = "+" + beans;
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(showTime);
        gameObject.SetActive(false);
    }
}
