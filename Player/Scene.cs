// The main scene the missing Unity scene file held, built from placeholders (Resources/Scene/<Name>.prefab):
//   Main                      parent of the controller; the match screen G_Battle goes under it
//     Controller              NetGameEngine, ResourceManager, MusicController, BillingController
//   UI Root                   UIRoot
//     Camera                  Camera, UICamera (BaseGameEngine.mainCam)
//       UILayer               screens and the overlays of constGameUIs (inactive until opened)
//       TeachLayer            tutorial panels
using UnityEngine;

public static class Scene
{
	// constGameUIs in UI_SET order from UI_CONSOLE; the console slot is an empty object.
	static readonly string[] OVERLAYS = {
		"Console", "LoadUI", "PlayerInfoBar", "SysBarUI", "PopUI", "ScrollTextBar", "SystemUI", "ProhibitUI", "ReceptionUI"
	};

	/// <summary>
	/// Builds the scene and wires what its inspector wired; the first EngineHost.RunFrame starts the game.
	/// </summary>
	public static NetGameEngine Build(string serverListUrl)
	{
		GameObject main = new GameObject("Main");
		GameObject controller = Place("Controller", main.transform, true);
		GameObject root = Place("UIRoot", null, true);
		root.name = "UI Root";
		GameObject camera = Place("Camera", root.transform, true);
		GameObject uiLayer = new GameObject("UILayer");
		uiLayer.transform.parent = camera.transform;
		GameObject teachLayer = new GameObject("TeachLayer");
		teachLayer.transform.parent = camera.transform;

		GameObject[] overlays = new GameObject[OVERLAYS.Length];
		overlays[0] = new GameObject(OVERLAYS[0]);
		overlays[0].SetActive(false);
		overlays[0].transform.parent = uiLayer.transform;
		for (int i = 1; i < OVERLAYS.Length; i++)
		{
			overlays[i] = Place(OVERLAYS[i], uiLayer.transform, false);
		}

		// The bottom bar's buttons, wired to its handlers; its Start lays the two rows out.
		SysBarUI bar = overlays[3].GetComponent<SysBarUI>();
		AddButtons(bar, bar.goChild1, "OnPVE", "OnMarket", "OnSocial", "OnTownHall");
		AddButtons(bar, bar.goChild2, "OnSystem", "OnClaim");
		bar.btnMain.onClick.Add(new EventDelegate(bar, "OnMain"));
		// The loading screen's cancel button (LoadUI shows it after a wait while matchmaking).
		LoadUI load = overlays[1].GetComponent<LoadUI>();
		load.btnCancel.AddComponent<UIButton>().onClick.Add(new EventDelegate(load, "OnBtnCancel"));

		// The broadcast bar scrolls with the text script its object carries.
		ScrollTextBar scroll = overlays[5].GetComponent<ScrollTextBar>();
		scroll.mText = scroll.GetComponent<UIScrollText>();

		// The info bar's button: its handler, and the slides of the info panel (shown for it, hidden once it slid
		// back, as the back key needs) and of the bar's border, whose tweens wait to be played.
		PlayerInfoBar info = overlays[2].GetComponent<PlayerInfoBar>();
		GameObject infoButton = new GameObject("btnInfo");
		infoButton.transform.parent = info.transform;
		infoButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(info, "ButtonClick"));
		UIPlayTween panelSlide = infoButton.AddComponent<UIPlayTween>();
		panelSlide.tweenTarget = info.playerInfo.gameObject;
		panelSlide.playDirection = AnimationOrTween.Direction.Toggle;
		panelSlide.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
		panelSlide.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
		UIPlayTween borderSlide = infoButton.AddComponent<UIPlayTween>();
		borderSlide.tweenTarget = info.border;
		borderSlide.playDirection = AnimationOrTween.Direction.Toggle;
		info.playerInfo.GetComponent<TweenPosition>().enabled = false;
		info.border.GetComponent<TweenPosition>().enabled = false;

		// The settings page's toggles, wired to the system menu's handlers.
		SystemUI system = overlays[6].GetComponent<SystemUI>();
		system.tglSound.onChange.Add(new EventDelegate(system, "OnTglSound"));
		system.tglMusic.onChange.Add(new EventDelegate(system, "OnTglMusic"));
		system.tglCardOrder.onChange.Add(new EventDelegate(system, "OnTglCOrder"));
		system.tglVibration.onChange.Add(new EventDelegate(system, "OnTglVibration"));
		system.tglAttraction.onChange.Add(new EventDelegate(system, "OnTglAttraction"));

		// The placeholder gave the engine's fields blank objects; the scene wired them to its own.
		for (int i = controller.transform.childCount - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(controller.transform.GetChild(i).gameObject);
		}
		NetGameEngine engine = controller.GetComponent<NetGameEngine>();
		engine.resourceManager = controller.GetComponent<ResourceManager>();
		engine.resourceManager.preUI = Resources.Load<GameObject>("Prefabs/DownloadUI");
		engine.billController = controller.GetComponent<BillingController>();
		engine.uiRoot = root;
		engine.mainCam = camera.GetComponent<Camera>();
		engine.uiLayer = uiLayer.transform;
		engine.teachLayer = teachLayer.transform;
		engine.constGameUIs = overlays;
		engine.ConfigHttp = serverListUrl;
		return engine;
	}

	static void AddButtons(MonoBehaviour target, GameObject row, params string[] handlers)
	{
		foreach (string handler in handlers)
		{
			GameObject button = new GameObject(handler.Substring(2));
			button.transform.parent = row.transform;
			button.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, handler));
		}
	}

	// A live copy of Resources/Scene/<name>.prefab; an inactive one is never woken until it is opened.
	static GameObject Place(string name, Transform parent, bool active)
	{
		GameObject prefab = Resources.Load<GameObject>("Scene/" + name);
		if (prefab == null) throw new System.IO.FileNotFoundException("no Resources/Scene/" + name + ".prefab under " + EngineHost.ResourcesPath);
		prefab.SetActive(active);
		GameObject go = (GameObject)Object.Instantiate(prefab, parent);
		go.name = name;
		return go;
	}
}
