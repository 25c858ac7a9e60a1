/*
 * Shows the end-of-run result screen and commits the run to the shared ComData objects. When
 * ComData.isEndGame is set, Start first adds up the percentage bonuses (displayResult) and then
 * saves records, gold, experience, level-ups, challenge unlocks, mission rewards and any friend
 * rank-up bonus (saveResult). Update then runs a timed state machine over effectState: it opens
 * popups for level-ups, missions, rank-up and random boxes, counts scores, gold and experience up
 * on screen, and clears the per-run ComData values at END. Popup close callbacks are passed by
 * method name and move the machine on. The buttons and OnDisable can cut it short through
 * stopEffect or their own reset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class uiResultController:MonoBehaviour {
	
	public UILabel	labelHighScore;//최고점수
	public UILabel	labelRunScore;//이동점수
	public UILabel	labelRunScoreBonus;//이동점수보너스
	public UILabel	labelDestroyScore;//파괴점수
	public UILabel	labelDestroyScoreBonus;//파괴점수보너스
	public UILabel	labelRunDistance;//주행거리
	public UILabel	labelRunDistanceBonus;//주행거리보너스
	public UILabel	labelGetGold;//획득골드
	public UILabel	labelGetGoldBonus;//획득골드보너스
	public UILabel	labelGetExp;//획득경험치
	public UILabel	labelGetExpBonus;//획득경험치보너스
	public UILabel	labelTotalScore;//총점
	
	public UISlider dayMissionProgress;//일일미션슬라이더
	public UISlider subMissionProgress;//주간미션슬라이더
	public UILabel	dayMissionProgressLabel;//일일미션레이블
	public UILabel	subMissionProgressLabel;//주간미션레이블
	
	public UITexture charIcon;//캐릭터 아이콘
	public UILabel   charLevel;//캐릭터 레벨
	public UISlider  charProgress;//캐릭터 진행도
	public UILabel   charProgressLabel;//캐릭터 진행도 레이블
	public UITexture[] friendImage;//친구이미지리스트
	
	/// <summary>
	/// Set in Start from the static uiMainController.mainController. Every popup, wallet display
	/// and view change is guarded by a null check on it, and when it is null the matching stage is
	/// skipped.
	/// </summary>
	private uiMainController	mainController;//컨트롤러
	
	/// <summary>
	/// Bonuses are percentages added to the base value, so 100 doubles it. Item, character, moto,
	/// mission and rank-up sources all add to the same four fields.
	/// </summary>
	private int		expBonus;//경험치보너스
	private int		goldBonus;//골드보너스
	private int		scoreBonus;//스코어보너스
	private int		destroyScoreBonus;//파워스코어보너스
	/// <summary>
	/// High score before this run. The animations replace the high score label only once the
	/// running total passes it.
	/// </summary>
	private int		oldHighScore;//이전 하이스코어
	/// <summary>
	/// Wallet totals as they were before saveResult added this run's gold. They grow as level-up
	/// and random box rewards are shown, so the displayed wallet catches up step by step with the
	/// saved values.
	/// </summary>
	private int		oldGold;//이전골드
	private int		oldStar;//이전스타
	private float	effectTime;//이펙트시간
	private ResultEffectState effectState;//이펙트스테이트
	/// <summary>
	/// Set by saveResult when the total score beats the saved high score. It enables the friend
	/// rank-up lookup and the max score popup at END.
	/// </summary>
	private bool	beatTheRecord;
	/// <summary>
	/// Level before this run's experience was added. The LEVELUP stage shows one popup per level
	/// between this value and the saved level, and each popup close raises it by one.
	/// </summary>
	private int     oldCharLevel;//이전캐릭터레벨
	private bool	nowDeliveryComplete;//배달미션클리어
	private bool	nowDayMissionComplete;//일일미션클리어
	private bool	nowRandomBoxDisplay;//랜덤박스 화면표시중
	private RankupData	beatFriend;//이긴 친구
	/// <summary>
	/// displayCharLevel and displayCharExp drive the level label and progress bar while experience
	/// is animated. They lag behind the saved character values until the EXP stage or stopEffect
	/// catches them up.
	/// </summary>
	private int		displayCharLevel;//표시캐릭터레벨
	private int		displayCharExp;//표시캐릭터경험치
	private int     oldCharExp;
	
	
	
	/// <summary>
	/// Sets starting values for the state machine. Start resets the same fields again before any
	/// result is shown.
	/// </summary>
	public uiResultController () {
		effectState = ResultEffectState.STANDBY;
		oldCharLevel = 1;
		displayCharLevel = 1;
	}
	
	/// <summary>
	/// Order matters here. The wallet is shown and oldGold/oldStar are captured before saveResult
	/// adds this run's gold, so the GOLD stage can count from the old total up to the new one.
	/// displayResult must run before saveResult because saveResult uses the bonuses it adds up.
	/// </summary>
	public virtual void  Start () {
		mainController = uiMainController.mainController;
	
		effectTime			= 0;
		effectState			= ResultEffectState.STANDBY;
		expBonus			= 0;
		goldBonus			= 0;
		scoreBonus			= 0;
		destroyScoreBonus	= 0;
		oldHighScore		= 0;
		beatTheRecord		= false;
		oldCharLevel		= 1;
		nowDeliveryComplete	= false;
		nowDayMissionComplete = false;
		nowRandomBoxDisplay = false;
		beatFriend			= null;
		displayCharLevel	= 1;
		displayCharExp		= 0;
		oldCharExp			= 0;
		displayMoneyInfo();
		if (ComData.user != null) {
			oldGold				= ComData.user.goldCount;
			oldStar				= ComData.user.starCount;
		}
		if (ComData.isEndGame == true) {
			displayResult();
			saveResult();
			// Random boxes picked up during the run are added to inventory after saving, so the
			// RANDOMBOX stage can find them through DataParser.checkRandomBox.
			addRandomBoxCount(ComData.pickupBonusBox.count);
		}
		displayMission();
		displayCharacter();
	}
	
	/// <summary>
	/// Each popup stage waits 0.2 s, opens its popup, and then waits while that popup is active. If
	/// the load call leaves the popup reference null, the stage moves straight to the next state
	/// instead of stalling. Counting stages use effectTime as the animation clock.
	/// </summary>
	public virtual void Update () {
		if (effectState == ResultEffectState.OFF) return;
		
		effectTime += Time.deltaTime;
		
		int tempScore = 0;
		int tempDestroyScore = 0;
		if (effectState == ResultEffectState.STANDBY) {//대기
			if (effectTime >= 0.2f) {
				effectTime = 0;
				effectState = ResultEffectState.LEVELUP;
			}
		} else if (effectState == ResultEffectState.LEVELUP) {//레벨업
			if (ComData.selectedCharacter == null || mainController == null || 
				ComData.levelupTable == null) {
				effectTime = 0;
				effectState = ResultEffectState.DELIVERYMISSION;
				return;
			}
			
			// The saved level already includes every level gained in saveResult. For example,
			// going from level 3 to 5 shows the popups for levels 4 and 5, because
			// OnLevelupPopupClose raises oldCharLevel after each one.
			if (oldCharLevel >= ComData.selectedCharacter.getLevel()) {
				effectTime = 0;
				effectState = ResultEffectState.DELIVERYMISSION;
			} else if (effectTime >= 0.2f) {
				// The activeSelf check keeps the same popup from being opened again on every frame
				// while it is still on screen.
				if (mainController.popupLevelup == null || 
					mainController.popupLevelup.gameObject.activeSelf == false) {
					CharExpInfo.CharExpItem charExpItem = 
						ComData.levelupTable.getCharExpItem(oldCharLevel + 1);
					if (charExpItem != null) {
						mainController.LoadLevelupPopup (charExpItem, 
								gameObject, "OnLevelupPopupClose");
						
						
						
						// The level-up gold and star rewards were already saved in saveResult.
						// These lines only move the displayed wallet forward to match.
						oldGold += charExpItem.levelUpGold;
						oldStar += charExpItem.levelUpStar;
						mainController.DisplayGoldValue (oldGold);
						mainController.DisplayStarValue (oldStar);
						
						if (mainController.popupLevelup == null) {
							effectTime = 0;
							effectState = ResultEffectState.DELIVERYMISSION;
						}
					} else {
						effectTime = 0;
						effectState = ResultEffectState.DELIVERYMISSION;
					}
				}
			}
		} else if (effectState == ResultEffectState.DELIVERYMISSION) {//택배미션
			if (mainController == null || ComData.deliveryMissionInfo == null || 
				ComData.deliveryMissionInfo.currentMissionItem == null) {
				effectTime = 0;
				effectState = ResultEffectState.DAYMISSION;
				return;
			}
			
			// nowDeliveryComplete is set by saveResult only when the delivery mission was
			// completed for the first time this run.
			if (nowDeliveryComplete == false) {
				effectTime = 0;
				effectState = ResultEffectState.DAYMISSION;
				return;
			}
			
			if (effectTime >= 0.2f) {
				if (mainController.popupMissionComplete == null || 
					mainController.popupMissionComplete.gameObject.activeSelf == false) {
					mainController.LoadDeliveryCompletePopup (ComData.deliveryMissionInfo.currentMissionItem,
								gameObject, "OnDeliveryCompletePopupClose");
							
					if (mainController.popupMissionComplete == null) {
						effectTime = 0;
						effectState = ResultEffectState.DAYMISSION;
					}
				}
			}
		} else if (effectState == ResultEffectState.DAYMISSION) {//일일미션
			if (mainController == null || ComData.dayMissionInfo == null || 
				ComData.dayMissionInfo.todayMissionItem == null) {
				effectTime = 0;
				effectState = ResultEffectState.SUBMISSION;
				return;
			}
			
			// nowDayMissionComplete is set by saveResult only when the daily mission reported
			// completion this run.
			if (nowDayMissionComplete == false) {
				effectTime = 0;
				effectState = ResultEffectState.SUBMISSION;
				return;
			}
			
			if (effectTime >= 0.2f) {
				if (mainController.popupMissionComplete == null || 
					mainController.popupMissionComplete.gameObject.activeSelf == false) {
					mainController.LoadDayMissionCompletePopup (ComData.dayMissionInfo.todayMissionItem,
								gameObject, "OnDayMissionCompletePopupClose");
							
					if (mainController.popupMissionComplete == null) {
						effectTime = 0;
						effectState = ResultEffectState.SUBMISSION;
					}
				}
			}
		} else if (effectState == ResultEffectState.SUBMISSION) {//주간미션
			// The list is emptied one entry at a time: OnSubMissionCompletePopupClose shifts off
			// the first entry and resets the timer. The machine stays in SUBMISSION, showing each
			// completed mission in turn, until this check finds the list empty.
			if (mainController == null || ComData.subMissionTable == null || 
				ComData.subMissionTable.nowCompleteMissions == null || 
				ComData.subMissionTable.nowCompleteMissions.length <= 0) {
				effectTime = 0;
				effectState = ResultEffectState.RANKUP;
				return;
			}
			
			if (effectTime >= 0.2f) {
				if (mainController.popupSubmissionComplete == null || 
					mainController.popupSubmissionComplete.gameObject.activeSelf == false) {
					SubMissionItem subMissionItem = 
						ComData.subMissionTable.nowCompleteMissions[0] as SubMissionItem;
					if (subMissionItem != null) {
						mainController.LoadSubMissionCompletePopup (subMissionItem,
									gameObject, "OnSubMissionCompletePopupClose");
							
						if (mainController.popupSubmissionComplete == null) {
							effectTime = 0;
							effectState = ResultEffectState.RANKUP;
						}
					} else {
						effectTime = 0;
						effectState = ResultEffectState.RANKUP;
					}
				}
			}
		} else if (effectState == ResultEffectState.RANKUP) {//랭크업
			if (mainController == null) {
				effectTime = 0;
				effectState = ResultEffectState.RANDOMBOX;
				return;
			}
			
			// beatFriend is set only when a new high score was saved and FBController returned
			// rank-up data.
			if (beatFriend == null) {
				effectTime = 0;
				effectState = ResultEffectState.RANDOMBOX;
				return;
			}
			
			if (effectTime >= 0.2f) {
				if (mainController.popupRankup == null || 
					mainController.popupRankup.gameObject.activeSelf == false) {
					mainController.LoadRankupPopup (beatFriend, gameObject, 
								"OnRankupPopupClose");
							
					if (mainController.popupRankup == null) {
						effectTime = 0;
						effectState = ResultEffectState.RANDOMBOX;
					}
				}
			}
		} else if (effectState == ResultEffectState.RANDOMBOX) {//랜덤박스
			// While a random box popup chain is running, Update does nothing.
			// OnRandomBoxPopupConfirmClick opens the next popup itself and clears this flag when
			// no box is left. The next frame then finds no box and moves on to DIRVERSCORE.
			if (nowRandomBoxDisplay == true) return;
			
			if (mainController == null) {
				effectTime = 0;
				effectState = ResultEffectState.DIRVERSCORE;
				return;
			}
			
			ItemInfo randomboxItem = DataParser.checkRandomBox ();
			if (randomboxItem == null) {
				effectTime = 0;
				effectState = ResultEffectState.DIRVERSCORE;
				return;
			}
			
			if (randomboxItem.itemSkillType != ItemSkillType.RANDOM_BOX) {
				effectTime = 0;
				effectState = ResultEffectState.DIRVERSCORE;
				return;
			}
			
			if (effectTime >= 0.2f) {
				nowRandomBoxDisplay = true;
				mainController.LoadRandomBoxPopup (randomboxItem.itemID, 
							gameObject, "OnRandomBoxPopupConfirmClick");
				
				if (mainController.popupRandomBox == null) {
					nowRandomBoxDisplay = false;
					effectTime = 0;
					effectState = ResultEffectState.DIRVERSCORE;
				} else {
					// The box count drops only after a popup was actually created, so a failed
					// load does not use up a box.
					randomboxItem.SubtractCount ();
				}
			}
		} else if (effectState == ResultEffectState.DIRVERSCORE) {//주행점수
			// With a zero run score the labels keep the "0" set by displayResult, and only the
			// bonus percentage is shown.
			if (ComData.drivedScore <= 0) {
				if (scoreBonus > 0 && labelRunScoreBonus != null) {
					labelRunScoreBonus.text = "+" + scoreBonus + "%";
				}
				
				effectTime = 0;
				effectState = ResultEffectState.DESTROYSCORE;
				return;
			}
			
			// Without a bonus the score counts from 0 to drivedScore over 1 s and holds until 1.2
			// s. For example, drivedScore 1000 at effectTime 0.4 shows 400.
			if (scoreBonus <= 0) {
				if (labelRunScore != null && labelTotalScore != null) {
					if (effectTime < 1f) {
						tempScore = (int)(ComData.drivedScore * effectTime);
						labelRunScore.text = string.Format ("{0:#,0}", tempScore);
						labelTotalScore.text = string.Format ("{0:#,0}", tempScore);
						if (oldHighScore < tempScore && labelHighScore != null) {
							labelHighScore.text = string.Format ("{0:#,0}", tempScore);
						}
					} else {
						tempScore = ComData.drivedScore;
						labelRunScore.text = string.Format ("{0:#,0}", tempScore);
						labelTotalScore.text = string.Format ("{0:#,0}", tempScore);
						if (oldHighScore < tempScore && labelHighScore != null) {
							labelHighScore.text = string.Format ("{0:#,0}", tempScore);
						}
						
						if (effectTime >= 1.2f) {
							effectTime = 0;
							effectState = ResultEffectState.DESTROYSCORE;
						}
					}
				}
				
				return;
			}
			
			// With a bonus the score counts from 0 to the base in 0.5 s, holds until 0.7 s, grows
			// by the bonus over the next second and holds until 1.9 s. For example, with 1000 and
			// scoreBonus 100: 500 at 0.25 s, 1500 at 1.2 s, and 2000 at the end.
			if (labelRunScore != null && labelTotalScore != null) {
				if (effectTime < 0.5f) {
					tempScore = (int)(ComData.drivedScore * effectTime * 2);
					labelRunScore.text = string.Format ("{0:#,0}", tempScore);
					labelTotalScore.text = string.Format ("{0:#,0}", tempScore);
					if (oldHighScore < tempScore && labelHighScore != null) {
						labelHighScore.text = string.Format ("{0:#,0}", tempScore);
					}
				} else if (effectTime < 0.7f) {
					tempScore = ComData.drivedScore;
					labelRunScore.text = string.Format ("{0:#,0}", tempScore);
					labelTotalScore.text = string.Format ("{0:#,0}", tempScore);
					if (oldHighScore < tempScore && labelHighScore != null) {
						labelHighScore.text = string.Format ("{0:#,0}", tempScore);
					}
				} else if (effectTime < 1.7f) {
					if (labelRunScoreBonus != null) {
						labelRunScoreBonus.text = "+" + scoreBonus + "%";
					}
					
					tempScore = (int)(ComData.drivedScore + 
							(ComData.drivedScore * scoreBonus * (effectTime - 0.7f) / 100));
					labelRunScore.text = string.Format ("{0:#,0}", tempScore);
					labelTotalScore.text = string.Format ("{0:#,0}", tempScore);
					if (oldHighScore < tempScore && labelHighScore != null) {
						labelHighScore.text = string.Format ("{0:#,0}", tempScore);
					}
				} else {
					if (labelRunScoreBonus != null) {
						labelRunScoreBonus.text = "+" + scoreBonus + "%";
					}
					
					// Integer division truncates the bonus part. For example, 1234 with a 50%
					// bonus gives 1234 + 617 = 1851, the same value saveResult stored.
					tempScore = ComData.drivedScore + (ComData.drivedScore * scoreBonus / 100);
					labelRunScore.text = string.Format ("{0:#,0}", tempScore);
					labelTotalScore.text = string.Format ("{0:#,0}", tempScore);
					if (oldHighScore < tempScore && labelHighScore != null) {
						labelHighScore.text = string.Format ("{0:#,0}", tempScore);
					}
				
					if (effectTime >= 1.9f) {
						effectTime = 0;
						effectState = ResultEffectState.DESTROYSCORE;
					}
				}
			}
		} else if (effectState == ResultEffectState.DESTROYSCORE) {//파워스코어
			if (ComData.destroyScore <= 0) {
				if (destroyScoreBonus > 0 && labelDestroyScoreBonus != null) {
					labelDestroyScoreBonus.text = "+" + destroyScoreBonus + "%";
				}
				
				effectTime = 0;
				effectState = ResultEffectState.GOLD;
				return;
			}
			
			// The run score is already final at this point, so the total shown is the final run
			// score plus the animated destroy score.
			tempScore = ComData.drivedScore + (ComData.drivedScore * scoreBonus / 100);
			if (destroyScoreBonus <= 0) {
				if (labelDestroyScore != null && labelTotalScore != null) {
					if (effectTime < 1f) {
						// The same timing as the run score stages is used: 1 s count plus 0.2 s
						// hold without a bonus, or the 0.5 / 0.7 / 1.7 / 1.9 s phases with one.
						tempDestroyScore = (int)(ComData.destroyScore * effectTime);
						labelDestroyScore.text = string.Format ("{0:#,0}", tempDestroyScore);
						labelTotalScore.text = string.Format ("{0:#,0}", 
								tempScore + tempDestroyScore);
						if (oldHighScore < (tempScore + tempDestroyScore) && labelHighScore != null) {
							labelHighScore.text = string.Format ("{0:#,0}", 
									tempScore + tempDestroyScore);
						}
					} else {
						tempDestroyScore = (int)ComData.destroyScore;
						labelDestroyScore.text = string.Format ("{0:#,0}", tempDestroyScore);
						labelTotalScore.text = string.Format ("{0:#,0}", 
								tempScore + tempDestroyScore);
						if (oldHighScore < (tempScore + tempDestroyScore) && labelHighScore != null) {
							labelHighScore.text = string.Format ("{0:#,0}", 
									tempScore + tempDestroyScore);
						}
						
						if (effectTime >= 1.2f) {
							effectTime = 0;
							effectState = ResultEffectState.GOLD;
						}
					}
				}
				
				return;
			}
			
			if (labelDestroyScore != null && labelTotalScore != null) {
				if (effectTime < 0.5f) {
					tempDestroyScore = (int)(ComData.destroyScore * effectTime * 2);
					labelDestroyScore.text = string.Format ("{0:#,0}", tempDestroyScore);
					labelTotalScore.text = string.Format ("{0:#,0}", 
							tempScore + tempDestroyScore);
					if (oldHighScore < (tempScore + tempDestroyScore) && labelHighScore != null) {
						labelHighScore.text = string.Format ("{0:#,0}", 
								tempScore + tempDestroyScore);
					}
				} else if (effectTime < 0.7f) {
					tempDestroyScore = (int)ComData.destroyScore;
					labelDestroyScore.text = string.Format ("{0:#,0}", tempDestroyScore);
					labelTotalScore.text = string.Format ("{0:#,0}", 
							tempScore + tempDestroyScore);
					if (oldHighScore < (tempScore + tempDestroyScore) && labelHighScore != null) {
						labelHighScore.text = string.Format ("{0:#,0}", 
								tempScore + tempDestroyScore);
					}
				} else if (effectTime < 1.7f) {
					if (labelDestroyScoreBonus != null) {
						labelDestroyScoreBonus.text = "+" + destroyScoreBonus + "%";
					}
					
					tempDestroyScore = (int)(ComData.destroyScore + 
							(ComData.destroyScore * destroyScoreBonus * (effectTime - 0.7f) / 100));
					labelDestroyScore.text = string.Format ("{0:#,0}", tempDestroyScore);
					labelTotalScore.text = string.Format ("{0:#,0}", 
							tempScore + tempDestroyScore);
					if (oldHighScore < (tempScore + tempDestroyScore) && labelHighScore != null) {
						labelHighScore.text = string.Format ("{0:#,0}", 
								tempScore + tempDestroyScore);
					}
				} else {
					if (labelDestroyScoreBonus != null) {
						labelDestroyScoreBonus.text = "+" + destroyScoreBonus + "%";
					}
					
					tempDestroyScore = (int)(ComData.destroyScore + 
							(ComData.destroyScore * destroyScoreBonus / 100));
					labelDestroyScore.text = string.Format ("{0:#,0}", tempDestroyScore);
					labelTotalScore.text = string.Format ("{0:#,0}", 
							tempScore + tempDestroyScore);
					if (oldHighScore < (tempScore + tempDestroyScore) && labelHighScore != null) {
						labelHighScore.text = string.Format ("{0:#,0}", 
								tempScore + tempDestroyScore);
					}
					
					if (effectTime >= 1.9f) {
						effectTime = 0;
						effectState = ResultEffectState.GOLD;
					}
				}
			}
		} else if (effectState == ResultEffectState.GOLD) {//획득골드
			if (mainController == null) {
				effectTime = 0;
				effectState = ResultEffectState.EXP;
				return;
			}
			
			if (ComData.coinCount <= 0) {
				effectTime = 0;
				effectState = ResultEffectState.EXP;
				return;
			}
			
			// goldBonus here also includes any rank-up percentage that saveResult added after
			// saving the base gold. For example, 200 coins at 100% gives 400; at effectTime 0.5
			// the wallet shows oldGold + 200 and the label shows the 200 still to come.
			int tempGold = ComData.coinCount + (ComData.coinCount * goldBonus / 100);
			if (effectTime >= 1) {
				mainController.DisplayGoldValue (oldGold + tempGold);
				labelGetGold.text = "0";
				
				effectTime = 0;
				effectState = ResultEffectState.EXP;
			} else {
				int tempGetGold = (int)(tempGold * effectTime);
				mainController.DisplayGoldValue (oldGold + tempGetGold);
				labelGetGold.text = (tempGold - tempGetGold).ToString ();
			}
		} else if (effectState == ResultEffectState.EXP) {//획득경험치
			if (ComData.driveExpValue <= 0) {
				effectTime = 0;
				effectState = ResultEffectState.END;
				return;
			}
			
			// The experience count is shown only through displayed values. resetDisplayCharData
			// raises displayCharLevel whenever the running experience crosses the next level's
			// threshold, so the level label climbs during the count.
			int tempGetExp = ComData.driveExpValue + 
							(ComData.driveExpValue * expBonus / 100);
			if (effectTime >= 1) {
				// At the end the display snaps to the character's saved experience, which
				// saveResult already updated.
				resetDisplayCharData (ComData.selectedCharacter.getExperience ());
				displayCharProgress ();
				labelGetExp.text = "0";
				
				effectTime = 0;
				effectState = ResultEffectState.END;
			} else {
				int tempExp = (int)(tempGetExp * effectTime);
				// The check lets the display only move forward, so the progress bar is redrawn
				// only when the running experience passes what is already shown.
				if (oldCharExp + tempExp > displayCharExp) {
					resetDisplayCharData (oldCharExp + tempExp);
					displayCharProgress ();
					labelGetExp.text = (tempGetExp - tempExp).ToString ();
				}
			}
		} else if (effectState == ResultEffectState.END) {//끝
			// Leaving the machine in OFF stops Update. The per-run ComData values are cleared so a
			// later visit does not replay this run. The max score popup opens at most once, here,
			// and only if saveResult set beatTheRecord.
			effectState = ResultEffectState.OFF;
			displayMoneyInfo ();
			ComData.isEndGame = false;
			ComData.drivedDistance = 0;
			ComData.drivedScore = 0;
			ComData.destroyScore = 0;
			ComData.coinCount = 0;
			ComData.driveExpValue = 0;
			ComData.playedTime = 0;
			ComData.pickupBonusBox.Init();
			if (ComData.subMissionTable != null && 
				ComData.subMissionTable.nowCompleteMissions != null) {
				ComData.subMissionTable.nowCompleteMissions.Clear();
			}
			
			if (beatTheRecord == true && ComData.user != null && mainController != null) {
				mainController.OnLoadMaxScorePopup (ComData.user.highScore);
			}
		}
	}
	
	/// <summary>
	/// mainController is set only in Start, which runs after the first OnEnable. So this refresh
	/// takes effect only when the screen is enabled again later.
	/// </summary>
	public virtual void OnEnable() {
		displayMoneyInfo ();
	}
	
	/// <summary>
	/// Leaving the screen mid-effect clears the run data and rewinds to STANDBY. When the screen is
	/// enabled again, the score, gold and experience stages find zero values and skip, and the
	/// rank-up stage finds no friend.
	/// </summary>
	public virtual void OnDisable() {
		effectTime = 0;
		effectState = ResultEffectState.STANDBY;
		ComData.isEndGame = false;
		ComData.drivedDistance = 0;
		ComData.drivedScore = 0;
		ComData.destroyScore = 0;
		ComData.coinCount = 0;
		ComData.driveExpValue = 0;
		ComData.playedTime = 0;
		ComData.pickupBonusBox.Init();
		if (ComData.subMissionTable != null && 
			ComData.subMissionTable.nowCompleteMissions != null) {
			ComData.subMissionTable.nowCompleteMissions.Clear();
		}
		
		beatFriend = null;
	}
	
	public virtual void displayMoneyInfo() {
		if (mainController != null) {
			mainController.UpdateGameMoney();
		}
	}
	
	/// <summary>
	/// Adds each bonus source into the percentage fields and fills the static labels. Run and
	/// destroy scores start at "0" for the animation, while gold and experience show their final
	/// bonused values at once.
	/// </summary>
	private void displayResult() {
		if (ComData.itemInfo != null) {
			for (int i=0;i<ComData.itemInfo.Length;i++) {
				ItemInfo itemInfo = ComData.itemInfo [i];
				if (itemInfo == null) {
					continue;
				}
			
				// Each owned double item (count above zero) adds a flat 100%. Sources add up
				// rather than multiply, so a double-score item plus a 20% character skill gives
				// 120%, or 2.2 times the base.
				if (itemInfo.itemSkillType == ItemSkillType.DOUBLE_EXP && itemInfo.count > 0) {
					expBonus += 100;//경험치보너스
				} else if (itemInfo.itemSkillType == ItemSkillType.DOUBLE_GOLD && itemInfo.count > 0) {
					goldBonus += 100;//골드보너스
				} else if (itemInfo.itemSkillType == ItemSkillType.DOUBLE_SCORE && itemInfo.count > 0) {
					scoreBonus += 100;//스코어보너스
				}
			}
		}
		
		if (ComData.selectedCharacter != null) {
			checkCharBonus (ComData.selectedCharacter.charSkillType1, 
						ComData.selectedCharacter.getSkillBonus1());
			checkCharBonus (ComData.selectedCharacter.charSkillType2, 
						ComData.selectedCharacter.getSkillBonus2());
		}
		
		if (ComData.selectedMoto != null) {
			checkMotoBonus (ComData.selectedMoto.motoSkillType1, 
						ComData.selectedMoto.motoSkillTypeValue1);
			checkMotoBonus (ComData.selectedMoto.motoSkillType2, 
						ComData.selectedMoto.motoSkillTypeValue2);
		}
		
		// When every sub-mission is complete, the current mission's compensation is added.
		// Otherwise the item for the previous mission level (currentMissionLevel - 1) is used, if
		// one exists.
		if (ComData.subMissionTable != null && ComData.subMissionTable.currentMission != null) {
			//주간미션클리어보상
			if (ComData.subMissionTable.currentMission.getMissionCompleteAll () == true) {
				scoreBonus += ComData.subMissionTable.currentMission.compensationValue;
			} else {
				SubMissionItem subMissionItem = 
						ComData.subMissionTable.getSubMissonItem 
						(ComData.subMissionTable.currentMissionLevel - 1);
				if (subMissionItem != null) {
					scoreBonus += subMissionItem.compensationValue;
				}
			}
		}
		
		if (labelHighScore != null) {
			int highScore = 0;
			if (ComData.user != null) {
				// oldHighScore is taken here, before saveResult may overwrite user.highScore.
				oldHighScore = ComData.user.highScore;
				highScore = ComData.user.highScore;
			}
			labelHighScore.text = string.Format ("{0:#,0}", highScore);//최고점수	
		}
		if (labelRunScore != null) {
			labelRunScore.text = "0";//이동점수
		}
		if (labelDestroyScore != null) {
			labelDestroyScore.text = "0";//파괴점수
		}
		if (labelRunDistance != null) {
			labelRunDistance.text = string.Format ("{0:#,0}", ComData.drivedDistance);//주행거리
		}
		if (labelRunDistanceBonus != null) {
			labelRunDistanceBonus.text = string.Empty;//주행거리보너스
		}
		if (labelGetGold != null) {
			int tempGold = ComData.coinCount + (ComData.coinCount * goldBonus / 100);
			labelGetGold.text = string.Format ("{0:#,0}", tempGold);//획득골드
		}
		if (labelGetGoldBonus != null) {
			if (goldBonus > 0) {
				labelGetGoldBonus.text = "+" + goldBonus + "%";//획득골드보너스
			} else {
				labelGetGoldBonus.text = string.Empty;//획득골드보너스
			}
		}
		if (labelGetExp != null) {
			int tempGetExp = ComData.driveExpValue + 
							(ComData.driveExpValue * expBonus / 100);
			labelGetExp.text = string.Format ("{0:#,0}", tempGetExp);//획득경험치
		}
		if (labelGetExpBonus != null) {
			if (expBonus > 0) {
				labelGetExpBonus.text = "+" + expBonus + "%";//획득경험치보너스	
			} else {
				labelGetExpBonus.text = string.Empty;//획득경험치보너스
			}
		}
		if (labelTotalScore != null) {
			labelTotalScore.text = "0";//총점
		}
	}
	
	/// <summary>
	/// Saves the run using the bonuses from displayResult. Each "high" record is written only when
	/// it improves, while the totals, the run count and gold are always added. It also sets the
	/// flags and beatFriend that the Update stages read.
	/// </summary>
	private void saveResult() {
		int tempScore = ComData.drivedScore + 
						(ComData.drivedScore * scoreBonus / 100);
		int tempDestroyScore = (int)(ComData.destroyScore + 
						(ComData.destroyScore * destroyScoreBonus / 100));
		int tempGold = ComData.coinCount + (ComData.coinCount * goldBonus / 100);
		int tempExp = ComData.driveExpValue + 
						(ComData.driveExpValue * expBonus / 100);
		
		UserInfo user = ComData.user;
		
		//경험치, 골드 저장
		if (user != null) {
			if (user.highRunScore < tempScore) {
				user.SaveHighRunScore(tempScore);
			}
			
			if (user.highDestroyScore < tempDestroyScore) {
				user.SaveHighDestroyScore(tempDestroyScore);
			}
			
			int totalScore = tempScore + tempDestroyScore;
			if (user.highScore < totalScore) {
				user.SaveHighScore(totalScore);
				beatTheRecord = true;
			}
			
			int tempDistance = (int)ComData.drivedDistance;
			if (user.highDistance < tempDistance) {
				user.SaveHighDistance(tempDistance);
			}
			
			if (user.highGetGold < tempGold) {
				user.SaveHighGetGold(tempGold);
			}
			
			if (user.highExp < tempExp) {
				user.SaveHighExp(tempExp);
			}
			
			if (user.highDestroy < ComData.destroyCount) {
				user.SaveHighDestroy(ComData.destroyCount);
			}
			
			user.SaveTotalGetGold(user.totalGetGold + tempGold);
			user.SaveTotalDestroy(user.totalDestroy + ComData.destroyCount);
			user.SaveTotalRun(user.totalRun + 1);
			
			int tempPlayedTime = ComData.playedTime;
			if (tempPlayedTime > 0) {
				user.SaveTotalRunTime(user.totalRunTime + tempPlayedTime);
			}
			user.SaveGoldCount(user.goldCount + tempGold);//골드획득
		}
		
		// The old level and experience are captured before the new experience is saved, so the
		// LEVELUP and EXP stages can animate from the pre-run state.
		if (ComData.selectedCharacter != null) {
			oldCharLevel = ComData.selectedCharacter.getLevel();
			displayCharLevel = ComData.selectedCharacter.getLevel();
			displayCharExp = ComData.selectedCharacter.getExperience();
			oldCharExp = ComData.selectedCharacter.getExperience();
			
			//캐릭터 경험치 저장
			ComData.selectedCharacter.SaveExperience(
					ComData.selectedCharacter.getExperience() + tempExp);
							
			//캐릭터 레벨업
			while (true) {
				if (ComData.levelupTable == null) {
					break;
				}
				
				CharExpInfo.CharExpItem charExpItem = ComData.levelupTable.getCharExpItem
									(ComData.selectedCharacter.getLevel() + 1);
				if (charExpItem == null) {
					break;
				}
				
				if (ComData.selectedCharacter.getExperience() >= charExpItem.charExp) {
					ComData.selectedCharacter.SaveLevel(
							ComData.selectedCharacter.getLevel() + 1);
					
					ItemInfo itemInfo = ItemInfoController.getItemInfoFromID 
										(charExpItem.levelUpItemID, ComData.itemInfo);
					if (itemInfo != null) {
						itemInfo.AddCount (charExpItem.levelUpItemValue);//아이템지급
						
						//아이템획득처리
						PostData postData = new PostData ();
						postData.type = PostType.LEVELUP;
						postData.value1 = ComData.selectedCharacter.charID;
						postData.value2 = ComData.selectedCharacter.getLevel();
						postData.itemType = PostItemType.ITEM;
						postData.itemID = itemInfo.itemID;
						postData.itemCount = charExpItem.levelUpItemValue;
						PostManager.addPostData (postData);
					}
					
					if (ComData.user != null) {
						if (charExpItem.levelUpGold > 0) {//보상골드가 있으면
							ComData.user.SaveGoldCount (ComData.user.goldCount + charExpItem.levelUpGold);//골드지급
							
							//골드획득처리
							PostData postData = new PostData ();
							postData.type = PostType.LEVELUP;
							postData.value1 = ComData.selectedCharacter.charID;
							postData.value2 = ComData.selectedCharacter.getLevel();
							postData.itemType = PostItemType.GOLD;
							postData.itemID = 0;
							postData.itemCount = charExpItem.levelUpGold;
							PostManager.addPostData (postData);
						}
						
						if (charExpItem.levelUpStar > 0) {//보상캐쉬가 있으면
							ComData.user.SaveStarCount (ComData.user.starCount + charExpItem.levelUpStar);//캐쉬지급
							
							//스타획득처리
							PostData postData = new PostData ();
							postData.type = PostType.LEVELUP;
							postData.value1 = ComData.selectedCharacter.charID;
							postData.value2 = ComData.selectedCharacter.getLevel();
							postData.itemType = PostItemType.STAR;
							postData.itemID = 0;
							postData.itemCount = charExpItem.levelUpStar;
							PostManager.addPostData (postData);
						}
						
						// Ironbag rewards are granted only when ComData.isKakaoVersion is set.
						if (charExpItem.levelUpIronbag > 0 && ComData.isKakaoVersion == true) {
							//보상아이언백이 있으면
							ComData.user.SaveIronbagCount (ComData.user.ironbagCount 
													+ charExpItem.levelUpIronbag);//아이언백지급
							
							//아이언백획득처리
							PostData postData = new PostData ();
							postData.type = PostType.LEVELUP;
							postData.value1 = ComData.selectedCharacter.charID;
							postData.value2 = ComData.selectedCharacter.getLevel();
							postData.itemType = PostItemType.TIRE;
							postData.itemID = 0;
							postData.itemCount = charExpItem.levelUpIronbag;
							PostManager.addPostData (postData);
						}
					}
				} else {
					break;
				}
			}
		
			// Characters not yet owned or unlocked are marked as challenge-complete when the
			// user's updated record reaches charBuyTypeValue2. SUB_MISSION characters are left
			// untouched here.
			if (ComData.character != null && user != null) {//도전미션 캐릭터 상점에서 구매
				for (int i=0;i<ComData.character.Length;i++) {
					CharInfo charInfo = ComData.character [i];
					if (charInfo == null) {
						continue;
					}
					
					if (charInfo.isPossession() == true || 
							charInfo.isChallengeComplete() == true) {
						continue;
					}
					
					if (charInfo.charBuyType == CharBuyType.MAX_DISTANCE) {
						if (user.highDistance >= charInfo.charBuyTypeValue2) {
							charInfo.SaveChallengeComplete (true);
						}
					} else if (charInfo.charBuyType == CharBuyType.MAX_SCORE) {
						if (user.highScore >= charInfo.charBuyTypeValue2) {
							charInfo.SaveChallengeComplete (true);
						}
					} else if (charInfo.charBuyType == CharBuyType.MAX_GOLD) {
						if (user.highGetGold >= charInfo.charBuyTypeValue2) {
							charInfo.SaveChallengeComplete (true);
						}
					} else if (charInfo.charBuyType == CharBuyType.MAX_DESTROY) {
						if (user.highDestroy >= charInfo.charBuyTypeValue2) {
							charInfo.SaveChallengeComplete (true);
						}
					} else if (charInfo.charBuyType == CharBuyType.SUB_MISSION) {
						
					}
				}
			}
			
			if (ComData.moto != null && user != null) {//도전미션 캐릭터 상점에서 구매
				for (int i=0;i<ComData.moto.Length;i++) {
					MotoInfo motoInfo = ComData.moto [i];
					if (motoInfo == null) {
						continue;
					}
					
					if (motoInfo.isPossession() == true || 
							motoInfo.isChallengeComplete() == true) {
						continue;
					}
					
					if (motoInfo.motoBuyType == MotoBuyType.MAX_DISTANCE) {
						if (user.highDistance >= motoInfo.motoTypeValue2) {
							motoInfo.SaveChallengeComplete (true);
						}
					} else if (motoInfo.motoBuyType == MotoBuyType.MAX_SCORE) {
						if (user.highScore >= motoInfo.motoTypeValue2) {
							motoInfo.SaveChallengeComplete (true);
						}
					} else if (motoInfo.motoBuyType == MotoBuyType.MAX_GOLD) {
						if (user.highGetGold >= motoInfo.motoTypeValue2) {
							motoInfo.SaveChallengeComplete (true);
						}
					} else if (motoInfo.motoBuyType == MotoBuyType.MAX_DESTROY) {
						if (user.highDestroy >= motoInfo.motoTypeValue2) {
							motoInfo.SaveChallengeComplete (true);
						}
					} else if (motoInfo.motoBuyType == MotoBuyType.SUB_MISSION) {
						continue;
					} else if (motoInfo.motoBuyType == MotoBuyType.CHAR_LEVEL) {
						if (ComData.selectedCharacter.charID == motoInfo.motoTypeValue1 && 
								ComData.selectedCharacter.getLevel() >= motoInfo.motoTypeValue2) {
							motoInfo.SaveChallengeComplete (true);
						}
					}
				}
			}
		}
		
		if (ComData.deliveryMissionInfo != null) {//배달미션
			// The reward is paid only when the run finished the mission and it was not already
			// saved as complete. Clearing nowComplete keeps it from being paid again.
			if (ComData.deliveryMissionInfo.nowComplete == true && 
					ComData.deliveryMissionInfo.GetMissionComplete() == false) {
				ComData.deliveryMissionInfo.SaveMissionComplete (true);
				ComData.deliveryMissionInfo.offerReward();
						
				ComData.deliveryMissionInfo.nowComplete = false;
				nowDeliveryComplete = true;
			}
		}
		
		if (ComData.dayMissionInfo != null) {//일일미션
			if (ComData.dayMissionInfo.nowComplete == true) {
				ComData.dayMissionInfo.offerReward();
				
				ComData.dayMissionInfo.nowComplete = false;
				nowDayMissionComplete = true;
			}
		}
		
		// A new high score is saved through FBController and compared against friends' scores.
		if (beatTheRecord == true) {
			tempScore = tempScore + tempDestroyScore;
			
			FBController fbController = FBController.Instance;
			fbController.saveScore (tempScore);
			beatFriend = fbController.getRankupData (tempScore);
			
			if (beatFriend != null && beatFriend.prevRank > 0 && 
				beatFriend.upRank < beatFriend.prevRank) {
				// Each rank climbed is worth 5%. For example, going from rank 7 to 4 gives
				// deltaRank 15, and 200 coins give attachGold 30. That gold is added directly
				// because the base gold was already saved above.
				int deltaRank = 5 * (beatFriend.prevRank - beatFriend.upRank);
				int attachGold = ComData.coinCount * deltaRank / 100;
			
				goldBonus += deltaRank;
				if (labelGetGoldBonus != null) {
					if (goldBonus > 0) {
						labelGetGoldBonus.text = "+" + goldBonus + "%";//획득골드보너스
					} else {
						labelGetGoldBonus.text = string.Empty;//획득골드보너스
					}
				}
				
				if (user != null) {
					user.SaveGoldCount(user.goldCount + attachGold);
				}
				
				displayFriendImage (beatFriend);
			}
		}
	}
	
	/// <summary>
	/// Maps a character skill onto one of the four bonus percentages. Any other skill type adds
	/// nothing.
	/// </summary>
	private void checkCharBonus(CharSkillType type, int skillValue) {
		if (type == CharSkillType.RUNSCORE_BONUS) {
			scoreBonus += skillValue;
		} else if (type == CharSkillType.GOLD_BONUS) {
			goldBonus += skillValue;
		} else if (type == CharSkillType.EXP_BONUS) {
			expBonus += skillValue;
		} else if (type == CharSkillType.POWERSCORE_BONUS) {
			destroyScoreBonus += skillValue;
		}
	}
	
	/// <summary>
	/// Same mapping as checkCharBonus, for the moto's two skill slots.
	/// </summary>
	private void checkMotoBonus(MotoSkillType type, int skillValue) {
		if (type == MotoSkillType.RUNSCORE_BONUS) {
			scoreBonus += skillValue;
		} else if (type == MotoSkillType.GOLD_BONUS) {
			goldBonus += skillValue;
		} else if (type == MotoSkillType.EXP_BONUS) {
			expBonus += skillValue;
		} else if (type == MotoSkillType.POWERSCORE_BONUS) {
			destroyScoreBonus += skillValue;
		}
	}
	
	/// <summary>
	/// Jumps every counter to its final value and shuts the machine off, with the same ComData
	/// resets as END. Unlike END it opens no max score popup, and it refreshes the wallet through
	/// displayMoneyInfo.
	/// </summary>
	public virtual void stopEffect() {
		// When effectState casts to a negative int, nothing is written, so the resets are not
		// repeated. The buttons use the same sign test to decide whether to call this.
		if ((int)effectState < 0) return;
		
		int tempScore = ComData.drivedScore + 
						(ComData.drivedScore * scoreBonus / 100);
		int tempDestroyScore = (int)(ComData.destroyScore + 
						(ComData.destroyScore * destroyScoreBonus / 100));
		if (labelRunScore != null) {
			labelRunScore.text = string.Format ("{0:#,0}", tempScore);
		}
		if (labelDestroyScore != null) {
			labelDestroyScore.text = string.Format ("{0:#,0}", tempDestroyScore);
		}
		if (labelTotalScore != null) {
			labelTotalScore.text = string.Format ("{0:#,0}", 
				tempScore + tempDestroyScore);
		}
		
		if (oldHighScore < (tempScore + tempDestroyScore) && labelHighScore != null) {
			labelHighScore.text = string.Format ("{0:#,0}", 
					tempScore + tempDestroyScore);
		}
		
		if (labelGetGold != null) {
			labelGetGold.text = "0";
		}
		
		resetDisplayCharData (ComData.selectedCharacter.getExperience());
		displayCharProgress ();
		
		effectState = ResultEffectState.OFF;
		displayMoneyInfo ();
		ComData.isEndGame = false;
		ComData.drivedDistance = 0;
		ComData.drivedScore = 0;
		ComData.destroyScore = 0;
		ComData.coinCount = 0;
		ComData.driveExpValue = 0;
		ComData.playedTime = 0;
		ComData.pickupBonusBox.Init();
		if (ComData.subMissionTable != null && 
			ComData.subMissionTable.nowCompleteMissions != null) {
			ComData.subMissionTable.nowCompleteMissions.Clear();
		}
	}
	
	/// <summary>
	/// Fills friend portraits by index. It does nothing unless at least 9 image slots exist, and it
	/// stops after 9 friends. Null slots and entries that are not FacebookData are skipped.
	/// </summary>
	private void displayFriendImage(RankupData data) {
		if (data == null || data.RankupFriendData == null) return;
		
		if (friendImage == null || friendImage.Length < 9) return;
		
		int j = 0;
		for (j = 0; j < data.RankupFriendData.Count; j++) {
			if (j >= 9) return;
			
			if (friendImage[j] == null) {
				continue;
			}
			
			FacebookData facebookData = data.RankupFriendData[j] as FacebookData;
			if (facebookData == null) {
				continue;
			}
			
			friendImage[j].mainTexture = facebookData.image;
		}
	}
	
	public virtual void OnIronbagButtonClick() {
		stopEffect();
		if (mainController != null) {
			mainController.OnIronBagButtonClick ();
		}
	}
	
	public virtual void OnStarButtonClick() {
		stopEffect();
		if (mainController != null) {
			mainController.OnStarButtonClick ();
		}
	}
	
	public virtual void OnGoldButtonClick() {
		stopEffect();
		if (mainController != null) {
			mainController.OnGoldButtonClick ();
		}
	}
	
	/// <summary>
	/// The button handlers first finish the effect if it is still running, then wait 0.5 s so the
	/// final values are visible before the view changes.
	/// </summary>
	public virtual IEnumerator OnMainButtonClick() {
		if ((int)effectState >= 0) {
			stopEffect();
			yield return new WaitForSeconds (0.5f);
		}
		
		if (mainController != null) {
			mainController.loadView(UI_VIEW_TYPE.MAIN_VIEW);
		}
	}
	
	public virtual IEnumerator OnCharacterButtonClick() {
		if ((int)effectState >= 0) {
			stopEffect();
			yield return new WaitForSeconds (0.5f);
		}
		
		if (mainController != null) {
			mainController.loadView(UI_VIEW_TYPE.CHAR_VIEW);
		}
	}
	
	public virtual IEnumerator OnShopButtonClick() {
		if ((int)effectState >= 0) {
			stopEffect();
			yield return new WaitForSeconds (0.5f);
		}
		
		if (mainController != null) {
			mainController.loadView(UI_VIEW_TYPE.SHOP_VIEW);
		}
	}
	
	/// <summary>
	/// Requests fresh friend score data and starts the game at once, with no 0.5 s wait.
	/// </summary>
	public virtual void OnGameStartButtonClick() {
		FBController fbController = FBController.Instance;
		fbController.getScoreData();
		
		if ((int)effectState >= 0) stopEffect();
		
		if (mainController != null) {
			mainController.loadMainGame();
		}
	}
	
	public virtual IEnumerator OnMissionButtonClick() {
		if ((int)effectState >= 0) {
			stopEffect();
			yield return new WaitForSeconds (0.5f);
		}
		
		if (mainController != null) {
			mainController.OnMissionButtonClick();
		}
	}
	
	public virtual void displayMission() {
		if (ComData.dayMissionInfo != null) {
			if (dayMissionProgress != null) {
				// Daily progress counts out of 6. For example, index 3 gives slider 0.5 and label
				// "50%"; the label turns yellow only at 100% and is red below.
				float currentValue = ComData.dayMissionInfo.getMissionCompleteIndex() 
											/ 6f;
				dayMissionProgress.sliderValue = currentValue;
			}
			
			if (dayMissionProgressLabel != null) {
				int complteValue = ComData.dayMissionInfo.getMissionCompleteIndex() 
											*  100 / 6;
				if (complteValue < 100) {
					dayMissionProgressLabel.color = new Color(0.8039216f, 0.07450981f, 0.07450981f);
				} else {
					dayMissionProgressLabel.color = Color.yellow;
				}
			
				dayMissionProgressLabel.text = string.Format ("{0:#,0}%", complteValue);
			}
		}
		
		if (ComData.subMissionTable != null) {
			// checkCurrentMission is called before currentMission is read. The sub-mission
			// percentage counts the three completion flags, so two done gives 66% after integer
			// division.
			ComData.subMissionTable.checkCurrentMission();
			SubMissionItem subMissionItem = ComData.subMissionTable.currentMission;
			if (subMissionItem != null) {
				int complteValue = 0;
				if (subMissionItem.getMissionComplete1()) complteValue++;
				if (subMissionItem.getMissionComplete2()) complteValue++;
				if (subMissionItem.getMissionComplete3()) complteValue++;
				
				if (subMissionProgress != null) {
					float currentValue = complteValue / 3f;
					subMissionProgress.sliderValue = currentValue;
				}
				
				if (subMissionProgressLabel != null) {
					int complteValue1 = complteValue *  100 / 3;
					if (complteValue1 < 100) {
						subMissionProgressLabel.color = new Color(0.8039216f, 0.07450981f, 0.07450981f);
					} else {
						subMissionProgressLabel.color = Color.yellow;
					}
				
					subMissionProgressLabel.text = string.Format ("{0:#,0}%", complteValue1);
				}
			}
		}
	}
	
	public virtual void displayCharacter() {
		if (ComData.selectedCharacter == null) {
			return;
		}
		
		if (charIcon != null) {
			charIcon.mainTexture = ComData.selectedCharacter.getFaceIcon();
		}
		
		displayCharProgress();
	}
	
	/// <summary>
	/// Draws the level and progress from the displayed level and experience, not the saved ones, so
	/// the EXP animation can show values in between.
	/// </summary>
	private void displayCharProgress() {
		if (charLevel != null) {
			charLevel.text = this.displayCharLevel.ToString();
		}
		
		if (charProgress != null) {
			if (ComData.levelupTable != null) {
				charProgress.sliderValue = ComData.levelupTable.getLevelExperiencePosition
										(displayCharLevel, displayCharExp);
			} else {
				charProgress.sliderValue = 0;
			}
		}
		
		if (charProgressLabel != null) {
			if (ComData.levelupTable != null) {
				charProgressLabel.text = ComData.levelupTable.getLevelExperienceString
										(displayCharLevel, displayCharExp);
			} else {
				charProgressLabel.text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Sets the displayed experience and raises displayCharLevel while it reaches the next level's
	/// threshold. The level is never lowered, so callers pass experience values that only grow. For
	/// example, level 3 with 520 experience and a level-4 threshold of 500 becomes level 4.
	/// </summary>
	private void resetDisplayCharData(int exp) {
		displayCharExp = exp;
		if (ComData.levelupTable == null) {
			return;
		}
		
		while (true) {
			CharExpInfo.CharExpItem charExpItem = ComData.levelupTable.getCharExpItem
									(displayCharLevel + 1);
			if (charExpItem == null) {
				break;
			}
				
			if (displayCharExp >= charExpItem.charExp) {
				displayCharLevel++;
			} else {
				break;
			}
		}
	}
	
	/// <summary>
	/// Adds the count to the first RANDOM_BOX item in the inventory only. A zero or negative count,
	/// or a missing item list, changes nothing.
	/// </summary>
	public virtual void addRandomBoxCount(int count) {
		if (count <= 0) 
			return;
		
		if (ComData.itemInfo == null) 
			return;
		
		for (int i=0;i<ComData.itemInfo.Length;i++) {
			ItemInfo itemInfo = ComData.itemInfo [i];
			if (itemInfo == null) {
				continue;
			}
			
			if (itemInfo.itemSkillType == ItemSkillType.RANDOM_BOX) {
				itemInfo.AddCount(count);//획득한 갯수만큼 추가시켜준다.
				break;
			}
		}
	}
	
	/// <summary>
	/// The state stays LEVELUP. Raising oldCharLevel and resetting the timer lets Update compare
	/// again and open the next level's popup, or move on once the saved level is reached.
	/// </summary>
	public virtual void OnLevelupPopupClose() {
		if (mainController != null) mainController.closeAllPopup ();
		
		oldCharLevel ++;
		effectTime = 0;
	}
	
	public virtual void OnDeliveryCompletePopupClose() {
		if (mainController != null) mainController.closeAllPopup ();
		
		effectTime = 0;
		effectState = ResultEffectState.DAYMISSION;
	}
	
	public virtual void OnDayMissionCompletePopupClose() {
		if (mainController != null) mainController.closeAllPopup ();
		
		effectTime = 0;
		effectState = ResultEffectState.SUBMISSION;
	}
	
	public virtual void OnSubMissionCompletePopupClose() {
		if (mainController != null) mainController.closeAllPopup ();
		
		effectTime = 0;
		if (ComData.subMissionTable != null && 
			ComData.subMissionTable.nowCompleteMissions != null) {
			// Removes the mission just shown, so SUBMISSION shows the next one or ends when the
			// list is empty.
			ComData.subMissionTable.nowCompleteMissions.shift();
		}
	}
	
	/// <summary>
	/// Drives the random box chain and also serves as the close callback for level-up popups opened
	/// inside it. Box rewards only move the displayed gold, star and experience. Any level still to
	/// be shown opens first, one level per call. Otherwise the next box is taken and shown, or
	/// nowRandomBoxDisplay is cleared so Update can leave RANDOMBOX.
	/// </summary>
	public virtual void OnRandomBoxPopupConfirmClick() {
		PopupRandomBox popupRandomBox;

		if (mainController != null && mainController.popupRandomBox != null) {
			popupRandomBox = (PopupRandomBox)mainController.popupRandomBox.GetComponent(typeof(PopupRandomBox));
			
			if (popupRandomBox != null) {
				RandomBoxItem randomboxItem = popupRandomBox.getRandomBoxItem();
					
				if (randomboxItem != null) {
					if (randomboxItem.giveType == RandomBoxGiveType.GOLD) {//골드보상
						oldGold += randomboxItem.setValue2;
					} else if (randomboxItem.giveType == RandomBoxGiveType.CASH) {//캐쉬보상
						oldStar += randomboxItem.setValue2;
					} else if (randomboxItem.giveType == RandomBoxGiveType.EXP) {//경험치보상
						oldCharExp += randomboxItem.setValue2;
						
						resetDisplayCharData (oldCharExp);
						displayCharProgress ();
					}
					
					mainController.DisplayGoldValue (oldGold);
					mainController.DisplayStarValue (oldStar);
				}
			}
		}
		
		if (mainController != null) mainController.closeAllPopup ();
		
		int currentCharLevel = ComData.selectedCharacter.getLevel();
		if (oldCharLevel > 0 && currentCharLevel > oldCharLevel) {
			CharExpInfo.CharExpItem charExpItem = ComData.levelupTable.getCharExpItem(oldCharLevel + 1);
					
			if (charExpItem != null && mainController != null) {
				mainController.LoadLevelupPopup (charExpItem, gameObject, "OnRandomBoxPopupConfirmClick");
			
				oldGold += charExpItem.levelUpGold;
				oldStar += charExpItem.levelUpStar;
				mainController.DisplayGoldValue (oldGold);
				mainController.DisplayStarValue (oldStar);
			}
			
			oldCharLevel ++;
		} else {
			ItemInfo randomboxItem = DataParser.checkRandomBox ();
			if (randomboxItem != null && randomboxItem.itemSkillType == ItemSkillType.RANDOM_BOX) {
				// The count is taken before the popup opens, matching how the RANDOMBOX stage uses
				// up each box it shows.
				randomboxItem.SubtractCount ();
				
				if (mainController != null) {
					mainController.LoadRandomBoxPopup (randomboxItem.itemID, gameObject, 
								"OnRandomBoxPopupConfirmClick");
				} else {
					nowRandomBoxDisplay = false;
				}
			} else {
				nowRandomBoxDisplay = false;
			}
		}
	}
	
	/// <summary>
	/// Rank-up is shown at most once, so closing it goes straight to the random box stage.
	/// </summary>
	public virtual void OnRankupPopupClose() {
		if (mainController != null) mainController.closeAllPopup ();
		
		effectTime = 0;
		effectState = ResultEffectState.RANDOMBOX;
	}
}
