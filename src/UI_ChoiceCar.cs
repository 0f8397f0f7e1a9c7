/*
 * Runs a car-selection screen in which the player browses cars through CameraMove, previews body
 * and roof colors from scroll lists, and unlocks locked cars or colors with diamonds, rewarded
 * video, rating, sharing or payment. When CameraMove reports a hovered car through MoveOver, the
 * CurrentHoverCarID setter loads that car's saved color choices and calls OnCurrentCarChanged.
 * OnCurrentCarChanged rebuilds the swatch list for the active toggle, and HandleCarInfo or
 * HandleColorInfo then decides which action button appears. After a successful unlock, each
 * handler calls a PropertyManager unlock-once method and then refreshes through HandleCarInfo and
 * OnCurrentCarChanged. Init must run before the screen is used, because it resets the toggles,
 * prepares the camera and stores the event used on leaving.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

internal class UI_ChoiceCar : AUIBase
{
	/// <summary>
	/// HandleColorInfo sets this to the body or roof value so the shared unlock buttons can be
	/// bound to the matching handler.
	/// </summary>
	private enum UnlockProperty
	{
		None,
		UnlockCar,
		UnlockBodyColor,
		UnlockRoofColor
	}

	/// <summary>
	/// Starts at -1 so the setter's change check fires for the first car ID that CameraMove
	/// reports.
	/// </summary>
	private int currentHoverCarID = -1;

	/// <summary>
	/// Index of the swatch under focus in the active list. The toggles reset it to 0 when they
	/// switch off.
	/// </summary>
	private int currentHoverColorID;

	[SerializeField] private Button closeBtn;
	[SerializeField] private Button confirmBtn;

	[SerializeField] private Button vedioUnlockBtn;
	[SerializeField] private Button goldUnlockBtn;
	[SerializeField] private Button shareUnlockBtn;
	[SerializeField] private Button RateUnlockBtn;
	[SerializeField] private Button PayRMBBtn;

	[SerializeField] private Button videobtn;
	[SerializeField] private Text videoCD;

	[SerializeField] private Toggle[] ColorBtns;
	[SerializeField] private ScrollRect[] scrolls;
	[SerializeField] private GameObject[] cloneImage;

	[SerializeField] private GameObject InterPrompt;
	[SerializeField] private Button ADAddMoney;

	/// <summary>
	/// False while the two-hour video cooldown runs. Update only recomputes the countdown while
	/// this is false.
	/// </summary>
	private bool isCanSeeVideo;

	/// <summary>
	/// Pending body color index for the hovered car. It is loaded from GameSave on car change,
	/// replaced only by owned colors, and written back on confirm or after an unlock.
	/// </summary>
	private int bodycolorchoiceId;

	private int roofcolorchoiceId;

	/// <summary>
	/// Price of the last gold button shown, set by HandleCarInfo or HandleColorInfo. The gold
	/// handlers charge this value, so a click pays whatever was displayed most recently.
	/// </summary>
	private int unlockcount;
	/// <summary>
	/// Amount last shown on the pay button, which OnRmbUnlockCarBtnClick sends to Call_Pay.
	/// </summary>
	private int RmbCount;

	/// <summary>
	/// Starts above 1, so the first Update refreshes the countdown at once instead of waiting a
	/// second.
	/// </summary>
	private float updatetime = 30f;

	private bool IsCanSeeVideo
	{
		get
		{
			return isCanSeeVideo;
		}
		set
		{
			isCanSeeVideo = value;
		}
	}

	/// <summary>
	/// Chooses the rating message by whether SDKTool reports translated mode.
	/// </summary>
	private string GetRateStr
	{
		get
		{
			string result;
			if (SDKTool.Instance.IsTranslate())
			{
				result = "Thank you for your support!";
			}
			else
			{
				result = "感谢您的支持！";
			}
			return result;
		}
	}

	/// <summary>
	/// Setting the same ID does nothing. For that reason, unlock handlers call OnCurrentCarChanged
	/// directly to refresh a car that is already hovered.
	/// </summary>
	public int CurrentHoverCarID
	{
		get
		{
			return currentHoverCarID;
		}
		set
		{
			if (currentHoverCarID != value)
			{
				currentHoverCarID = value;
				bodycolorchoiceId = GameSave.Instance.GetBodyColor(CurrentHoverCarID);
				roofcolorchoiceId = GameSave.Instance.GetRoofColor(CurrentHoverCarID);
				OnCurrentCarChanged();
			}
		}
	}

	/// <summary>
	/// HandleColorInfo reruns only when the index really changes, so callers also call
	/// HandleCarInfo themselves.
	/// </summary>
	public int CurrentHoverColorIndexID
	{
		get
		{
			return currentHoverColorID;
		}
		set
		{
			if (currentHoverColorID != value)
			{
				currentHoverColorID = value;
				HandleColorInfo();
			}
		}
	}

	/// <summary>
	/// Sizes the grids in Awake so the cells are set before the first layout pass.
	/// </summary>
	private void Awake()
	{
		ScreenFit();
	}

	/// <summary>
	/// ColorBtns[1] shows scrolls[1], whose drag end goes to TextureDragBack. ColorBtns[2] shows
	/// scrolls[2], whose drag end goes to RoofColorDragBack. These indices must stay in step with
	/// the prefab.
	/// </summary>
	private void Start()
	{
		closeBtn.onClick.AddListener(OnBlackButtonClick);
		confirmBtn.onClick.AddListener(OnConformBtnClick);

		ADAddMoney.onClick.AddListener(CilckInterstitialAd);
		videobtn.onClick.AddListener(OnVideoReward);

		ColorBtns[0].onValueChanged.AddListener(OnBodyColorTogClick);
		ColorBtns[1].onValueChanged.AddListener(OnRoofColorTogClick);
		ColorBtns[2].onValueChanged.AddListener(OnTextureTogClick);
		scrolls[0].GetComponent<CenterOnChild>().onDragEnd = BodyColorDragBack;
		scrolls[1].GetComponent<CenterOnChild>().onDragEnd = TextureDragBack;
		scrolls[2].GetComponent<CenterOnChild>().onDragEnd = RoofColorDragBack;

		InternationalizationFit();
	}

	private void Update()
	{
		// The Android back key behaves like the close button.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			OnBlackButtonClick();
		}

		// The key for the video reward works in the editor only.
		if(Application.isEditor && Input.GetKeyDown(KeyCode.L))
		{
			VideoReWardCallBack(true);
		}
		// The countdown runs only during cooldown, and updatetime throttles it to about once per
		// second.
		if (!IsCanSeeVideo)
		{
			updatetime += Time.deltaTime;
			if (updatetime > 1)
			{
				// Example: with a last look 1h 20m 5s ago, temp2 is 0:39:55 and the label shows
				// "0:39:55", with no zero padding.
				System.TimeSpan temp = System.DateTime.Now - GameSave.Instance.LastLookTime;
				System.TimeSpan temp2 = new System.TimeSpan(2, 0, 0) - temp;
				videoCD.text = string.Empty +
					temp2.Hours + ":" +
					temp2.Minutes + ":" +
					temp2.Seconds;
				// Once two hours have passed, the flag is set and the label cleared, so Update
				// stops counting until the next reward.
				if (temp.TotalHours >= 2)
				{
					IsCanSeeVideo = true;
					videoCD.text = string.Empty;
				}
				else 
				{
					IsCanSeeVideo = false;
				}
				updatetime = 0;
			}
		}
	}

	private void OnEnable()
	{
		// Checked on every enable, so the interstitial button appears only while the INTERSTITIAL
		// setting equals "1".
		ADAddMoney.gameObject.SetActive(AndroidSDK.INTERSTITIAL.Equals("1"));
	}

	void CilckInterstitialAd()
	{
		AndroidSDK.Instance.CAll_ShowInterstitialAd(CilckAdAddMoney);
	}

	/// <summary>
	/// On a true result, the interstitial grants 20 diamonds. Otherwise it shows a toast and grants
	/// nothing.
	/// </summary>
	void CilckAdAddMoney(bool cilck)
	{
		if (cilck)
		{
			GameSave.Instance.DiamondCount += 20;
		}
		else
		{
			AndroidSDK.Instance.ShowToast("请稍后再试！");
		}
	}

	/// <summary>
	/// The toggles are set before HandleCarInfo and OnCurrentCarChanged because both branch on
	/// which toggle is on. Camera child 1 stays hidden until Exit restores it.
	/// </summary>
	internal void Init(GameEvent gameEvent)
	{
		Camera.main.transform.GetChild(1).gameObject.SetActive(false);

		CameraMove.Instance.OpenOrCloseScene(true);
		// MoveOver is handed to CameraMove here and becomes the source of every hovered-car
		// change.
		CameraMove.Instance.ChoiceInit(MoveOver);

		ColorBtns[0].isOn = true;
		ColorBtns[1].isOn = false;
		ColorBtns[2].isOn = false;

		scrolls[0].gameObject.SetActive(true);
		scrolls[1].gameObject.SetActive(false);
		scrolls[2].gameObject.SetActive(false);

		this.onGoNext = gameEvent;

		HandleCarInfo();
		OnCurrentCarChanged();
		videoCD.text = string.Empty;
		if (InterPrompt != null)
			InterPrompt.SetActive(false);
	}

	internal void Exit()
	{
		Camera.main.transform.GetChild(1).gameObject.SetActive(true);
	}

	private void OnBlackButtonClick()
	{
		CameraMove.Instance.OpenOrCloseScene(false);
		GoNext();
	}

	/// <summary>
	/// Saves the hovered car and its pending body and roof choices, then leaves the screen the same
	/// way close does. The confirm button is only shown once HandleColorInfo finds the selection
	/// owned.
	/// </summary>
	private void OnConformBtnClick()
	{
		GameSave.Instance.CurrentCarId = CurrentHoverCarID;
		GameSave.Instance.SetColorSkin(CurrentHoverCarID, bodycolorchoiceId, roofcolorchoiceId);
		OnBlackButtonClick();
	}

	private void OnVideoReward()
	{
		SDKTool.ShowVideo(VideoReWardCallBack, VideoPussCallBack);
	}

	/// <summary>
	/// On success this grants 20 diamonds and stamps LastLookTime. Clearing the flag then restarts
	/// the countdown in Update.
	/// </summary>
	void VideoReWardCallBack(bool result)
	{
		Debug.Log("UI_ChoiceCar VideoReWardCallBack" + result);
		if (result)
		{
			GameSave.Instance.DiamondCount += 20;
			GameSave.Instance.LastLookTime = System.DateTime.Now;
			IsCanSeeVideo = false;
		}
	}

	private void MoveOver(int carID)
	{
		CurrentHoverCarID = carID;
	}

	/// <summary>
	/// Hides every action button first, so at most one appears. An owned car defers to
	/// HandleColorInfo; a locked car shows the button for its unlock type. A type outside these
	/// cases leaves all buttons hidden.
	/// </summary>
	private void HandleCarInfo()
	{
		ACar carInfo = PropertyManager.Instance.GetCarInfo(CurrentHoverCarID);
		confirmBtn.gameObject.SetActive(false);
		goldUnlockBtn.gameObject.SetActive(false);
		shareUnlockBtn.gameObject.SetActive(false);
		RateUnlockBtn.gameObject.SetActive(false);
		vedioUnlockBtn.gameObject.SetActive(false);
		PayRMBBtn.gameObject.SetActive(false);
		if (carInfo.IsGet())
		{
			HandleColorInfo();
		}
		else
		{
			switch (carInfo.GetUnlockType)
			{
				case UnlockType.LookVideo:
					vedioUnlockBtn.gameObject.SetActive(true);
					// Example: with targetCount 3 and currentCount 1, the label reads "2  LEFT".
					vedioUnlockBtn.transform.GetComponentInChildren<Text>().text = (carInfo.targetCount - carInfo.currentCount).ToString()+"  LEFT";
					// The listeners are cleared before rebinding. Without this, each refresh would
					// stack another handler on the same button.
					vedioUnlockBtn.onClick.RemoveAllListeners();
					vedioUnlockBtn.onClick.AddListener(OnVideoUnlockCarButtonClick);
					break;
				case UnlockType.PayDiamond:
					goldUnlockBtn.gameObject.SetActive(true);
					// The label and unlockcount use the same product. For example, goldCount 5
					// with a rate of 10 shows and charges 50.
					goldUnlockBtn.GetComponentInChildren<Text>().text = (carInfo.goldCount * GameDefine.Car_PayCountRate).ToString();
					unlockcount = carInfo.goldCount * GameDefine.Car_PayCountRate;
					goldUnlockBtn.onClick.RemoveAllListeners();
					goldUnlockBtn.onClick.AddListener(OnGoldUnlockCarButtonClick);
					break;
				case UnlockType.RateApp:
					RateUnlockBtn.gameObject.SetActive(true);
					RateUnlockBtn.onClick.RemoveAllListeners();
					RateUnlockBtn.onClick.AddListener(OnRateUnlockCarButtonClick);
					break;
				case UnlockType.ShareInternet:
					shareUnlockBtn.gameObject.SetActive(true);
					shareUnlockBtn.onClick.RemoveAllListeners();
					shareUnlockBtn.onClick.AddListener(OnShareUnlockCarButtonClick);
					break;
				case UnlockType.PayRMB:
					PayRMBBtn.gameObject.SetActive(true);
					PayRMBBtn.onClick.RemoveAllListeners();
					PayRMBBtn.onClick.AddListener(OnRmbUnlockCarBtnClick);
					RmbCount = carInfo.goldCount;
					PayRMBBtn.GetComponentInChildren<Text>().text = "￥ " + carInfo.goldCount;
					break;
			}
		}
	}

	/// <summary>
	/// Reads body color info when ColorBtns[0] is on and roof info when ColorBtns[2] is on. When
	/// neither is on, aColor stays null and the confirm button is shown.
	/// </summary>
	private void HandleColorInfo()
	{
		AColor aColor = null;
		UnlockProperty unlockProperty = UnlockProperty.None;
		if (ColorBtns[0].isOn)
		{
			aColor = PropertyManager.Instance.GetBodyColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID);
			unlockProperty = UnlockProperty.UnlockBodyColor;
		}
		else if (ColorBtns[2].isOn)
		{
			aColor = PropertyManager.Instance.GetRoofColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID);
			unlockProperty = UnlockProperty.UnlockRoofColor;
		}
		confirmBtn.gameObject.SetActive(false);
		goldUnlockBtn.gameObject.SetActive(false);
		shareUnlockBtn.gameObject.SetActive(false);
		RateUnlockBtn.gameObject.SetActive(false);
		vedioUnlockBtn.gameObject.SetActive(false);
		if (aColor != null)
		{
			if (aColor.IsGet())
			{
				confirmBtn.gameObject.SetActive(true);
			}
			else
			{
				switch (aColor.GetUnlockType)
				{
					case UnlockType.LookVideo:
						vedioUnlockBtn.gameObject.SetActive(true);
						vedioUnlockBtn.transform.GetComponentInChildren<Text>().text = (aColor.targetCount - aColor.currentCount).ToString() + "  LEFT";
						vedioUnlockBtn.onClick.RemoveAllListeners();
						// One of the two values is always set here, because aColor is non-null
						// only in those branches.
						if (unlockProperty == UnlockProperty.UnlockBodyColor)
						{
							vedioUnlockBtn.onClick.AddListener(OnVideoUnlockBodyColorButtonClick);
						}
						else if (unlockProperty == UnlockProperty.UnlockRoofColor)
						{
							vedioUnlockBtn.onClick.AddListener(OnVideoUnlockRoofColorButtonClick);
						}
						break;
					case UnlockType.PayDiamond:
						goldUnlockBtn.gameObject.SetActive(true);
						// The price is UnlockDiamond times Corlor_PayCountRate, and unlockcount is
						// kept equal to the shown label.
						goldUnlockBtn.GetComponentInChildren<Text>().text = (aColor.UnlockDiamond * GameDefine.Corlor_PayCountRate) + "";
						goldUnlockBtn.onClick.RemoveAllListeners();
						unlockcount = aColor.UnlockDiamond * GameDefine.Corlor_PayCountRate;
						if (unlockProperty == UnlockProperty.UnlockBodyColor)
						{
							goldUnlockBtn.onClick.AddListener(OnGoldUnlockBodyColorButtonClick);
						}
						else if (unlockProperty == UnlockProperty.UnlockRoofColor)
						{
							goldUnlockBtn.onClick.AddListener(OnGoldUnlockRoofColorButtonClick);
						}
						break;
					case UnlockType.RateApp:
						RateUnlockBtn.gameObject.SetActive(true);
						RateUnlockBtn.onClick.RemoveAllListeners();
						if (unlockProperty == UnlockProperty.UnlockBodyColor)
						{
							RateUnlockBtn.onClick.AddListener(OnRateUnlockBodyColorButtonClick);
						}
						else if (unlockProperty == UnlockProperty.UnlockRoofColor)
						{
							RateUnlockBtn.onClick.AddListener(OnRateUnlockRoofColorButtonClick);
						}
						break;
					case UnlockType.ShareInternet:
						shareUnlockBtn.gameObject.SetActive(true);
						shareUnlockBtn.onClick.RemoveAllListeners();
						if (unlockProperty == UnlockProperty.UnlockBodyColor)
						{
							shareUnlockBtn.onClick.AddListener(OnShareUnlockBodyColorButtonClick);
						}
						else if (unlockProperty == UnlockProperty.UnlockRoofColor)
						{
							shareUnlockBtn.onClick.AddListener(OnShareUnlockRoofColorButtonClick);
						}
						break;
				}
			}
		}
		else
		{
			confirmBtn.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Checks the balance against the last price shown, deducts it, applies one unlock step and
	/// redraws. A short balance only shows a toast containing the price.
	/// </summary>
	private void OnGoldUnlockCarButtonClick()
	{
		if (GameSave.Instance.DiamondCount >= unlockcount)
		{
			GameSave.Instance.DiamondCount -= unlockcount;
			PropertyManager.Instance.UnlockCarOnce(CurrentHoverCarID);
			HandleCarInfo();
			OnCurrentCarChanged();
		}
		else
		{
			AndroidSDK.Instance.ShowToast("金币不足" + unlockcount + "！");
		}
	}

	/// <summary>
	/// Ownership is checked again after the unlock call. Only an owned color becomes the body
	/// choice and is saved immediately through SetColorSkin.
	/// </summary>
	private void OnGoldUnlockBodyColorButtonClick()
	{
		if (GameSave.Instance.DiamondCount >= unlockcount)
		{
			GameSave.Instance.DiamondCount -= unlockcount;
			PropertyManager.Instance.UnlockBodyColorOnce(CurrentHoverCarID, CurrentHoverColorIndexID);
			if (PropertyManager.Instance.GetBodyColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
			{
				bodycolorchoiceId = CurrentHoverColorIndexID;
				GameSave.Instance.SetColorSkin(CurrentHoverCarID, bodycolorchoiceId, roofcolorchoiceId);
			}
			HandleCarInfo();
			OnCurrentCarChanged();
		}
		else
		{
			AndroidSDK.Instance.ShowToast("金币不足" + unlockcount + "！");
		}
	}

	/// <summary>
	/// Same flow as the body color handler, but for the roof color choice.
	/// </summary>
	private void OnGoldUnlockRoofColorButtonClick()
	{
		if (GameSave.Instance.DiamondCount >= unlockcount)
		{
			GameSave.Instance.DiamondCount -= unlockcount;
			PropertyManager.Instance.UnlockRoofColorOnce(CurrentHoverCarID, CurrentHoverColorIndexID);
			if (PropertyManager.Instance.GetRoofColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
			{
				roofcolorchoiceId = CurrentHoverColorIndexID;
				GameSave.Instance.SetColorSkin(CurrentHoverCarID, bodycolorchoiceId, roofcolorchoiceId);
			}
			HandleCarInfo();
			OnCurrentCarChanged();
		}
		else
		{
			AndroidSDK.Instance.ShowToast("金币不足" + unlockcount + "！");
		}
	}

	/// <summary>
	/// The three video starters differ only in their success callback. The second callback,
	/// VideoPussCallBack, just logs.
	/// </summary>
	private void OnVideoUnlockCarButtonClick()
	{
		SDKTool.ShowVideo(VideoUnlockCarCallBack, VideoPussCallBack);
	}

	private void OnVideoUnlockBodyColorButtonClick()
	{
		SDKTool.ShowVideo(VideoUnlockBodyColorCallBack, VideoPussCallBack);
	}

	private void OnVideoUnlockRoofColorButtonClick()
	{
		SDKTool.ShowVideo(VideoUnlockRoofColorCallBack, VideoPussCallBack);
	}

	/// <summary>
	/// Acts only on a true result, applying one unlock step to the hovered car and redrawing.
	/// </summary>
	private void VideoUnlockCarCallBack(bool result)
	{
		Debug.Log("UI_ChoiceCar VideoUnlockCarCallBack" + result);
		if (result)
		{
			PropertyManager.Instance.UnlockCarOnce(CurrentHoverCarID);
			HandleCarInfo();
			OnCurrentCarChanged();
		}
	}

	/// <summary>
	/// After the unlock step, the body color is saved as the choice only if it is now owned.
	/// </summary>
	private void VideoUnlockBodyColorCallBack(bool result)
	{
		Debug.Log("UI_ChoiceCar VideoUnlockBodyColorCallBack" + result);
		if (result)
		{
			PropertyManager.Instance.UnlockBodyColorOnce(CurrentHoverCarID, CurrentHoverColorIndexID);
			if (PropertyManager.Instance.GetBodyColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
			{
				bodycolorchoiceId = CurrentHoverColorIndexID;
				GameSave.Instance.SetColorSkin(CurrentHoverCarID, bodycolorchoiceId, roofcolorchoiceId);
			}
			HandleCarInfo();
			OnCurrentCarChanged();
		}
	}

	/// <summary>
	/// After the unlock step, the roof color is saved as the choice only if it is now owned.
	/// </summary>
	private void VideoUnlockRoofColorCallBack(bool result)
	{
		Debug.Log("UI_ChoiceCar VideoUnlockRoofColorCallBack" + result);
		if (result)
		{
			PropertyManager.Instance.UnlockRoofColorOnce(CurrentHoverCarID, CurrentHoverColorIndexID);
			if (PropertyManager.Instance.GetRoofColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
			{
				roofcolorchoiceId = CurrentHoverColorIndexID;
				GameSave.Instance.SetColorSkin(CurrentHoverCarID, bodycolorchoiceId, roofcolorchoiceId);
			}
			HandleCarInfo();
			OnCurrentCarChanged();
		}
	}

	private void VideoPussCallBack()
	{
		Debug.Log("UI_ChoiceCar VideoPussCallBack");
	}

	private void OnRmbUnlockCarBtnClick()
	{
		// The amount is sent as a string, along with a tag built from the hovered car. For car 4,
		// the tag is "CurrentHoverCarID4".
		AndroidSDK.Instance.Call_Pay(RmbCount + "", "CurrentHoverCarID" + CurrentHoverCarID, PayRmbCallBack);
	}

	private void PayRmbCallBack(string succ)
	{
		// Success requires the returned string to equal the tag rebuilt from the car hovered now.
		// Any other value shows the failure toast.
		if (("CurrentHoverCarID" + CurrentHoverCarID).Equals(succ))
		{
			AndroidSDK.Instance.ShowToast("购买成功");
			PropertyManager.Instance.UnlockCarOnce(CurrentHoverCarID);
			HandleCarInfo();
			OnCurrentCarChanged();
		}
		else
		{
			AndroidSDK.Instance.ShowToast("购买失败");
		}
	}

	private void OnShareUnlockCarButtonClick()
	{
		// All three share starters use ShareUnlockCarFail for failure, and that method does
		// nothing.
		GALRALOR_Share.Instance.StartShotScreen(ShareUnlockCarSuccess, ShareUnlockCarFail);
	}

	private void OnShareUnlockBodyColorButtonClick()
	{
		GALRALOR_Share.Instance.StartShotScreen(ShareUnlockBodyColorSuccess, ShareUnlockCarFail);
	}

	private void OnShareUnlockRoofColorButtonClick()
	{
		GALRALOR_Share.Instance.StartShotScreen(ShareUnlockRoofColorSuccess, ShareUnlockCarFail);
	}

	/// <summary>
	/// Share success applies one unlock step with no result check, then redraws.
	/// </summary>
	private void ShareUnlockCarSuccess()
	{
		PropertyManager.Instance.UnlockCarOnce(CurrentHoverCarID);
		HandleCarInfo();
		OnCurrentCarChanged();
	}

	/// <summary>
	/// Share success for a body color applies one step and keeps the color as the choice only if it
	/// is now owned.
	/// </summary>
	private void ShareUnlockBodyColorSuccess()
	{
		PropertyManager.Instance.UnlockBodyColorOnce(CurrentHoverCarID, CurrentHoverColorIndexID);
		if (PropertyManager.Instance.GetBodyColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
		{
			bodycolorchoiceId = CurrentHoverColorIndexID;
			GameSave.Instance.SetColorSkin(CurrentHoverCarID, bodycolorchoiceId, roofcolorchoiceId);
		}
		HandleCarInfo();
		OnCurrentCarChanged();
	}

	/// <summary>
	/// Share success for a roof color applies one step and keeps the color as the choice only if it
	/// is now owned.
	/// </summary>
	private void ShareUnlockRoofColorSuccess()
	{
		PropertyManager.Instance.UnlockRoofColorOnce(CurrentHoverCarID, CurrentHoverColorIndexID);
		if (PropertyManager.Instance.GetRoofColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
		{
			roofcolorchoiceId = CurrentHoverColorIndexID;
			GameSave.Instance.SetColorSkin(CurrentHoverCarID, bodycolorchoiceId, roofcolorchoiceId);
		}
		HandleCarInfo();
		OnCurrentCarChanged();
	}

	private void ShareUnlockCarFail()
	{
	}

	private void OnRateUnlockCarButtonClick()
	{
		// Passes the localized thank-you text together with a callback that acts only on true.
		SDKTool.Rate(GetRateStr, RateUnlockCarCallBack);
	}

	private void OnRateUnlockBodyColorButtonClick()
	{
		SDKTool.Rate(GetRateStr, RateUnlockBodyColorCallBack);
	}

	private void OnRateUnlockRoofColorButtonClick()
	{
		SDKTool.Rate(GetRateStr, RateUnlockRoofColorCallBack);
	}

	private void RateUnlockCarCallBack(bool result)
	{
		if (result)
		{
			PropertyManager.Instance.UnlockCarOnce(CurrentHoverCarID);
			HandleCarInfo();
			OnCurrentCarChanged();
		}
	}

	/// <summary>
	/// A successful rating unlocks one body color step and saves the color as the choice only if it
	/// is owned.
	/// </summary>
	private void RateUnlockBodyColorCallBack(bool result)
	{
		if (result)
		{
			PropertyManager.Instance.UnlockBodyColorOnce(CurrentHoverCarID, CurrentHoverColorIndexID);
			if (PropertyManager.Instance.GetBodyColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
			{
				bodycolorchoiceId = CurrentHoverColorIndexID;
				GameSave.Instance.SetColorSkin(CurrentHoverCarID, bodycolorchoiceId, roofcolorchoiceId);
			}
			HandleCarInfo();
			OnCurrentCarChanged();
		}
	}

	/// <summary>
	/// A successful rating unlocks one roof color step and saves the color as the choice only if it
	/// is owned.
	/// </summary>
	private void RateUnlockRoofColorCallBack(bool result)
	{
		if (result)
		{
			PropertyManager.Instance.UnlockRoofColorOnce(CurrentHoverCarID, CurrentHoverColorIndexID);
			if (PropertyManager.Instance.GetRoofColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
			{
				roofcolorchoiceId = CurrentHoverColorIndexID;
				GameSave.Instance.SetColorSkin(CurrentHoverCarID, bodycolorchoiceId, roofcolorchoiceId);
			}
			HandleCarInfo();
			OnCurrentCarChanged();
		}
	}

	/// <summary>
	/// When switched on, this focuses the saved body choice and repaints the hovered car with its
	/// saved colors, which drops any preview, then rebuilds the list. When switched off, it hides
	/// the list and redraws the buttons.
	/// </summary>
	private void OnBodyColorTogClick(bool isClick)
	{
		if (isClick)
		{
			scrolls[0].gameObject.SetActive(true);
			CurrentHoverColorIndexID = GameSave.Instance.GetBodyColor(CurrentHoverCarID);
			int bodyChoice = GameSave.Instance.GetBodyColor(CameraMove.Instance.NowHoverCar().id);
			int roofchoice = GameSave.Instance.GetRoofColor(CameraMove.Instance.NowHoverCar().id);
			CameraMove.Instance.NowHoverCar().SetBodyColor(bodyChoice, SkinManager.Instance.GetBodyColorId(CameraMove.Instance.NowHoverCar().id, bodyChoice));
			CameraMove.Instance.NowHoverCar().SetRoofColor(roofchoice, SkinManager.Instance.GetRoofColorId(CameraMove.Instance.NowHoverCar().id, roofchoice));
			OnCurrentCarChanged();
		}
		else
		{
			scrolls[0].gameObject.SetActive(false);
			CurrentHoverColorIndexID = 0;
			HandleCarInfo();
		}
	}

	/// <summary>
	/// Only shows or hides scrolls[1]. While this toggle is on, OnCurrentCarChanged falls through
	/// to HandleCarInfo and builds no list.
	/// </summary>
	private void OnRoofColorTogClick(bool isClick)
	{
		if (isClick)
		{
			scrolls[1].gameObject.SetActive(true);
		}
		else
		{
			scrolls[1].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Mirrors the body toggle but focuses the saved roof choice and rebuilds scrolls[2].
	/// </summary>
	private void OnTextureTogClick(bool isClick)
	{
		if (isClick)
		{
			scrolls[2].gameObject.SetActive(true);
			CurrentHoverColorIndexID = GameSave.Instance.GetRoofColor(CurrentHoverCarID);
			int bodyChoice = GameSave.Instance.GetBodyColor(CameraMove.Instance.NowHoverCar().id);
			int roofchoice = GameSave.Instance.GetRoofColor(CameraMove.Instance.NowHoverCar().id);
			CameraMove.Instance.NowHoverCar().SetBodyColor(bodyChoice, SkinManager.Instance.GetBodyColorId(CameraMove.Instance.NowHoverCar().id, bodyChoice));
			CameraMove.Instance.NowHoverCar().SetRoofColor(roofchoice, SkinManager.Instance.GetRoofColorId(CameraMove.Instance.NowHoverCar().id, roofchoice));
			OnCurrentCarChanged();
		}
		else
		{
			scrolls[2].gameObject.SetActive(false);
			CurrentHoverColorIndexID = 0;
			HandleCarInfo();
		}
	}

	/// <summary>
	/// Runs when the list settles on an item and from OnCurrentCarChanged. It previews the color on
	/// the model and records it as the choice only if it is owned, so a locked preview never
	/// becomes pending. The index must be below the list's child count, or GetChild throws.
	/// </summary>
	private void BodyColorDragBack(int index)
	{
		CameraMove.Instance.NowHoverCar().SetBodyColor(index, SkinManager.Instance.GetBodyColorId(CameraMove.Instance.NowHoverCar().id, index));
		CurrentHoverColorIndexID = index;
		if (PropertyManager.Instance.GetBodyColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
		{
			bodycolorchoiceId = CurrentHoverColorIndexID;
		}
		for (int i = 0; i < scrolls[0].content.childCount; i++)
		{
			// Child 1 of each swatch is its highlight. All highlights are cleared, then only the
			// one at index is lit.
			scrolls[0].content.GetChild(i).GetChild(1).gameObject.SetActive(false);
		}
		scrolls[0].content.GetChild(index).GetChild(1).gameObject.SetActive(true);
		HandleCarInfo();
	}

	/// <summary>
	/// Index 0 passes a default Color, which is all zeros, instead of the fixed tint. Other indices
	/// pass the tint. Choice recording and highlighting follow the body version.
	/// </summary>
	private void RoofColorDragBack(int index)
	{
		Color color = new Color(0.03137255f, 0.08627451f, 0.13333334f);
		if (index == 0)
		{
			color = new Color();
		}
		CameraMove.Instance.NowHoverCar().SetRoofColor(SkinManager.Instance.GetRoofColorId(CameraMove.Instance.NowHoverCar().id, index), color);
		CurrentHoverColorIndexID = index;
		if (PropertyManager.Instance.GetRoofColorInfo(CurrentHoverCarID, CurrentHoverColorIndexID).IsGet())
		{
			roofcolorchoiceId = CurrentHoverColorIndexID;
		}
		for (int i = 0; i < scrolls[2].content.childCount; i++)
		{
			scrolls[2].content.GetChild(i).GetChild(1).gameObject.SetActive(false);
		}
		scrolls[2].content.GetChild(index).GetChild(1).gameObject.SetActive(true);
		HandleCarInfo();
	}

	/// <summary>
	/// Moves only the highlight, which is child 2 here. It changes neither the model nor any
	/// choice.
	/// </summary>
	private void TextureDragBack(int index)
	{
		for (int i = 0; i < scrolls[1].content.childCount; i++)
		{
			scrolls[1].content.GetChild(i).GetChild(2).gameObject.SetActive(false);
		}
		scrolls[1].content.GetChild(index).GetChild(2).gameObject.SetActive(true);
	}

	/// <summary>
	/// Clears all three lists and rebuilds only the one for the active toggle. SkinManager's
	/// dictionary maps choice index to color ID, and one clone is made per key, in enumeration
	/// order.
	/// </summary>
	private void OnCurrentCarChanged()
	{
		ClearScroll(scrolls[0]);
		ClearScroll(scrolls[1]);
		ClearScroll(scrolls[2]);

		if (ColorBtns[0].isOn)
		{
			Dictionary<int, int> bodycolor = SkinManager.Instance.GetBodyColorIdForId(CurrentHoverCarID);
			foreach (int colorchoiceID in bodycolor.Keys)
			{
				Color color = SkinManager.Instance.GetColorForId(bodycolor[colorchoiceID]);
				GameObject cloneObj = GameObject.Instantiate(cloneImage[0], scrolls[0].content);
				cloneObj.transform.GetChild(0).GetComponent<Image>().color = color;
				cloneObj.transform.GetChild(1).gameObject.SetActive(false);
				cloneObj.name = CurrentHoverCarID + "  :  " + colorchoiceID;
				cloneObj.SetActive(true);

				// When a body color is owned, its lock overlay (child 3) is hidden.
				if (PropertyManager.Instance.IsGetBodyColor(CurrentHoverCarID, colorchoiceID))
				{
					cloneObj.transform.GetChild(3).gameObject.SetActive(false);
				}
			}
			// Disabling and re-enabling the scroll runs OnDisable and OnEnable on it and its
			// components while the new children are in place.
			if (scrolls[0].gameObject.activeInHierarchy)
			{
				scrolls[0].gameObject.SetActive(false);
				scrolls[0].gameObject.SetActive(true);
			}

			// The saved index is read for the car CameraMove reports as hovered. The jump, the
			// highlight and the preview then line up on it.
			int index = GameSave.Instance.GetBodyColor(CameraMove.Instance.NowHoverCar().id);
			scrolls[0].GetComponent<CenterOnChild>().JumpToIndex(index);
			scrolls[0].content.GetChild(index).GetChild(1).gameObject.SetActive(true);
			BodyColorDragBack(index);
		}
		else if (ColorBtns[2].isOn)
		{
			Dictionary<int, int> roofcolor = SkinManager.Instance.GetRoofColorIdForId(CurrentHoverCarID);
			foreach (int colorchoiceID in roofcolor.Keys)
			{
				Color color = SkinManager.Instance.GetColorForId(roofcolor[colorchoiceID]);
				GameObject cloneObj = GameObject.Instantiate(cloneImage[2], scrolls[2].content);
				cloneObj.transform.GetChild(0).GetComponent<Image>().color = color;
				cloneObj.transform.GetChild(1).gameObject.SetActive(false);
				cloneObj.SetActive(true);

				// When a roof color is owned, its lock overlay (child 2 on these clones) is
				// hidden.
				if (PropertyManager.Instance.IsGetRoofColor(CurrentHoverCarID, colorchoiceID))
				{
					cloneObj.transform.GetChild(2).gameObject.SetActive(false);
				}
			}
			if (scrolls[2].gameObject.activeInHierarchy)
			{
				scrolls[2].gameObject.SetActive(false);
				scrolls[2].gameObject.SetActive(true);
			}

			int index = GameSave.Instance.GetRoofColor(CameraMove.Instance.NowHoverCar().id);
			scrolls[2].GetComponent<CenterOnChild>().JumpToIndex(index);
			scrolls[2].content.GetChild(index).GetChild(1).gameObject.SetActive(true);
			RoofColorDragBack(index);
		}
		else
		{
			HandleCarInfo();
		}
	}

	/// <summary>
	/// DestroyImmediate removes each child at once, so childCount drops on every pass. A deferred
	/// Destroy would leave the count unchanged and the loop would not end. It also keeps
	/// GetChild(index) after a rebuild pointing at the new clones.
	/// </summary>
	private void ClearScroll(ScrollRect scroll)
	{
		while (scroll.content.childCount > 0)
		{
			GameObject.DestroyImmediate(scroll.content.GetChild(0).gameObject);
		}
	}

	private void ScreenFit()
	{
		// Includes inactive grids, so hidden lists are sized too. Example: a 1080-wide UI root
		// gives 360x360 cells with no spacing, three per row.
		GridLayoutGroup[] gridLayouts = transform.GetComponentsInChildren<GridLayoutGroup>(true);
		float width = UIManager.Instance.GetComponent<RectTransform>().rect.width;
		foreach (GridLayoutGroup gridLayout in gridLayouts)
		{
			gridLayout.cellSize = new Vector2(width / 3f, width / 3f);
			gridLayout.spacing = new Vector2(0, 0);
		}
	}

	/// <summary>
	/// Relabels two toggles found by path. Renaming either object in the prefab makes Find return
	/// null and throws here.
	/// </summary>
	private void InternationalizationFit()
	{
		if (SDKTool.Instance.IsTranslate())
		{
			transform.Find("ColorBtns/Toggle/Text").GetComponent<Text>().text = "Paint";
			transform.Find("ColorBtns/Toggle (2)/Text").GetComponent<Text>().text = "Decal" ; 
		}
		else
		{
			transform.Find("ColorBtns/Toggle/Text").GetComponent<Text>().text = "油   漆";
			transform.Find("ColorBtns/Toggle (2)/Text").GetComponent<Text>().text = "贴   花";
		}
	}
}
