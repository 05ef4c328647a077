/*
 * Shows a Chartboost interstitial, then unlocks level spots in the menu from the saved "Level"
 * progress. For each level from 2 below the stored value's cutoff, it destroys that level's
 * blocking car and enables its spot collider. The player car can then stop in that spot and load
 * the level by its tag. Every Car and Spot field must be assigned for the chain to reach its end.
 */
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;

public class loadLevels : MonoBehaviour {

	private int currLevel;  // current level

	public GameObject Car2;
	public GameObject Spot2;
	public GameObject Car3;
	public GameObject Spot3;
	public GameObject Car4;
	public GameObject Spot4;
	public GameObject Car5;
	public GameObject Spot5;
	public GameObject Car6;
	public GameObject Spot6;
	public GameObject Car7;
	public GameObject Spot7;
	public GameObject Car8;
	public GameObject Spot8;
	public GameObject Car9;
	public GameObject Spot9;
	public GameObject Car10;
	public GameObject Spot10;
	public GameObject Car11;
	public GameObject Spot11;
	public GameObject Car12;
	public GameObject Spot12;
	public GameObject Car13;
	public GameObject Spot13;
	public GameObject Car14;
	public GameObject Spot14;


	void Start () {
		Chartboost.showInterstitial(CBLocation.Default); 
		// Defaults to 1 here, so with no saved progress nothing unlocks.
		currLevel = PlayerPrefs.GetInt("Level", 1);
		// Each nested check unlocks one more level. For example, a stored 4 passes the >1, >2 and
		// >3 checks, unlocking levels 2, 3 and 4 while level 5 and up stay blocked.
		if (currLevel > 1) {
			Destroy (Car2);
			Spot2.collider.enabled = true;
			if (currLevel > 2) {
				Destroy (Car3);
				Spot3.collider.enabled = true;
				if (currLevel > 3) {
					Destroy (Car4);
					Spot4.collider.enabled = true;
					if (currLevel > 4) {
						Destroy (Car5);
						Spot5.collider.enabled = true;
						if (currLevel > 5) {
							Destroy (Car6);
							Spot6.collider.enabled = true;
							if (currLevel > 6) {
								Destroy (Car7);
								Spot7.collider.enabled = true;
								if (currLevel > 7) {
									Destroy (Car8);
									Spot8.collider.enabled = true;
									if (currLevel > 8) {
										Destroy (Car9);
										Spot9.collider.enabled = true;
										if (currLevel > 9) {
											Destroy (Car10);
											Spot10.collider.enabled = true;
											if (currLevel > 10) {
												Destroy (Car11);
												Spot11.collider.enabled = true;
												if (currLevel > 11) {
													Destroy (Car12);
													Spot12.collider.enabled = true;
													if (currLevel > 12) {
														Destroy (Car13);
														Spot13.collider.enabled = true;
														if (currLevel > 13) {
															Destroy (Car14);
															Spot14.collider.enabled = true;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
