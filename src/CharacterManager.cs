/*
 * Drives two scrolling skin carousels, one for heroes and one for carpets, and the panel
 * animations between the game over, skin and options menus. Start and StartCarpet build the items
 * from the GameManager arrays, read each lock state from PlayerPrefs and scroll each content rect
 * to the chosen skin. Update turns the active content's offset into a slot index. It redraws the
 * selected item and the select, play and video buttons only when that index changes or updateSkin
 * is set. SX, DX and dragging move content by 100 units per slot; Seleziona applies, replays or
 * unlocks the slot, and UpdateSkinEvent then refreshes sprites and badges.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml.Serialization;
using GameAnalyticsSDK;

public class CharacterManager : MonoBehaviour {

	public GameObject characterName;
	/// <summary>
	/// Text components under characterName, cached in Start; every name update writes to all of
	/// them.
	/// </summary>
	private Component [] characterNameText;
	public GameObject tappetoHero;
	/// <summary>
	/// Cached in Start; Switch writes into them the label of the menu the button leads to.
	/// </summary>
	private Component [] tappetoHeroText;
	public Image tappetoHeroSprite;

	public Image skinButtonMenuSprite;
	public Image skinButtonSprite;

	public Text locked;
	public Text unlocked;

	public GameObject newSkinText;

	public Button seleziona;
	public GameObject selezionaTextDietro;
	public GameObject scrittaSelect;
	public GameObject tastoPlay;
	public GameObject tastoVideo;
	public GameObject videoNumber;
	/// <summary>
	/// Cached in Start; they show the remaining video count for a video-locked skin.
	/// </summary>
	private Component [] videoNumberText;
	public Image selezionaDavanti;
	public Image selezionaDietro;

	public ScrollRect slider;

	public GameObject playerContent;
	public GameObject carpetContent;

	public RectTransform contentP;
	public GameObject subP;
	public Transform parentFittizioP;
	public Transform parentVeroP;

	public RectTransform contentC;
	public GameObject subC;
	public Transform parentFittizioC;
	public Transform parentVeroC;

	public Animator gameOverPanelAnim;
	private Animator panelAnim;
	public Animator pannelloSaveMeAnim;

	private GameManager gameManager;

	public GameObject skinItemPrefab;

	/// <summary>
	/// Replaced in Start by one instantiated item per hero skin; item i is named with the string of
	/// i, and Update matches that name against heroIndex.
	/// </summary>
	public GameObject[] skinsP;
	/// <summary>
	/// Content x right after Start has centred it; scroll offsets are measured from this baseline,
	/// 100 units per slot.
	/// </summary>
	private float coordInizialeP;
	public GameObject playerSkinContainer;

	/// <summary>
	/// Same layout as skinsP, built by StartCarpet from the carpet array.
	/// </summary>
	public GameObject[] skinsC;
	private float coordInizialeC;

	public GameObject newHero;
	public GameObject newCarpet;
	/// <summary>
	/// Set by UpdateSkinEvent when any hero or carpet has its justUnlocked key at 1; SkinMenu reads
	/// the carpet flag to keep maninaCarpet visible.
	/// </summary>
	private bool justUnlockedSkin = false;
	private bool justUnlockedCarpet = false;

	public GameObject maninaHero;
	public GameObject maninaCarpet;

	void Start () {
		this.gameManager = FindObjectOfType<GameManager>().GetInstance();
		this.panelAnim = this.gameObject.GetComponent<Animator>();

		// Badges stay hidden until UpdateSkinEvent finds a just-unlocked entry.
		this.newHero.SetActive(false);
		this.newCarpet.SetActive(false);

		// PLAYER SKIN MENU START
		int totaleSkinP = this.gameManager.GetPlayerSkinArray().Length;
		// Content width is 116 per skin and its start x is (width - 300) / 2; with 5 skins the
		// width is 580 and x is 140.
		this.contentP.sizeDelta = new Vector2 (116*totaleSkinP, this.contentP.sizeDelta.y);
		this.contentP.anchoredPosition = new Vector2 (((this.contentP.sizeDelta.x - 300) / 2), 0);
		RectTransform rsub = this.subP.GetComponent<RectTransform> ();
		this.coordInizialeP = this.contentP.anchoredPosition.x;
		// subP is moved by minus the baseline, -140 in that example, so the items' origin cancels
		// the content's starting offset.
		rsub.anchoredPosition = new Vector2 (this.coordInizialeP*(-1), rsub.anchoredPosition.y);

		this.skinsP = new GameObject[totaleSkinP];
		for (int i = 0; i < totaleSkinP; i++) {
			GameObject skin = (GameObject) Instantiate(this.skinItemPrefab);
			skin.transform.SetParent(this.subP.transform, false);
			skin.name = string.Empty + i;
			PlayerSkinElement el = this.gameManager.GetPlayerSkinArray()[i];
			skin.GetComponentInChildren<Image>().sprite = el.preview;

			// PlayerPrefs.GetInt returns 0 for a missing key, so a skin with no stored lock flag
			// shows its normal preview.
			if (PlayerPrefs.GetInt("skin_" + el.id + "_locked") == 1) {
				skin.GetComponentInChildren<Image>().sprite = el.previewLocked;
			} else { skin.GetComponentInChildren<Image>().sprite = el.preview; }

			this.skinsP[i] = skin;
		}
		// Items sit 100 units apart, matching the 100-unit slot step used by Update, SX and DX.
		for (int i = 0; i < this.skinsP.Length; i++) {
			this.skinsP[i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (100*i, 0);
		}

		this.characterNameText = this.characterName.GetComponentsInChildren<Text> ();
		this.tappetoHeroText = this.tappetoHero.GetComponentsInChildren<Text> ();

		this.videoNumberText = this.videoNumber.GetComponentsInChildren<Text> ();

		// Until Update's first redraw the labels describe skin 0; oldCoord starts at -1, so that
		// redraw happens on the first frame.
		PlayerSkinElement firstSkinP = this.gameManager.GetPlayerSkinArray()[0];
		foreach (Text t in this.characterNameText) {
			t.text = firstSkinP.name;
		}
		PlayerSkinElement current = this.gameManager.GetCurrentPlayerSkinElement();
		if (firstSkinP.name == current.name) { this.unlocked.text = "Selected"; }
		else { this.unlocked.text = string.Empty; }
		this.newSkinText.SetActive(false);
		this.locked.text = string.Empty;

		// Both skin buttons show the current skin's capoccia sprite; Seleziona refreshes them
		// after a change.
		this.skinButtonMenuSprite.sprite = current.capoccia;
		this.skinButtonSprite.sprite = current.capoccia;

		if (this.gameManager.TutorialSkinUpgrade()) {
			this.maninaHero.SetActive(true);
		} else { this.maninaHero.SetActive(false); }

		// Scrolls the content left by 100 for each skin before the current one, so the start slot
		// is the current skin. With the current skin at index 2 and a baseline of 140, x ends at
		// -60, which Update reads as slot 2. If no name matches, the content moves once per skin
		// and Update's clamp lands on the last item.
		for (int i = 0; i < totaleSkinP; i++) {
			PlayerSkinElement select = this.gameManager.GetPlayerSkinArray()[i];
			if (select.name != current.name) {
				this.contentP.anchoredPosition = new Vector2 ((this.contentP.anchoredPosition.x - 100), this.contentP.anchoredPosition.y);
			} else { break; }
		}
		// PLAYER SKIN MENU END

		// CARPET SKIN MENU START
		StartCarpet ();
		// CARPET SKIN MENU END
	}

	/// <summary>
	/// Builds the carpet carousel the same way as the hero one.
	/// </summary>
	void StartCarpet () {
		RectTransform rsub = this.subC.GetComponent<RectTransform> ();
		
		int totaleSkinC = this.gameManager.GetCarpetSkinArray().Length;
		// Carpet content uses 124 units per skin; with 4 carpets the width is 496 and the start x
		// is 98.
		this.contentC.sizeDelta = new Vector2 (124*totaleSkinC, this.contentC.sizeDelta.y);
		this.contentC.anchoredPosition = new Vector2 (((this.contentC.sizeDelta.x - 300) / 2), 0);
		// Baseline taken after the size and position are set, as on the hero path.
		this.coordInizialeC = this.contentC.anchoredPosition.x;
		rsub.anchoredPosition = new Vector2 (this.coordInizialeC*(-1), rsub.anchoredPosition.y);
		
		this.skinsC = new GameObject[totaleSkinC];
		for (int i = 0; i < totaleSkinC; i++) {
			GameObject skin = (GameObject) Instantiate(this.skinItemPrefab);
			skin.transform.SetParent(this.subC.transform, false);
			skin.name = string.Empty + i;
			CarpetSkinElement el = this.gameManager.GetCarpetSkinArray()[i];
			skin.GetComponentInChildren<Image>().sprite = el.preview;

			// Same lock lookup as the hero items, under the carpet_ key prefix.
			if (PlayerPrefs.GetInt("carpet_" + el.id + "_locked") == 1) {
				skin.GetComponentInChildren<Image>().sprite = el.previewLocked;
			} else { skin.GetComponentInChildren<Image>().sprite = el.preview; }

			this.skinsC[i] = skin;
		}
		// The first carpet item starts under parentFittizioC, where Update keeps the selected
		// item; the first carpet redraw re-parents every item anyway.
		this.skinsC [0].transform.SetParent (this.parentFittizioC);
		for (int i = 0; i < this.skinsC.Length; i++) {
			this.skinsC[i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (100*i, 0);
		}
		
		CarpetSkinElement firstSkinC = this.gameManager.GetCarpetSkinArray()[0];
		CarpetSkinElement currentC = this.gameManager.GetCurrentCarpetSkinElement();
		// This overwrites the label set during hero setup; the first Update redraw sets it again
		// for the hero slot.
		if (firstSkinC.name == currentC.name) { this.unlocked.text = "Selected"; }
		else { this.unlocked.text = string.Empty; }
		this.newSkinText.SetActive(false);
		this.locked.text = string.Empty;
		
		// The hero carousel is shown first, matching playerSkinMenu's initial value of true.
		this.carpetContent.SetActive(false);
		this.playerContent.SetActive(true);
		// While the hero menu is open, the switch button previews the current carpet.
		this.tappetoHeroSprite.sprite = currentC.preview;
		
		// Same start-slot walk as the hero menu, applied to the carpet content.
		for (int i = 0; i < totaleSkinC; i++) {
			CarpetSkinElement selectC = this.gameManager.GetCarpetSkinArray()[i];
			if (selectC.name != currentC.name) {
				this.contentC.anchoredPosition = new Vector2 ((this.contentC.anchoredPosition.x - 100), this.contentC.anchoredPosition.y);
			} else { break; }
		}
		// CARPET SKIN MENU END

		StartCoroutine (ScrollSound ());
	}

	/// <summary>
	/// Waits one second before setting scrollSound, so the first hero redraw, which follows Start's
	/// positioning, posts no Scroll sound.
	/// </summary>
	IEnumerator ScrollSound () {
		yield return new WaitForSeconds (1);
		this.scrollSound = true;
		StopCoroutine ("ScrollSound");
	}

	/// <summary>
	/// Rebuilds both carousels' sprites from PlayerPrefs after a selection or a video unlock, and
	/// recomputes the just-unlocked flags from scratch. It indexes skinsP and skinsC with the same
	/// i as the GameManager arrays, so those arrays must keep the lengths they had in Start.
	/// </summary>
	public void UpdateSkinEvent () { // riaggiorna le skin nel menù dopo che l'utente ha sbloccato qualcosa 
		// Cleared first, so a flag set earlier does not survive once no entry still has its
		// justUnlocked key at 1.
		this.justUnlockedSkin = false;
		this.justUnlockedCarpet = false;
		
		PlayerSkinElement[] skinsArr = this.gameManager.GetPlayerSkinArray ();
		for (int i = 0; i < (skinsArr.Length); i++) {
			PlayerSkinElement skinChar = skinsArr [i];
			Image skinCharImg = this.skinsP [i].GetComponentInChildren<Image> ();
			
			// Items without an Image child are skipped and keep their old sprite.
			if (skinCharImg == null) {
				continue;
			}
			
			if (PlayerPrefs.GetInt ("skin_" + skinChar.id + "_locked") == 1) {
				skinCharImg.sprite = skinChar.previewLocked;
			} else {
				skinCharImg.sprite = skinChar.preview;
			}
			
			if (PlayerPrefs.GetInt ("skin_" + skinChar.id + "_justUnlocked") == 1) {
				this.justUnlockedSkin = true;
			}
		}
		
		// maninaHero is only turned on here, never off; SkinMenu is what hides it.
		if (this.justUnlockedSkin) {
			this.maninaHero.SetActive(true);
			this.newHero.SetActive(true);
		} else {
			this.newHero.SetActive(false);
		}
		
		CarpetSkinElement[] skinsArrC = this.gameManager.GetCarpetSkinArray ();
		for (int i = 0; i < (skinsArrC.Length); i++) {
			CarpetSkinElement skinChar = skinsArrC [i];
			Image skinCharImg = this.skinsC [i].GetComponentInChildren<Image> ();
			
			if (skinCharImg == null) {
				continue;
			}
			
			if (PlayerPrefs.GetInt ("carpet_" + skinChar.id + "_locked") == 1) {
				skinCharImg.sprite = skinChar.previewLocked;
			} else {
				skinCharImg.sprite = skinChar.preview;
			}
			
			if (PlayerPrefs.GetInt ("carpet_" + skinChar.id + "_justUnlocked") == 1) {
				this.justUnlockedCarpet = true;
			}
		}
		
		if (this.justUnlockedCarpet) {
			this.maninaCarpet.SetActive(true);
			this.newCarpet.SetActive(true);
		} else {
			this.newCarpet.SetActive(false);
		}
		
		// Makes Update redraw the current slot on the next frame even though the scroll offset did
		// not change, so buttons and labels show the new lock or selection state.
		this.updateSkin = true;
	}

	/// <summary>
	/// Last slot value Update drew for, shared by both menus; -1 means nothing has been drawn yet.
	/// Because it is shared, after Switch the other menu redraws only if its slot differs from this
	/// value, the value is -1, or updateSkin is set.
	/// </summary>
	private float oldCoord = -1;
	private bool playerSkinMenu = true;
	/// <summary>
	/// Slot shown in each carousel; it is 0 until the first redraw and is read by Switch, SX, DX
	/// and Seleziona.
	/// </summary>
	private int heroIndex;
	private int carpetIndex;
	/// <summary>
	/// Set by UpdateSkinEvent to request one redraw; Update clears it when it redraws.
	/// </summary>
	private bool updateSkin;

	/// <summary>
	/// Sound di scorrimento skin (così da non avere suoni tutti in contemporanea)
	/// </summary>
	private bool scrollSound = false;

	private void Update () {
		if (this.playerSkinMenu) {
			// Slot from the offset: with a baseline of 140 and x at -75, (-75 - 140) / 100 = -2.15
			// rounds to -2, giving slot 2.
			float actualCoord = Mathf.Round ((this.contentP.anchoredPosition.x - this.coordInizialeP) / 100) * -1;
			// oldCoord == -1 forces a first redraw. A drag one slot before the first skin also gives
			// -1, and is then redrawn every frame.
			if (this.oldCoord == -1 || this.oldCoord != actualCoord || this.updateSkin) {
				this.updateSkin = false;
				this.oldCoord = actualCoord;

				// Clamped, so dragging past either end keeps the first or last skin.
				this.heroIndex = Mathf.Clamp (Mathf.RoundToInt ((this.contentP.anchoredPosition.x - this.coordInizialeP) / 100) * -1, 0, this.skinsP.Length - 1);

				if (this.scrollSound) {
					AkSoundEngine.PostEvent ("Scroll", this.gameObject);
				}

				// The selected item gets the Selected trigger and moves under parentFittizioP at
				// (0,0); every other item goes back under parentVeroP at its 100 * i spot with the
				// Idle trigger.
				this.skinsP [this.heroIndex].GetComponentInChildren<Animator> ().SetTrigger ("Selected");
				this.skinsP [this.heroIndex].transform.SetParent (this.parentFittizioP);

				for (int i = 0; i < this.skinsP.Length; i++) {
					// Items are matched by the index names given in Start.
					if (this.skinsP [i].name != (string.Empty + this.heroIndex)) {
						this.skinsP [i].GetComponentInChildren<Animator> ().SetTrigger ("Idle");
						this.skinsP [i].transform.SetParent (this.parentVeroP);
						this.skinsP [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (100 * i, 0);
					}
				}

				this.skinsP [this.heroIndex].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);

				PlayerSkinElement selected = this.gameManager.GetPlayerSkinArray () [this.heroIndex];
				PlayerSkinElement current = this.gameManager.GetCurrentPlayerSkinElement ();

				// Three cases follow: locked (unlocked by score or by video), unlocked and
				// current, and unlocked but not current.
				if (PlayerPrefs.GetInt ("skin_" + selected.id + "_locked") == 1) {
					this.skinsP [this.heroIndex].GetComponentInChildren<Image> ().sprite = selected.previewLocked;
					this.unlocked.text = string.Empty;
					this.newSkinText.SetActive(false);

					// Score-locked: the select button is disabled, and locked shows the
					// single-game and total scores needed.
					if (!selected.unlockWithVideo) {
						this.seleziona.interactable = false;
						this.selezionaTextDietro.SetActive (false);
						this.selezionaDavanti.color = new Color32(119,119,119,255);
						this.selezionaDietro.color = new Color32(80,80,80,255);
						this.locked.text = "<color=#ffffff>Score</color> " + selected.bestScore + " <color=#ffffff>in one game\nor score</color> " + selected.totalScore + " <color=#ffffff>in total</color>";

						this.scrittaSelect.SetActive(true);
						this.tastoPlay.SetActive(false);
						this.tastoVideo.SetActive(false);
					} else {
						// Video-locked: every videoNumber text shows x followed by the stored
						// videoToUnlock count for this skin, which is 0 when no value is stored.
						foreach (Text i in this.videoNumberText) {
							i.text = "x" + PlayerPrefs.GetInt ("videoToUnlock_" + selected.id);
						}
						this.selezionaDavanti.color = new Color32(253,194,54,255);
						this.selezionaDietro.color = new Color32(133,101,24,255);
						this.locked.text = "Watch a video to unlock!";

						this.scrittaSelect.SetActive(false);
						this.tastoPlay.SetActive(false);
						this.tastoVideo.SetActive(true);
					}
				} else { // SKIN NON BLOCCATA
					this.skinsP [this.heroIndex].GetComponentInChildren<Image> ().sprite = selected.preview;
					// The current skin offers tastoPlay; the new badge replaces "Selected" while
					// its justUnlocked key is 1.
					if (selected.name == current.name) {
						if (PlayerPrefs.GetInt ("skin_" + selected.id + "_justUnlocked") == 1) { 
							this.unlocked.text = string.Empty;
							this.newSkinText.SetActive(true);
						} else {
							this.unlocked.text = "Selected";
							this.newSkinText.SetActive(false);
						}
						this.scrittaSelect.SetActive(false);
						this.tastoPlay.SetActive(true);
						this.tastoVideo.SetActive(false);

						this.selezionaDavanti.color = new Color32(232,0,0,255);
						this.selezionaDietro.color = new Color32(116,0,0,255);
					} else {
						if (PlayerPrefs.GetInt ("skin_" + selected.id + "_justUnlocked") == 1) { 
							this.unlocked.text = string.Empty;
							this.newSkinText.SetActive(true);
						} else {
							this.unlocked.text = string.Empty;
							this.newSkinText.SetActive(false);
						}
						this.scrittaSelect.SetActive(true);
						this.tastoPlay.SetActive(false);
						this.tastoVideo.SetActive(false);

						this.selezionaDavanti.color = new Color32(138,11,11,255);
						this.selezionaDietro.color = new Color32(71,0,0,255);
					}
					// Any unlocked slot clears the lock text and re-enables the select button.
					this.locked.text = string.Empty;
					this.seleziona.interactable = true;
					this.selezionaTextDietro.SetActive (true);
				}
				// The name label follows the slot in every state, locked slots included.
				foreach(Text i in this.characterNameText) {
					i.text = selected.name;
				}
			}
		} else { // CARPET SKIN MENU
			// Same redraw as the hero branch, on the carpet content and carpet_ keys; here the
			// Scroll sound posts on every redraw, without the scrollSound check.
			float actualCoord = Mathf.Round ((this.contentC.anchoredPosition.x - this.coordInizialeC) / 100) * -1;
			if (this.oldCoord == -1 || this.oldCoord != actualCoord || this.updateSkin) {
				this.updateSkin = false;
				this.oldCoord = actualCoord;
				
				this.carpetIndex = Mathf.Clamp (Mathf.RoundToInt ((this.contentC.anchoredPosition.x - this.coordInizialeC) / 100) * -1, 0, this.skinsC.Length - 1);
				
				AkSoundEngine.PostEvent ("Scroll", this.gameObject);
				
				this.skinsC [this.carpetIndex].GetComponentInChildren<Animator> ().SetTrigger ("Selected");
				this.skinsC [this.carpetIndex].transform.SetParent (this.parentFittizioC);
				
				for (int i = 0; i < this.skinsC.Length; i++) {
					if (this.skinsC [i].name != (string.Empty + this.carpetIndex)) {
						this.skinsC [i].GetComponentInChildren<Animator> ().SetTrigger ("Idle");
						this.skinsC [i].transform.SetParent (this.parentVeroC);
						this.skinsC [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (100 * i, 0);
					}
				}
				
				this.skinsC [this.carpetIndex].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
				
				CarpetSkinElement selected = this.gameManager.GetCarpetSkinArray () [this.carpetIndex];
				CarpetSkinElement current = this.gameManager.GetCurrentCarpetSkinElement ();
				
				if (PlayerPrefs.GetInt ("carpet_" + selected.id + "_locked") == 1) {
					this.skinsC [this.carpetIndex].GetComponentInChildren<Image> ().sprite = selected.previewLocked;
					this.unlocked.text = string.Empty;
					this.newSkinText.SetActive(false);
					
					if (!selected.unlockWithVideo) {
						this.seleziona.interactable = false;
						this.selezionaTextDietro.SetActive (false);
						this.selezionaDavanti.color = new Color32(119,119,119,255);
						this.selezionaDietro.color = new Color32(80,80,80,255);
						this.locked.text = "<color=#ffffff>Score</color> " + selected.bestScore + " <color=#ffffff>in one game\nor score</color> " + selected.totalScore + " <color=#ffffff>in total</color>";
						
						this.scrittaSelect.SetActive(true);
						this.tastoPlay.SetActive(false);
						this.tastoVideo.SetActive(false);
					} else {
						foreach (Text i in this.videoNumberText) {
							i.text = "x" + PlayerPrefs.GetInt ("videoToUnlock_" + selected.id);
						}
						this.selezionaDavanti.color = new Color32(253,194,54,255);
						this.selezionaDietro.color = new Color32(133,101,24,255);
						this.locked.text = "Watch a video to unlock!";
						
						this.scrittaSelect.SetActive(false);
						this.tastoPlay.SetActive(false);
						this.tastoVideo.SetActive(true);
					}
				} else { // SKIN NON BLOCCATA
					this.skinsC [this.carpetIndex].GetComponentInChildren<Image> ().sprite = selected.preview;
					if (selected.name == current.name) {
						if (PlayerPrefs.GetInt ("carpet_" + selected.id + "_justUnlocked") == 1) { 
							this.unlocked.text = string.Empty;
							this.newSkinText.SetActive(true);
						} else {
							this.unlocked.text = "Selected";
							this.newSkinText.SetActive(false);
						}
						this.scrittaSelect.SetActive(false);
						this.tastoPlay.SetActive(true);
						this.tastoVideo.SetActive(false);
						
						this.selezionaDavanti.color = new Color32(232,0,0,255);
						this.selezionaDietro.color = new Color32(116,0,0,255);
					} else {
						if (PlayerPrefs.GetInt ("carpet_" + selected.id + "_justUnlocked") == 1) { 
							this.unlocked.text = string.Empty;
							this.newSkinText.SetActive(true);
						} else {
							this.unlocked.text = string.Empty;
							this.newSkinText.SetActive(false);
						}
						this.scrittaSelect.SetActive(true);
						this.tastoPlay.SetActive(false);
						this.tastoVideo.SetActive(false);
						
						this.selezionaDavanti.color = new Color32(138,11,11,255);
						this.selezionaDietro.color = new Color32(71,0,0,255);
					}
					this.locked.text = string.Empty;
					this.seleziona.interactable = true;
					this.selezionaTextDietro.SetActive (true);
				}
				foreach(Text i in this.characterNameText) {
					i.text = selected.name;
				}
			}
		}
	}

	/// <summary>
	/// Brings the game over panel in and hides the save-me panel.
	/// </summary>
	public void GoToRetry () {
		this.gameOverPanelAnim.Play ("Enter");
		this.pannelloSaveMeAnim.Play ("Invisible");
	}

	/// <summary>
	/// Flips between the hero and carpet carousels and swaps the slider's content;
	/// GameManager.CarpetUpgradeView is called on every flip, in both directions. The name label
	/// and the Selected trigger are set here directly, because the shared oldCoord can leave Update
	/// without a redraw.
	/// </summary>
	public void Switch () {
		this.gameManager.CarpetUpgradeView ();

		this.playerSkinMenu = !this.playerSkinMenu;
		// The tappetoHero label and sprite always preview the menu that is not shown: the carpet
		// while heroes are listed, the hero's capoccia while carpets are.
		if (playerSkinMenu) {
			foreach(Text i in this.tappetoHeroText) {
				i.text = "Carpet";
			}
			CarpetSkinElement current = this.gameManager.GetCurrentCarpetSkinElement();
			this.tappetoHeroSprite.sprite = current.preview;

			this.slider.content = this.contentP;
			this.playerContent.SetActive (true);
			this.carpetContent.SetActive (false);

			PlayerSkinElement selected = this.gameManager.GetPlayerSkinArray () [this.heroIndex];
			foreach(Text i in this.characterNameText) {
				i.text = selected.name;
			}
			this.skinsP [this.heroIndex].GetComponentInChildren<Animator> ().SetTrigger ("Selected");
		} else {
			// Opening the carpet menu clears its tutorial hint and its new badge.
			this.maninaCarpet.SetActive(false);
			this.newCarpet.SetActive(false);

			GameAnalytics.NewDesignEvent ("UI:skinTappeto:show");
			foreach(Text i in this.tappetoHeroText) {
				i.text = "Hero";
			}
			PlayerSkinElement current = this.gameManager.GetCurrentPlayerSkinElement();
			this.tappetoHeroSprite.sprite = current.capoccia;

			this.slider.content = this.contentC;
			this.playerContent.SetActive (false);
			this.carpetContent.SetActive (true);
			
			CarpetSkinElement selected = this.gameManager.GetCarpetSkinArray () [this.carpetIndex];
			foreach(Text i in this.characterNameText) {
				i.text = selected.name;
			}
			this.skinsC [this.carpetIndex].GetComponentInChildren<Animator> ().SetTrigger ("Selected");
		}
	}

	/// <summary>
	/// Adds 100 to the active content's x, which Update reads as one slot lower; it does nothing at
	/// slot 0.
	/// </summary>
	public void SX () {
		if (this.playerSkinMenu) {
			if (this.heroIndex != 0) {
				this.contentP.anchoredPosition = new Vector2 ((this.contentP.anchoredPosition.x + 100), this.contentP.anchoredPosition.y);
			}
		} else {
			if (this.carpetIndex != 0) {
				this.contentC.anchoredPosition = new Vector2 ((this.contentC.anchoredPosition.x + 100), this.contentC.anchoredPosition.y);
			}
		}
	}

	/// <summary>
	/// Subtracts 100, one slot higher, unless the last item is already shown.
	/// </summary>
	public void DX () {
		if (this.playerSkinMenu) {
			if ((this.heroIndex+1) < this.skinsP.Length) {
				this.contentP.anchoredPosition = new Vector2 ((this.contentP.anchoredPosition.x - 100), this.contentP.anchoredPosition.y);
			}
		} else {
			if ((this.carpetIndex+1) < this.skinsC.Length) {
				this.contentC.anchoredPosition = new Vector2 ((this.contentC.anchoredPosition.x - 100), this.contentC.anchoredPosition.y);
			}
		}
	}
	
	/// <summary>
	/// Acts on the slot shown in the active carousel. An unlocked slot that is not current becomes
	/// the selection through GameManager, and UpdateSkinEvent refreshes the menu. The current slot
	/// restarts the game. A video-locked slot opens a rewarded video whose callback calls
	/// UpdateSkinEvent whatever result string it receives; a score-locked slot does nothing.
	/// </summary>
	public void Seleziona () {
		if (playerSkinMenu) {
			PlayerSkinElement current = this.gameManager.GetCurrentPlayerSkinElement ();
			PlayerSkinElement selected = this.gameManager.GetPlayerSkinArray () [this.heroIndex];
			// A lock value of 0, or no stored value, counts as unlocked here.
			if (current.name != selected.name && PlayerPrefs.GetInt ("skin_" + selected.id + "_locked") == 0) {
				AkSoundEngine.PostEvent ("Selection", this.gameObject);
				this.gameManager.SelectNewPlayerSkin (this.heroIndex);
				
				// The current skin is read again after the change so both buttons show the newly
				// selected capoccia.
				PlayerSkinElement current2 = this.gameManager.GetCurrentPlayerSkinElement ();
				this.skinButtonMenuSprite.sprite = current2.capoccia;
				this.skinButtonSprite.sprite = current2.capoccia;
				
				UpdateSkinEvent ();
			} else if (current.name == selected.name) {
				AkSoundEngine.PostEvent ("Button", this.gameObject);
				Restart ();
			} else if (PlayerPrefs.GetInt ("skin_" + selected.id + "_locked") == 1 && selected.unlockWithVideo) { // GUADAGNO LA SKIN?
				this.gameManager.ads.ShowRewardedVideoForPlayerSkin (selected, (string result) => {
					UpdateSkinEvent ();
				});
			}
		} else {
			CarpetSkinElement current = this.gameManager.GetCurrentCarpetSkinElement ();
			CarpetSkinElement selected = this.gameManager.GetCarpetSkinArray () [this.carpetIndex];
			if (current.name != selected.name && PlayerPrefs.GetInt ("carpet_" + selected.id + "_locked") == 0) {
				AkSoundEngine.PostEvent ("Selection", this.gameObject);
				// Carpet selection leaves the skin button sprites unchanged.
				this.gameManager.SelectNewCarpetSkin (this.carpetIndex);

				UpdateSkinEvent ();
			} else if (current.name == selected.name) {
				AkSoundEngine.PostEvent ("Button", this.gameObject);
				Restart ();
			} else if (PlayerPrefs.GetInt ("carpet_" + selected.id + "_locked") == 1 && selected.unlockWithVideo) { // GUADAGNO LA SKIN?
				this.gameManager.ads.ShowRewardedVideoForCarpetSkin (selected, (string result) => {
					UpdateSkinEvent ();
				});
			}
		}
	}

	/// <summary>
	/// Loads the scene named Game.
	/// </summary>
	private void Restart () {
		Application.LoadLevel ("Game");
	}

	/// <summary>
	/// Opens the skin menu and makes it the menu the options panel returns to.
	/// </summary>
	public void SkinMenu () {
		GameAnalytics.NewDesignEvent ("UI:skinPlayer:show");
		this.skinEraMenuPrecedente = true;

		this.panelAnim.Play ("SkinMenu");

		this.maninaHero.SetActive(false);
		this.gameManager.SkinUpgradeView ();

		// maninaCarpet shows when GameManager reports the carpet tutorial as due; otherwise it is
		// hidden unless a carpet was just unlocked, which keeps the hint set by UpdateSkinEvent.
		if (this.gameManager.TutorialCarpetUpgrade()) {
			this.maninaCarpet.SetActive(true);
		} else if (!this.justUnlockedCarpet){
			this.maninaCarpet.SetActive(false);
		}
	}

	/// <summary>
	/// Returns to the game over menu and makes it the options panel's return target.
	/// </summary>
	public void NascondiSkinMenu () {
		this.skinEraMenuPrecedente = false;

		this.panelAnim.Play ("GameOverMenu");
	}

	/// <summary>
	/// Opens the skin menu from the intro, bringing in the game over panel first; optionDaSkinMenu
	/// is flipped on each call rather than set.
	/// </summary>
	public void SkinMenuDaIntro () {
		GameAnalytics.NewDesignEvent ("UI:skinPlayer:show");
		this.skinEraMenuPrecedente = true;

		this.gameOverPanelAnim.SetTrigger ("Enter");

		this.panelAnim.Play ("SkinMenu");

		this.optionDaSkinMenu = !this.optionDaSkinMenu;
		// If the animator reports OptionsMenu at this point, optionButtonTrigger is flipped too,
		// so the next options call opens the panel rather than closing it.
		if (this.panelAnim.GetCurrentAnimatorStateInfo (0).IsName ("OptionsMenu")) {
			this.optionButtonTrigger = !this.optionButtonTrigger;
		}
	}

	/// <summary>
	/// skinEraMenuPrecedente picks SkinMenu or GameOverMenu when options close; optionButtonTrigger
	/// is true while options are open and is toggled by each options call; optionDaSkinMenu decides
	/// whether closing the intro options returns to the skin menu.
	/// </summary>
	private bool skinEraMenuPrecedente;
	private bool optionButtonTrigger;
	private bool optionDaSkinMenu;

	/// <summary>
	/// Toggles the options panel; closing it returns to the skin or game over menu according to
	/// skinEraMenuPrecedente.
	/// </summary>
	public void MostraOpzioni () {
		this.optionButtonTrigger = !this.optionButtonTrigger;
		if (this.optionButtonTrigger) {
			GameAnalytics.NewDesignEvent ("UI:options:show");

			this.panelAnim.Play ("OptionsMenu");
		} else {
			if (this.skinEraMenuPrecedente) { this.panelAnim.Play ("SkinMenu"); }
			else { this.panelAnim.Play ("GameOverMenu"); }
		}
	}

	/// <summary>
	/// Flips optionButtonTrigger and returns to the menu recorded in skinEraMenuPrecedente.
	/// </summary>
	public void NascondiOpzioni () {
		this.optionButtonTrigger = !this.optionButtonTrigger;
		if (this.skinEraMenuPrecedente) { this.panelAnim.Play ("SkinMenu"); }
		else { this.panelAnim.Play ("GameOverMenu"); }
	}

	/// <summary>
	/// Intro variant, where opening also brings in the game over panel. When that panel is in its
	/// Invisible state, optionDaSkinMenu is cleared, so closing hides the panel again and returns
	/// to GameOverMenu.
	/// </summary>
	public void MostraOpzioniDaIntro () {
		this.optionButtonTrigger = !this.optionButtonTrigger;
		if (this.gameOverPanelAnim.GetCurrentAnimatorStateInfo (0).IsName ("Invisible")) { this.optionDaSkinMenu = false; }
		if (this.optionButtonTrigger) {
			GameAnalytics.NewDesignEvent ("UI:options:show");
			
			this.gameOverPanelAnim.Play ("Enter");
			
			this.panelAnim.Play ("OptionsMenu");
		} else {
			if (this.optionDaSkinMenu) { this.panelAnim.Play ("SkinMenu"); }
			else { 
				this.gameOverPanelAnim.Play ("Invisible");
				this.panelAnim.Play ("GameOverMenu"); 
			}
		}
	}

	/// <summary>
	/// Same closing path as the else branch of MostraOpzioniDaIntro, with the same flag flip.
	/// </summary>
	public void NascondiOpzioniDaIntro () {
		this.optionButtonTrigger = !this.optionButtonTrigger;
		if (this.optionDaSkinMenu) { this.panelAnim.Play ("SkinMenu"); }
		else { 
			this.gameOverPanelAnim.Play ("Invisible");
			this.panelAnim.Play ("GameOverMenu"); 
		}
	}

	/// <summary>
	/// Posts the Button sound event for UI buttons wired to this method.
	/// </summary>
	public void ButtonSound () {
		AkSoundEngine.PostEvent ("Button",this.gameObject);
	}
}
