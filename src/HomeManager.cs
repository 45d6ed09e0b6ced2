/*
 * Runs the home menu: it applies the stored sound setting to the global listener volume and the
 * sound icon, plays a scale animation on four buttons at start, and sends button presses to a
 * scene change, a store page or the sound toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using dorteDex;

public class HomeManager : MonoBehaviour
{
	public Transform[] trnBtn;
	private Sequence s;
	private bool isInit;
	public Sprite[] spriteSounds;
	public Image imgSound;

	private void OnEnable()
	{
		// Reapplies the stored setting each time the menu is enabled.
		ChangeSound();
	}

	public void ChangeSound()
	{
		// A stored value of 0 means sound on (volume 1); any other value mutes.
		AudioListener.volume = PlayerPrefs.GetInt("sound") == 0 ? 1 : 0;
		// The stored value indexes the icon array directly, so it needs icons for 0 and 1, the
		// only values OnClickSound writes.
		imgSound.sprite = spriteSounds[PlayerPrefs.GetInt("sound")];
	}

	private void Run()
	{
		if (s == null)
		{
			s = DOTween.Sequence();
		}
		// Appends four tweens one after another, so trnBtn needs at least four entries.
		s.Append(trnBtn[0].DOScale(1.2f, 0.5f))
		.Append(trnBtn[1].DOScale(0.8f, 1).SetDelay(0.2f))
		.Append(trnBtn[2].DOScale(0.8f, 1).SetDelay(0.4f))
		.Append(trnBtn[3].DOScale(0.8f, 1).SetDelay(0.5f));
	}

	private void Start()
	{
		Run();
	}

	public void OnClickPlay(Button btn)
	{
		btn.Click(() =>
		{
			GameManager.Instance.ChangeScene(Scene.GamePlay);
		});
	}

	public void OnClickMore(Button btn)
	{
		btn.Click(() =>
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
		});
	}

	public void OnClickRate(Button btn)
	{
		btn.Click(() =>
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
		});
	}

	public void OnClickSound(Button btn)
	{
		btn.Click(() =>
		{
			// Flips the stored value between 0 and 1, then reapplies volume and icon.
			PlayerPrefs.SetInt("sound", PlayerPrefs.GetInt("sound") == 0 ? 1 : 0);
			ChangeSound();
		});
	}
}
