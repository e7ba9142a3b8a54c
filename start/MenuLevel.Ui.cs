/*
 * Builds the menu scene's whole NGUI tree under one root and wires each object into the manager
 * fields that drive it. The top, left and bottom dock managers each get one panel per screen, the
 * right dock gets one shared purchase panel, and the help, tutorial and loading managers get their
 * screens and overlays. The code reads the static manager fields that MenuLevel.Build sets first,
 * and the menu camera that BuildGarage makes, so BuildUi must run after both. The per-screen
 * panels start inactive. Their fades start disabled unless Dock made them, so it is left to the
 * scripts holding these references to decide what shows and when.
 */
using UnityEngine;
using System.Collections.Generic;
using static Builder;

/// <summary>
/// The menu level's UI: the top, left, bottom and right docks (one dock per screen; the MainGame docks
/// are the HUD), the vehicle and upgrade tables, and the screens and overlays that pop up over them.
/// </summary>
public static partial class MenuLevel {
	/// <summary>
	/// The order matters. BuildTopDock hangs its bar on MenuCamera, and BuildOverlays copies the
	/// two table cameras that BuildBottomDock creates, so BuildOverlays must stay after
	/// BuildBottomDock.
	/// </summary>
	static void BuildUi() {
		GameObject Ui = Obj("UI Root");
		BuildTopDock(Ui);
		BuildLeftDock(Ui);
		BuildBottomDock(Ui);
		BuildRightDock(Ui);
		BuildScreens(Ui);
		BuildOverlays(Ui);
		// NGUI's UI root sits apart from the world, so its colliders don't stand in the city's way
		Ui.transform.position = new Vector3(0, 10000, 0);
	}

	// A dock starts hidden; its tween plays as it first shows and reverses as the dock manager hides it.
	static GameObject Dock(string Name, GameObject Parent, out UITweener DockTween) {
		// The dock object starts inactive while its fade is enabled, so the fade runs from 0 to 1
		// alpha over 0.25 s as soon as a manager activates the object.
		GameObject D = Obj(Name, Parent, false);
		DockTween = Tween(D, true);
		return D;
	}

	static void HelpButton(GameObject Dock, string Title, string Body) {
		// Every screen's top dock gets a "?" button. The handler holds that screen's help title
		// and body, and the same resume line is used everywhere.
		HelpButtonHandler H = Button("Help", Dock, "?").AddComponent<HelpButtonHandler>();
		H.HelpTitle = Title;
		H.HelpBody = Body;
		H.HelpResume = "Tap to resume";
	}

	static void BuildTopDock(GameObject Ui) {
		// The top dock object itself stays active; only its per-screen children are toggled.
		GameObject Top = Obj("Top Dock", Ui);
		TopDockManager T = Top.AddComponent<TopDockManager>();
		// The title, vehicle and credits bar shows with the menu camera's view, not while driving
		GameObject Bar = Obj("Top Bar", MenuCamera);
		// These labels and the stars below live on the bar under the menu camera, outside the UI
		// root, so the final move of the root does not carry them.
		T.ScreenName = Label("Screen Name", Bar);
		T.CurrentVehicle = Label("Current Vehicle", Bar);
		T.CreditsAmount = Label("Credits", Bar);
		// Kept live, so a reward on a menu (an advert, an achievement) shows at once
		T.CreditsAmount.gameObject.AddComponent<SelfCreditAmount>().SelfLabel = T.CreditsAmount;
		// Five star sprites, in order, for the current vehicle's rating.
		for (int i = 0; i < 5; i++) {
			T.Stars.Add(Sprite("Vehicle Star " + i, Bar, "star"));
		}

		// Each Dock call fills one screen's object field and, through out, its tween field. The
		// eight screens here are the same eight that the left and bottom docks have.
		T.TopDock_Root = Dock("Top Root", Top, out T.TopDock_Root_Tween);
		T.GameNameLN1 = Label("Game Name 1", T.TopDock_Root, "City");
		T.GameNameLN2 = Label("Game Name 2", T.TopDock_Root, "Patrol");
		HelpButton(T.TopDock_Root, "Welcome to the force!", "Tap Play to reach the main menu, where you buy patrol cars, upgrade them and head out on patrol.\nWatch an advert for free credits, and see your achievements under Stats.");
		T.TopDock_Menu = Dock("Top Menu", Top, out T.TopDock_Menu_Tween);
		HelpButton(T.TopDock_Menu, "Main menu", "Buy a patrol car in the vehicle shop, fit parts to it under Upgrades, then tap Drive to patrol the city.");
		T.TopDock_VehiclePurchase = Dock("Top Vehicle Purchase", Top, out T.TopDock_VehiclePurchase_Tween);
		HelpButton(T.TopDock_VehiclePurchase, "Vehicle shop", "Tap a vehicle to see its stats and price. Unlock it with credits, or use one you own.");
		T.TopDock_VehicleUpgrades = Dock("Top Vehicle Upgrades", Top, out T.TopDock_VehicleUpgrades_Tween);
		HelpButton(T.TopDock_VehicleUpgrades, "Upgrades", "Pick a part category, then a part to preview it on your car. The stat bars flash to show how it changes your vehicle.");
		T.TopDock_Options = Dock("Top Options", Top, out T.TopDock_Options_Tween);
		HelpButton(T.TopDock_Options, "Options", "Turn the sound on or off, find more games, rate this one, or reset all your progress.");
		T.TopDock_Stats = Dock("Top Stats", Top, out T.TopDock_Stats_Tween);
		HelpButton(T.TopDock_Stats, "Stats", "Every achievement, with the credits it pays. Earned ones are marked.");
		T.TopDock_DeveloperCheat = Dock("Top Developer", Top, out T.TopDock_DeveloperCheat_Tween);
		HelpButton(T.TopDock_DeveloperCheat, "Developer", "Testing tools: add credits or clear the balance.");

		// The HUD's top part
		T.TopDock_MainGame = Dock("Top Game", Top, out T.TopDock_MainGame_Tween);
		// The HUD keeps its own credits and star-rating labels, and each is driven by a component
		// that is given the label to write to.
		UILabel Credits = Label("HUD Credits", T.TopDock_MainGame);
		Credits.gameObject.AddComponent<SelfCreditAmount>().SelfLabel = Credits;
		UILabel Stars = Label("Star Rating", T.TopDock_MainGame);
		Stars.gameObject.AddComponent<SelfCarStarRating>().SelfLabel = Stars;
		// Each object is named after the ButtonHandler command it sends, so the object name and
		// the command string always match.
		Command("ShowPauseScreen", T.TopDock_MainGame, "Pause");
		Command("ShowUnityAd_ingame", T.TopDock_MainGame, "Free credits");
	}

	static void BuildLeftDock(GameObject Ui) {
		GameObject Left = Obj("Left Dock", Ui);
		LeftDockManager L = Left.AddComponent<LeftDockManager>();

		L.LeftDock_Root = Dock("Left Root", Left, out L.LeftDock_Root_Tween);
		// The root screen's buttons: Play sends GoMainMenu, and the advert button sends
		// ShowUnityAd_menu.
		Command("GoMainMenu", L.LeftDock_Root, "Play");
		Command("GoOptions", L.LeftDock_Root, "Options");
		Command("GoStats", L.LeftDock_Root, "Stats");
		Command("GoCheats", L.LeftDock_Root, "Developer");
		Command("ShowUnityAd_menu", L.LeftDock_Root, "Watch an advert for free credits");

		L.LeftDock_Menu = Dock("Left Menu", Left, out L.LeftDock_Menu_Tween);
		Command("GoVehiclePurchase", L.LeftDock_Menu, "Vehicle shop");
		Command("GoVehicleUpgrades", L.LeftDock_Menu, "Upgrades");
		Command("GoDrive", L.LeftDock_Menu, "Drive");
		Command("GoRootMenu", L.LeftDock_Menu, "Home");

		L.LeftDock_VehiclePurchase = Dock("Left Vehicle Purchase", Left, out L.LeftDock_VehiclePurchase_Tween);
		// The purchase and upgrade screens fill separate list sets (_VS and _UP), so each screen
		// has its own four bars.
		StatBars(L.LeftDock_VehiclePurchase, L.BarFill_VS, L.BarLabel_VS, L.BarNew_VS);
		Command("GoMainMenu", L.LeftDock_VehiclePurchase, "Main menu");

		L.LeftDock_VehicleUpgrades = Dock("Left Vehicle Upgrades", Left, out L.LeftDock_VehicleUpgrades_Tween);
		StatBars(L.LeftDock_VehicleUpgrades, L.BarFill_UP, L.BarLabel_UP, L.BarNew_UP);
		// The upgrade screen keeps both exit buttons as fields. Main menu starts shown and Back
		// starts hidden, so only one of them is visible at first.
		L.MainMenuButton = Command("GoMainMenu", L.LeftDock_VehicleUpgrades, "Main menu");
		L.BackButton = Command("ReturnUpgrades", L.LeftDock_VehicleUpgrades, "Back", false);

		L.LeftDock_Options = Dock("Left Options", Left, out L.LeftDock_Options_Tween);
		Command("ToggleSound", L.LeftDock_Options, "Sound on/off");
		Command("MoreGames", L.LeftDock_Options, "More games");
		Command("RateGame", L.LeftDock_Options, "Rate this game");
		Command("QuitGame", L.LeftDock_Options, "Quit");
		Command("ResetGameData", L.LeftDock_Options, "Reset game data");
		Command("GoRootMenu", L.LeftDock_Options, "Home");

		L.LeftDock_Stats = Dock("Left Stats", Left, out L.LeftDock_Stats_Tween);
		// One display for each achievement ID from 0 to 27. Each display gets a container sprite,
		// an icon, a title and a text label.
		for (int i = 0; i < 28; i++) {
			SetAchievementDisplay A = Sprite("Achievement " + i, L.LeftDock_Stats, "panel").gameObject.AddComponent<SetAchievementDisplay>();
			A.AchievementID = i;
			// The container is the panel sprite that Sprite put on this same object.
			A.SelfAchievementContainer = A.GetComponent<UISprite>();
			A.SelfAchievementIcon = Sprite("Achievement " + i + " Icon", A.gameObject, "trophy");
			A.SelfAchievementTitle = Label("Achievement " + i + " Title", A.gameObject);
			A.SelfAchievementLabel = Label("Achievement " + i + " Text", A.gameObject);
		}
		Command("GoRootMenu", L.LeftDock_Stats, "Home");

		L.LeftDock_DeveloperCheats = Dock("Left Developer", Left, out L.LeftDock_DeveloperCheats_Tween);
		// Three gifts and a clear. The -1 entry is captioned Clear credits but is still passed on
		// as the amount. The others read like "+10,000 CR", with n0 adding group separators in the
		// current culture.
		foreach (int Amount in new[] { 1000, 10000, 100000, -1 }) {
			Button("Give " + Amount, L.LeftDock_DeveloperCheats, Amount < 0 ? "Clear credits" : "+" + Amount.ToString("n0") + " CR").AddComponent<DebugGiveCredits>().Amount = Amount;
		}
		Label("Debug Info", L.LeftDock_DeveloperCheats).gameObject.AddComponent<DebugHandler>();
		Command("GoRootMenu", L.LeftDock_DeveloperCheats, "Home");

		// The HUD's left part
		L.LeftDock_MainGame = Dock("Left Game", Left, out L.LeftDock_MainGame_Tween);
		// The HUD's left side: the current gear, the frame rate and a sirens toggle.
		Label("Gear", L.LeftDock_MainGame).gameObject.AddComponent<DisplayCurGear>();
		Label("Performance", L.LeftDock_MainGame).gameObject.AddComponent<FPSInfo>();
		Button("Siren", L.LeftDock_MainGame, "Sirens").AddComponent<sirenButton>();
		// Shown once the drive has begun (after the old dock's tween), when the drive camera is on
		GameObject Drag = Obj("Camera Drag", L.LeftDock_MainGame);
		// The collider gives NGUI a surface that receives the drags for CameraDrag.
		Drag.AddComponent<BoxCollider>();
		Drag.AddComponent<CameraDrag>();
	}

	// Four bars (acceleration, max speed, handling, strength): the fill and the change band sit on the
	// track, whose width they are measured against.
	static void StatBars(GameObject Dock, List<UISprite> Fills, List<UILabel> Labels, List<UISprite> Changes) {
		// The stat order fixes the list index: 0 acceleration, 1 max speed, 2 handling, 3
		// strength. The same order holds in all three lists.
		foreach (string Stat in new[] { "Acceleration", "Max Speed", "Handling", "Strength" }) {
			// The track is 200 wide, while the fill and change sprites keep Sprite's default width
			// of 100.
			GameObject Track = Sprite(Stat + " Bar", Dock, "bar_track", 200).gameObject;
			Fills.Add(Sprite(Stat + " Fill", Track, "bar_fill"));
			Changes.Add(Sprite(Stat + " Change", Track, "bar_fill"));
			Labels.Add(Label(Stat, Track));
		}
	}

	static void BuildBottomDock(GameObject Ui) {
		GameObject Bottom = Obj("Bottom Dock", Ui);
		BottomDockManager B = Bottom.AddComponent<BottomDockManager>();
		// The background is created active. The per-screen parts below are bare inactive objects,
		// without the tweens the other docks have.
		B.Background = Sprite("Bottom Background", Bottom, "panel").gameObject;
		B.BottomDock_Root = Obj("Bottom Root", Bottom, false);
		B.BottomDock_Menu = Obj("Bottom Menu", Bottom, false);
		B.BottomDock_VehiclePurchase = Obj("Bottom Vehicle Purchase", Bottom, false);
		B.BottomDock_VehicleUpgrades = Obj("Bottom Vehicle Upgrades", Bottom, false);
		B.BottomDock_Options = Obj("Bottom Options", Bottom, false);
		B.BottomDock_Stats = Obj("Bottom Stats", Bottom, false);
		B.BottomDock_DeveloperCheat = Obj("Bottom Developer", Bottom, false);

		// The HUD's bottom part
		B.BottomDock_MainGame = Obj("Bottom Game", Bottom, false);
		// Each HUD bar gets a percentage label and a fill sprite, and the vehicle setup manager
		// keeps a reference to both bars.
		DamageBarHandler Damage = Add<DamageBarHandler>("Damage Bar", B.BottomDock_MainGame);
		Damage.Percentage = Label("Health", Damage.gameObject);
		Damage.RemainingHealth = Sprite("Health Fill", Damage.gameObject, "bar_fill");
		FuelBarHandler Fuel = Add<FuelBarHandler>("Fuel Bar", B.BottomDock_MainGame);
		Fuel.Percentage = Label("Fuel", Fuel.gameObject);
		Fuel.RemainingFuel = Sprite("Fuel Fill", Fuel.gameObject, "bar_fill");
		VehicleSetup.DamageBar = Damage;
		VehicleSetup.FuelBar = Fuel;

		// The tables: each table's parent also holds its scrolling camera
		UIAtlas Atlas = Add<UIAtlas>("Main Atlas", Ui);
		UIFont Font = Add<UIFont>("Label Font", Ui);
		// The icon templates sit under an inactive holder, so they never show in place.
		GameObject Templates = Obj("Icon Templates", Ui, false);

		// The vehicle list object is the common parent of the table, its draggable camera, the
		// loading label and the two scroll buttons.
		B.VehicleList = Obj("Vehicle List", Bottom);
		VehicleTable.SelfTable = Table("Vehicle Table", B.VehicleList);
		VehicleTable.ViewportCam = Add<UIDraggableCamera>("Vehicle Camera", B.VehicleList);
		// The loading label starts hidden.
		VehicleTable.TableLoadingOverlay = Label("Vehicle Table Loading", B.VehicleList, "Loading..", false).gameObject;
		VehicleTable.MainAtlas = Atlas;
		VehicleTable.LabelFont = Font;
		Scrollers(B.VehicleList, VehicleTable.ViewportCam);
		VehicleTableHandler V = Add<VehicleTableHandler>("Vehicle Icon", Templates);
		// UIDragCamera lets a drag that begins on an icon move a draggable camera, so the table
		// scrolls even when the drag starts over an icon.
		V.gameObject.AddComponent<UIDragCamera>();
		V.SpriteIcon = Sprite("Vehicle Sprite", V.gameObject);
		V.PriceLabel = Label("Price", V.gameObject);
		V.InsufficientFundsSprite = Sprite("No Funds", V.gameObject, "no_funds");
		// The slot sprites by index: 0 owned, 1 equipped, 2 fully upgraded, 3 most used.
		foreach (string Slot in new[] { "Owned", "Equipped", "Fully Upgraded", "Most Used" }) {
			V.Slots.Add(Sprite(Slot, V.gameObject, "slot"));
		}
		for (int i = 0; i < 5; i++) {
			V.Stars.Add(Sprite("Star " + i, V.gameObject, "star"));
		}
		VehicleTable.IconTemplate = V.gameObject;

		B.UpgradeList = Obj("Upgrade List", Bottom);
		UpgradesTable.SelfTable = Table("Upgrade Table", B.UpgradeList);
		UpgradesTable.ViewportCam = Add<UIDraggableCamera>("Upgrade Camera", B.UpgradeList);
		UpgradesTable.TableLoadingOverlay = Label("Upgrade Table Loading", B.UpgradeList, "Loading..", false).gameObject;
		UpgradesTable.MainAtlas = Atlas;
		UpgradesTable.LabelFont = Font;
		Scrollers(B.UpgradeList, UpgradesTable.ViewportCam);
		// The upgrade icon mirrors the vehicle icon, but it adds a slot background, has only two
		// slots (owned, then equipped) and has no stars.
		UpgradesTableHandler U = Add<UpgradesTableHandler>("Upgrade Icon", Templates);
		U.gameObject.AddComponent<UIDragCamera>();
		U.SpriteIcon = Sprite("Part Sprite", U.gameObject);
		U.PriceLabel = Label("Price", U.gameObject);
		U.InsufficientFundsSprite = Sprite("No Funds", U.gameObject, "no_funds");
		U.SlotBG = Sprite("Slot Background", U.gameObject, "slot_bg");
		U.Slots.Add(Sprite("Owned", U.gameObject, "slot"));
		U.Slots.Add(Sprite("Equipped", U.gameObject, "slot"));
		UpgradesTable.IconTemplate = U.gameObject;
	}

	/// <summary>
	/// The table object also carries the UIPanel that draws its contents.
	/// </summary>
	static UITable Table(string Name, GameObject Parent) {
		UITable T = Add<UITable>(Name, Parent);
		T.gameObject.AddComponent<UIPanel>();
		return T;
	}

	/// <summary>
	/// Two buttons for each list, both tied to that list's camera. One sets IsLeft and the other
	/// sets IsRight.
	/// </summary>
	static void Scrollers(GameObject List, UIDraggableCamera Cam) {
		ClickableScroller L = Button("Scroll Left", List, "<").AddComponent<ClickableScroller>();
		L.DraggableCamera = Cam;
		L.IsLeft = true;
		ClickableScroller R = Button("Scroll Right", List, ">").AddComponent<ClickableScroller>();
		R.DraggableCamera = Cam;
		R.IsRight = true;
	}

	static void BuildRightDock(GameObject Ui) {
		// The right dock is one panel shared by vehicles and items. Its manager holds four
		// buttons, a purchase and equip pair for each kind.
		RightDockManager R = Add<RightDockManager>("Right Dock Manager", Ui);
		R.RightDock = Obj("Right Dock", Ui, false);
		// This fade is disabled, so it plays only when a script plays it.
		R.RightDockTween = Tween(R.RightDock);
		R.ItemName = Label("Item Name", R.RightDock);
		R.ItemPrice = Label("Item Price", R.RightDock);
		R.PurchaseButton = Command("PurchaseVehicle", R.RightDock, "Unlock");
		R.EquipButton = Command("EquipVehicle", R.RightDock, "Use this vehicle");
		R.PurchaseItemButton = Command("PurchaseItem", R.RightDock, "Unlock");
		R.EquipItemButton = Command("EquipItem", R.RightDock, "Equip");
	}

	// The screens HelpScreenManager shows over the docks, and the exit screen
	static void BuildScreens(GameObject Ui) {
		// The stunt labels start hidden. The total fades from 1 to 0 over 3 s, and its object is
		// then hidden.
		GameObject StuntHud = Obj("Stunts", Ui);
		Stunts.LastStuntLabel = Label("Last Stunt", StuntHud, "", false);
		Stunts.ComboLabel = Label("Combo", StuntHud, "", false);
		Stunts.TotalScoreLabel = Label("Total Reward", StuntHud, "", false);
		HideWhenFinished(Tween(Stunts.TotalScoreLabel.gameObject, false, 3f, 1, 0));

		Help.HelpScreen = Obj("Help Screen", Ui, false);
		Help.HelpScreenTween = Tween(Help.HelpScreen);
		Help.TitleLabel = Label("Help Title", Help.HelpScreen);
		Help.MainLabel = Label("Help Text", Help.HelpScreen);
		Help.ResumeLabel = Label("Help Resume", Help.HelpScreen);
		// The close button uses the same HelpButtonHandler as the "?" buttons, but with DoClose
		// set to true.
		Button("CloseHelp", Help.HelpScreen, "Close").AddComponent<HelpButtonHandler>().DoClose = true;

		// A notice pops in, stays while it fades out, then hides; the queue shows the next one
		Help.SmallPopNotify = Sprite("Small Pop", Ui, "panel").gameObject;
		Help.SmallPopNotify.SetActive(false);
		// The pop scales up from half size. Both of its tweens start disabled.
		TweenScale Pop = Help.SmallPopNotify.AddComponent<TweenScale>();
		Pop.from = new Vector3(0.5f, 0.5f, 1);
		Pop.enabled = false;
		Help.SmallPopTween = Pop;
		Help.SmallPopTweenLast = Tween(Help.SmallPopNotify, false, 2.5f, 1, 0);
		// The two finish entries run in this order, reset and then play forward, so every pop
		// restarts the 2.5 s fade from full alpha, even after an earlier pop.
		Pop.onFinished.Add(new EventDelegate(Help.SmallPopTweenLast.ResetToBeginning));
		Pop.onFinished.Add(new EventDelegate(Help.SmallPopTweenLast.PlayForward));
		// When the fade ends, the notice object is hidden.
		HideWhenFinished(Help.SmallPopTweenLast);
		Help.SmallPopTitle = Label("Small Pop Title", Help.SmallPopNotify);
		Help.SmallPopMessage = Label("Small Pop Message", Help.SmallPopNotify);

		Help.AfterAdvertNotify = Obj("After Advert", Ui, false);
		Help.AfterAdvertTween = Tween(Help.AfterAdvertNotify);
		Help.AfterAdvertTitle = Label("After Advert Title", Help.AfterAdvertNotify);
		Help.AfterAdvertText = Label("After Advert Text", Help.AfterAdvertNotify);
		Command("HideAfterUnitAdMsg", Help.AfterAdvertNotify, "OK");
		// The after-advert upgrade button starts hidden; the manager keeps it as a field.
		Help.AfterAdvertUpgradesButton = Command("EndDriveVehicleUpgrade", Help.AfterAdvertNotify, "Upgrade your vehicle", false);

		Help.VehicleFlippedNotify = Obj("Vehicle Flipped", Ui, false);
		Help.VehicleFlippedTween = Tween(Help.VehicleFlippedNotify);
		Label("Flipped Message", Help.VehicleFlippedNotify, "Your vehicle has flipped over!");
		Command("ShowUnityAd_flipped", Help.VehicleFlippedNotify, "Watch an advert for free credits");
		// Both the flipped notice and the end screen offer EndDrive, under different captions.
		Command("EndDrive", Help.VehicleFlippedNotify, "End drive");

		Help.EndScreen = Obj("End Screen", Ui, false);
		Help.EndScreenTween = Tween(Help.EndScreen);
		Label("End Title", Help.EndScreen, "Your vehicle was wrecked!");
		Help.EndScreenCreditTotal = Label("Credits Earned", Help.EndScreen);
		Command("EndDrive", Help.EndScreen, "Home");
		Command("EndDriveVehiclePurchase", Help.EndScreen, "Vehicle shop");
		Command("EndDriveVehicleUpgrade", Help.EndScreen, "Upgrades");
		Command("ShowUnityAd_wrecked", Help.EndScreen, "Watch an advert for free credits");

		Help.PauseScreen = Obj("Pause Screen", Ui, false);
		Help.PauseScreenTween = Tween(Help.PauseScreen);
		Label("Pause Title", Help.PauseScreen, "Paused");
		Command("ClosePauseScreen", Help.PauseScreen, "Resume");
		// Each lock label is a child of its mission button, since Command returns the button
		// object. The manager keeps the label's object.
		Help.PauseScreenMissionHelpLock = Label("Mission Help Lock", Command("CurMissionHelp", Help.PauseScreen, "Mission help"), "No active mission").gameObject;
		Help.PauseScreenMissionQuitLock = Label("Mission Quit Lock", Command("EndCurMission", Help.PauseScreen, "Quit mission"), "No active mission").gameObject;
		Command("GoMainMenu", Help.PauseScreen, "Main menu");
		Command("GoRootMenu", Help.PauseScreen, "Home");
		Command("ShowUnityAd_pause", Help.PauseScreen, "Watch an advert for free credits");

		Help.OutofFuelScreen = Obj("Out Of Fuel", Ui, false);
		// The out-of-fuel screen fades over 1 s instead of the default 0.25 s.
		Help.OutofFuelTween = Tween(Help.OutofFuelScreen, false, 1f);
		Label("Out Of Fuel Message", Help.OutofFuelScreen, "You ran out of fuel! Refuelling..");

		// The back key's exit screen: return (closing the slow-down, then the screen, which gives back the
		// pause state from before it), quit, or rate
		Property.PreCloseScreen = Obj("Pre-close Screen", Ui, false);
		Label("Pre-close Title", Property.PreCloseScreen, "Do you really want to quit?");
		// A tap on Return reaches both components on the object: Backscreen_Handler set to no, and
		// ButtonHandler with ClosePreclose.
		GameObject Return = Button("ClosePreclose", Property.PreCloseScreen, "Return to game");
		Return.AddComponent<Backscreen_Handler>().button = Backscreen_Handler.buttons.no;
		Return.AddComponent<ButtonHandler>().Command = "ClosePreclose";
		// Quit and Rate carry only Backscreen_Handler, set to yes and rate.
		Button("Quit", Property.PreCloseScreen, "Quit").AddComponent<Backscreen_Handler>().button = Backscreen_Handler.buttons.yes;
		Button("Rate", Property.PreCloseScreen, "Rate this game").AddComponent<Backscreen_Handler>().button = Backscreen_Handler.buttons.rate;
	}

	static void BuildOverlays(GameObject Ui) {
		Tutorial.TutorialOverlay = Obj("Tutorial Overlay", Ui, false);
		Tutorial.TutorialTween = Tween(Tutorial.TutorialOverlay);
		Tutorial.TutorialTitle = Label("Tutorial Title", Tutorial.TutorialOverlay);
		Tutorial.TutorialText = Label("Tutorial Text", Tutorial.TutorialOverlay);
		// The tutorial keeps the two table cameras, which exist only once BuildBottomDock has run.
		Tutorial.VehUIDC = VehicleTable.ViewportCam;
		Tutorial.UpgUIDC = UpgradesTable.ViewportCam;
		// One input block per tutorial, around what it points at; the last step's is "tap anywhere"
		for (int i = 0; i < 14; i++) {
			// Each block starts inactive and carries a collider to catch taps.
			GameObject Block = Obj("Tutorial Block " + i, Tutorial.TutorialOverlay, false);
			Block.AddComponent<BoxCollider>();
			Tutorial.OverlayBlocks.Add(Block);
		}
		// Block 5 gets the Start playing button as its child, so the button shows and hides with
		// that block.
		Command("GoDrive", Tutorial.OverlayBlocks[5], "Start playing");

		Loading.LoadingOverlay = Obj("Loading Overlay", Ui, false);
		Sprite("Loading Background", Loading.LoadingOverlay, "stripes").gameObject.AddComponent<UIScrollTiling>();
		// Each parenthesised assignment below stores the new component in the manager's field and
		// gives it its label in the same statement.
		UILabel Title = Label("Loading Title", Loading.LoadingOverlay);
		(Loading.CurrentLoading = Title.gameObject.AddComponent<ShowCurrentLoading>()).SelfLabel = Title;
		UILabel Percent = Label("Loading Percent", Loading.LoadingOverlay);
		(Loading.LoadingPercent = Percent.gameObject.AddComponent<ShowLoadingPercent>()).SelfLabel = Percent;
		// The hint label starts hidden. The manager keeps its object as RandomHint, and its
		// component holds the four hint strings.
		UILabel Hint = Label("Loading Hint", Loading.LoadingOverlay, "", false);
		ShowRandomHint Hints = Hint.gameObject.AddComponent<ShowRandomHint>();
		Hints.SelfLabel = Hint;
		Hints.HintMessages = new List<string> {
			"Stay close behind a fleeing suspect until they pull over!",
			"Collect the spinning coins around the city for bonus credits.",
			"Upgrade your car to make your fuel last longer.",
			"Chain jumps, drifts and two-wheelers into a combo for more credits.",
		};
		Loading.RandomHint = Hint.gameObject;
	}
}
