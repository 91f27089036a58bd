using System.Reflection;
using UnityEngine;

/// <summary>
/// Each level's objects, built in code where the editor would have laid them out. There is no art:
/// every sound is a blank clip of 0.5 s named after the field it fills.
/// </summary>
static class Scenes
{
	/// <summary>
	/// The order of scr_gameManager's switch.
	/// </summary>
	static readonly string[] fighters = { "freddy", "plumber", "snake", "ryu" };

	public static void Register()
	{
		Engine.Scenes["s_title"] = Title;
		Engine.Scenes["s_select"] = Select;
		Engine.Scenes["s_game"] = Game;
		Engine.Scenes["s_win"] = Win;
		Engine.Scenes["s_inputTest"] = () => NewCamera().AddComponent<scr_inputTest>();
	}

	static void Title()
	{
		GameObject camera = NewCamera();
		AudioSource music = camera.AddComponent<AudioSource>();
		music.clip = new AudioClip("music", 0.5f);
		scr_title title = Sounds(camera.AddComponent<scr_title>());
		title.music = music;
		title.logo = Make("logo", 0, 10);
		title.btn_start = Make("btn_start", 0, -20);
		title.chars = Make("chars", 0, -20);
		Make("resetTimer", 0, 0).AddComponent<scr_resetTimer>();
	}

	static void Select()
	{
		scr_select select = Sounds(NewCamera().AddComponent<scr_select>());
		for (int i = 0; i < 4; i++)
		{
			GameObject preview = Make(fighters[i], 0, 0);
			Engine.Prefab(preview);
			select.p1_fighters[i] = preview;
			select.p2_fighters[i] = preview;
		}
		select.p1_prelPos = Make("p1_prelPos", -4, 0).transform;
		select.p2_prelPos = Make("p2_prelPos", 4, 0).transform;
		select.btn_start = Make("btn_start", 0.09f, -4.5f);
	}

	static void Game()
	{
		NewCamera().AddComponent<scr_camera>();
		GameObject ground = Make("ground", 0, -4);
		ground.layer = 10;
		Box(ground, 30, 1);
		scr_gameManager manager = Make("gameManager", 0, 0).AddComponent<scr_gameManager>();
		manager.ui1 = Make("ui1", -6, 4).AddComponent<tk2dTextMesh>();
		manager.ui2 = Make("ui2", 6, 4).AddComponent<tk2dTextMesh>();
		manager.minItemSpawn = new Vector2(-6, 0);
		manager.maxItemSpawn = new Vector2(6, 2);
		manager.spawnTime = 5;

		GameObject coin = Make("coin", 0, 0);
		coin.layer = 11;
		manager.itemCoin = coin.AddComponent<scr_items>();
		coin.AddComponent<Rigidbody2D>();
		Box(coin, 0.5f, 0.5f);
		Box(Make("pickUpArea", 0, 0, coin), 1, 1);
		Engine.Prefab(coin);

		GameObject stunFX = Make("stunFX", 0, 0);
		stunFX.AddComponent<ParticleSystem>().duration = 0.3f;
		stunFX.AddComponent<KillParticlesWhenFinished>();
		Engine.Prefab(stunFX);

		scr_entity[] prefabs = new scr_entity[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject root = Make(fighters[i], 0, 0);
			Box(root, 1, 2);
			root.AddComponent<Rigidbody2D>();
			scr_entity fighter = Sounds(i == 0 ? root.AddComponent<scr_freddy>() : root.AddComponent<scr_entity>());
			fighter.canDoubleJump = i == 1;
			fighter.layerMap.value = 1 << 10;
			fighter.stunEffect = stunFX;
			fighter.coin = manager.itemCoin;
			fighter.punchForce = new Vector2(100, 0);
			fighter.punchKnockback = new Vector2(300, 100);
			fighter.kickForce = new Vector2(200, 0);
			fighter.kickKnockback = new Vector2(400, 200);
			Box(Make("fistbox", 0.75f, 0, root), 0.5f, 0.5f);
			Box(Make("kickbox", 0.75f, -0.5f, root), 0.75f, 0.5f);
			GameObject sprite = Make("sprite", 0, 0, root);
			sprite.AddComponent<tk2dSpriteAnimator>();
			sprite.AddComponent<tk2dBaseSprite>();
			fighter.healthbar = Make("healthbar", 0, 1.5f, root).AddComponent<scr_healthbar>();
			Engine.Prefab(root);
			prefabs[i] = fighter;
		}
		manager.freddy = prefabs[0];
		manager.plumber = prefabs[1];
		manager.snake = prefabs[2];
		manager.ryu = prefabs[3];
	}

	static void Win()
	{
		scr_win win = Sounds(NewCamera().AddComponent<scr_win>());
		win.p1_fighter_0 = Make(fighters[0], 20, 0);
		win.p1_fighter_1 = Make(fighters[1], 20, 0);
		win.p1_fighter_2 = Make(fighters[2], 20, 0);
		win.p1_fighter_3 = Make(fighters[3], 20, 0);
		win.p1_won_nr = Make("p1_won_nr", 0, 10);
		win.p2_won_nr = Make("p2_won_nr", 0, 10);
		win.fighterPos = Make("fighterPos", -3, -1).transform;
		win.winbox = Make("winbox", 0, 10);
		win.winbox.transform.position = new Vector3(0, 10, 4);
		win.btn_start = Make("btn_start", 0, -20);
	}

	static GameObject NewCamera()
	{
		GameObject camera = Make("camera", 0, 0);
		camera.AddComponent<Camera>();
		return camera;
	}

	static GameObject Make(string name, float x, float y, GameObject parent = null)
	{
		GameObject made = new GameObject(name);
		if (parent != null)
			made.transform.parent = parent.transform;
		made.transform.localPosition = new Vector3(x, y, 0);
		return made;
	}

	static void Box(GameObject owner, float width, float height)
	{
		owner.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
	}

	/// <summary>
	/// Fills every sound field of a script with a blank clip named after the field.
	/// </summary>
	static T Sounds<T>(T script) where T : Component
	{
		foreach (FieldInfo field in script.GetType().GetFields())
		{
			if (field.FieldType == typeof(AudioClip))
				field.SetValue(script, new AudioClip(field.Name, 0.5f));
		}
		return script;
	}
}
