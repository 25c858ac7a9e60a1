// The scene "UIMain" (the lobby) and the lobby's own prefabs: the main panel, the message popup,
// the loading popup and the floating animation popup.
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		/// <summary>The inspector's Kakao flag of uiMainData (a build setting of the game): `--kakao` on the host's command line.</summary>
		public static bool kakao;

		/// <summary>
		/// Fills the Engine's lookup tables: the scene builder runs when "UIMain" is built and each
		/// prefab builder runs on the object made for its path; nothing is built here.
		/// </summary>
		static void RegisterLobby()
		{
			Engine.sceneBuilders["UIMain"] = UIMain;
			Engine.prefabBuilders["UI/View/Panel_Main"] = PanelMain;
			Engine.prefabBuilders["UI/View/Popup_Message"] = PopupMessage;
			// The loading popup needs no component of its own, only a label whose text is set to
			// "Loading..." at once.
			Engine.prefabBuilders["UI/View/Popup_LoadGame"] = go => Label("labelLoading", go).text = "Loading...";
			Engine.prefabBuilders["UI/View/AnimationPopup"] = AnimationPopup;
			// PanelMain asks Engine.Prefab for this path, so it must be registered by the time the
			// main panel is built.
			Engine.prefabBuilders["UI/Item/RankingItem"] = RankingItem;
		}

		public static UILabel Label(string name, GameObject parent, string text = "")
		{
			// Callers that pass no text get an empty string, so every label built here starts with
			// text set.
			UILabel label = Add<UILabel>(name, parent);
			label.text = text;
			return label;
		}

		/// <summary>A button that sends functionName to target when clicked (`send NAME OnClick`).</summary>
		public static GameObject Button(string name, GameObject parent, GameObject target = null, string functionName = null)
		{
			GameObject go = Obj(name, parent);
			// With the default arguments both target and functionName stay null; that is how every
			// button in PopupMessage is built.
			UIButtonMessage message = Add<UIButtonMessage>(go);
			message.target = target;
			message.functionName = functionName;
			return go;
		}

		/// <summary>A checkbox that tells receiver functionName(bool) when it changes (`send NAME OnClick` toggles it), in a radio group when given one.</summary>
		static UICheckbox Toggle(string name, GameObject parent, GameObject receiver, string functionName, Transform radioButtonRoot = null)
		{
			// A null radioButtonRoot leaves the checkbox outside any group, so it toggles on its
			// own.
			UICheckbox box = Add<UICheckbox>(name, parent);
			box.eventReceiver = receiver;
			box.functionName = functionName;
			box.radioButtonRoot = radioButtonRoot;
			return box;
		}

		/// <summary>A 3D stage of the lobby: the root the models go under, its camera and a shadow.</summary>
		static GameObject Stage(string name, GameObject parent, out GameObject shadow)
		{
			// The stage root carries both ObjectRootControl and ObjectRootCamera; only the root is
			// returned, and the shadow comes back through the out parameter.
			GameObject root = Obj(name, parent);
			Add<ObjectRootControl>(root);
			ObjectRootCamera view = Add<ObjectRootCamera>(root);
			// The camera object is made under parent, beside the root rather than inside it, so
			// switching the root off (as UIMain does) leaves the camera's object active.
			view.cameraObject = Add<Camera>(Obj(name + "Camera", parent));
			// The shadow is a child of the root and so is hidden and shown with its stage.
			shadow = Obj("pfMoto_shadow", root);
			Add<Renderer>(shadow);
			return root;
		}

		static void UIMain()
		{
			// The UI tree is UI Root, then Anchor, then ViewRoot and TopView; Panel3D hangs
			// straight off UI Root, outside the Anchor. The controller and its data sit on a
			// separate top-level "GameMain" object.
			GameObject uiRoot = Obj("UI Root");
			Add<UIRoot>(uiRoot);
			GameObject anchor = Obj("Anchor", uiRoot);
			GameObject viewRoot = Obj("ViewRoot", anchor);
			GameObject top = Obj("TopView", anchor);
			uiTopViewController topView = Add<uiTopViewController>(top);
			topView.labelGoldButton = Label("labelGold", top);
			topView.labelStarButton = Label("labelStar", top);
			GameObject panel3D = Obj("Panel3D", uiRoot);

			GameObject main = Obj("GameMain");
			Add<AudioSource>(main);
			uiMainController controller = Add<uiMainController>(main);
			controller.ViewRoot = viewRoot;
			controller.topView = top;
			controller.panel3D = panel3D.transform;
			// Each Stage call writes its shadow straight into the controller's field through the
			// out parameter, so root and shadow are wired in one step.
			controller.mainObjectRoot = Stage("MainObjectRoot", panel3D, out controller.mainShadow);
			controller.charObjectRoot = Stage("CharObjectRoot", panel3D, out controller.charShadow);
			controller.motoObjectRoot = Stage("MotoObjectRoot", panel3D, out controller.motoShadow);
			// All three stages start switched off.
			controller.mainObjectRoot.SetActive(false);
			controller.charObjectRoot.SetActive(false);
			controller.motoObjectRoot.SetActive(false);

			uiMainData data = Add<uiMainData>(main);
			// The Korea flag is always false here, while the Kakao flag follows the static kakao
			// field set from the host's command line.
			data.isKoreaVersion = false;
			data.isKakaoVersion = kakao;
			// The table paths keep their ".txt" extension, while randomBoxTableRoot names a folder
			// and has none.
			data.levelupTablePath = "Table/CharExp.txt";
			data.upgradeTablePath = "Table/Upgrade.txt";
			data.charInfoTablePath = "Table/CharInfo.txt";
			data.motoInfoTablePath = "Table/MotoInfo.txt";
			data.itemInfoTablePath = "Table/ItemInfo.txt";
			data.subMissionTablePath = "Table/SubMission.txt";
			data.dayMissionTable = "Table/DayMission.txt";
			data.dayMissionMixTable = "Table/DayMissionMix.txt";
			data.deliveryMissionTable = "Table/DeliveryMission.txt";
			data.randomBoxTableRoot = "Table/RandomBox";
			Add<AndroidManager>(main);
		}

		static void PanelMain(GameObject go)
		{
			uiMainViewController view = Add<uiMainViewController>(go);
			view.FBLogin = Obj("FBLogin", go).transform;
			view.RankingRoot = Obj("RankingRoot", go).transform;
			// The ranking area starts hidden.
			view.RankingRoot.gameObject.SetActive(false);
			// Every row the panel makes comes from this one registered prefab, built by
			// RankingItem.
			view.RankingItem = Engine.Prefab("UI/Item/RankingItem");
			view.labelCharLevel = Label("labelCharLevel", go);
			view.labelCharName = Label("labelCharName", go);
			view.labelMotoType = Label("labelMotoType", go);
			view.labelMotoName = Label("labelMotoName", go);
			view.textureCharIcon = Add<UITexture>("textureCharIcon", go);
			view.textureMotoIcon = Add<UITexture>("textureMotoIcon", go);
			// The stretch component sits on the panel root itself, not on a child.
			Add<UIUnitStrech>(go);
		}

		static void RankingItem(GameObject go)
		{
			RankingGridItemInfo row = Add<RankingGridItemInfo>(go);
			row.background = Add<UISprite>("background", go);
			row.image = Add<UITexture>("image", go);
			row.labelRanking = Label("labelRanking", go);
			row.labelName = Label("labelName", go);
			row.labelScore = Label("labelScore", go);
			row.rankingIcon = Add<UISprite>("rankingIcon", go);
			// The rank icon starts hidden; the row's background, image and three labels are left
			// active.
			row.rankingIcon.gameObject.SetActive(false);
		}

		static void PopupMessage(GameObject go)
		{
			// All seven buttons are made with no target or function name, so none of them sends
			// anything unless something else sets those fields.
			PopupMessage popup = Add<PopupMessage>(go);
			popup.labelMessage = Label("labelMessage", go);
			popup.mButtonYes = Button("ButtonYes", go);
			popup.mButtonNo = Button("ButtonNo", go);
			popup.mButtonConfirm = Button("ButtonConfirm", go);
			popup.mButtonClose = Button("ButtonClose", go);
			popup.mButtonCancel = Button("ButtonCancel", go);
			popup.mButtonBuy = Button("ButtonBuy", go);
			popup.mButtonExit = Button("ButtonExit", go);
		}

		static void AnimationPopup(GameObject go)
		{
			AnimationPopupControl control = Add<AnimationPopupControl>(go);
			control.labelDesc = Label("labelDesc", go);
			// The popup animates its own object (targetObject is go) upward and names
			// "OnAnimationEnd" as the function to call when it ends.
			PopupAnimation move = Add<PopupAnimation>(go);
			move.popupOption = POPUP_OPTION.UP;
			move.targetObject = go;
			move.endFunction = "OnAnimationEnd";
		}
	}
}
