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
	public static readonly string[] OVERLAYS = {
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
		for (int i = 0; i < OVERLAYS.Length; i++)
		{
			if (i == 0)
			{
				overlays[i] = new GameObject(OVERLAYS[i]);
				overlays[i].SetActive(false);
				overlays[i].transform.parent = uiLayer.transform;
			}
			else
			{
				overlays[i] = Place(OVERLAYS[i], uiLayer.transform, false);
			}
		}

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

	// A live copy of Resources/Scene/<name>.prefab; an inactive one is never woken until it is opened.
	static GameObject Place(string name, Transform parent, bool active)
	{
		GameObject prefab = Resources.Load<GameObject>("Scene/" + name);
		prefab.SetActive(active);
		GameObject go = (GameObject)Object.Instantiate(prefab, parent);
		go.name = name;
		return go;
	}
}
