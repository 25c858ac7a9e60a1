// The scene "Tutorial": the tutorial manager with its step messages and skip button, the tutorial
// player on the chosen bike and rider, the trigger points along the road that set each step, the
// speed-up pad that ends it, and the traffic that reads the tutorial player.
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		static void RegisterTutorial()
		{
			Engine.sceneBuilders["Tutorial"] = Tutorial;
		}

		/// <summary>A trigger on the road, `distance` ahead of the start (the player's `touch` target).</summary>
		static GameObject Trigger(string name, string tag, float distance, GameObject parent = null)
		{
			GameObject go = Obj(name, parent, tag);
			go.transform.position = new Vector3(0, 0.5f, distance);
			Add<BoxCollider>(go).size = new Vector3(14, 4, 1);
			return go;
		}

		/// <summary>A step message: hidden until TutorialManager shows it.</summary>
		static GameObject StepUI(string name, GameObject parent, string text)
		{
			GameObject go = Label(name, parent, text).gameObject;
			go.SetActive(false);
			return go;
		}

		static void Tutorial()
		{
			// Camera.main: the speed-up pad and the skip button use it unchecked.
			Add<Camera>(Obj("Main Camera", null, "MainCamera"));

			// The messages, the skip button and the dash gauge.
			GameObject uiRoot = Obj("UI Root");
			GameObject anchor = Obj("Anchor", uiRoot);

			GameObject manager = Obj("GameManager", null, "GameManager");
			Add<AudioSource>(manager);
			TutorialManager tutorial = Add<TutorialManager>(manager);
			Add<AudioManager>(manager);
			tutorial.introUI = StepUI("IntroUI", anchor, "Deliver on time! Learn to ride first.");
			// The intro slides in, stays and slides out (3 s, introDisplayMessageTime), then hides.
			ShowAnimation show = Add<ShowAnimation>(tutorial.introUI);
			show.canTimeSpeed = true;
			show.inTime = 0.5f;
			show.showTime = 1.5f;
			show.outTime = 1.0f;
			tutorial.moveLeftUI = StepUI("MoveLeftUI", anchor, "Swipe left to change lanes");
			tutorial.moveRightUI = StepUI("MoveRightUI", anchor, "Swipe right to change lanes");
			tutorial.jumpUI = StepUI("JumpUI", anchor, "Swipe up to jump");
			tutorial.slidingUI = StepUI("SlidingUI", anchor, "Swipe down to slide");
			tutorial.powerDashUI = StepUI("PowerDashUI", anchor, "Hold, then release to power dash");
			tutorial.helmetUI = StepUI("HelmetUI", anchor, "Double tap to put on the helmet");
			tutorial.outroUI = StepUI("OutroUI", anchor, "Well done! Now deliver for real.");
			tutorial.skipUI = Button("ButtonSkip", anchor, manager, "TutorialSkip");

			// The dash gauge PowerDashControl fills (ProgressCircle drives its slider).
			GameObject gauge = Obj("PowerDashProgress", anchor);
			Add<ProgressCircle>(gauge);
			Add<UISlider>("slider", gauge);
			gauge.SetActive(false);

			// The player: a stand-in bike and rider that TutorialPlayer replaces with the chosen ones.
			GameObject player = Obj("Player", null, "Player");
			Add<Rigidbody>(player);
			TutorialPlayer rider = Add<TutorialPlayer>(player);
			Add<PowerDashControl>(player).powerDashProgressObject = gauge;
			GameObject bike = Obj("pfMoto", player);
			Bike(bike);
			GameObject character = Obj("pfChar", bike, "CHARACTER");
			Rider(character);

			GameObject road = Obj("Road", null, "ROAD");
			road.transform.position = new Vector3(0, -0.5f, 200);
			road.transform.localScale = new Vector3(14, 1, 500);
			Add<BoxCollider>(road);

			// The trigger points, in the order the road meets them; each sets its step.
			Trigger("MoveLeft", "MOVE_LEFT", 30);
			Trigger("MoveRight", "MOVE_RIGHT", 60);
			Trigger("Jump", "JUMP", 90);
			Trigger("Sliding", "SLIDING", 120);
			Trigger("Dash", "DASH", 150);
			Trigger("Helmet", "HELMET", 180);
			Trigger("Stop", "STOP", 210);
			Add<TutorialSpeedUp>(Trigger("SpeedUp", "Untagged", 230));

			// What the steps are practised on: a barrier to jump, a bar to slide under (both
			// children of their obstacle, as TutorialPlayer destroys the parent in helmet mode).
			Trigger("JumpBlock", "BLOCK_KILL", 100, Obj("Barrier"));
			Trigger("SlideBlock", "BLOCK_PASS", 130, Obj("Bar"));

			// The traffic: a car that keeps ahead at the tutorial player's speed, and a cone the
			// player knocks away.
			GameObject car = Obj("TrafficCar");
			car.transform.position = new Vector3(rider.trackValueX[2], 0, 80);
			EnemyMoveController drive = Add<EnemyMoveController>(car);
			drive.m_CanTutorial = true;
			Obj("CarBody", car, "BLOCK_KILL");
			GameObject cone = Trigger("Cone", "BLOCK_CONE", 160);
			cone.transform.position = new Vector3(rider.trackValueX[0], 0.5f, 160);
			Add<EnemyMoveAndRotate>(cone).canTutorial = true;
		}
	}
}
