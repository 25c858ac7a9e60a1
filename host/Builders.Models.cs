// The models: a blank prefab for every bike and rider prefab path that the data tables name, with
// only what the scripts use on them without a null check, and the animation folders whose clip
// names the scripts give a meaning to.
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		/// <summary>The clips GameManager.SetAnimationClip/SetAnimationClipToScript know by name ("charrun" is the default).</summary>
		static readonly string[] riderClips =
		{
			"charrun", "charmove01", "charmove02", "charjump01", "charjump02", "charjump03",
			"charsliding01", "charsliding02", "charleftcollide", "charrightcollide", "charbooster", "charpowerdash",
		};

		/// <summary>Clip lengths in seconds; the run cycle is the rider's default clip, so also the death clip.</summary>
		static readonly (string name, float length)[] clipLengths =
		{
			("charrun", 2f), ("charmove01", 0.3f), ("charmove02", 0.3f), ("charjump01", 0.6f), ("charjump02", 0.6f),
			("charjump03", 0.6f), ("charsliding01", 0.8f), ("charsliding02", 0.8f), ("charleftcollide", 0.5f),
			("charrightcollide", 0.5f), ("charbooster", 1f), ("charpowerdash", 1f),
			("motorun", 2f), ("motosliding01", 0.8f), ("motosliding02", 0.8f),
		};

		static void RegisterModels()
		{
			foreach (var (name, length) in clipLengths) Resources.clipLengths[name] = length;
			// GameManager.charAniPath: one folder per MotoType (SCOOTER = Ani/m1000 .. CRUISER = Ani/m5000).
			for (int type = 1; type <= 5; type++) Resources.folders["Ani/m" + type + "000"] = riderClips;

			foreach (MotoInfo moto in MotoInfoLoader.loadExpDataFromResource("Table/MotoInfo") ?? new MotoInfo[0])
				Engine.prefabBuilders[DataParser.ToResourcesPath(moto.motoObjectPath)] = Bike;
			foreach (CharInfo rider in CharInfoLoader.loadExpDataFromResource("Table/CharInfo") ?? new CharInfo[0])
			{
				Engine.prefabBuilders[DataParser.ToResourcesPath(rider.charUIObjectPath)] = Rider;
				Engine.prefabBuilders[DataParser.ToResourcesPath(rider.charGameObjectPath)] = go => { go.tag = "CHARACTER"; Rider(go); };
				// HelmetMove flies the helmet off after a crash and clears HelmetMove.isMoving, which
				// HelmetController waits for.
				Engine.prefabBuilders[DataParser.ToResourcesPath(rider.helmetPath)] = go => Add<HelmetMove>(go);
			}
		}

		/// <summary>
		/// A bike: the rider is placed at its child "center" (GameManager.SetPlayerInfo, TutorialPlayer,
		/// the menu views). Its own AnimationController plays the bike's slide, whose end it tells the
		/// player (SlideDone, to its parent).
		/// </summary>
		static void Bike(GameObject go)
		{
			go.tag = "MOTO";
			Obj("center", go).transform.localPosition = new Vector3(0, 0.6f, 0);
			Animation animation = Add<Animation>(go);
			AnimationController controller = Add<AnimationController>(go);
			animation.clip = Clip(animation, "motorun");
			controller.m_AniSlideLeft = Clip(animation, "motosliding01");
			controller.m_AniSlideRight = Clip(animation, "motosliding02");
		}

		static AnimationClip Clip(Animation animation, string name)
		{
			var clip = (AnimationClip)Resources.Load("Ani/Moto/" + name, typeof(AnimationClip));
			animation.AddClip(clip, name);
			return clip;
		}

		/// <summary>
		/// A rider: Animation for the clips (AnimationController uses it unchecked), AnimationController
		/// (MoveController/TutorialPlayer play states through it, the menus call setUIAnimation), and
		/// the head bone HelmetController puts the helmet on.
		/// </summary>
		static void Rider(GameObject go)
		{
			Add<Animation>(go);
			Add<AnimationController>(go);
			Obj("Bip001 Head", go).transform.localPosition = new Vector3(0, 1.6f, 0);
		}
	}
}
