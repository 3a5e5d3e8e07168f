/*
 * A pooled pickup that travels along the road relative to the player car and, when hit, applies
 * its effect and goes back to the pool. Each LateUpdate moves it backward at two units under the
 * player's current speed, or slowly forward once the player is dead. It spins its model unless it
 * is oil, and it is pulled toward the player while the magnet is on. A player collision branches
 * on the item type: components feed score, combo and fever progress, and oil adds fuel, with both
 * checking tiered achievements. Passing behind the player and every collision path end in
 * TakeItem.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AI_Item : AI_Enemy {

	public ItemType _type;
	public Item _item;
	public MeshRenderer _IconRenderer;
	public Transform _ObjTrans;

	public bool _IsFeverVer;
	public GameObject _ComboRound;
	public bool _IsOil;

	/// <summary>
	/// Reset to 10 on each player collision, then scaled by combo and bonus; the final value feeds
	/// the HUD popup and the score stats.
	/// </summary>
	private int temp_Score = 10;
	private float temp_prob;
	/// <summary>
	/// Set when the 30% bonus roll succeeds, and cleared when the skill-style popup is chosen so
	/// the flag does not carry into the next pickup.
	/// </summary>
	private bool temp_addscore;

	/// <summary>
	/// Hold saved totals plus the current run's counts, used only for achievement threshold
	/// comparisons.
	/// </summary>
	private int temp_ItemCnt = -1;
	private int temp_FeverCnt = -1;
	private int temp_ComboCnt = -1;
	private int temp_OilCnt = -1;
	/// <summary>
	/// 120 degrees per second about world Y, scaled by frame time when applied.
	/// </summary>
	private static Vector3 _rot = new Vector3(0,120,0);

	/// <summary>
	/// Runs the AI_Enemy setup first, then caches the transform, the tagged player and all child
	/// renderers, including inactive ones.
	/// </summary>
	public override void Start () {
		base.Start ();
		Trans = GetComponent<Transform> ();
		_PlayerCar = GameObject.FindWithTag ("Player").transform;
		tempRenderers = gameObject.GetComponentsInChildren<Renderer> (true);
	}
	
	/// <summary>
	/// Does nothing until the game is playing and this item is flagged to drive.
	/// </summary>
	public void LateUpdate () {
		if (!_gameManagerInstance._IsGamePlaying) {
			return;
		}

		if (!_isDrive) {

			return;
		}

		// Once the item is 5 units or more behind the player on z, it is recycled with no reward.
		if(Trans.position.z <= _gameManagerInstance._PlayerTrans.position.z - 5.0f )
		{
			TakeItem ();
		}

		temp_deltaTime = Time.smoothDeltaTime;

		// currentSpeed is rebuilt every frame, so acceleration never accumulates. With the player
		// at 20 and a non-negative acceleration, the item moves backward at exactly 18. After
		// death it starts at 2 plus acceleration and is capped at 8.
		if (_gameManagerInstance.IsPlayerDie) {
			currentSpeed = 2.0f;
			maxspeeed = 8.0f;
			temp_direction = _VForward;
		}
		else{
			currentSpeed = _gameManagerInstance.PlayerCurspeed - 2.0f;
			maxspeeed = _gameManagerInstance.PlayerCurspeed - 2.0f;
			temp_direction = _VBack;
		}

		currentSpeed += acceleration;

		currentSpeed = Mathf.Min(currentSpeed, maxspeeed);
		// translate
		Trans.Translate(temp_direction * currentSpeed * temp_deltaTime, Space.World);
		// Oil pickups keep a fixed orientation; every other item spins.
		if (!_IsOil) {
			_ObjTrans.Rotate (_rot * temp_deltaTime, Space.World);
		}

		// The magnet pull applies only while the player is alive, the item is level with or ahead
		// of the player on z, and it is inside _MagnetDistance. The pull adds 15 units per second
		// toward the player on top of the road movement.
		if (_gameManagerInstance._Magnet == true) {
			if (_gameManagerInstance.IsPlayerDie) {

				return;
			}

			if (_gameManagerInstance._PlayerTrans.position.z <= Trans.position.z) {
				if (Vector3.Distance (_gameManagerInstance._PlayerTrans.position, Trans.position) < _gameManagerInstance._MagnetDistance) {
					transform.position += ((_gameManagerInstance._PlayerTrans.position - Trans.position).normalized * temp_deltaTime * 15.0f);
				}
			}
		}
	}

	/// <summary>
	/// Loops until stopped, moving the item forward with the unsmoothed frame time and spinning the
	/// model at the same 120 degrees per second.
	/// </summary>
	protected virtual IEnumerator stateDriving(){
		while (true) {
			float temp_deltaTime = Time.deltaTime;
			Vector3 curpos = Trans.position;

			currentSpeed += acceleration;

			currentSpeed = Mathf.Min(currentSpeed, maxspeeed);
			// translate
			Trans.Translate(_VForward * currentSpeed * temp_deltaTime, Space.World);
			_ObjTrans.Rotate (0, 120 * temp_deltaTime, 0, Space.World);
			yield return null;
		}
	}

	/// <summary>
	/// Clears the fever flag so a reused pooled instance starts as a normal item. It stops the
	/// named render check, then hands the object to the pool, keyed by its object name.
	/// </summary>
	public void TakeItem(){
		_IsFeverVer = false;
		StopCoroutine ("CheckRender");
		MonoSingleton<MapPoolManager>.instance.Remove(gameObject, gameObject.name);
	}

	private void OnCollisionEnter (Collision col) {
		if (col.gameObject.CompareTag ("Player")) {
			// Reset here because the field keeps the previous pickup's scaled value.
			temp_Score = 10;
			switch (_type) {
			case ItemType.NONE:
				break;
			case ItemType.COMPONENT:
				MonoSingleton<SoundManager>.instance.PlayEFMForAndroid (COMMONEFFCLIP.EFF_GETITEM);
				MonoSingleton<GameInfoManager> .instance.SetUserInfo (UserInfoType.GET_ITEMCOUNT, 1);

				// Each achievement ladder runs only while its top tier is locked and tries tiers
				// from highest to lowest, so at most one tier unlocks per pickup. If the count
				// meets both the tier 4 and tier 3 thresholds with both locked, tier 4 unlocks now
				// and tier 3 waits for a later pickup.
				if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_08_6 == false) {
					temp_ItemCnt = MonoSingleton<UserDataManager>.instance._UserInfo._GetItemCnt +
					MonoSingleton<GameInfoManager>.instance._TempUserInfo._GetItemCnt;
					if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_08_6 == false &&
					    temp_ItemCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_08_6) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COLLECTOR_6);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_collector_lv6);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_08_5 == false &&
						temp_ItemCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_08_5) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COLLECTOR_5);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_collector_lv5);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_08_4 == false &&
						temp_ItemCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_08_4) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COLLECTOR_4);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_collector_lv4);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_08_3 == false &&
						temp_ItemCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_08_3) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COLLECTOR_3);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_collector_lv3);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_08_2 == false &&
						temp_ItemCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_08_2) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COLLECTOR_2);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_collector_lv2);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_08_1 == false &&
						temp_ItemCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_08_1) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COLLECTOR_1);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_collector_lv1);
					}
				}

				// A fever pickup adds 5 to the accumulated fever score and plays its effect, but
				// touches neither combo nor goal score.
				if (_IsFeverVer) {
					MonoSingleton<GameInfoManager>.instance._AccFeverScore += 5;
					_gameManagerInstance.GetItemEffect (_item, Trans.position, _IsFeverVer);
				} else {
					// Every normal pickup advances the fever counter, which triggers fever at 10
					// below.
					_gameManagerInstance.FeverCombo++;
					if (_gameManagerInstance._ComboCnt > 0) {
						// The base 10 is multiplied by the combo count from before this pickup:
						// combo 3 gives 30, and combo 0 leaves it at 10. The combo popup appears
						// only from a combo of 2.
						temp_Score *= _gameManagerInstance._ComboCnt;
						if (_gameManagerInstance._ComboCnt > 1) {
							_gameManagerInstance.GetItemCombo (Trans, _gameManagerInstance._ComboCnt);
						}
					}
					if (_gameManagerInstance._AdditionScore != 0) {
						// The int overload returns 0 to 99, so values under 30 give a 30% chance.
						// The bonus is added after the multiplier: combo 3 with a bonus of 5 gives
						// 35.
						temp_prob = Random.Range (0, 100);
						if (temp_prob < 30) {
							temp_addscore = true;
							temp_Score += _gameManagerInstance._AdditionScore;
						}
					}

					_gameManagerInstance.CurGoalScore += temp_Score;
					// Reaching the goal halves game speed and skips the fever check for this
					// pickup.
					if (_gameManagerInstance._CurGoalScore >= _gameManagerInstance._MaxGoalScore) {
						Time.timeScale = 0.5f;
					} else {
						// The tenth counted pickup resets the counter, starts fever and records
						// one fever in the run stats.
						if (_gameManagerInstance.FeverCombo >= 10) {
							_gameManagerInstance.FeverCombo = 0;
							_gameManagerInstance.SetFever (true);
							MonoSingleton<GameInfoManager>.instance.SetUserInfo (UserInfoType.FEVERCOUNT, 1);
							// Same highest-first ladder as above, over five fever tiers.
							if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_06_5 == false) {
								temp_FeverCnt = MonoSingleton<UserDataManager>.instance._UserInfo._TotalFeverCnt +
								MonoSingleton<GameInfoManager>.instance._TempUserInfo._FeverCnt;
								if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_06_5 == false &&
								    temp_FeverCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_06_5) {
									MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.RUNRUN_5);
									MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_runrun_lv5);
								}
								else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_06_4 == false &&
									temp_FeverCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_06_4) {
									MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.RUNRUN_4);
									MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_runrun_lv4);
								}
								else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_06_3 == false &&
									temp_FeverCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_06_3) {
									MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.RUNRUN_3);
									MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_runrun_lv3);
								}
								else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_06_2 == false &&
									temp_FeverCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_06_2) {
									MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.RUNRUN_2);
									MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_runrun_lv2);
								}
								else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_06_1 == false &&
									temp_FeverCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_06_1) {
									MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.RUNRUN_1);
									MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_runrun_lv1);
								}
							}
						}
					}
					
					// A bonus-boosted score uses the skill popup; any other score uses the plain
					// gear popup.
					if (temp_addscore) {
						temp_addscore = false;
						_gameManagerInstance.AddGearHudForSkill (Trans, temp_Score.ToString ());
					} else {
						_gameManagerInstance.AddGearHud (Trans, temp_Score.ToString ());
					}
					_gameManagerInstance.GetItemEffect (_item, Trans.position, _IsFeverVer);
					// The combo is incremented after scoring, so the first pickup of a chain
					// scores with the old count.
					_gameManagerInstance._ComboCnt++;
					MonoSingleton<GameInfoManager> .instance.SetUserInfo (UserInfoType.SCORE, temp_Score);
					MonoSingleton<GameInfoManager> .instance.SetUserInfo (UserInfoType.COMBOCOUNT, 1);
					if (_gameManagerInstance._ComboCnt >= _gameManagerInstance._maxcombocnt) {
						_gameManagerInstance._maxcombocnt = _gameManagerInstance._ComboCnt;
					}
					// Combo tiers compare the run's best combo, not a saved lifetime total.
					if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_07_5 == false) {
						temp_ComboCnt = _gameManagerInstance._maxcombocnt;
						if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_07_5 == false &&
						    temp_ComboCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_07_5) {
							MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COMBO_MASTER_5);
							MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_combo_master_lv5);
						}
						else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_07_4 == false &&
							temp_ComboCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_07_4) {
							MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COMBO_MASTER_4);
							MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_combo_master_lv4);
						}
						else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_07_3 == false &&
							temp_ComboCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_07_3) {
							MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COMBO_MASTER_3);
							MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_combo_master_lv3);
						}
						else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_07_2 == false &&
							temp_ComboCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_07_2) {
							MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COMBO_MASTER_2);
							MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_combo_master_lv2);
						}
						else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_07_1 == false &&
							temp_ComboCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_07_1) {
							MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.COMBO_MASTER_1);
							MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_combo_master_lv1);
						}
					}
				}


				break;
			case ItemType.OIL:
				MonoSingleton<SoundManager>.instance.PlayEFMForAndroid (COMMONEFFCLIP.EFF_GETOIL);
				MonoSingleton<GameInfoManager>.instance.SetUserInfo (UserInfoType.GET_OILITEMCOUNT, 1);
				
				// Fuel is raised by 5 and clamped: at 98 of 100 it becomes 103, then 100.
				_gameManagerInstance.CurFuel += 5;
				if (_gameManagerInstance.CurFuel >= _gameManagerInstance._MaxFuel) {
					_gameManagerInstance.CurFuel = _gameManagerInstance._MaxFuel;
				}
				_gameManagerInstance.GetItemEffect (_item, Trans.position, _IsFeverVer);

				// Same highest-first ladder over six oil tiers, using saved plus current-run oil
				// counts.
				if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_04_6 == false) {
					temp_OilCnt = MonoSingleton<UserDataManager>.instance._UserInfo._GetOilCnt +
					MonoSingleton<GameInfoManager>.instance._TempUserInfo._GetOilCnt;
					if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_04_6 == false &&
					    temp_OilCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_04_6) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.THE_MORE_6);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_oil_lv6);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_04_5 == false &&
					    temp_OilCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_04_5) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.THE_MORE_5);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_oil_lv5);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_04_4 == false &&
					    temp_OilCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_04_4) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.THE_MORE_4);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_oil_lv4);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_04_3 == false &&
					    temp_OilCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_04_3) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.THE_MORE_3);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_oil_lv3);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_04_2 == false &&
					    temp_OilCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_04_2) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.THE_MORE_2);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_oil_lv2);
					}
					else if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_04_1 == false &&
					    temp_OilCnt >= MonoSingleton<UserDataManager>.instance.achievement_achi_04_1) {
						MonoSingleton<UserDataManager>.instance.RenewalUserAchievement (ACHIEVEMENT.THE_MORE_1);
						MonoSingleton<GPGSManager>.instance.UnlockAchievement (GPGSIds.achievement_oil_lv1);
					}
				}
				break;
			}
			// Every player contact, including NONE, recycles the item.
			TakeItem ();
		}
		// Contact with enemy or danger cars destroys the item with an effect and gives the player
		// nothing.
		if (col.gameObject.CompareTag ("Enemy")) {
			_gameManagerInstance.StartEffectPlay ("eff4_enemyeat", Trans.position);
			TakeItem ();
		}
		if (col.gameObject.CompareTag ("DangerCar")) {
			_gameManagerInstance. StartEffectPlay ("eff4_enemyeat", Trans.position);
			TakeItem ();
		}

	}
}
