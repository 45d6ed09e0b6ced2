/*
 * Pops two UI banners, level-up and fever, by scaling each from zero to full size along a shared
 * curve and hiding it when the tween ends. ShowFever also raises the track speed toward the fever
 * target and turns on the player's fever effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EffUp : MonoBehaviour
{
    public Image imgFever;
    public Image imgLevelUp;
    public AnimationCurve curve;
    public void ShowLevelUp()
    {
        dorteDex.SoundManager.Instance.PlaySoundGamePlay(7);
        // Completing the running tween fires its hide callback first, so the image is then
        // re-shown and restarted from zero.
        imgLevelUp.transform.DOKill(true);
        imgLevelUp.gameObject.SetActive(true);
        imgLevelUp.transform.localScale = Vector3.zero;
        imgLevelUp.transform.DOScale(1, 0.6f).SetEase(curve).OnComplete(() =>
        {
            imgLevelUp.gameObject.SetActive(false);
        });
    }

    public void ShowFever(int id = 0)
    {
        GameManager.Instance.UpSpeedFever(GamePlayManager.Instance.GetSpeedFever());
        GamePlayManager.Instance.player.ShowEffFever();
        dorteDex.SoundManager.Instance.PlaySoundGamePlay(id + 3);
        imgFever.transform.DOKill(true);
        imgFever.gameObject.SetActive(true);
        imgFever.transform.localScale = Vector3.zero;
        imgFever.transform.DOScale(1, 1f).SetEase(curve).OnComplete(() =>
        {
            imgFever.gameObject.SetActive(false);
        });
    }

    public void Hide()
    {
        // Killing without completing skips the OnComplete callbacks, so the images are hidden
        // directly below.
        imgFever.transform.DOKill(false);
        imgLevelUp.transform.DOKill(false);
        imgFever.gameObject.SetActive(false);
        imgLevelUp.gameObject.SetActive(false);
    }
}
