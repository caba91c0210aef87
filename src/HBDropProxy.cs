/*
 * Animates one pooled HB pickup. Drop starts a linear fall to local y 0 together with endless
 * side-to-side and tilt swings; EndFly stops them, eases the object to rest and then marks it
 * ready. A click opens HBMgr's window, and a successful result broadcasts RemoveHBDrop so the
 * spawner frees the slot before the object is deactivated for reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HBDropProxy : MonoBehaviour
{
    float offsetTime = 2f;
    float width = 20f;
    float rotZ = 20f;
    float flyTime = 3;

    Transform fx;
    Tweener moveYT;
    Tweener moveXT;
    Tweener rotZT;

    public bool isReady = false;
    public HBConfig hBConfig;
    Button btnClick;

    public void Init(HBConfig _config)
    {
        hBConfig = _config;
        isReady = false;
        fx = Util.GetChildControl<Transform>(gameObject, "fx");
        fx.gameObject.SetActive(false);
        gameObject.SetActive(true);

        // The button is cached across pool reuse, so the click listener is added once instead of
        // again on every Init.
        if (btnClick == null)
        {
            btnClick = gameObject.GetComponent<Button>();
            btnClick.onClick.AddListener(OnClick);
        }
    }

    public void SetPos()
    {
        transform.localPosition = new Vector3(0,1334, 0);
    }

    public void Drop()
    {
        // The start side is random. MoveX(20) tweens to -20, and its completion calls MoveX(-20)
        // toward +20, so the swing keeps alternating until it is killed.
        float moveX = ToolMgr.RangeTrueOrFalse() ? width:-width;
        MoveX(moveX);
        RotZ(moveX);
        moveYT = transform.DOLocalMoveY(0f, flyTime).SetEase(Ease.Linear).OnComplete(()=>{
            EndFly();
        });
    }

    void MoveX(float x)
    {
        float posX = x > 0 ? -width : width;
        moveXT = transform.DOLocalMoveX(posX, offsetTime).SetEase(Ease.InOutSine).OnComplete(() => {
            MoveX(posX);
            RotZ(posX);
        });
    }

    void RotZ(float x)
    {
        float angleZ = x > 0 ? -rotZ : rotZ;
        // MoveX and this tween's own completion both start the next swing; only one chain runs.
        rotZT?.Kill();

        rotZT = transform.DOLocalRotate(new Vector3(0, 0, angleZ), offsetTime).SetEase(Ease.InOutSine).OnComplete(() => {
            RotZ(angleZ);
        });
    }

    /// <summary>
    /// 飘落动画结束
    /// </summary>
    void EndFly()
    {
        // The three running tweens are killed before the short settle tweens start, so nothing
        // keeps pulling the object off zero; fx appears only once the settle has finished.
        moveXT?.Kill();
        moveYT?.Kill();
        rotZT?.Kill();
        transform.DOLocalRotate(Vector3.zero,0.25f);
        transform.DOLocalMove(Vector3.zero, 0.25f).OnComplete(()=>{
            isReady = true;
            fx.gameObject.SetActive(true);
        });
    }

    void StopAnim()
    {
        moveXT?.Kill();
        moveYT?.Kill();
        rotZT?.Kill();
    }


    void OnClick()
    {
        HBMgr.Instance.ShowWindow(hBConfig, GetHB);
    }

    void GetHB(bool success)
    {
        if (success)
        {
            // Sent before deactivation so HBDropCtrl clears its slot; a failed result leaves the
            // pickup where it is.
            Send.SendMsg(SendType.RemoveHBDrop, this);
            Recliam();
        }
    }

    public void Recliam()
    {
        hBConfig = null;
        StopAnim();
        gameObject.SetActive(false);
    }
}
