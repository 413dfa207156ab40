/*
 * Drives the main menu scene: on wake it restores time scale and audio, shows the saved character
 * and money, and may pop a rate window, while coroutines spin the menu earth and scroll the title.
 * A difficulty or play click tunes the GameManager, plays the leaving tweens and starts
 * EarthMoveUpdate. That coroutine turns on the in-game objects and moves the shared earth object
 * from the menu parent to the in-game parent. Once the earth settles, it destroys the menu pieces
 * and this object. Escape opens at most one exit window at a time, tracked by isExitWindowOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

	[SerializeField]
	private GameObject earth, ratePopup;
	// Transform variables
	[SerializeField]
	private Transform menuEarthTransform, ingameEarthTransform, menuUITransform,
		inGameUITransform, titleWords, textBoxTransform;
	// GameObject variables
	[SerializeField]
	private GameObject inGameMgr, player, creator, prExitWindow;
	// UI variables
	[SerializeField]
	private Image selectPlayerImage, textBoxBackground; 
	[SerializeField]
	private RectTransform moneyTextTransform;
	[SerializeField]
	private Text textBoxText, moneyText;
	// Button variables
	[SerializeField]
	private Button selectionButton, playButton, rateFacebookButton;
	[SerializeField]
	private Image rateImage, facebookImage;
	// Word list to move
	[SerializeField]
	private List<GameObject> wordList;
	// ETC variables
	private AudioManager audioMgr;
	/// <summary>
	/// Set when an exit window is opened and cleared only through that window's onWindowDestroy
	/// event, so Escape cannot stack windows.
	/// </summary>
	private bool isExitWindowOn;

	// Use this for initialization
	void Awake () {
		// Set Time Scale 1
		Time.timeScale = 1.0f;
		Util.userTimeScale = 1.0f;

		audioMgr = AudioManager.Instance;
		audioMgr.AddBGM("MainBGM", "Main");
		audioMgr.AddEffect("Start", "button_start");
		// Set BGM
		if (DataManager.Instance.IsBGMOn) {
			audioMgr.IsBGMOn = true;
		} else {
			audioMgr.IsBGMOn = false;
		}
		audioMgr.PlayBGM("MainBGM");

		// Set Player Image
		selectPlayerImage.sprite = Resources.Load<Sprite>(
			"Sprite/Character/" + DataManager.Instance.CurCharacterID.ToString() + "_0");
		selectPlayerImage.SetNativeSize();
		// Set Rate - Facebook
		facebookImage.gameObject.SetActive (true);
		rateImage.gameObject.SetActive (false);
		// Set Money Text
		moneyText.text = DataManager.Instance.Money.ToString ("N0");
		// Set Money Postition
		float money = DataManager.Instance.Money;
		// Counts the digits after the first one: 1234 gives 123.4, 12.34, 1.234 and then 0.1234,
		// so count is 3 and the x position becomes 516 - 90 = 426. Money below 1, including 0,
		// gives count 0.
		int count = 0;
		while (true) {
			money *= 0.1f;
			if (money < 1.0f) {
				break;
			}
			count++;
		}
		moneyTextTransform.anchoredPosition = new Vector2 (516 - 30*count, moneyTextTransform.anchoredPosition.y);

		// Rate Popup Activation
		DataManager.Instance.InGameCount++;
		if (DataManager.Instance.PlayCount < 2) {
			if (DataManager.Instance.InGameCount == 5) {
				GameObject ratePopupObject = Instantiate (ratePopup, menuUITransform);
				ratePopupObject.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0.0f, 0.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Values 1 to 5 set speed, bet and spawn delay. Any other value leaves the GameManager's
	/// current settings alone but still starts the game.
	/// </summary>
	public void OnDifficultButtonClick(int _diff) {
		GameManager gameMgr = inGameMgr.GetComponent<GameManager> ();
		switch (_diff) {
		case 1: {
			gameMgr.meteorSpeedMin = 2.0f;
			gameMgr.bet = 2.0f;
			gameMgr.spawnDelay = 0.18f;
			break;
		}
		case 2: {
			gameMgr.meteorSpeedMin = 2.2f;
			gameMgr.bet = 2.2f;
			gameMgr.spawnDelay = 0.15f;
			break;
		}
		case 3: {
			gameMgr.meteorSpeedMin = 2.5f;
			gameMgr.bet = 2.3f;
			gameMgr.spawnDelay = 0.12f;
			break;
		}
		case 4: {
			gameMgr.meteorSpeedMin = 2.8f;
			gameMgr.bet = 2.4f;
			gameMgr.spawnDelay = 0.10f;
			break;
		}
		case 5: {
			gameMgr.meteorSpeedMin = 3.0f;
			gameMgr.bet = 2.5f;
			gameMgr.spawnDelay = 0.10f;
			break;
		}
		default:
			break;
		}
		OnPlayButtonClick ();
	}

	void Start () {
		StartCoroutine ("WordsMoveUpdate");
		StartCoroutine ("EarthUpdate");
		StartCoroutine("SelectPlayerImageJumpUpdate");
		// The earth must sit under menuEarthTransform here, because EarthUpdate rotates that
		// parent rather than the earth itself.
		earth.GetComponent<Transform>().SetParent(menuEarthTransform);
	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isExitWindowOn) {
				GameObject exitWindowObject = Instantiate (prExitWindow, menuUITransform);
				exitWindowObject.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0.0f, 0.0f, 0.0f);
				exitWindowObject.GetComponent<RectTransform> ().localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				exitWindowObject.GetComponent<ExitWindow> ().onWindowDestroy += OnWindowDestroy;
				isExitWindowOn = true;
			}
		}
	}

	public void OnWindowDestroy() {
		isExitWindowOn = false;
	}

	IEnumerator SelectPlayerImageJumpUpdate() {
		yield return new WaitForSeconds (1.0f);
		selectPlayerImage.GetComponent<RectTransform> ().DOLocalJump (new Vector3 (-95.0f, -380.0f, 0.0f), 500.0f, 1, 0.8f);
		yield return new WaitForSeconds (2.0f);
		textBoxBackground.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		textBoxText.color = new Color (0.1f, 0.1f, 0.1f, 1.0f);
	}

	IEnumerator WordsMoveUpdate() {
		float speed = 7.25f;
		while (true) {
			// Runs before the child check, so the words move one more frame even when the
			// container is already empty.
			titleWords.localPosition += -titleWords.right * speed * Time.deltaTime;

			if (titleWords.childCount < 1) break;
			yield return null;
		}
	}

	IEnumerator EarthUpdate() {
		Vector3 rot = new Vector3 (0, 1, 0);
		while (true) {
			menuEarthTransform.Rotate (rot * 100.0f * Time.deltaTime, Space.World);
			yield return null;
		}
	}
		
	public void OnApplicationPause(bool _value) {
		if (_value) {
			// Pausing mutes both channels. Resuming re-enables only the ones turned on in the
			// saved DataManager settings.
			audioMgr.IsBGMOn = false;
			audioMgr.IsEffectOn = false;
		} else {
			if (DataManager.Instance.IsBGMOn) {
				audioMgr.IsBGMOn = true;
			}
			if (DataManager.Instance.IsEffectOn) {
				audioMgr.IsEffectOn = true;
			}
		}
	}

	public void OnPlayButtonClick() {
		selectPlayerImage.GetComponent<RectTransform> ().DOPause ();
		StopCoroutine ("EarthUpdate");
		StopCoroutine ("WordsMoveUpdate");
		// Stops the idle menu motion before the transition, so the menu earth is no longer
		// spinning when the earth is handed to the in-game parent.
		StartCoroutine ("EarthMoveUpdate");
		audioMgr.PlayEffect("Start");

		// DOTween
		playButton.GetComponent<DOTweenAnimation> ().DOPlayBackwards ();
		rateFacebookButton.GetComponent<DOTweenAnimation> ().DOPlayBackwards ();
		selectPlayerImage.GetComponent<DOTweenAnimation> ().DOPlay();

		textBoxTransform.GetComponent<DOTweenAnimation> ().DOPlay ();
		selectionButton.GetComponent<DOTweenAnimation> ().DOPlayBackwards ();
		foreach (GameObject word in wordList) {
			DOTweenAnimation[] tweens = word.GetComponents<DOTweenAnimation> ();
			foreach (DOTweenAnimation tween in tweens) {
				tween.DOPlay ();
			}
		}
		// Disabled so that a second click cannot restart the transition.
		playButton.enabled = false;
	}

	IEnumerator EarthMoveUpdate() {
		ingameEarthTransform.gameObject.SetActive (true);
		inGameUITransform.gameObject.SetActive (true);
		creator.SetActive(true);
		inGameMgr.SetActive (true);
		player.SetActive (true);
		// Reparenting before the menu earth is destroyed keeps the earth alive when
		// menuEarthTransform goes.
		earth.GetComponent<Transform> ().SetParent (ingameEarthTransform);
		yield return new WaitForSeconds (0.5f);
		while (true) {
			// Each frame closes 10% of the remaining gap, so the speed depends on frame rate. The
			// loop ends once the scale is within 0.001 of one.
			earth.GetComponent<Transform> ().localScale = Vector3.Lerp (earth.GetComponent<Transform> ().localScale, new Vector3 (1.0f, 1.0f, 1.0f), 0.1f);
			earth.GetComponent<Transform> ().localPosition = Vector3.Lerp (earth.GetComponent<Transform> ().localPosition, new Vector3 (0.0f, 0.0f, 0.0f), 0.1f);
			Vector3 bet = earth.GetComponent<Transform> ().localScale - new Vector3 (1.0f, 1.0f, 1.0f);
			if (bet.magnitude < 0.001f) {
				break;
			}
			yield return null;
		}
		// Snaps to the exact target, because the lerp only approaches it.
		earth.GetComponent<Transform> ().localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		earth.GetComponent<Transform> ().localScale = new Vector3 (1.0f, 1.0f, 1.0f);

		Destroy (titleWords.gameObject);
		Destroy (menuEarthTransform.gameObject);
		// Destroying this object also ends any coroutines still running on it, including
		// EarthMoveUpdate.
		Destroy (this.gameObject);
	}

	public void OnSelectionButtonClick() {
		SceneManager.LoadScene ("collection");
	}

	public void OnRateFacebookButtonClick() {
		Application.OpenURL ("https://www.facebook.com/examplestudio/?fref=ts");
		StartCoroutine ("ActivateWithDelay", rateFacebookButton);
	}

	IEnumerator ActivateWithDelay(Button _button) {
		// The button stays disabled for 1.5 seconds, so repeated clicks in that span are ignored.
		_button.enabled = false;
		yield return new WaitForSeconds (1.5f);
		_button.enabled = true;
	}
}
