/*
 * Fills Engine.levels with one builder for each scene name: "Nick", "Menu" and "Main". Engine
 * calls a builder after clearing the scene, and the builder creates the objects, tags, names and
 * components that the scene's scripts then find. Box, Text and Button are shared helpers: Box
 * makes tagged collider boxes, Text makes texts with fonts in three sizes, and Button makes screen
 * buttons. Main's paper is built outside the scene and handed to Control as paperprefab.
 */
using UnityEngine;

// The scenes, built as the scripts look them up.
public static class Scenes {
	static GameObject Box(string name, string tag, float x, float y, float z = 0, float size = 60) {
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new(x, y, z);
		// The box is half as tall as it is wide and deep, so size 60 gives 60 by 30 by 60.
		g.AddComponent<Collider>().size = new(size, size / 2, size);
		return g;
	}

	static GameObject Text(string name) {
		var g = new GameObject(name);
		g.AddComponent<GUIText>();
		var f = g.AddComponent<ChooseFont>();
		foreach (var k in "sml") {
			// For each letter of "sml", reflection sets ChooseFont's fields named font_ and
			// material_ plus that letter, from a resource and a material named impact_ plus the
			// letter.
			typeof(ChooseFont).GetField("font_" + k).SetValue(f, Resources.Load("impact_" + k));
			typeof(ChooseFont).GetField("material_" + k).SetValue(f, new Material { name = "impact_" + k });
		}
		return g;
	}

	static void Button(string name, float x, float y) {
		var g = new GameObject(name);
		g.transform.position = new(x, y, 0);
		g.AddComponent<GUITexture>();
		g.AddComponent<autosize>();
	}

	public static void Register() {
		Engine.levels["Nick"] = () => new GameObject("Nick").AddComponent<GetNick>();
		Engine.levels["Menu"] = () => {
			var cam = new GameObject("Main Camera");
			cam.transform.position = new(0, 0, -250);
			cam.AddComponent<Camera>();
			cam.AddComponent<Menu>();
			Box("play", "play", 0, 60);
			Box("options", "options", 0, 20);
			Box("highscores", "highscores", 0, -20);
			Box("quit", "quit", 0, -60);
			Box("m_Music", "music", -200, 30).AddComponent<Renderer>();
			Box("m_Sound", "sound", -200, -10).AddComponent<Renderer>();
			Box("back", "back_options", -200, -60);
			Box("back", "back_options", 200, -60);
			var music = new GameObject("music");
			music.AddComponent<AudioSource>();
			music.AddComponent<music>();
			Text("t_HighScores").AddComponent<HSController>();
		};
		Engine.levels["Main"] = () => {
			var player = new GameObject("player");
			player.AddComponent<CharacterController>();
			var cam = new GameObject("Main Camera");
			cam.transform.parent = player.transform;
			cam.transform.position = new(0, 1.6f, 0);
			cam.AddComponent<Camera>();
			var spawn = new GameObject("PaperSpawn");
			spawn.transform.parent = cam.transform;
			spawn.transform.position = new(0, 1.6f, 0.5f);
			// Because it is made with scene false, the paper stays out of Engine.objects and gets
			// no messages. paperprefab is assigned only after AddComponent has already run
			// Control's Awake.
			var paper = new GameObject("paper", false);
			paper.AddComponent<Rigidbody>();
			paper.AddComponent<Collider>().size = new(0.3f, 0.3f, 0.3f);
			paper.AddComponent<scoring>();
			Button("b_mode", 0.85f, 0.1f);
			Button("b_forward", 0.12f, 0.1f);
			Button("b_backward", 0.32f, 0.1f);
			Text("t_Score").AddComponent<checkscore>();
			Text("t_Papers").AddComponent<checkcountballs>();
			Box("house", "Finish", 4.5f, 1.5f, 8, 6);
			Box("house", "Finish", -5, 1.5f, 14, 6);
			Box("house", "Finish", 5, 1.5f, 22, 6);
			cam.AddComponent<Control>().paperprefab = paper;
		};
	}
}
