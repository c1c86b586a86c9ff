// The prefabs the table hands to the game (cube prefabs, the level button, the hint pointer) and the ones
// the game loads from Resources, each a blank placeholder with the components the code takes from it.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Prefabs
	{
		static readonly int[] Partitions = { 9, 12, 15, 18, 21 };
		static readonly int[] Rows = { 3, 4, 5 };

		public static void Register()
		{
			// Shapes of the grid: the wheel's base tiles, freeze and concrete overlays per row.
			GameObject wheelBase = Kit.Prefab("WheelBase", typeof(wheelBaseScript));
			Kit.Child(wheelBase, "Tile", false, typeof(SpriteRenderer));
			Filled(wheelBase);
			GameObject frozen = Filled(Kit.Prefab("Frozen", typeof(Frozen)));
			GameObject concrete = Filled(Kit.Prefab("Concrete", typeof(Concrete)));
			foreach (int p in Partitions)
				foreach (int r in Rows)
					for (int row = 0; row < r; row++)
					{
						UnityHost.RegisterResource("Prefabs/WheelPattern/" + p + "x" + r + "/" + p + "x" + r + "_0" + (row + 1), wheelBase);
						UnityHost.RegisterResource("Prefabs/Frozen/Frozen_" + p + "x" + r + "_" + row, frozen);
						UnityHost.RegisterResource("Prefabs/Concrete/Concrete_" + p + "x" + r + "_" + row, concrete);
					}
			UnityHost.RegisterResource("Prefabs/Frozen/Frozen_Flat", frozen);
			UnityHost.RegisterResource("Prefabs/Concrete/Concrete_Square", concrete);

			// The flat mode's cell: child 0 carries the sprite.
			GameObject single = Kit.Prefab("SingleCube", typeof(wheelBaseScript));
			Kit.Child(single, "Sprite", false, typeof(SpriteRenderer));
			UnityHost.RegisterResource("Sprites/BlockPattern/SingleCube", Filled(single));

			// Effects: particle systems (the moves-left trail has four more in its children), the score text,
			// and the collect/BED icons.
			foreach (string path in new[] {
				"Match/MatchExplosion", "Bomb/BombFormation", "Bomb/BombExplosion", "Stripes/StripeFormation", "Stripes/StripeExplosion",
				"ColorSwap/ColorSwapFormation", "ColorSwap/ColorSwapExplosion", "MagicBall/MagicBallFormation", "MagicBall/MagicBallExplosion",
				"Freeze/FreezeBlast", "Cage/CageHit", "Concrete/ConcreteHit", "Others/RocketBoom", "Others/StarAchievement",
				"Others/VictoryScreenBG", "Others/LevelComplete", "Others/LevelUnlock", "Others/NextButton", "Others/StarStrip",
				"Others/JammingTime", "Others/MovesLeftTrail" })
			{
				GameObject fx = Kit.Prefab(path.Substring(path.IndexOf('/') + 1), typeof(ParticleSystem));
				if (path.EndsWith("MovesLeftTrail"))
					for (int i = 0; i < 4; i++) Kit.Child(fx, "Trail" + i, false, typeof(ParticleSystem));
				UnityHost.RegisterResource("Prefabs/Effects/" + path, Filled(fx));
			}
			UnityHost.RegisterResource("Prefabs/Effects/Others/ScoreText", Ui("ScoreText", typeof(Text)));
			UnityHost.RegisterResource("Prefabs/Effects/Others/CollectEffect", Ui("CollectEffect", typeof(Image)));
			UnityHost.RegisterResource("Prefabs/Effects/Others/BEDEffect", Ui("BEDEffect", typeof(Image)));

			// The bosses.
			foreach (Type boss in new[] { typeof(EvilPeakyPirate), typeof(EvilSillySpool), typeof(EvilWickedWoody), typeof(EvilKingPin), typeof(EvilFrownClown), typeof(EvilChubbyChief) })
				UnityHost.RegisterResource("Villains/" + boss.Name, Filled(Kit.Prefab(boss.Name, boss)));
		}

		static GameObject Ui(string name, params Type[] components)
		{
			GameObject ui = Kit.UiPrefab(name);
			foreach (Type t in components) Kit.Add(ui, t);
			return Filled(ui);
		}

		static GameObject Filled(GameObject prefab)
		{
			Placeholders.FillPrefab(prefab);
			return prefab;
		}

		// One cube prefab per Cube.Type, in the type's order: a Cube with its type, an Animator, the sprite as
		// first child; the shared lock, cage and colour-swap overlays it instantiates.
		public static GameObject[] Cubes()
		{
			GameObject lockRef = Filled(Kit.Prefab("Lock"));
			GameObject cageRef = Filled(Kit.Prefab("Cage", typeof(Caged)));
			GameObject colorSwapRef = Kit.Prefab("ColorSwap");
			Kit.Child(colorSwapRef, "Sprite", false, typeof(SpriteRenderer));
			Filled(colorSwapRef);

			Array types = Enum.GetValues(typeof(Cube.Type));
			var cubes = new GameObject[types.Length];
			foreach (Cube.Type t in types)
			{
				GameObject p = Kit.Prefab("Cube_" + t, typeof(Cube), typeof(Animator));
				if (t == Cube.Type.Concrete) Kit.Add(p, typeof(Concrete));
				Kit.Child(p, "Sprite", false, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Art.Blank<Sprite>(t.ToString());
				var cube = p.GetComponent<Cube>();
				cube.cubeType = t;
				cube.lockRef = lockRef;
				cube.cageRef = cageRef;
				cube.colorSwapRef = colorSwapRef;
				cubes[(int)t] = Filled(p);
			}
			return cubes;
		}

		// The column hint arrow.
		public static GameObject HintPointer()
		{
			return Filled(Kit.Prefab("HintPointer", typeof(SpriteRenderer), typeof(hintPointerScript)));
		}

		// A level button on the map: the 3-D button with its collider and events, and the label with the stars.
		public static GameObject LevelButton()
		{
			GameObject p = Kit.Prefab("LevelButton", typeof(buttonScript), typeof(BoxCollider), typeof(threedButtonScriptv2));
			// its collider: a box half a unit across on the map
			p.transform.localScale = Vector3.one * 0.5f;
			GameObject label = Kit.Child(p, "StarsAndLabel", false, typeof(buttonInfoScript));
			p.GetComponent<buttonScript>().starsAndLabelObj = label;
			var info = label.GetComponent<buttonInfoScript>();
			info.buttonBrown = Kit.Child(label, "LevelLabel", true, typeof(Text)).GetComponent<Text>();
			info.buttonWhite = Kit.Child(label, "LevelLabel", true, typeof(Text)).GetComponent<Text>();
			return Filled(p);
		}
	}
}
