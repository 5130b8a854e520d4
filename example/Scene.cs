// Builds in code what the game's scene file would hold: the objects that the scripts find by tag,
// and an object for each public field of the scripts, named after the field, with the parts that
// the scripts take from it. The album has 5 creatures; there are 3 eggs, specials and incubators.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

	public static Dictionary<string, GameObject> objects;

	public static void Load (string prefsFile, int? seed) {
		TextWriter output = Console.Out;
		Console.SetOut (TextWriter.Null);
		PlayerLoop.Reset ();
		PlayerPrefs.Load (prefsFile);
		if (seed != null) UnityEngine.Random.InitState (seed.Value);
		objects = new Dictionary<string, GameObject> ();

		// The camera stands at the origin looking along -z, where the creature and the gift are placed.
		Get ("camera", typeof (Camera)).tag = "MainCamera";
		Get ("camera").transform.eulerAngles = new Vector3 (0, 180, 0);
		// The ground trigger that a missed ball falls into.
		Solid ("ground", new Vector3 (0, -10005, 0), 10000).tag = "MainCamera";
		Get ("PanelHelp", typeof (Animator)).tag = "PanelHelp";
		Get ("PanelMenu", typeof (Animator), typeof (Image)).tag = "PanelMenu";
		Get ("Code").tag = "Code";
		Get ("inGame", typeof (Image), typeof (AudioSource));
		foreach (string menu in new[] { "menuPokedinos", "menuEggs", "menuSpecials", "menuShop" }) Get (menu, typeof (Animator), typeof (AudioSource));
		foreach (string image in new[] { "imagePanelEggs", "imagePanelEndEgg", "imagePanelEndDino" }) Get (image, typeof (Image));
		for (int i = 0; i < 5; i++) {
			Get ("label" + i, typeof (Text)).transform.parent = Get ("buttons" + i, typeof (Image)).transform;
			Get ("panelInfo" + i).SetActive (false);
		}
		for (int i = 0; i < 3; i++) {
			Get ("buttonsEggs" + i, typeof (Image), typeof (Button)).GetComponent<Image> ().sprite = new Sprite ("egg" + i);
			Get ("buttonsSpecials" + i, typeof (Image), typeof (Button)).GetComponent<Image> ().sprite = new Sprite ("special" + i);
			Get ("panelInfoSpecials" + i).SetActive (false);
		}
		Get ("videoReward").SetActive (false);
		Get ("boom").SetActive (false);

		// The ball rests just below and in front of the camera, facing the same way.
		Get ("PokeballPos").transform.position = new Vector3 (0, -0.5f, -1);
		Get ("PokeballPos").transform.eulerAngles = new Vector3 (0, 180, 0);
		GameObject ball = Solid ("pokeball", Get ("PokeballPos").transform.position, 0.1f);
		ball.transform.rotation = Get ("PokeballPos").transform.rotation;
		ball.AddComponent<Rigidbody> ().isKinematic = true;
		ball.AddComponent<Animation> ();
		ball.AddComponent<AudioSource> ();
		objects ["enemy"] = Get ("go", typeof (MeshRenderer));
		Solid ("colliderGo", new Vector3 (), 1).tag = "EnemyCollider";
		Get ("colliderGo").transform.parent = Get ("go").transform;
		Solid ("gift", new Vector3 (), 1).AddComponent<Gift> ();

		Wire (Get ("Code").AddComponent<ManagerGame> ());
		Wire (Get ("Code").AddComponent<IncubatorControl> ());
		Wire (Get ("Code").AddComponent<RateAndExit> ());
		Get ("Code").AddComponent<ShareApp> ();
		Wire (ball.AddComponent<PocketBall> ());
		PlayerLoop.Render ();
		Console.SetOut (output);
	}

	// The object of that name, made with the parts that it lacks.
	private static GameObject Get (string name, params Type[] parts) {
		if (!objects.TryGetValue (name, out GameObject made)) objects [name] = made = new GameObject (name);
		foreach (Type part in parts) if (made.GetComponent (part) == null) made.AddComponent (part);
		return made;
	}

	private static GameObject Solid (string name, Vector3 position, float radius) {
		GameObject made = Get (name);
		made.transform.position = position;
		made.AddComponent<SphereCollider> ().radius = radius;
		return made;
	}

	// Sets each public field that the scene file would set.
	private static void Wire (MonoBehaviour script) {
		foreach (var field in script.GetType ().GetFields ()) {
			Type type = field.FieldType.GetElementType () ?? field.FieldType;
			Func<string, object> part = name => type == typeof (Sprite) ? new Sprite (name) : type == typeof (GameObject) ? Get (name)
				: type == typeof (Transform) ? Get (name).transform : Get (name, type).GetComponent (type);
			if (field.FieldType.IsArray) {
				Array slots = Array.CreateInstance (type, new[] { "buttons", "panelInfo", "dinos" }.Contains (field.Name) ? 5 : 3);
				for (int i = 0; i < slots.Length; i++) slots.SetValue (part (field.Name + i), i);
				field.SetValue (script, slots);
			} else if (type.IsClass && type != typeof (string)) {
				field.SetValue (script, part (field.Name));
			}
		}
	}
}
