/*
 * Runs a numbered challenge menu and the in-game checks for the chosen challenge. Start reads the
 * unlocked count from PlayerPrefs, with 1 as the default, numbers the panel's buttons and dims the
 * locked ones. SelectChallenge turns a tapped button into an index and shows its goal, and
 * StartChallenge loads the Main scene. The object survives that load and the index is static, so
 * ShowTargetDetails can then schedule once-a-second checks for the same challenge. A check that
 * succeeds pauses the game, adds 70 cash, cancels every pending check, and may raise and save the
 * unlocked count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;







public class ChallengesHandler : MonoBehaviour
{



	/// <summary>
	/// Indexed by currentChallenge. Each entry's nonzero targets decide which goals apply to it.
	/// </summary>
	public ChallangeData[] _challanges;

	
	[SerializeField]Text timerTxt, detailsTxt, ingameDetail, detailTitle;
	[SerializeField]GameObject DetailPop;
	
	/// <summary>
	/// Zero-based index of the selected challenge.
	/// </summary>
	public static int currentChallenge = 0;
	/// <summary>
	/// Count of playable challenges, so indexes below it are unlocked. For example, 3 unlocks
	/// indexes 0 to 2.
	/// </summary>
	public static int unlockedChallenges = 0;
	public static ChallengesHandler Instance;

	[SerializeField]GameObject challengesPanel,  completeEffect;
	Button[] chButtons;
	Transform challengeSlide;
	



	void Awake()
	{
		Instance = this;
		// Keeps this object alive across SceneManager.LoadScene("Main"), so its scheduled checks
		// and Instance outlive the menu scene.
		DontDestroyOnLoad (this );


	}
	// Use this for initialization
	void Start () {
		unlockedChallenges = PlayerPrefs.GetInt (GameEnums.challangesCompleted,1);

		DetailPop.SetActive (false);

		// Buttons come back in hierarchy order, and each one is labelled with its position plus
		// one.
		chButtons = challengesPanel.GetComponentsInChildren<Button> ();
		Debug.Log ("btns "+ chButtons.Length);
		for (int i = 0; i < chButtons.Length; i++) {
			chButtons [i].GetComponentInChildren<Text> ().text = "" + (i + 1);
		}
		RefreshVisualButtons ();
	}

	/// <summary>
	/// Makes every button opaque first, then halves the alpha of those at or above
	/// unlockedChallenges. Locked buttons stay interactable, so a tap still reaches
	/// SelectChallenge, which reads the alpha as the lock marker.
	/// </summary>
	void RefreshVisualButtons()
	{
		for (int i = 0; i < chButtons.Length; i++) {
			chButtons [i].interactable = true;
			Color col = chButtons [i].GetComponent<Image> ().color;
			col.a = 1;
			chButtons [i].GetComponent<Image> ().color = col;

		}
		for (int i = unlockedChallenges; i < chButtons.Length; i++) {
			Color col = chButtons [i].GetComponent<Image> ().color;
			col.a = 0.5f;
			chButtons [i].GetComponent<Image> ().color = col;


		}

	}

	public void SelectChallenge(Transform tr)
	{




		// An alpha below 1 marks a locked challenge, so the tap goes to AdManager.instance.BuyItem
		// instead of opening the details.
		if (tr.GetComponent<Image> ().color.a < 1) {
			AdManager.instance.BuyItem (2,true,gameObject);
			return;

		}

		challengeSlide = tr;
		// Adds the button's position to nine times its group's position. For example, the fourth
		// button (3) of the second group (1) gives index 3 + 9 = 12.
		currentChallenge = tr.GetSiblingIndex() + (tr.parent.GetSiblingIndex()*9);

		// These checks overwrite one another, so the last nonzero target shown wins: coins over
		// jumps over fuel over distance.
		if (_challanges [currentChallenge].taregetScore > 0) {
			detailsTxt.text =  "Reach " + _challanges [currentChallenge].taregetScore + " meters"; 
		}

		if (_challanges [currentChallenge].targetFuels > 0) {
			detailsTxt.text = "Collect " +  _challanges [currentChallenge].targetFuels + " fuels";
		}

		if (_challanges [currentChallenge].targetJumps > 0) {
			detailsTxt.text =  "Jump X " + _challanges [currentChallenge].targetJumps + " ";

		}


		if (_challanges [currentChallenge].targetCoins > 0) {
			detailsTxt.text = "Collect " +  _challanges [currentChallenge].targetCoins + " cash";

		}

		UIHandler.Instance.ShowPage (4);

	}

	public void CloseDetail()
	{
		DetailPop.SetActive (false);
	}



	public void StartChallenge()
	{
		// Recomputes the index from the last selected button if there is one. Otherwise the static
		// value stays as it is.
		Transform tr = challengeSlide;
		if (tr) {
			Debug.Log ("tr"+tr.name);
			currentChallenge = tr.GetSiblingIndex() + (tr.parent.GetSiblingIndex()*9);
		}


		if (currentChallenge > unlockedChallenges)
			return;
		SceneManager.LoadScene("Main"); 

	}


	/// <summary>
	/// For each nonzero target, schedules its check to run after 1 second and then every second.
	/// When several targets are set, the last label written is the one shown, and the first check
	/// to succeed cancels all of them through CancelInvoke.
	/// </summary>
	public void ShowTargetDetails()
	{
		Debug.Log ("ShowTargetDetails " + currentChallenge);
		UIHandler.Instance.ingameDetail.enabled = true;

		if (_challanges [currentChallenge].taregetScore > 0) {
			InvokeRepeating ("ValidateScore",1,1);
			if (UIHandler.Instance._challDetail) {
				UIHandler.Instance._challDetail.text = "Reach X " + _challanges [currentChallenge].taregetScore + " Meters";
			}
		}

		if (_challanges [currentChallenge].targetFuels > 0) {
			InvokeRepeating ("ValidateFuels",1,1);
			if (UIHandler.Instance._challDetail) {
				UIHandler.Instance._challDetail.text = "Collect X " + _challanges [currentChallenge].targetFuels + " Fuels";
			}
		}

		if (_challanges [currentChallenge].targetJumps > 0) {
			InvokeRepeating ("ValidateJumps", 1, 1);
			if (UIHandler.Instance._challDetail) {
				UIHandler.Instance._challDetail.text = "Jump on " + _challanges [currentChallenge].targetJumps + " Ramps";
			}
		}

		if (_challanges [currentChallenge].targetCoins > 0) {
			InvokeRepeating ("ValidateCoins", 1, 1);
			if (UIHandler.Instance._challDetail) {
				UIHandler.Instance._challDetail.text = "Collect X " + _challanges [currentChallenge].targetCoins + " cash";
			}
		}
	}



	void ValidateScore()
	{
		// Shows the distance still needed. For example, a target of 500 with a distance of 320
		// shows "Reach X 180 more".
		UIHandler.Instance.ingameDetail.text = 
			"Reach X " + (_challanges [currentChallenge].taregetScore - GameManager.Instance.distance) + " more";
		// On success the run pauses, 70 cash is added, and every check of the challenge is
		// cancelled so the reward is given once.
		if (GameManager.Instance.distance >= _challanges [currentChallenge].taregetScore) {
			UIHandler.Instance.ShowPage (2 , 1);
			UIHandler.Instance.ShowScores ();
			if (completeEffect)
				completeEffect.SetActive (true);

			GameManager.isPause = true;
			GameManager.coinsCollected += 70;
			CancelInvoke ();
			// Unlocks only when the highest unlocked challenge is finished. With 3 unlocked,
			// finishing index 2 raises the count to 4, while replaying index 0 leaves it at 3.
			if (currentChallenge >= unlockedChallenges - 1)
				unlockedChallenges++;
			PlayerPrefs.SetInt (GameEnums.challangesCompleted , unlockedChallenges);
		}
	}


	void ValidateFuels()
	{
		UIHandler.Instance.ingameDetail.text = 
			"Collect X " + (_challanges [currentChallenge].targetFuels - GameManager.Instance.fuelsCollected) + " fuel";
		if (GameManager.Instance.fuelsCollected >= _challanges [currentChallenge].targetFuels) {
			UIHandler.Instance.ShowPage (2 , 1);
			UIHandler.Instance.ShowScores ();
			if (completeEffect)
				completeEffect.SetActive (true);

			GameManager.isPause = true;
			GameManager.coinsCollected += 70;
			CancelInvoke ();
			if (currentChallenge >= unlockedChallenges - 1)
				unlockedChallenges++;
			PlayerPrefs.SetInt (GameEnums.challangesCompleted , unlockedChallenges);
		}

	}

	void ValidateJumps()
	{
		UIHandler.Instance.ingameDetail.text = 
			"Jump on " + (_challanges [currentChallenge].targetJumps - GameManager.Instance.jumps) + " more ramps";

		if (GameManager.Instance.jumps >= _challanges [currentChallenge].targetJumps) {
			UIHandler.Instance.ShowPage (2 , 1);
			UIHandler.Instance.ShowScores ();
			if (completeEffect)
				completeEffect.SetActive (true);

			GameManager.isPause = true;
			GameManager.coinsCollected += 70;
			CancelInvoke ();
			if (currentChallenge >= unlockedChallenges - 1)
				unlockedChallenges++;
			PlayerPrefs.SetInt (GameEnums.challangesCompleted , unlockedChallenges);
		}

	}


	void ValidateCoins()
	{
		// Reads the static coinsCollected, which is also where the 70-cash reward is added.
		UIHandler.Instance.ingameDetail.text = 
			"Collect X " + (_challanges [currentChallenge].targetCoins - GameManager.coinsCollected) + " more";

		if (GameManager.coinsCollected >= _challanges [currentChallenge].targetCoins) {
			UIHandler.Instance.ShowPage (2 , 1);
			UIHandler.Instance.ShowScores ();
			if (completeEffect)
				completeEffect.SetActive (true);

			GameManager.isPause = true;
			GameManager.coinsCollected += 70;
			CancelInvoke ();
			if (currentChallenge >= unlockedChallenges - 1)
				unlockedChallenges++;
			PlayerPrefs.SetInt (GameEnums.challangesCompleted , unlockedChallenges);
		}

	}



	/// <summary>
	/// Requires Instance from Awake and chButtons from Start, because it redraws the buttons after
	/// saving the count of 50.
	/// </summary>
	public static void UnlockAllChallenges()
	{
		unlockedChallenges = 50;

		PlayerPrefs.SetInt (GameEnums.challangesCompleted , unlockedChallenges);

		Instance.RefreshVisualButtons ();
	}
}
