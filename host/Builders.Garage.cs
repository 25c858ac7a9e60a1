// The riders and bikes screens of the lobby (Panel_Character, Panel_Moto), their grid items and
// the level-up popup.
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		/// <summary>
		/// Each garage prefab path maps to the builder that fills its blank object. The two grid
		/// cell paths share GridItem and differ only in the info script and the click message.
		/// </summary>
		static void RegisterGarage()
		{
			Engine.prefabBuilders["UI/View/Panel_Character"] = PanelCharacter;
			Engine.prefabBuilders["UI/View/Panel_Moto"] = PanelMoto;
			Engine.prefabBuilders["UI/View/Popup_Levelup"] = PopupLevelup;
			Engine.prefabBuilders["UI/Item/CharGridItem"] = go => GridItem<CharGridItemInfo>(go, "OnCharGridItemClick");
			Engine.prefabBuilders["UI/Item/MotoGridItem"] = go => GridItem<MotoGridItemInfo>(go, "OnMotoGridItemClick");
		}

		/// <summary>A cell of a screen's list: its info script, and the button that tells the screen it was clicked.</summary>
		static void GridItem<T>(GameObject go, string functionName) where T : Component
		{
			Add<T>(go);
			// A click sends this message name: OnCharGridItemClick for rider cells and
			// OnMotoGridItemClick for bike cells.
			Add<UIButtonMessage>(go).functionName = functionName;
		}

		/// <summary>
		/// The scrolling list: a clipped draggable panel (clip centre at its origin) whose grid
		/// centres on the item nearest the middle.
		/// </summary>
		static UICenterOnChild Grid(GameObject parent, out UIDraggablePanel dragPanel)
		{
			GameObject panel = Obj("DragPanel", parent);
			// NGUI reads clipRange as centre x, centre y, width and height. Here that gives a 720
			// by 300 window centred on the panel's origin, so only cells inside it are drawn.
			Add<UIPanel>(panel).clipRange = new Vector4(0, 0, 720, 300);
			dragPanel = Add<UIDraggablePanel>(panel);
			// The grid sits under the clipped, draggable panel, so its cells scroll and clip with
			// it. Each screen stores this same object as gridRootObject.
			return Add<UICenterOnChild>("Grid", panel);
		}

		/// <summary>A layout of the info area, hidden until the screen shows the centred item.</summary>
		static GameObject Layout(string name, GameObject parent)
		{
			GameObject layout = Obj(name, parent);
			// Every layout starts inactive, so no state area shows before the controller picks one
			// for the centred item.
			layout.SetActive(false);
			return layout;
		}

		static void PanelCharacter(GameObject go)
		{
			uiCharacterController view = Add<uiCharacterController>(go);
			// Grid fills view.dragPanel through its out parameter and returns the centring
			// component. That is why gridRootObject is read from it on the next line.
			view.centerOnChild = Grid(go, out view.dragPanel);
			view.gridRootObject = view.centerOnChild.gameObject;
			view.gridItem = Engine.Prefab("UI/Item/CharGridItem");
			view.labelCharName = Label("labelCharName", go);
			view.labelCharLevel = Label("labelCharLevel", go);
			view.progressLevelup = Add<UISlider>("progressLevelup", go);
			// The level-up label is a child of the slider object, so it moves and hides with the
			// bar.
			view.labelLevelup = Label("labelLevelup", view.progressLevelup.gameObject);
			view.OwnedLayout = Layout("OwnedLayout", go);
			view.SelectedLayout = Layout("SelectedLayout", go);
			// Each cost label is built inside its layout, so it shows only while that layout is
			// active.
			view.labelLevelupCost = Label("labelLevelupCost", view.SelectedLayout);
			view.ChallengedLayout = Layout("ChallengedLayout", go);
			view.labelBuyCost = Label("labelBuyCost", view.ChallengedLayout);
			view.LockedLayout = Layout("LockedLayout", go);
			view.labelChallenge = Label("labelChallenge", view.LockedLayout);
			view.labelUnlockCost = Label("labelUnlockCost", view.LockedLayout);
		}

		static void PanelMoto(GameObject go)
		{
			uiMotoController view = Add<uiMotoController>(go);
			GameObject tabs = Obj("Tabs", go);
			// The five tabs all sit under Tabs and pass tabs.transform as the last argument, the
			// same pattern the upgrade rows use with their own holder.
			view.scooterTab = Toggle("TabScooter", tabs, go, "OnActivateScooter", tabs.transform);
			view.underboneTab = Toggle("TabUnderbone", tabs, go, "OnActivateUnderbone", tabs.transform);
			view.offroadTab = Toggle("TabOffroad", tabs, go, "OnActivateOffroad", tabs.transform);
			view.replicaTab = Toggle("TabReplica", tabs, go, "OnActivateReplica", tabs.transform);
			view.cruiserTab = Toggle("TabCruiser", tabs, go, "OnActivateCruiser", tabs.transform);
			view.centerOnChild = Grid(go, out view.dragPanel);
			view.gridRootObject = view.centerOnChild.gameObject;
			view.gridItem = Engine.Prefab("UI/Item/MotoGridItem");
			view.labelMotoName = Label("labelMotoName", go);
			view.OwnedLayout = Layout("OwnedLayout", go);
			view.SelectedLayout = Layout("SelectedLayout", go);
			// One row per UpgradeType (its index), each a checkbox of one group: the checked one is upgraded.
			GameObject upgrades = Obj("Upgrades", view.SelectedLayout);
			// The array index i pairs with names numbered i + 1. For example, i = 0 builds
			// Upgrade1, labelCurrent1, labelNext1 and the message OnActivateItem1.
			view.upgradeObject = new UpgradeView[6];
			for (int i = 0; i < 6; i++)
			{
				// UpgradeView goes on the toggle's own object, so each row and its checkbox are
				// one object, and the row's labels are its children.
				UpgradeView row = Add<UpgradeView>(Toggle("Upgrade" + (i + 1), upgrades, go, "OnActivateItem" + (i + 1), upgrades.transform).gameObject);
				row.currentData = Label("labelCurrent" + (i + 1), row.gameObject);
				row.nextData = Label("labelNext" + (i + 1), row.gameObject);
				view.upgradeObject[i] = row;
			}
			view.labelUpgradeCost = Label("labelUpgradeCost", view.SelectedLayout);
			view.ChallengedLayout = Layout("ChallengedLayout", go);
			view.labelBuyCost = Label("labelBuyCost", view.ChallengedLayout);
			view.LockedLayout = Layout("LockedLayout", go);
			view.labelChallenge = Label("labelChallenge", view.LockedLayout);
			view.labelUnlockCost = Label("labelUnlockCost", view.LockedLayout);
		}

		static void PopupLevelup(GameObject go)
		{
			PopupLevelup popup = Add<PopupLevelup>(go);
			popup.mButtonClose = Button("ButtonLevelupClose", go);
			popup.lebelLevel = Label("labelLevel", go);
			popup.iconItem = Add<UITexture>("iconItem", go);
			popup.labelItem = Label("labelItem", go);
			// The gold and star icons are plain objects, and the popup keeps only their
			// transforms.
			popup.iconGold = Obj("iconGold", go).transform;
			popup.labelGold = Label("labelLevelupGold", go);
			popup.iconStar = Obj("iconStar", go).transform;
			popup.labelStar = Label("labelLevelupStar", go);
		}
	}
}
