// The host's builders: each scene and each prefab the scripts load is built here as the Unity
// editor would have saved it, with only the objects, tags and inspector references that the
// scripts look up or use without a null check, and the labels that show a job's result.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		/// <summary>Registers the Intro and then every part's builders (each static method Register*).</summary>
		public static void Register()
		{
			Engine.sceneBuilders["Intro"] = Intro;
			foreach (var m in typeof(Builders).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
				if (m.Name.StartsWith("Register") && m.Name != "Register") m.Invoke(null, null);
		}

		//---------------------------------------------------------------- helpers

		public static GameObject Obj(string name, GameObject parent = null, string tag = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			if (tag != null) go.tag = tag;
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

		public static T Add<T>(string name, GameObject parent) where T : Component { return Add<T>(Obj(name, parent)); }

		//---------------------------------------------------------------- Intro

		static void Intro()
		{
			GameObject root = Obj("Intro");
			IntroControl intro = Add<IntroControl>(root);
			intro.panelKakao = Obj("panelKakao", root);
			intro.panelKakao.SetActive(false);
			intro.panelCompany = Obj("panelCompany", root);
			intro.panelGameImage = Obj("panelGameImage", root);
			intro.panelGameImage.SetActive(false);
		}
	}
}
