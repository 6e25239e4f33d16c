using UnityEngine;

// The host's part: the three scenes, built with the names, tags, components and fields that the scripts look up.
public static class Scenes {
	static GameObject Box(string name, string tag, float x, float y, float z, float size) {
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, y, z);
		g.AddComponent<Collider>().size = new Vector3(size, size / 2, size);
		return g;
	}

	static GameObject Text(string name) {
		var g = new GameObject(name);
		g.AddComponent<GUIText>();
		var f = g.AddComponent<ChooseFont>();
		f.font_s = Resources.Load("impact_s") as Font;
		f.font_m = Resources.Load("impact_m") as Font;
		f.font_l = Resources.Load("impact_l") as Font;
		f.material_s = new Material { name = "impact_s" };
		f.material_m = new Material { name = "impact_m" };
		f.material_l = new Material { name = "impact_l" };
		return g;
	}

	static void Button(string name, float x, float y) {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.AddComponent<GUITexture>();
		g.AddComponent<autosize>();
	}

	public static void Register() {
		Engine.levels["Nick"] = () => new GameObject("Nick").AddComponent<GetNick>();
		Engine.levels["Menu"] = () => {
			var cam = new GameObject("Main Camera");
			cam.transform.position = new Vector3(0, 0, -250);
			cam.AddComponent<Camera>();
			cam.AddComponent<Menu>();
			Box("play", "play", 0, 60, 0, 60);
			Box("options", "options", 0, 20, 0, 60);
			Box("highscores", "highscores", 0, -20, 0, 60);
			Box("quit", "quit", 0, -60, 0, 60);
			Box("m_Music", "music", -200, 30, 0, 60).AddComponent<Renderer>();
			Box("m_Sound", "sound", -200, -10, 0, 60).AddComponent<Renderer>();
			Box("back", "back_options", -200, -60, 0, 60);
			Box("back", "back_options", 200, -60, 0, 60);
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
			cam.transform.position = new Vector3(0, 1.6f, 0);
			cam.AddComponent<Camera>();
			var spawn = new GameObject("PaperSpawn");
			spawn.transform.parent = cam.transform;
			spawn.transform.position = new Vector3(0, 1.6f, 0.5f);
			var paper = new GameObject("paper", false);
			paper.AddComponent<Rigidbody>();
			paper.AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 0.3f);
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
