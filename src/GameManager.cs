/*
 * Runs one gameplay scene: it switches the UI dialogs, pauses or slows play through
 * Time.timeScale, shows a timed briefing panel, tracks car health and counts down a per-level time
 * limit. Awake publishes the component through the static instance, so other scripts can call
 * DamagingCar, KilledPerson and LevelComplete. The 1-based Preferences.Instance.Level picks both
 * the briefing from MSg and the time from m_leftTime, so each array needs at least as many entries
 * as there are levels. GameOver and LevelComplete set isLevelOver, which stops the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{
	public GameObject dailPause;
	public GameObject dailGamePlay;
	public GameObject dailGameOver;
	public GameObject dialLevelComplete;

	public GameObject pnWait;
	public GameObject pnSetting;
	public GameObject nextBtn;
	public GameObject hrnBtn;
	public GameObject sirenBtn;

	//Messages Panel
	public RectTransform msnPanel;
	public Text gameMsgs;
	private Vector2 orgPos;
	Vector2 newPos = new Vector2(0, 1500);

	private Image playerHealth;
	private float currentHealth;
	private float totalHealth;

	public string[] MSg;

	public AudioClip horn;
	public AudioClip siren;
	public AudioClip btnSound;

	private AudioSource _audiosrc;

	public static GameManager instance;

	private bool isLevelOver;
	private int Minutes;
	private int Seconds;
	public Text m_text;
	public float[] m_leftTime;

	private void Awake()
	{
		// This is set in Awake so that scripts reaching for instance in their own Start find it
		// already assigned.
		instance = this;
	}

	private void Start()
	{
		_audiosrc = GetComponent<AudioSource>();
		pnWait.GetComponent<Image>().CrossFadeAlpha(1, 0, true);
		// The time scale is reset on load because a pause or settings panel may have left it at 0
		// or 0.1.
		Time.timeScale = 1;
		// The wait panel jumps to fully opaque, then fades out over 2 seconds regardless of the
		// time scale.
		pnWait.GetComponent<Image>().CrossFadeAlpha(0, 2, true);

		dailGamePlay.SetActive(true);
		// Health runs from 1 to 0, so each damage value is a fraction of the whole.
		currentHealth = 1;
		totalHealth = 1;

		//Panel Play
		pnWait.GetComponent<Image>().DOFade(0, 2f).OnComplete(() => { pnWait.SetActive(false); }).SetEase(Ease.Linear);

		//Show Mrssage Briefing at Start

		orgPos = msnPanel.transform.position;
		ShowMsnBriefing();
		StartCoroutine(HideMsnBrfLate());
	}

	IEnumerator HideMsnBrfLate()
	{
		// WaitForSeconds uses scaled time, so while the game is paused at timeScale 0 the panel
		// stays up.
		yield return new WaitForSeconds(3f);
		msnPanel.gameObject.SetActive(false);
	}

	public void ShowMsnBriefing()
	{
		msnPanel.gameObject.SetActive(true);
		gameMsgs.text = string.Empty;
		// Level 1 reads MSg[0].
		gameMsgs.text = MSg[Preferences.Instance.Level - 1];

		StartCoroutine(HideMsnBrfLate());
	}

	public void HideMsnBriefingNow()
	{
		msnPanel.gameObject.SetActive(false);
	}

	public void BtnPause()
	{
		// With timeScale at 0, Time.deltaTime is 0, so the countdown in Update stops as well.
		Time.timeScale = 0;
		dailPause.SetActive(true);
		dailGamePlay.SetActive(false);
		AdManager.Instance.ShowAD();
	}

	public void BtnResume()
	{
		Time.timeScale = 1;
		dailGamePlay.SetActive(true);
		dailPause.SetActive(false);
	}

	public void NextBtn()
	{
		dialLevelComplete.SetActive(false);
		pnWait.GetComponent<Image>().CrossFadeAlpha(1, 0, true);
		pnWait.SetActive(true);
		Preferences.Instance.Level += 1;
		SceneManager.LoadScene("Loading");
	}

	public void BtnMainMenu()
	{
		pnWait.GetComponent<Image>().CrossFadeAlpha(1, 0, true);
		pnWait.SetActive(true);
		SceneManager.LoadScene("MainMenu");
	}

	public void GameOver()
	{
		print("Game Over");
		dailGamePlay.SetActive(false);
		dailGameOver.SetActive(true);
		// The countdown stops too, so a timeout cannot end the game a second time.
		isLevelOver = true;
		StartCoroutine(WaitGameOver());
	}

	IEnumerator WaitGameOver()
	{
		yield return new WaitForSeconds(0);
		pnWait.GetComponent<Image>().DOFade(1, 0f);

		//Show Wait Panel
		pnWait.GetComponent<Image>().CrossFadeAlpha(1, 0, true);
		pnWait.SetActive(true);

		AdManager.Instance.ShowAD();

	}

	public void BtnReplay()
	{
		SceneManager.LoadScene("GamePlay");
	}

	public void LevelComplete()
	{

		dailGamePlay.SetActive(false);
		dialLevelComplete.SetActive(true);
		isLevelOver = true;

		// Only a level past those already completed unlocks one more, capped at the number of levels
		// the LevelManager in the scene holds.
		if (Preferences.Instance.UnlockLevel < Preferences.Instance.Level && Preferences.Instance.UnlockLevel < FindObjectOfType<LevelManager>().Levels.Length)
		{
			Preferences.Instance.UnlockLevel++;
		}

		// Level 10 hides the Next button.
		if (Preferences.Instance.Level == 10)
		{
			nextBtn.SetActive(false);
		}

		StartCoroutine(WaitLevelComplete());
	}

	IEnumerator WaitLevelComplete()
	{
		yield return new WaitForSeconds(0);
		AdManager.Instance.ShowAD();
	}

	public void BtnMoreGames()
	{
	}

	public void BtnRateGame()
	{
	}

	public void SettingBtn()
	{
		// A scale of 0.1 slows play rather than freezing it, so the countdown runs at a tenth of
		// its speed.
		Time.timeScale = 0.1f;
		pnSetting.SetActive(true);
	}

	public void Steering()
	{
		pnSetting.SetActive(false);
		Time.timeScale = 1f;
	}

	public void Arrows()
	{
		pnSetting.SetActive(false);
		Time.timeScale = 1f;
	}

	public void Accelrometer()
	{
		pnSetting.SetActive(false);
		Time.timeScale = 1f;
	}

	public void DamagingCar(float damage)
	{
		// For example, four hits of 0.25 take health from 1 to 0, which calls GameOver.
		currentHealth -= damage;
		if (currentHealth <= 0)
		{
			GameOver();
			return;
		}
	}

	public void KilledPerson()
	{
		ShowMsnBriefing();
		// This replaces the briefing text that ShowMsnBriefing just set, and the panel still hides
		// after 3 seconds.
		gameMsgs.text = "Oh no.. You hit a person";
	}

	private void Update()
	{
		if (m_leftTime[Preferences.Instance.Level - 1] > 0f && isLevelOver == false)
		{
			// The array entry is decremented in place. For example, 90.5 seconds left shows as 1
			// minute and 30 seconds, that is "1:30".
			m_leftTime[Preferences.Instance.Level - 1] -= Time.deltaTime;

			Minutes = GetLeftMinutes();
			Seconds = GetLeftSeconds();

			if (m_leftTime[Preferences.Instance.Level - 1] > 0f)
			{
				m_text.text = Minutes + ":" + Seconds.ToString("00");
			}
			else
			{
				// GameOver fires on the frame the time reaches 0 or below, and the outer check
				// then fails on later frames.
				GameOver();
			}
		}
	}

	private float GetInitialTime()
	{
		return Minutes * 60f + Seconds;
	}

	private int GetLeftMinutes()
	{
		return Mathf.FloorToInt(m_leftTime[Preferences.Instance.Level - 1] / 60f);
	}

	private int GetLeftSeconds()
	{
		return Mathf.FloorToInt(m_leftTime[Preferences.Instance.Level - 1] % 60);
	}

	public void SirenPlay(Button btn)
	{
		_audiosrc.PlayOneShot(siren);
	}

	public void HornPlay(Button btn)
	{
		_audiosrc.PlayOneShot(horn);
	}

	public void DelayedCall(UnityAction a, float time = 0.0F)
	{
		// A time of 0 or less runs the action at once, in the same frame.
		if (time > 0)
			StartCoroutine(DelayedExec(a, time));
		else
			a();
	}

	private IEnumerator DelayedExec(UnityAction action, float t)
	{
		yield return new WaitForSeconds(t);
		action();
	}
}
