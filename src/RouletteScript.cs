/*
 * Runs a prize wheel. StartRoulette picks the prize slot first, then gives the wheel the impulse
 * torque stored for that slot. FixedUpdate watches the wheel's angular velocity and feeds a 0–1
 * slowdown value to the sound engine. When the wheel stops, FixedUpdate calls PrendiPremio once to
 * award and show the chosen prize. Start must run first, because it fills the torque table, sets
 * the skin previews and hides the result UI.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class RouletteScript : MonoBehaviour
{
	Rigidbody2D rigidB;

	float torque;
	/// <summary>
	/// Impulse torque for each of the eight prize indices; i selects which one StartRoulette
	/// applies, and PrendiPremio awards by i, not by where the wheel physically stops.
	/// </summary>
	float[] settori;
	/// <summary>
	/// Chosen prize index 0–7, written by ScegliPremio and read by StartRoulette and PrendiPremio.
	/// </summary>
	int i;
	bool touched;
	/// <summary>
	/// Guards PrendiPremio so the prize is awarded only once per spin.
	/// </summary>
	bool haSuonato;
	float currentVel;
	float vel01;
	/// <summary>
	/// Starts at 1 and is replaced by the speed measured right after the impulse, making vel01 a
	/// ratio against the starting speed.
	/// </summary>
	float maxVel = 1;

	public Image skinImage;
	public Image carpetImage;

	public Animator premioAnim;
	public Animator pioggia;
	public Animator scrittaVittoria;
	public Animator dailyPrize;

	public Text youWon;
	public Text cosaHaiVinto;

	public Image premioImmagine;
	public Sprite[] immagini;

	public GameObject skin;
	public GameObject skinFinite;
	public GameObject tappeto;
	public GameObject tappetiFiniti;
	public GameObject tastoEnd;
	public GameObject maninaRoulette;

	GameManager gameManager;
		
	bool canTouch = true;

	// Use this for initialization
	void Start ()
	{
		gameManager = FindObjectOfType<GameManager>().GetInstance();

		rigidB = gameObject.GetComponent<Rigidbody2D>();
		settori = new float[8];
		settori[0] = 10.3f;
		settori[1] = 10.7f;
		settori[2] = 11.1f;
		settori[3] = 11.5f;
		settori[4] = 11.9f;
		settori[5] = 12.3f;
		settori[6] = 12.7f;
		settori[7] = 13f;

		// When no player skin is left, the skin preview is hidden and the "all unlocked" object is
		// shown instead; the carpet block below does the same for carpets.
		if (gameManager.GetNextPlayerSkinToUnlock() != null) 
		{
			skinImage.sprite = gameManager.GetNextPlayerSkinToUnlock().capoccia;
			skinFinite.SetActive(false);
		}
		else
		{
			skin.SetActive(false);
			skinFinite.SetActive(true);
		}

		if (gameManager.GetNextCarpetSkinToUnlock() != null)
		{
			carpetImage.sprite = gameManager.GetNextCarpetSkinToUnlock().spicchio;
			tappetiFiniti.SetActive(false);
		}
		else
		{
			tappeto.SetActive(false);
			tappetiFiniti.SetActive(true);
		}

		premioAnim.Play("Invisible");
		pioggia.Play("Invisible");
		scrittaVittoria.Play("Invisible");

		tastoEnd.SetActive(false);
	}
	
	void FixedUpdate()
	{
		if (touched)
		{
			currentVel = rigidB.angularVelocity;
			// Normalised against the starting speed and inverted: a start of 500 and a current
			// speed of 400 give 0.8, then 0.2, so the value rises toward 1 as the wheel slows.
			vel01 = currentVel / maxVel;
			vel01 = 1 - vel01;

			AkSoundEngine.SetRTPCValue("WheelSpeed", vel01);
		}

		// Below 40 degrees per second the wheel is snapped to a stop; this also runs before any
		// touch, holding the idle wheel still.
		if (rigidB.angularVelocity <= 40)
		{
			rigidB.angularVelocity = 0;
			if (touched == true && haSuonato == false)
			{
				haSuonato = true;
				PrendiPremio();
			}
		}
	}

	public bool GetTouched()
	{
		return touched;
	}

	public void StartRoulette()
	{

		// canTouch is only ever set to false in this class, so each instance allows a single spin.
		if (canTouch)
		{
			canTouch = false;
			maninaRoulette.SetActive(false);

			gameManager.SpinRoulette();
			AkSoundEngine.PostEvent("WheelStart", gameObject);

			touched = true;
			// The prize must be chosen before settori[i] is read, since i picks the impulse.
			ScegliPremio();
			torque = settori[i];
			rigidB.AddTorque(torque, ForceMode2D.Impulse);

			// Captured right after the impulse as the reference speed for vel01.
			maxVel = rigidB.angularVelocity;
		}

	}

	void ScegliPremio()
	{
		// Spin counts 0–5 follow a fixed script; after that the count picks one of two random
		// tables.
		int spin = gameManager.HowManyRouletteSpinUntilNow();

		if (spin < 6)
		{
			if (spin == 0 || spin == 4)						//biscotto * 2
			{
				// Range(0, 3) gives 0, 1 or 2, mapped to indices 0, 2 or 5 with equal odds; all
				// three pay one biscuit in PrendiPremio.
				i = Random.Range(0, 3);
				if (i == 0)
				{
					i = 0;
				}
				else if (i == 1)
				{
					i = 2;
				}
				else if (i == 2)
				{
					i = 5;
				}
			}
			else if (spin == 1)								//due biscotti
			{
				i = 1;
			}
			else if (spin == 2)								//no biscotti
			{
				i = 6;
			}
			else if (spin == 3)								//skin tappeto
			{
				i = 3;
			}
			else if (spin == 5)								//skin protagonista
			{
				i = 7;
			}
		}

		else
		{
			// Counts divisible by 7 (7, 14, ...) use this table, the only random one that can land
			// on the hero skin (7).
			if (gameManager.HowManyRouletteSpinUntilNow() % 7 == 0)
			{
				// Range(0, 10) gives 0–9: 0 is the hero skin, 1 a carpet, 2–4 no prize, 5–7 one
				// biscuit, 8–9 two biscuits.
				i = Random.Range(0, 10);

				if (i == 0)                                          //10%
				{
					i = 7;
				}
				else if (i == 1)                                     //10%
				{
					i = 3;
				}
				else if (i >= 2 && i < 5)                             //30%
				{
					i = 6;
				}
				else if (i >= 5 && i < 8)                            //30%
				{
					i = Random.Range(0, 3);
					if (i == 0)
					{
						i = 0;
					}
					else if (i == 1) 
					{
						i = 2;
					}
					else if (i == 2) 
					{
						i = 5;
					}
				}
				else if (i >= 8 && i < 10)                           //20%
				{
					i = Random.Range(0, 2);
					if (i == 0) 
					{
						i = 1;
					}
					else if (i == 1)
					{
						i = 4;
					}
				}
			}
				
			else
			{
				// Range(0, 19) gives 19 equally likely values: 0 is a carpet (1/19), 1–6 no prize,
				// 7–12 one biscuit and 13–18 two biscuits (6/19 each).
				i = Random.Range(0, 19);

				if (i == 0)                                          //5%
				{
					i = 3;
				}
				else if (i >= 1 && i < 7)                             //30%
				{
					i = 6;
				}
				else if (i >= 7 && i < 13)                            //30%
				{
					i = Random.Range(0, 3);
					if (i == 0) 
					{
						i = 0;
					}
					else if (i == 1) 
					{
						i = 2;
					}
					else if (i == 2) 
					{
						i = 5;
					}
				}
				else if (i >= 13 && i < 19)                           //30%
				{
					i = Random.Range(0, 2);
					if (i == 0)
					{
						i = 1;
					}
					else if (i == 1) 
					{
						i = 4;
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps i to a prize: 0, 2 and 5 give one biscuit; 1 and 4 give two; 3 gives the next carpet; 7
	/// gives the next player skin; 6 gives nothing. Skin prizes fall back to biscuits when nothing
	/// is left to unlock, and the reveal code after the branches runs for any i.
	/// </summary>
	void PrendiPremio()
	{
		if (i == 0 || i == 2 || i == 5)
		{
			premioImmagine.sprite = immagini[0];
			youWon.text = "DUDE, \nYOU WON!";
			cosaHaiVinto.text = "A new biscuit for you";
			AkSoundEngine.PostEvent("WheelHappyEnding", gameObject);
			gameManager.GainNewExtralife(1);
			GameAnalytics.NewDesignEvent("Roulette:prize:1biscotto");

		}
		else if (i == 1 || i == 4)
		{
			premioImmagine.sprite = immagini[1];
			youWon.text = "DUDE, \nYOU WON!";
			cosaHaiVinto.text = "Two new biscuits for you";
			AkSoundEngine.PostEvent("WheelHappyEnding", gameObject);
			gameManager.GainNewExtralife(2);
			GameAnalytics.NewDesignEvent("Roulette:prize:2biscotti");
		}
		else if (i == 3)
		{
			if (gameManager.GetNextCarpetSkinToUnlock() != null)
			{
				// The element is read before the unlock call, so the preview and the analytics
				// name belong to the item being unlocked.
				CarpetSkinElement carpetElement = gameManager.GetNextCarpetSkinToUnlock();

				premioImmagine.sprite = carpetElement.preview;
				gameManager.UnlockNextCarpetSkinToUnlock();
				cosaHaiVinto.text = "A new carpet for you";
				GameAnalytics.NewDesignEvent("Roulette:prize:skinTappeto" + carpetElement.name);
			}
			else 
			{
				premioImmagine.sprite = immagini[0];
				gameManager.GainNewExtralife(1);
				cosaHaiVinto.text = "A new biscuit for you";
				GameAnalytics.NewDesignEvent("Roulette:prize:1biscotto");
			}

			youWon.text = "DUDE, \nYOU WON!";
			AkSoundEngine.PostEvent("WheelHappyEnding", gameObject);
			gameManager.CarpetSkinArray[1].locked = false;
			gameManager.CarpetSkinArray[1].justUnlocked = true;
		}
		else if (i == 7)
		{
			if (gameManager.GetNextPlayerSkinToUnlock() != null)
			{
				PlayerSkinElement playerElement = gameManager.GetNextPlayerSkinToUnlock();

				premioImmagine.sprite = playerElement.preview;
				gameManager.UnlockNextPlayerSkinToUnlock();
				cosaHaiVinto.text = "A new hero for you";
				GameAnalytics.NewDesignEvent("Roulette:prize:1biscotto");

			}
			else 
			{
				premioImmagine.sprite = immagini[1];
				gameManager.GainNewExtralife(2);
				cosaHaiVinto.text = "Two new biscuits for you";
				GameAnalytics.NewDesignEvent("Roulette:prize:2biscotti");

			}
			youWon.text = "DUDE, \nYOU WON!";
			AkSoundEngine.PostEvent("WheelHappyEnding", gameObject);
		}
		else if (i == 6)
		{
			premioImmagine.sprite = immagini[2];
			youWon.text = "Better next time!";
			cosaHaiVinto.text = "Try again later";
			AkSoundEngine.PostEvent("WheelSadEnding", gameObject);
			GameAnalytics.NewDesignEvent("Roulette:prize:pollo");
			gameManager.SpinRouletteNoReward();
		
		}


		premioAnim.Play("Visible");

		// The rain animation is skipped for the no-prize result.
		if (i != 6)
		{
			pioggia.Play("Visible");
	
		}

		dailyPrize.Play("Invisible");
		scrittaVittoria.Play("Visible");

		// The end button appears only once the result is shown.
		tastoEnd.SetActive(true);
	}
}
