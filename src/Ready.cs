/*
 * Plays the intro before each run. Init resets gameplay, progress and panels, then chains tweens:
 * the first image slides in and out, the second pulses, and the final callback opens play,
 * restarts the speed ramp and invokes the shared static callbacks. Start adds a listener to those
 * callbacks that resets and hides this object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using dorteDex;

public class Ready : MonoBehaviour
{
    public Image[] imgReady;
    /// <summary>
    /// Static and shared: Progress also listens here, so invoking it both hides the intro and
    /// starts the progress drain.
    /// </summary>
    internal static UnityEvent callbacks = new UnityEvent();

    void Start()
    {
        callbacks.AddListener(() =>
       {
           Default();
           gameObject.SetActive(false);
       });
    }
    public void Default()
    {
        for (int a = 0; a < imgReady.Length; a++)
        {
            imgReady[a].transform.DOKill();
            imgReady[a].transform.localScale = Vector3.zero;
            imgReady[a].transform.position = Vector3.zero;
        }
        imgReady[0].transform.position = Vector3.left * 4;
        imgReady[0].transform.localScale = Vector3.one;
    }

    public static bool showVideo = true;
    public void Init()
    {
        GamePlayManager.Instance.SetWay(0, true);
        GamePlayManager.Instance.SetScore(isOverride: true);
        GamePlayManager.Instance.Default();
        GamePlayManager.Instance.progress.Default();
        gameObject.SetActive(true);
        Default();
        GamePlayManager.Instance.ChangeSkeleton("nhun");
        showVideo = true;
        dorteDex.SoundManager.Instance.PlaySoundGamePlay(0);
        imgReady[0].transform.DOMoveX(0, 0.2f).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            imgReady[0].transform.DOMoveX(6, 0.4f).SetEase(Ease.InOutQuint).SetDelay(0.2f).OnComplete(() =>
            {
                imgReady[0].transform.localScale = Vector3.zero;
                // Two yoyo loops scale the image to 2 and back again, taking 0.8 seconds in all.
                imgReady[1].transform.DOScale(2, 0.4f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                {
                    GamePlayManager.Instance.panelManager.ChangeState(Panel.None);
                    GamePlayManager.Instance.SetDefault();
                    GameManager.Instance.ChangeSpeed();
                    callbacks.Invoke();
                    GamePlayManager.isPlay = true;
                });
            });

        });
    }
}
