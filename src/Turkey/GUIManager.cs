/*
 * Drives the game's HUD and modal screens from state held in GameData. It writes scores, levels
 * and timers into UI text, picks localized start and game-over messages, and runs the tutorial
 * curtains, the board-alarm teeth, the crumbling bricks and the gem-reward animations with iTween
 * and LeanTween. GUIManager is a lazily created singleton that reaches scene objects through
 * SingletonManager.Instance or GameObject.Find by name, so those objects must exist when a method
 * runs. Flows chain by callbacks: game-over crumbling ends in ShowGameOverFull, revival crumbling
 * ends in ShowRevivalOption, and present rewards stash GameData.currentPresentObject for a later
 * step to read and clear.
 */
using UnityEngine;
using BubbleGo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Globalization;
using DG.Tweening;


namespace Turkey{
	/// <summary>
	/// Plain (non-MonoBehaviour) class holding no scene state of its own beyond one position field,
	/// so coroutines it defines must be started on a MonoBehaviour such as Main.
	/// </summary>
	public sealed class GUIManager
	{
		/// <summary>
		/// Rest position of the in-game gem icon, reset on every PopGemHolderAnimation call and
		/// read by that tween's oncomplete to snap the icon back.
		/// </summary>
		private Vector3 gemIconInGameStartPosition;

		private static GUIManager _singleInstance = null;
		/// <summary>
		/// Lock object guarding the lazy creation in SingleInstance.
		/// </summary>
		private static readonly object padlock = new object();

	    /// <summary>
	    /// Private so the only instance is the one SingleInstance creates.
	    /// </summary>
	    private GUIManager()
	    {
			
	    }

	    public static GUIManager SingleInstance
	    {
	        get
	        {
				// Locking makes the null check and creation atomic, so two threads reading
				// SingleInstance at once cannot each build an instance.
				lock (padlock)
				{
					if (_singleInstance == null)
					{
						_singleInstance = new GUIManager();
					}
					return _singleInstance;
				}
	        }
	    }




		public void writeCurrentScoreToGUI(){
			// SendMessage looks up a method by this exact name on the receiver object and passes
			// the current score as its single argument, so renaming the receiver method silently
			// breaks the call.
			SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("WriteCurrentScoreToGUI",GameData.SingleInstance.CurrentScore);
		}

		public void WriteTargetMoveCountToGUI(LevelItem levelItem){
		}

		/// <summary>
		/// Challenge layout: the opponent's score is shown with a "BEAT" label and the
		/// remaining-time field is hidden. Unlike WriteHighScoreToGamePlayGUI, the top-menu objects
		/// are not null-checked here.
		/// </summary>
		public void WriteChallengedScoreToGamePlayGUI(int theirScore){
			SingletonManager.Instance.CanvasManager.txtHighScore_TopMenu.SetActive(true);
			SingletonManager.Instance.CanvasManager.txtHighScoreDefinition_TopMenu.SetActive(true);
			SingletonManager.Instance.CanvasManager.txtRemainingTime_TopMenu.SetActive(false);
			SingletonManager.Instance.CanvasManager.txtHighScore_TopMenu.GetComponent<Text>().text = theirScore.ToString();
			SingletonManager.Instance.CanvasManager.txtHighScoreDefinition_TopMenu.GetComponent<Text>().text = "BEAT";
		}

		public void WriteHighScoreToGamePlayGUI(int highScore){
			// Only the score object is checked; when it is absent the method does nothing.
			if(SingletonManager.Instance.CanvasManager.txtHighScore_TopMenu!=null){
				SingletonManager.Instance.CanvasManager.txtHighScore_TopMenu.SetActive(true);
				SingletonManager.Instance.CanvasManager.txtHighScore_TopMenu.GetComponent<Text>().text = highScore.ToString();
			}
		}

		public void ArrangeChallengeTarget(){
		}

		public void UpdateTimeRemainingToGUI(int time){
		}

		/// <summary>
		/// Timed layout: the score is hidden and the label shows the localized time-left text. Only
		/// visibility and the label change here; the time value itself is not written.
		/// </summary>
		public void WriteTimeRemaningToGUI(int time){
			SingletonManager.Instance.CanvasManager.txtHighScore_TopMenu.SetActive(false);
			SingletonManager.Instance.CanvasManager.txtHighScoreDefinition_TopMenu.SetActive(true);
			SingletonManager.Instance.CanvasManager.txtHighScoreDefinition_TopMenu.GetComponent<Text>().text =  MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_TimeLeft");
			SingletonManager.Instance.CanvasManager.txtRemainingTime_TopMenu.SetActive(true);
		}



		#region Tutorial
		/// <summary>
		/// Shared panel setup for the first tutorial screen: tutorial canvas and panel 1 on, panel
		/// 2 off, explanation shown and the action panel hidden until the curtain opens.
		/// </summary>
		void showTutorial1stStepWithCurtains(){
			SingletonManager.Instance.Main.CanvasTutorial.SetActive(true);
			SingletonManager.Instance.Main.pnlTutorial1.SetActive(true);
			SingletonManager.Instance.Main.pnlTutorial2.SetActive(false);
			SingletonManager.Instance.Main.pnlTutorialExplanation.SetActive(true);
			SingletonManager.Instance.Main.pnlTutorialAction.SetActive(false);
		}

		public void ShowTutorial1stStepModal(){
			// The back button and the continue button are both routed to
			// Tutorial_FirstModal_Continue, so either input advances the tutorial the same way.
			SingletonManager.Instance.BackButtonAction.SetOverrideAction(
				delegate{ 
					SingletonManager.Instance.GuiEventListener.Tutorial_FirstModal_Continue();
				}
			);
			showTutorial1stStepWithCurtains();
		    SingletonManager.Instance.Main.btnTutorialModalContinueText.GetComponent<Text>().text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_TutorialLetsTry");
			// Clearing listeners before adding keeps repeated calls from stacking several handlers
			// on the same button.
			SingletonManager.Instance.Main.btnTutorialModalContinue.GetComponent<Button>().onClick.RemoveAllListeners();
			SingletonManager.Instance.Main.btnTutorialModalContinue.GetComponent<Button>().onClick.AddListener(() => {
                SingletonManager.Instance.GuiEventListener.Tutorial_FirstModal_Continue();
            });

			// Board cell [1,5] holds the id of the tutorial brick, and brick GameObjects are named
			// by their id. Dragging is disabled while the modal is up and re-enabled by
			// ShowTutorial1stStep; if no such object is found, nothing is changed.
			GameObject tutorialGemBrickGO = GameObject.Find(GameData.SingleInstance.boardMatrix[1,5].ToString());
			if(tutorialGemBrickGO!=null){
				tutorialGemBrickGO.GetComponent<TBDragToMoveCustom>().enabled = false;
			}

			//animate continue button
			iTween.ValueTo(
				SingletonManager.Instance.Main.btnTutorialModalContinue,
				iTween.Hash(
					"from",0,
					"to",1, 
					"delay",7.0f, //7 is the time to show diamond moving to target
					"easetype",iTween.EaseType.linear,
					"time",0.1f,
					"onupdate",
					(System.Action<object>)(newVal =>{
		
					}),
					"oncomplete",
					(System.Action<object>)(newVal =>{
						// This ValueTo works only as a timer (7 s delay plus 0.1 s), so the pulse
						// starts after the intro animation. The ping-pong scale then runs until
						// iTween.Stop in ShowTutorial1stStep.
						iTween.ScaleTo(
							SingletonManager.Instance.Main.btnTutorialModalContinue,
							iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.8f, "looptype", iTween.LoopType.pingPong, "easetype",iTween.EaseType.easeInBack)
						);

						// The highlight child is optional; when present it slides to local x 500
						// every 3 s, looping.
						Transform lightEffectT = SingletonManager.Instance.Main.btnTutorialModalContinue.transform.Find("btnHighlightImage");
						if(lightEffectT!=null){
							iTween.MoveTo(
								lightEffectT.gameObject,
								iTween.Hash("x", 500.0f, "time", 3.0f, "looptype",iTween.LoopType.loop,"islocal",true)
							);
						}
					})
				)
			);
		}

		/// <summary>
		/// Shown after the player's tutorial move. It reuses the curtain layout but relabels the
		/// continue button and routes both the button and the back key to
		/// Tutorial_AfterModal_Continue.
		/// </summary>
		public void ShowTutorial1stStepModalAfterAction(){
			//write tutorial sentence
			showTutorial1stStepWithCurtains();

			SingletonManager.Instance.Main.btnTutorialModalContinue.SetActive(true);
			SingletonManager.Instance.Main.btnTutorialModalContinueText.GetComponent<Text>().text = MonoSingleton<LocalizationService>.Instance.GetTextByKey("btn_TutorialContinue");
			SingletonManager.Instance.Main.btnTutorialModalContinue.GetComponent<Button>().onClick.RemoveAllListeners();
			SingletonManager.Instance.Main.btnTutorialModalContinue.GetComponent<Button>().onClick.AddListener(() => {
				SingletonManager.Instance.GuiEventListener.Tutorial_AfterModal_Continue();
			});

			SingletonManager.Instance.BackButtonAction.SetOverrideAction(
				delegate{ 
					SingletonManager.Instance.GuiEventListener.Tutorial_AfterModal_Continue();
				}
			);

			iTween.ScaleTo(
				SingletonManager.Instance.Main.btnTutorialModalContinue,
				iTween.Hash("x", 1.1f, "y", 1.1f, "time", 1.0f, "looptype", iTween.LoopType.pingPong, "easetype",iTween.EaseType.easeInCirc)
			);

			//move tutorial curtain a bit out of the way
			Vector3 curCurtainPos = SingletonManager.Instance.Main.pnlTutorial1TopCurtain.GetComponent<RectTransform>().localPosition;
			// The top curtain is moved instantly, not tweened, and each call lowers it another 300
			// units from wherever it is.
			curCurtainPos.y -= 300.0f;
			SingletonManager.Instance.Main.pnlTutorial1TopCurtain.GetComponent<RectTransform>().localPosition = curCurtainPos;

		}

		public void ShowTutorialEndWithCurtainAnimation(){
			// Both start positions are captured before tweening, so each onupdate rebuilds the
			// position from the original x and z and only y changes.
			Vector3 curPos1 = SingletonManager.Instance.Main.pnlTutorial1TopCurtain.GetComponent<RectTransform>().localPosition;
			Vector3 curPos2 = SingletonManager.Instance.Main.pnlTutorial1BottomCurtain.GetComponent<RectTransform>().localPosition;

			SingletonManager.Instance.Main.pnlTutorialAction.SetActive(false);
			SingletonManager.Instance.Main.pnlTutorial1ImgLogo.SetActive(false);
			SingletonManager.Instance.Main.pnlTutorial1TxtTutorialTop.SetActive(false);

			// The top curtain rises 1200 units in 0.5 s, and only its completion logs the step and
			// shows the last tutorial message. The bottom curtain drops 300 units in parallel with
			// no completion callback.
			iTween.ValueTo(
				SingletonManager.Instance.Main.pnlTutorial1TopCurtain,
				iTween.Hash(
					"from",curPos1.y,
					"to",curPos1.y+1200, 
					"easetype",iTween.EaseType.linear,
					"time",0.5f,
					"onupdate",
					(System.Action<object>)(newVal =>{
						Vector3 newPos = new Vector3(curPos1.x,(float)newVal,curPos1.z);
						SingletonManager.Instance.Main.pnlTutorial1TopCurtain.GetComponent<RectTransform>().localPosition = newPos;
					}),
					"oncomplete",
					(System.Action<object>)(newVal =>{
						GameLog.SingleInstance.LogTutorialFirstActionComplete();
						SingletonManager.Instance.CanvasManager.ShowTutorialLastMessage();
					})
				)
			);

			iTween.ValueTo(
				SingletonManager.Instance.Main.pnlTutorial1BottomCurtain,
				iTween.Hash(
					"from",curPos2.y,
					"to",curPos2.y - 300, 
					"easetype",iTween.EaseType.linear,
					"time",0.5f,
					"onupdate",
					(System.Action<object>)(newVal =>{
						Vector3 newPos = new Vector3(curPos2.x,(float)newVal,curPos2.z);
						SingletonManager.Instance.Main.pnlTutorial1BottomCurtain.GetComponent<RectTransform>().localPosition = newPos;
					})
				)
			);

		}

		/// <summary>
		/// Runs when the first modal is dismissed. It gives the tutorial brick its drag back, plays
		/// the click, and stops and hides the pulsing continue button before opening the curtain.
		/// </summary>
		public void ShowTutorial1stStep(){
			GameObject tutorialGemBrickGO = GameObject.Find(GameData.SingleInstance.boardMatrix[1,5].ToString());
			if(tutorialGemBrickGO!=null){
				tutorialGemBrickGO.GetComponent<TBDragToMoveCustom>().enabled = true;
			}

			SingletonManager.Instance.SoundTrigger.PlayButtonClick();

			// Stops every iTween on the button, including the looping ping-pong scale and the
			// 7-second timer if it has not fired yet, so the pulse cannot start on a hidden
			// button.
			iTween.Stop(SingletonManager.Instance.Main.btnTutorialModalContinue);
			SingletonManager.Instance.Main.btnTutorialModalContinue.SetActive(false);

			//curtain animation
			Vector3 curPos = SingletonManager.Instance.Main.pnlTutorial1TopCurtain.GetComponent<RectTransform>().localPosition;

			SingletonManager.Instance.Main.pnlTutorialExplanation.SetActive(false);

			// Raises the top curtain 300 units over 1 s; gameplay starts and the action panel
			// appears only when the curtain finishes. ShowTutorial1stStepModalAfterAction later
			// lowers it by the same 300.
			iTween.ValueTo(
				SingletonManager.Instance.Main.pnlTutorial1TopCurtain,
				iTween.Hash(
					"from",curPos.y,
					"to",curPos.y+300, 
					"easetype",iTween.EaseType.linear,
					"time",1.0f,
					"onupdate",
					(System.Action<object>)(newVal =>{
						Vector3 newPos = new Vector3(curPos.x,(float)newVal,curPos.z);
						SingletonManager.Instance.Main.pnlTutorial1TopCurtain.GetComponent<RectTransform>().localPosition = newPos;
					}),
					"oncomplete",
					(System.Action<object>)(newVal =>{
						SingletonManager.Instance.CanvasManager.OnLevelStartClicked_StartGamePlay();
						SingletonManager.Instance.Main.pnlTutorialAction.SetActive(true);

						GameLog.SingleInstance.LogTutorialAnimationAcknowledged();

					})
				)
			);
		}


		#endregion

		/// <summary>
		/// Builds the level-start texts by mode. In tutorial mode both highlighted fields stay
		/// empty; in normal mode they hold a best-score label and the score; in timed mode the
		/// label carries the score and the bottom holds a fixed English duration.
		/// </summary>
		public void ShowLevelStartModal (){
			string txtGameStart = string.Empty;
			string txtHighLightedInfo = string.Empty;
			string txtHighLightedInfoBottom = string.Empty;

			TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;

			if(GameData.SingleInstance.TutorialMode){
				txtGameStart = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameStartTutorial");
			}else if(GameData.SingleInstance.GameMode == GameModeEnum.Normal){
				if(GameData.SingleInstance.CurrentUserPref.UserHighScore == 0){
					txtGameStart = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameStartFallBack");
				}else{
					txtGameStart = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameStartBeatHighScore");
				}

				// The key text is lowercased before ToTitleCase, because ToTitleCase leaves
				// all-uppercase words unchanged; for example "BEST SCORE" becomes "Best Score:".
				// The timed branch below skips the ToLower step.
				txtHighLightedInfo = textInfo.ToTitleCase(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_BestScore").ToLower())+":";
				txtHighLightedInfoBottom = GameData.SingleInstance.CurrentUserPref.UserHighScore.ToString();
			}else if(GameData.SingleInstance.GameMode == GameModeEnum.Timed){
				int highScore = GameData.SingleInstance.CurrentUserPref.UserTimedHighScore;
				string gameTypeText = "Time: 3 Minutes";

				if(highScore == 0){
					txtGameStart += MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameStartFallBack");
				}else{
					txtGameStart += MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameStartBeatHighScore");
				}

				// Timed mode appends the number to the label itself, for example "Best Score:420",
				// and the bottom line gets the fixed duration text.
				txtHighLightedInfo = textInfo.ToTitleCase(MonoSingleton<LocalizationService>.Instance.GetTextByKey("txt_BestScore"))+":"+highScore;
				txtHighLightedInfoBottom = gameTypeText;
			}

			// The third tutorial step is shown only on the 3rd, 6th and 9th total game start,
			// exactly.
			if(GameData.SingleInstance.CurrentUserPref.Count_TotalGameStart == 3
				|| GameData.SingleInstance.CurrentUserPref.Count_TotalGameStart == 6
				|| GameData.SingleInstance.CurrentUserPref.Count_TotalGameStart == 9
			){
				LevelManager.SingleInstance.ShowTutorialThirdStep();
			}

			// Argument order is bottom text first, then the highlighted label.
			SingletonManager.Instance.CanvasManager.ShowLevelStartLite(txtHighLightedInfoBottom,txtHighLightedInfo);
		}

		public void ShowLevelChallengeStartModal(){
			SingletonManager.Instance.CanvasManager.ShowLevelChallengeStartModal();
		}

		/// <summary>
		/// Chooses a game-over message bucket by comparing the score with the high score for the
		/// current mode (the timed high score in Timed mode).
		/// </summary>
		public void ShowGameOverModal(){
		    Debug.Log("Showing game over modal");
			int score = GameData.SingleInstance.CurrentScore;
			int highScore = GameData.SingleInstance.CurrentUserPref.UserHighScore;
			if(GameData.SingleInstance.GameMode == GameModeEnum.Timed){
				highScore = GameData.SingleInstance.CurrentUserPref.UserTimedHighScore;
			}

            Debug.Log("Score :" + score + " HighScore:" + highScore);


            // A high score of 0 forces 1.01 so a first game lands in the "beat" bucket; a score of
            // 0 is then forced to 0.0 so it always lands in the fallback bucket. Example: 950
            // against 1000 gives 0.95, which falls in the 90-percent bucket.
            float scoreRating= highScore == 0 ? 1.01f : (float) score/ (float) highScore;
            Debug.Log("scoreRating : " + scoreRating);

			if(score == 0){
				scoreRating = 0.0f;
			}

			string txtGameOverInitial = string.Empty;

			// The comparisons are strict, so a score equal to the high score (rating exactly 1.0)
			// falls into the 90-percent bucket. Random.Range with ints excludes the maximum, so
			// the key suffixes are 0–1, 0–2, 0–3, 0–2 and 0–3 respectively.
			if(scoreRating > 1.0f ){
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverBeatHighScore_"+UnityEngine.Random.Range(0, 2));
			}
			else if(scoreRating > 0.9f){
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverHighScore90Percent_"+UnityEngine.Random.Range(0, 3));
			}
			else if(scoreRating > 0.5f){
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverHighScore60Percent_"+UnityEngine.Random.Range(0,4));
			}
			else if(scoreRating > 0.2f){
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverHighScore20Percent_"+UnityEngine.Random.Range(0,3));
			}
			else{
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverFallBack_"+UnityEngine.Random.Range(0,4));
			}

            SingletonManager.Instance.CanvasManager.ShowGameOverModal(score,highScore, txtGameOverInitial);
		}

		/// <summary>
		/// Same message choice as ShowGameOverModal, followed by ending the round: the middle
		/// counter is cleared, the game and taps are stopped, the end is logged by mode, and the
		/// full game-over screen is shown.
		/// </summary>
		public void ShowGameOverFull(){
			int score = GameData.SingleInstance.CurrentScore;
			int highScore = GameData.SingleInstance.CurrentUserPref.UserHighScore;
			if(GameData.SingleInstance.GameMode == GameModeEnum.Timed){
				highScore = GameData.SingleInstance.CurrentUserPref.UserTimedHighScore;
			}

            float scoreRating= highScore == 0 ? 1.01f : (float) score/ (float) highScore;
			if(score == 0){
				scoreRating = 0.0f;
			}

			string txtGameOverInitial = string.Empty;
			if(scoreRating > 1.0f ){
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverBeatHighScore_"+UnityEngine.Random.Range(0, 2));
			}
			else if(scoreRating > 0.9f){
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverHighScore90Percent_"+UnityEngine.Random.Range(0,3));
			}
			else if(scoreRating > 0.5f){
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverHighScore60Percent_"+UnityEngine.Random.Range(0,4));
			}
			else if(scoreRating > 0.2f){
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverHighScore20Percent_"+UnityEngine.Random.Range(0,3));
			}
			else{
				txtGameOverInitial = MonoSingleton<LocalizationService>.Instance.GetTextByKey("GameOverFallBack_"+UnityEngine.Random.Range(0,4));
			}

			// The bottom line is the message up to and including its first "!". With no "!",
			// IndexOf gives -1, so the length is 0 and the bottom line is empty. It is cut before
			// the escape replacement below.
			string gameOverBottom = txtGameOverInitial.Substring(0,txtGameOverInitial.IndexOf("!")+1);
			// Localized strings carry a literal backslash-n sequence; this turns it into a real
			// line break for display.
			txtGameOverInitial = txtGameOverInitial.Replace("\\n","\n");

			//clear middle icon counter
			SingletonManager.Instance.GameEngineTimeBased.ClearMidBoardCounter();

			GameData.SingleInstance.GameCanRun = false;
			FingerManager.SingleInstance.AllowTap = false; 
			if(GameData.SingleInstance.GameMode == GameModeEnum.Normal){
				GameLog.SingleInstance.LogGamePlayEnd(false,GameData.SingleInstance.CurrentScore);
			}else if(GameData.SingleInstance.GameMode == GameModeEnum.Timed){
				GameLog.SingleInstance.LogTimedGamePlayEnd(false,GameData.SingleInstance.CurrentScore);
			}

			SingletonManager.Instance.CanvasManager.ShowGameOverFullWithText(score,highScore, txtGameOverInitial, gameOverBottom, false);
		}

		/// <summary>
		/// A negative opponent score means the opponent has not played yet. Otherwise the scores
		/// are compared, and equal scores (for example 120 and 120) show the tie text.
		/// </summary>
		public void ShowGameOverModal_Challenge(int theirScore){

			string textVar = string.Empty;
			int score = GameData.SingleInstance.CurrentScore;
			if(theirScore<0){
				textVar = "Now it's their turn! They will play and try to beat your score";
			}else if(score>theirScore){
				textVar = "You won this round!";
			}else if(theirScore>score){
				textVar = "They won this round.";
			}else{
				textVar = "It's a tie!";
			}

			SingletonManager.Instance.CanvasManager.ShowGameOverModal_Challenge(score,theirScore,textVar);
		}

		public void ChallengeCreatedOnLevelEnd(string challengeId){

		}

		/// <summary>
		/// Sets up at most three color targets, taken in the order the target list's Keys yields.
		/// Each writes "0 / target" and tints its icon from Constants.colorList by ColorId; any
		/// targets after the third are not shown.
		/// </summary>
		public void SetupTopMenuColorCounters(){
			List<int> keys = new List<int>(GameData.SingleInstance.CurrentLevelTargetItemList.Keys);

			if(keys.Count >= 1){
				TargetItem mtItem1 = GameData.SingleInstance.CurrentLevelTargetItemList[keys[0]];

				GameObject.Find("txtCurrentScore1").GetComponent<Text>().text = "0 / "+mtItem1.TargetScore;
				GameObject.Find("imgTarget1").GetComponent<Image>().color = Constants.colorList[mtItem1.ColorId];
			}

			if(keys.Count >= 2){
				TargetItem mtItem2 = GameData.SingleInstance.CurrentLevelTargetItemList[keys[1]];

				GameObject.Find("txtCurrentScore2").GetComponent<Text>().text = "0 / "+mtItem2.TargetScore;
				GameObject.Find("imgTarget2").GetComponent<Image>().color = Constants.colorList[mtItem2.ColorId];
			}

			if(keys.Count >= 3){
				TargetItem mtItem3 = GameData.SingleInstance.CurrentLevelTargetItemList[keys[2]];

				GameObject.Find("txtCurrentScore3").GetComponent<Text>().text = "0 / "+mtItem3.TargetScore;
				GameObject.Find("imgTarget3").GetComponent<Image>().color = Constants.colorList[mtItem3.ColorId];
			}
		}



		/// <summary>
		/// Notifies the game-center object by message name, updates the level label, then sets the
		/// gem reward by tier: levels up to 5 give 5, 6–13 give 10, and 14 and up give 20, so level
		/// 7 earns 10.
		/// </summary>
		public void WriteLevelUpToGUI(){
			SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage
				("PopLevelUpString",GameData.SingleInstance.CurrentLevel);

			WriteCurrentLevelOnUI();

			int currentLevel = GameData.SingleInstance.CurrentLevel;
            if (currentLevel <= 5){
                ScoreManager.SingleInstance.SetEarnedGemForLevelUp(5);
            }else if(currentLevel <= 13) {
                ScoreManager.SingleInstance.SetEarnedGemForLevelUp(10);
            } else{
                ScoreManager.SingleInstance.SetEarnedGemForLevelUp(20);
            }
		}


		/// <summary>
		/// Reports level transitions to TJSDKBridge. If the label already shows the new level the
		/// method returns early, so re-entering the same level sends nothing.
		/// </summary>
		public void WriteCurrentLevelOnUI(){
			string newlevel = GameData.SingleInstance.CurrentLevel.ToString();
			Text curlevel = GameObject.Find("txtCurrentLevel").GetComponent<Text>();

			//Prevent Send Level Data while back button make level run again.
			if(curlevel.text == newlevel)
				return;

            // A label of "0" means there is no previous level to finish. If the label is not a
            // number, int.Parse throws and the catch skips only the finish report; the start
            // report still runs.
            if (curlevel.text != "0")
            {
                try
                {
                    TJSDKBridge.LevelFinish (int.Parse (curlevel.text));
                }
                catch
                {
                }
            }


            curlevel.text = newlevel;
			TJSDKBridge.LevelStart(GameData.SingleInstance.CurrentLevel);

		}

		//HUD to match bg
		//only level up here then coroutine to wait for the animation
		public IEnumerator WaitForLevelUpBgChange(float seconds){
			//wait for the fade out animation
			yield return new WaitForSeconds(seconds);

			// Runs after the fade-out wait. Both background images must exist under these names,
			// or GetComponent below throws.
			GameObject InGameBg1 = GameObject.Find("imgInGameBg1");
			GameObject InGameBg2 = GameObject.Find("imgInGameBg2");

			// bg1 takes the sprite for the current level and bg2 the next one, cycling every 10.
			// Level 12 gives indices 1 and 2, and level 10 gives 9 and 0. The list needs at least
			// 10 entries, and CurrentLevel must be at least 1, since C# remainder of -1 is -1.
			InGameBg1.GetComponent<Image>().sprite = SingletonManager.Instance.Main.InGameBackgroundList[((GameData.SingleInstance.CurrentLevel)    -1)%10];
			InGameBg2.GetComponent<Image>().sprite = SingletonManager.Instance.Main.InGameBackgroundList[((GameData.SingleInstance.CurrentLevel))%10];

			Vector3 newPos = new Vector3(0,0,0);
			Vector3 resetPos = new Vector3(0,1334,0);

			InGameBg1.GetComponent<RectTransform>().anchoredPosition = newPos;
			// bg1 is put back at the origin and bg2 is parked 1334 units above it.
			InGameBg2.GetComponent<RectTransform>().anchoredPosition = resetPos;
		}


		//-------------------------------
		public void ChangeBoosterBackgroundDominantColor(int maxColorId){
			// The sprite comes from the active skin for the given color id.
			SingletonManager.Instance.Main.imgCleanColorIcon.GetComponent<Image>().sprite = SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterSpriteCleanColor(maxColorId);
		}

		/// <summary>
		/// Edge-triggered: the alarm turns on only when the danger list becomes non-empty while the
		/// alarm is off, and turns off only when the list empties while it is on. Enabling here may
		/// offer the free revive; disabling closes the teeth (y 10).
		/// </summary>
		public void ManageBoardAlarm(){
			if(GameData.SingleInstance.DangerZoneList.Count!=0 && GameData.SingleInstance.BoardAlarmActive == false){
				EnableBoardAlarm(true);
			}else if(GameData.SingleInstance.DangerZoneList.Count==0 && GameData.SingleInstance.BoardAlarmActive == true){
				DisableBoardAlarm(false);
			}
		}

		/// <summary>
		/// Starts the looping teeth animation and may first offer a free revive. The offer is
		/// throttled by a tick count stored in PlayerPrefs.
		/// </summary>
		public void EnableBoardAlarm(bool canProposeBooster){
			if(canProposeBooster)
			{
				// The default "0" makes the first delta huge, so the first danger always passes
				// the throttle. A stored value that is not a number makes long.Parse throw, and
				// the teeth animation below is then not started.
				var lastTime = long.Parse(PlayerPrefs.GetString("GetFreeReviveTime", "0"));
				var now = DateTime.Now.Ticks;
				System.TimeSpan delta = new System.TimeSpan(now - lastTime);

				Debug.Log(lastTime + "," + now + "," + delta.TotalSeconds);


				Debug.Log("危险了");
				// DateTime ticks are 100 ns units, and TimeSpan converts them. A revive stored 60
				// s ago gives 60 s, which is under 180, so only the wait message is logged (120 s
				// remaining).
				if(delta.TotalSeconds >= 180)
				{
					if (TJSDKBridge.HasChannelAD()|| TJSDKBridge.HasSelfAD()) {
						// Invoke calls CanvasManager's ShowFreeRevive by name after 0.5 s, and
						// only if some ad source is available.
						SingletonManager.Instance.CanvasManager.Invoke ("ShowFreeRevive", 0.5f);
					} else {
						Debug.Log("没有AD");
					}



				}
				else
				{
					Debug.Log("还需要等待 " + (180 - delta.TotalSeconds) + " 秒");
				}

			}

			Vector3 topTeethFromPos = new Vector3(0f,10f,0f);
			Vector3 topTeethToPos = new Vector3(0f,25f,0f);
			Vector3 newValNegativeY = new Vector3(0f,10f,0f);

			// The top teeth open from y 10 to 25 in 0.5 s after 0.4 s, looping. The tween is named
			// so DisableBoardAlarm can stop it with StopByName.
			iTween.ValueTo (SingletonManager.Instance.Main.imgGameOverDangerTeethTop,
				iTween.Hash (
					"name","itweenSpikeDanger",
					"from",topTeethFromPos,
					"to",topTeethToPos, 
					"time",0.5f,
				    "delay",0.4f,
					"easetype",iTween.EaseType.easeInCubic,
					"loopType",iTween.LoopType.loop,
					"onupdate",
					(System.Action<object>)(newVal => {
						SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition = (Vector3)newVal;
						// The bottom teeth mirror the top: the captured vector's y is set to the
						// top's y negated, so top 18 puts the bottom at -18.
						newValNegativeY.y = SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition.y * -1.0f;
						SingletonManager.Instance.Main.imgGameOverDangerTeethBottom.transform.localPosition = newValNegativeY;
					}),
					"oncomplete",
					(System.Action<object>)(a => {
						// On completion a 0.1 s tween snaps the top teeth back from 25 to 10 and
						// plays the close sound.
						iTween.ValueTo (SingletonManager.Instance.Main.imgGameOverDangerTeethTop,
							iTween.Hash (
							"from",topTeethToPos,
							"to",topTeethFromPos, 
							"time",0.1f,
							"delay", 0.2f,
							"easetype",iTween.EaseType.easeInCubic,
							"onupdate",
							(System.Action<object>)(newVal2 => {
								SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition = (Vector3)newVal2;
								newValNegativeY.y = SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition.y * -1.0f;
								SingletonManager.Instance.Main.imgGameOverDangerTeethBottom.transform.localPosition = newValNegativeY;
							}),
							"oncomplete",
							(System.Action<object>)(c => {
									SingletonManager.Instance.SoundTrigger.PlayBoardMonsterTeethClose();
							})
						)
					);
				})
				)
			);

			// The flag is set whether or not a revive was offered; ManageBoardAlarm reads it to
			// avoid starting the loop twice.
			GameData.SingleInstance.BoardAlarmActive = true;
		}

		/// <summary>
		/// Stops the named alarm loop and moves the teeth over 0.1 s after 0.1 s: wide open puts
		/// them at ±25, otherwise closed at ±10. An exception is only logged, and the flag below is
		/// still cleared.
		/// </summary>
		public void DisableBoardAlarm(bool openMouthWideOpen){
			try{
				iTween.StopByName(SingletonManager.Instance.Main.imgGameOverDangerTeethTop,"itweenSpikeDanger");
				float adjustedYPos = 10.0f;
				if(openMouthWideOpen){
					adjustedYPos = 25.0f;
				}
				iTween.MoveTo(SingletonManager.Instance.Main.imgGameOverDangerTeethTop,iTween.Hash("y", adjustedYPos,"islocal", true,"delay",0.1f,"time",0.1f));
				iTween.MoveTo(SingletonManager.Instance.Main.imgGameOverDangerTeethBottom,iTween.Hash("y", -1f*adjustedYPos,"islocal", true,"delay",0.1f,"time",0.1f));
			}catch(Exception e){
				Debug.Log(e);
			}

			GameData.SingleInstance.BoardAlarmActive = false;
		}

		/// <summary>
		/// Timed-mode chomps. They run only when the regular alarm is off and the top teeth carry
		/// no iTween component, so chomps never overlap a running tween.
		/// </summary>
		public void EnableBoardAlarmTimed(int howMany){
			if (!GameData.SingleInstance.BoardAlarmActive &&
				SingletonManager.Instance.Main.imgGameOverDangerTeethTop.GetComponents<iTween> ().Length == 0) {

				float yCorrection = -0.1f;

				Vector3 topTeethFromPos = new Vector3(0f,10f,yCorrection);
				Vector3 topTeethToPos = new Vector3(0f,25f,yCorrection);
				Vector3 newValNegativeY = new Vector3(0f,10f,yCorrection);

				// Schedules howMany chomps spaced 0.6 s apart; howMany 3 starts openings at 0, 0.6
				// and 1.2 s. Each opens in 0.4 s, plays the close sound, then closes in 0.1 s
				// after 0.1 s. Zero or a negative count schedules nothing.
				for(int i = 0; i < howMany; i++){
					iTween.ValueTo (SingletonManager.Instance.Main.imgGameOverDangerTeethTop,
						iTween.Hash (
							"name","itweenSpikeDangerTimed",
							"from",topTeethFromPos,
							"to",topTeethToPos, 
							"time",0.4f,
							"delay", 0.6f*i,
							"easetype",iTween.EaseType.easeInCubic,
							"onupdate",
							(System.Action<object>)(newVal => {
								SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition = (Vector3)newVal;
								newValNegativeY.y = SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition.y * -1.0f;
								SingletonManager.Instance.Main.imgGameOverDangerTeethBottom.transform.localPosition = newValNegativeY;
							}),
							"oncomplete",
							(System.Action<object>)(a => {
								SingletonManager.Instance.SoundTrigger.PlayBoardMonsterTeethClose();
								iTween.ValueTo (SingletonManager.Instance.Main.imgGameOverDangerTeethTop,
									iTween.Hash (
										"from",topTeethToPos,
										"to",topTeethFromPos, 
										"time",0.1f,
										"delay", 0.1f,
										"easetype",iTween.EaseType.easeOutCubic,
										"onupdate",
										(System.Action<object>)(newVal2 => {
											SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition = (Vector3)newVal2;
											newValNegativeY.y = SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition.y * -1.0f;
											SingletonManager.Instance.Main.imgGameOverDangerTeethBottom.transform.localPosition = newValNegativeY;
										}),
										"oncomplete",
										(System.Action<object>)(c => {
											// The lambda captures the loop variable itself, which
											// equals howMany once the loop has ended, so this
											// condition holds when each closing tween completes.
											if(i == howMany){
                                            	DisableBoardAlarmTimed();
											}
										})
									)
								);
							})
						)
					);
				}
			}
		}

		/// <summary>
		/// Snaps the teeth to closed (±10) only while the regular alarm is off, leaving the looping
		/// alarm's positions alone.
		/// </summary>
		public void DisableBoardAlarmTimed(){
			if(!GameData.SingleInstance.BoardAlarmActive){
				float closedPos = 10.0f;
				Vector3 tempPos = SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition;
				tempPos.y = closedPos;
				SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition = tempPos;
				tempPos.y = -1.0f*closedPos;
				SingletonManager.Instance.Main.imgGameOverDangerTeethBottom.transform.localPosition = tempPos;
			}
		}

		public void SetDangerZoneAnimation(){
			// The key list is copied first because removing from a dictionary while enumerating
			// its Keys would throw. The dictionary maps a brick id to the name of its effect
			// object.
			foreach(int dzBlockId in new List<int>(GameData.SingleInstance.DangerZoneAnimationList.Keys)){
				//check if it's danger zone
				//if it is not anymore, remove it from the dict and destroy the created thing
				if(!GameData.SingleInstance.DangerZoneList.Contains(dzBlockId)){
					// Ids no longer in the danger list lose their effect: it is found by its
					// stored name, destroyed and unregistered.
					UnityEngine.Object.Destroy(GameObject.Find(GameData.SingleInstance.DangerZoneAnimationList[dzBlockId]));
					GameData.SingleInstance.DangerZoneAnimationList.Remove(dzBlockId);
				}
			}
			foreach(int dzBlockId in GameData.SingleInstance.DangerZoneList){
				//if it is not in the dict add it and create thing
				if(!GameData.SingleInstance.DangerZoneAnimationList.ContainsKey(dzBlockId)){
					// Bricks are found by their id as object name; the brick must exist, or
					// SetParent below throws.
					GameObject instantiated = GameObject.Find(dzBlockId.ToString());

					// The effect prefab cycles by id: ids 1–4 use 0–3 and id 5 wraps to 0. The
					// prefab array needs at least 4 entries.
					int animIndex = (dzBlockId-1) % 4;
					Transform effect = GameObject.Instantiate(SingletonManager.Instance.Main.DangerZoneBrickEffect[animIndex]);
					effect.name = dzBlockId+"_dangerAnim";
					effect.SetParent(instantiated.transform);
					effect.localPosition = new Vector3(0f,0f,-3.0f);

					// The effect's name is stored, not the object, so the removal pass relies on
					// that name staying unique and unchanged.
					GameData.SingleInstance.DangerZoneAnimationList.Add(dzBlockId,effect.name);
				}
			}
		}







		//end game - animate crash icons moving up
		//gems
		//booster counts
		//-------------------------
		public void WriteBoostersGemsToGUI(){
			// iTween calls the update and complete callbacks by method name on this receiver, so
			// the object must carry those methods. The level scene object is used when present,
			// otherwise the home object.
			GameObject receiverGO = GameObject.Find("ScriptGameObjectLevelCommon");
			if(receiverGO==null){
				receiverGO = GameObject.Find("ScriptGameObjectHome");
			}
			// Stopping first lets a rapid second call restart from the number currently shown.
			// That text must parse as an int, or the count-up throws.
			iTween.Stop(SingletonManager.Instance.CanvasManager.txtCurrentGems);
			iTween.ValueTo(
				SingletonManager.Instance.CanvasManager.txtCurrentGems,
				iTween.Hash(
					"name", "iTweenGemAnimator",
					"from", int.Parse(SingletonManager.Instance.CanvasManager.txtCurrentGems.GetComponent<Text>().text),
					"to", GameData.SingleInstance.CurrentUserPref.Gems, 
					"time",1.0f,
					"onupdatetarget", receiverGO,
					"onupdate","tweenOnUpdateCallBackWriteBoostersGemsToGUI",
					"oncomplete", "tweenOnCompleteCallBackWriteBoostersGemsToGUI",
					"oncompletetarget",receiverGO,
					"easetype",iTween.EaseType.linear
				)
			);

			// Without the in-game booster button there is nothing to refresh, so only the gem
			// counter is animated.
			if(SingletonManager.Instance.CanvasManager.btnBlowingPlus==null)
				return;

			// The refresh timer is created lazily, and setting IsTriggered forces the next booster
			// check.
			if(GameData.SingleInstance.checkInGameBoosterRefreshTime==null)
				GameData.SingleInstance.checkInGameBoosterRefreshTime = new Every(2f);

			GameData.SingleInstance.checkInGameBoosterRefreshTime.IsTriggered = true;
		}

		/// <summary>
		/// Clears every brick from the board for a revival, animating each one into the teeth, then
		/// shows the revival offer. The WaitType entry added here is removed in the delayed
		/// callback below.
		/// </summary>
		public void FindAndAnimateCrashedBlocksForRevival(){
			DisableBoardAlarm(true);
			float crumbleSpeed = 0.25f;
			AnimTimingManager.SingleInstance.AddBoosterAnimation(AnimTypeEnum.WaitType);
				for (int j = 0; j < GameData.SingleInstance.boardMatrix.GetLength(0); j++)
				{
					int spanLength;
					// The board row is walked by bricks rather than cells. A brick id encodes its
					// width as id % 4, with 0 meaning 4, so id 7 spans 3 cells and id 8 spans 4.
					// Stepping k by that width handles each brick once, from its leftmost cell.
					for (int k = 0; k < GameData.SingleInstance.boardMatrix.GetLength(1); k += spanLength)
					{
						int per = GameData.SingleInstance.boardMatrix[j, k];
						if(per == 0){
							spanLength = 1;
							continue;	
						}else{
							spanLength = per % 4;
							spanLength = spanLength != 0 ? spanLength : 4;
						}

						// The brick's cells are zeroed in the matrix before it animates, so the
						// board is empty as soon as the loop ends.
						for(int l = k; l<(k+spanLength); l++){
							GameData.SingleInstance.boardMatrix[j, l] = 0;
						}

						var go = GameObject.Find(per.ToString());

						float targetMoveX = DetermineLevelEndAnimationTargetX(go);
						Vector3 target = new Vector3(targetMoveX, 9.5f, 0);
						// Lower bricks wait longer: y 2 gives 0.25 × 8 = 2.0 s plus up to 0.125 s
						// of jitter, so the board crumbles from the top down.
						float delay = crumbleSpeed * (10 - go.transform.localPosition.y) + UnityEngine.Random.Range(0, crumbleSpeed/2);
						
						LeanTween.move(go, target, crumbleSpeed).setDelay(delay).setEase(LeanTweenType.easeInSine).setOnStart(()=>{
							SingletonManager.Instance.SoundTrigger.PlayBlockEat();
						});
						// The fade runs alongside the move, and the brick object is destroyed only
						// when the fade completes.
						LeanTween.color(go, new Color(1.0f,1.0f,1.0f, 0.0f), crumbleSpeed).setDelay(delay).setEase(LeanTweenType.easeInExpo).setOnComplete(()=>{
							GameObject.Destroy(go);
						});
					}
				}

			// After 2.5 s (0.25 × 10) the wait entry is removed, the alarm restarts without a
			// revive offer, and the revival popup opens.
			DelayExecute.ExecuteAfter(()=>{
				AnimTimingManager.SingleInstance.RemoveBoosterAnimation(AnimTypeEnum.WaitType);
				EnableBoardAlarm(false);
				ShowRevivalOption();
			}, crumbleSpeed * 10);
		}

		/// <summary>
		/// Game-over version of the crumble. It animates all objects tagged "Brick" but leaves the
		/// board matrix and the objects themselves in place, then closes the teeth and shows the
		/// full game-over screen.
		/// </summary>
		public void FindAndAnimateCrashedBlocksOnGameOver(bool boardCleared = false){
			DisableBoardAlarm(true);
			float crumbleSpeed = 0.25f;
			AnimTimingManager.SingleInstance.AddBoosterAnimation(AnimTypeEnum.WaitType);


			if (!boardCleared) {
				foreach(GameObject brick in GameObject.FindGameObjectsWithTag("Brick")){

					float targetMoveX = DetermineLevelEndAnimationTargetX(brick);
					Vector3 target = new Vector3(targetMoveX, 9.5f, 0);
					float delay = crumbleSpeed * (10 - brick.transform.localPosition.y) + UnityEngine.Random.Range(0, crumbleSpeed/2);
			
					LeanTween.move(brick, target, crumbleSpeed).setDelay(delay).setEase(LeanTweenType.easeInSine).setOnStart(()=>{
						SingletonManager.Instance.SoundTrigger.PlayBlockEat();
					});
					LeanTween.color(brick, new Color(1.0f,1.0f,1.0f, 0.0f), crumbleSpeed).setDelay(delay).setEase(LeanTweenType.easeInExpo);
				}
			}

			GameObject teethT = SingletonManager.Instance.Main.imgGameOverDangerTeethTop;


			// With a cleared board the teeth close at once; otherwise they wait 2.75 s (0.25 ×
			// 11), just after the crumble window.
			float delayValue = boardCleared ? 0 : crumbleSpeed * 11;

			iTween.ValueTo (teethT,
				iTween.Hash (
					"from",25f,
					"to",10f, 
					"time",crumbleSpeed*2,
					"delay", delayValue,
					"easeType", iTween.EaseType.easeInBack,
					"onstart",
					(System.Action<object>)(newVal => {
						SingletonManager.Instance.SoundTrigger.PlayMonsterTeethClose();
					}),
					"onupdate",
					(System.Action<object>)(newVal => {
					Vector3 newPos = new Vector3(0.0f,(float)newVal,-0.1f);
					Vector3 newPosU = new Vector3(0.0f,(float)newVal*-1.0f,-0.1f);
						SingletonManager.Instance.Main.imgGameOverDangerTeethTop.transform.localPosition = newPos;
						SingletonManager.Instance.Main.imgGameOverDangerTeethBottom.transform.localPosition = newPosU;
					}),
					"oncomplete",
					(System.Action<object>)(newVal => {
						// The wait runs as a coroutine on Main because this class cannot start
						// coroutines itself. After 0.8 s it calls ShowGameOverFull.
						SingletonManager.Instance.Main.StartCoroutine(WaitAnimationBeforeLevelOver(0.8f));
					})
				)
			);
		}

		public IEnumerator WaitAnimationBeforeLevelOver(float seconds){
				yield return new WaitForSeconds(seconds);
				SingleInstance.ShowGameOverFull();
		}
		
		/// <summary>
		/// Same wait, but the game-over screen is skipped while a challenge is in progress.
		/// </summary>
		public IEnumerator WaitAnimationBeforeLevelOver(float seconds, List<int> crashedBlockIds){
				yield return new WaitForSeconds(seconds);
				if(GameData.SingleInstance.CurrentChallengeData==null){
					SingleInstance.ShowGameOverFull();
				}
		}

		/// <summary>
		/// Returns an x inside the teeth opening for a brick of the given width (localScale.x
		/// truncated to int). Widths 1 and 2 clamp to [1,6] and [1.5,5.5]. Width 3 maps below 1.5
		/// to 2 and above 5.5 to 5. Width 4 maps below 2 to 2.5 and above 5.5 to 4.5, so width 4 at
		/// x 6 gives 4.5. Any other width gives 0.
		/// </summary>
		float DetermineLevelEndAnimationTargetX(GameObject go){
			float targetX = 0;
			switch((int)go.transform.localScale.x){
				case 1:{
					if(go.transform.localPosition.x < 1)
						targetX = 1.0f;
					else if(go.transform.localPosition.x > 6)
						targetX = 6.0f;
					else
						targetX = go.transform.localPosition.x;
					break;
				}
				case 2:{
					if(go.transform.localPosition.x < 1.5f)
						targetX = 1.5f;
					else if(go.transform.localPosition.x > 5.5)
						targetX = 5.5f;
					else
						targetX = go.transform.localPosition.x;
					break;
				}
				case 3:{
					if(go.transform.localPosition.x < 1.5)
						targetX = 2.0f;
					else if(go.transform.localPosition.x > 5.5)
						targetX = 5.0f;
					else
						targetX = go.transform.localPosition.x;
					break;
				}
				case 4:{
					if(go.transform.localPosition.x < 2)
						targetX = 2.5f;
					else if(go.transform.localPosition.x > 5.5)
						targetX = 4.5f;
					else
						targetX = go.transform.localPosition.x;
					break;
				}
			}
            return targetX;
		}


		public void ShowLoading(GameObject canvasLoading){
			// No null check here, unlike HideLoading.
			canvasLoading.SetActive(true);
		}

		public void HideLoading(GameObject canvasLoading){
			// Null or already inactive canvases are ignored.
			if(canvasLoading != null && canvasLoading.activeSelf){
				canvasLoading.SetActive(false);
			}
		}
				
		public void ShowSignup(GameObject canvasSignup){
			canvasSignup.SetActive(true);
		}

		public void HideSignup(GameObject canvasSignup){
			if(canvasSignup != null && canvasSignup.activeSelf){
				canvasSignup.SetActive(false);
			}
		}
			
		public void PreparePauseMenuForChallenge(){
			// GameObject.Find only sees active objects, so the pause menu must be open when this
			// runs.
			GameObject.Find("txtPauseMenuRestartGame").GetComponent<Text>().text = "End Game";
		}

		public void PreparePauseMenuForSingle(){
		}



		//------------------------
		//present block related gui

		public void PopPresentGemAnimationFromBlock(PresentObject presentObject, int bonusBrickId){
            // Stores the opened present in GameData so a later step can pay it out.
            Debug.Log("打开礼包了");
			float totalTimeForGemAnimations = 3f;

			GameObject bonusBrick = GameObject.Find(bonusBrickId.ToString());
			// The brick width is taken from the id as in the crumble code and scaled to quarters;
			// id 6 gives 2/4 = 0.5.
			float brickSize = (float)(bonusBrickId % 4 != 0 ? bonusBrickId % 4 : 4)/4.0f;

			float startingXPos = UnityEngine.Random.Range(bonusBrick.transform.position.x - brickSize, bonusBrick.transform.position.x + brickSize);

			//assign the present object to GameData
			GameData.SingleInstance.currentPresentObject = presentObject;
	}
		/// <summary>
		/// Pays out a present from either the panel or the popup position. Any other fromLocation
		/// leaves the start at the zero vector.
		/// </summary>
		public void PopPresentGemAnimationFromPresentPanel(PresentObject presentObject, string fromLocation){
			Vector3 newStart = new Vector3();
			if(fromLocation == "panel"){
				//from the panel!
				newStart = SingletonManager.Instance.CanvasManager.pnlPresentBlockContainer.transform.position;
			}else if(fromLocation == "popup"){
				newStart = new Vector3(3.5f,4.5f,-5.0f);	//setting popup over-designed, using data object data instead of screen object
			}


			float totalTimeForGemAnimations = 3f;
			// One random delay is shared by every icon, and each icon flies for 3 − 0.3 = 2.7 s.
			float initialDelay = UnityEngine.Random.Range(0f,0.3f);
			float totalTimeForIndividualIcons = totalTimeForGemAnimations - 1* 0.3f;

			//only for gems
			if(presentObject.PresentObjectType == PresentObjectType.Gems){
				for(int i = 0; i < presentObject.GemAmount; i++){
					float xRange = 2f;
					// xPos and yPos are declared inside the loop, so each delayed lambda captures
					// its own spot within ±2 by ±0.3 of the start.
					float xPos = UnityEngine.Random.Range(newStart.x-xRange, newStart.x + xRange);

					float yRange = 0.3f;
					float yPos = UnityEngine.Random.Range(newStart.y-yRange,newStart.y+yRange);
					LeanTween.delayedCall(initialDelay, ()=>{
						GameObject prefPresentGemIcon = (GameObject)GameObject.Instantiate
							(SingletonManager.Instance.Main.prefabPresentIcon,new Vector3(xPos,yPos,-10), Quaternion.identity);
						prefPresentGemIcon.GetComponent<PresentIcon>().InitiateFromPanelToBottomUI(presentObject,totalTimeForIndividualIcons);
					});
				}


				//after the animation for gems is over then save records
				LeanTween.delayedCall(totalTimeForIndividualIcons, ()=>{
					// The payout runs at 2.7 s, as the icons land. It adds the gems, shows and
					// counts them up, and then resets the piggy-bank records from GameData's
					// stored present rather than from the parameter before clearing and saving it.
					FinancialHelper.SingleInstance.AddPlayerGems_NoPurchase(presentObject.GemAmount,GemEarnedSources.PresentBlock);
					SingleInstance.PopGemEarnedText(presentObject.GemAmount);
					SingleInstance.WriteBoostersGemsToGUI();
					SingletonManager.Instance.SoundTrigger.PlayGemsEarned();
					PresentUtility.Instance.SaveRecordsForPiggyBank(GameData.SingleInstance.currentPresentObject,true);	//true to save records as reset
					GameData.SingleInstance.currentPresentObject = null;
					IOManager.SingleInstance.SaveGameProgress();
				});
			}else{
                //reset persistent data
                PresentUtility.Instance.SaveRecordsForPiggyBank(GameData.SingleInstance.currentPresentObject,true);	
				GameData.SingleInstance.currentPresentObject = null;
            Debug.Log("GameData.SingleInstance.currentPresentObject nulled");

                IOManager.SingleInstance.SaveGameProgress();


                // Non-gem presents reset and save the records first, then grant one booster.
                // BoosterType must have a value here, or .Value throws.
                BoosterManager.SingleInstance.BuyBooster(presentObject.BoosterType.Value, 1, 0);
                WriteBoostersGemsToGUI();
			}
		}

		//present to popupTable, from table to panel
		public void PopPresentGemAnimationFromBlockToPopup(PresentObject presentObject, int bonusBrickId){
            Debug.Log("PopPresentGemAnimationFromBlockToPopup !!!!!!");
			float totalTimeForGemAnimations = 2f;
			GameObject bonusBrick = GameObject.Find(bonusBrickId.ToString());
			float brickSize = (float)(bonusBrickId % 4 != 0 ? bonusBrickId % 4 : 4)/4.0f;
			float startingXPos = UnityEngine.Random.Range(bonusBrick.transform.position.x - brickSize, bonusBrick.transform.position.x + brickSize);

			//assign the present object to GameData
			GameData.SingleInstance.currentPresentObject = presentObject;

			SingletonManager.Instance.CanvasManager.ShowPresentPopupContainer();
		}
	


		/// <summary>
		/// One icon flies from the fixed popup position to the panel over 3 s. The panel is shown
		/// at 2.4 s (0.8 × 3), prepared immediately, and its countdown starts at 3 s.
		/// </summary>
		public void PopPresentGemAnimationFromPopupToPresentPanel(PresentObject presentObject){
			float totalTimeForGemAnimations = 3f;

			Vector3 defaultPopupPos = new Vector3(3.5f,5.5f,-5.0f);	//setting popup over-designed, using data object data instead of screen object

			//assign the present object to GameData
			GameData.SingleInstance.currentPresentObject = presentObject;

			//grab the lastPresentObject and start the GameObject
			GameObject prefPresentGemIcon = (GameObject)GameObject.Instantiate
				(SingletonManager.Instance.Main.prefabPresentIcon,defaultPopupPos,Quaternion.identity);

			prefPresentGemIcon.GetComponent<PresentIcon>().InitiateFromPopupToPanel(presentObject,totalTimeForGemAnimations);


			LeanTween.delayedCall(totalTimeForGemAnimations*.8f, ()=>{
				SingletonManager.Instance.CanvasManager.ShowPresentBlockContainer();
			});

			SingletonManager.Instance.CanvasManager.pnlPresentBlockContainer.GetComponent<PresentBlockPanel>().InitiateBlockPanel();
			LeanTween.delayedCall(totalTimeForGemAnimations, ()=>{
				SingletonManager.Instance.CanvasManager.pnlPresentBlockContainer.GetComponent<PresentBlockPanel>().InitiateCountDown();
			});
		}


		#region olds
		public void PopGemAnimationFromBlock(int gemsToAdd, int bonusBrickId){
			GameObject bonusBrick = GameObject.Find(bonusBrickId.ToString());
			float brickSize = (float)(bonusBrickId % 4 != 0 ? bonusBrickId % 4 : 4)/4.0f;
		}
		#endregion

		/// <summary>
		/// Drops the in-game gem icon from 100 units above its rest spot with a bounce after 1.5 s.
		/// The counter tweens to CurrentUserPref.Gems, so this call only shows gemsToAdd and adds
		/// nothing itself.
		/// </summary>
		public void PopGemHolderAnimation(int gemsToAdd){

			gemIconInGameStartPosition = new Vector3 (-8.4f,0.3f,0);

			GameObject animationGemIcon = SingletonManager.Instance.CanvasManager.GemsIconInGame;

			iTween.ValueTo(animationGemIcon,
				iTween.Hash
				("from",new Vector3(gemIconInGameStartPosition.x,gemIconInGameStartPosition.y+100,gemIconInGameStartPosition.z),
					"to", gemIconInGameStartPosition,
					"easetype",iTween.EaseType.easeOutBounce,
					"time",1.0f,
					"delay", 1.50f,
					"onstart",(System.Action<object>)(newVal => { 
                        SingleInstance.PopGemEarnedText(gemsToAdd);
                        SingleInstance.WriteBoostersGemsToGUI();
                    }),
					 "onupdate",
					 (System.Action<object>)(newVal => {
							((RectTransform)SingletonManager.Instance.CanvasManager.GemsIconInGame.GetComponent<RectTransform>()).localPosition = (Vector3)newVal;
					}),
					"oncomplete",
					(System.Action<object>)(newVal => {
						((RectTransform)SingletonManager.Instance.CanvasManager.GemsIconInGame.GetComponent<RectTransform>()).localPosition = gemIconInGameStartPosition;
					})
					)

			);
		}

		public void PopGemBonusAnimation(int gemsEarned){
			// Forwarded by method name to the game-center object, like writeCurrentScoreToGUI.
			SingletonManager.Instance.GuiEventListener.ScriptGameObjectGameCenter.SendMessage("PopGemBonusAnimation",gemsEarned);
		}

		public void PopGemEarnedText(int gemsEarned){
			// When the text is already showing, its number is added to the new amount, so "+3"
			// followed by 5 more shows "+8". Text that fails to parse is dropped and only the new
			// amount shows.
			if(SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame.activeSelf){
				try{
					int currentShownGemText = int.Parse(SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame.GetComponent<Text>().text.Replace("钻石",string.Empty).Replace("+",string.Empty));
					if(currentShownGemText>0){
						gemsEarned += currentShownGemText;
					}
					// Stopping the running tweens prevents an earlier fade's oncomplete from
					// hiding the text again.
					iTween.Stop(SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame);
				}catch(Exception){

				}
			}

			Color textColor = new Color(0.30588f,0.67843f,0.85098f,1.0f);

			SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame.SetActive(true);
			SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame.GetComponent<Text>().text = "钻石 +" + gemsEarned;

			Vector3 startingPosition = new Vector3(0,-10,0);
			Vector3 finishingPosition = new Vector3(0,20f,0);
			((RectTransform)SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame.GetComponent<RectTransform>()).localPosition = startingPosition;
			// The text rises from y -10 to 20 over 2 s while the fade below runs from 1 s to 2 s.
			iTween.MoveTo(SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame,iTween.Hash("position",finishingPosition,"islocal",true,"time",2f));

			iTween.ValueTo(
				SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame,
				iTween.Hash(
					"from",1,
					"to",0, 
					"time",1f,
					"delay", 1f,
					"onupdate",
					(System.Action<object>)(newVal => {
						textColor.a = (float)newVal;
						SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame.GetComponent<Text>().color = textColor;
					}),
					"oncomplete",
					(System.Action<object>)(newVal => {
						// Alpha is restored before hiding, so the next show starts fully opaque.
						textColor.a = 1.0f;
						SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame.GetComponent<Text>().color = textColor;
						SingletonManager.Instance.CanvasManager.txtGemsEarnedInGame.SetActive(false);
					})
				)
			);
		}

		public void PopComboIconForEndless(int count){
			// Caps the count at 16.
			if(count>16){
				count = 16;
			}
			float xPos,yPos;
	        for(int i = 0; i<(count); ++i){
				yPos = UnityEngine.Random.Range(2f, 3.1f);

				if(UnityEngine.Random.Range(0,2)==0){
					xPos = UnityEngine.Random.Range(0.5f, 1.4f);
				}else{
					xPos = UnityEngine.Random.Range(5.9f, 6.4f);
				}
            }
		}

		/// <summary>
		/// Spawns count time icons at a random height of 2–3.1. Random.Range(0,2) returns 0 or 1,
		/// so each icon has even odds of the left band (0.5–1.4) or the right band (5.9–6.4).
		/// </summary>
		public void PopExtraTimeIcon(int count){
			for(int i = 0; i<(count); ++i){
				float yPos = UnityEngine.Random.Range(2f, 3.1f);
				float xPos;

				if(UnityEngine.Random.Range(0,2)==0){
					xPos = UnityEngine.Random.Range(0.5f, 1.4f);
				}else{
					xPos = UnityEngine.Random.Range(5.9f, 6.4f);
				}

                GameObject.Instantiate(SingletonManager.Instance.Main.prefabComboTimeIcon, new Vector3(xPos, yPos, -5.0f), Quaternion.identity);
			}
		}

		public void PopExtraTimeIconAfterVideo(int count){
			for(int i = 0; i<count; ++i){
				float yPos = UnityEngine.Random.Range(2f, 3.1f);
				float xPos;
				
				if(UnityEngine.Random.Range(0,2)==0){
					xPos = UnityEngine.Random.Range(0.5f, 1.4f);
				}else{
					xPos = UnityEngine.Random.Range(5.9f, 6.4f);
				}

                GameObject.Instantiate(SingletonManager.Instance.Main.prefabComboTimeIcon, new Vector3(xPos, yPos, -5.0f), Quaternion.identity);
			}
		}

		public void ShowExtraTimeProposal(){
			// Gameplay and taps are stopped before the proposal appears.
			GameData.SingleInstance.GameCanRun = false;
			FingerManager.SingleInstance.AllowTap = false;
			GameData.SingleInstance.CurrentGameExtraTimeGiven = true;//so it is no longer hold the game when being displayed

			SingletonManager.Instance.CanvasManager.ShowExtraTimeProposal();
		}

		/// <summary>
		/// Only hides the popup; no game flags are changed.
		/// </summary>
		public void HideExtraTimeProposal(){
			SingletonManager.Instance.CanvasManager.HideExtraTimeProposal();
		}

		public void DiscardExtraTimeProposal(){
			GameData.SingleInstance.CurrentGameExtraTimeGiven = true;//so it is no longer check for showing game over
			SingletonManager.Instance.CanvasManager.HideExtraTimeProposal();
		}

		/// <summary>
		/// Pauses play and taps, then routes the back key to CancelRevivalOption so backing out
		/// declines the revive.
		/// </summary>
		public void ShowRevivalOption () {
 			GameData.SingleInstance.GameCanRun = false;
			FingerManager.SingleInstance.AllowTap = false;

            //setup the back button
            SingletonManager.Instance.BackButtonAction.SetOverrideAction(delegate {
                CancelRevivalOption();
            });

			SingletonManager.Instance.CanvasManager.ShowRevivalOfferPopup();
		}

		public void CancelRevivalOption(){
			//clear the override action

			SingletonManager.Instance.BackButtonAction.DeleteOverrideAction();



			//Set false to revival in this game for cehck is revival later.
			GameData.SingleInstance.RevivalsUsedInThisGame = 100;
			// Declining clears the revival flag, then resumes play through the shared hide path.
			GameLogic.SingleInstance.isRevival = false;
			HideRevivalPopupAndContinueGameFlow();
		}

		//Deny revival
		public void HideRevivalPopupAndContinueGameFlow(){
			GameData.SingleInstance.GameCanRun = true;
			FingerManager.SingleInstance.AllowTap = true;
			GameData.SingleInstance.CurrentGameExtraRevivalPresented = false;
			SingletonManager.Instance.CanvasManager.HideRevivalOfferPopup();
		}
	}
}
