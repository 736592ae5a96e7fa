/*
 * Level 1, "mainMenu", as its scene holds it: the camera, the menu, the menu's cursor, the notices
 * and the gallery
 * (six pictures on the left, eight character slots on the right, around the menu in the middle).
 */
using System.Collections.Generic;
using UnityEngine;

public static class MainMenuLevel
{
	public static void Build()
	{
		var cameraObject = LevelParts.Make("Main Camera", null, new Vector3(0f, 0f, -10f));
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<Ortho2dCamera>();

		var menu = LevelParts.Add<MenuGUI>("MenuGUI", null);
		menu.backGround = LevelParts.Tex("menuBack");

		var cursor = LevelParts.Add<CursorMenu>("CursorMenu", null);
		cursor.cursorTexture = LevelParts.Tex("cursor");

		var notifications = LevelParts.Add<NotificationGUI>("NotificationGUI", null);
		notifications.backGround = LevelParts.Tex("notificationBack");

		LevelParts.Add<WindowMod>("WindowMod", null);

		BuildGallery();
	}

	/// <summary>
	/// Positions are in pixels from the screen's centre (the camera shows one unit a pixel).
	/// </summary>
	private static void BuildGallery()
	{
		var galleryObject = LevelParts.Make("Gallery", null);
		var gallery = galleryObject.AddComponent<Gallery>();

		var pictures = LevelParts.Make("Pictures", galleryObject.transform);
		gallery.picture = new List<GameObject>();
		for (int i = 0; i < 6; i++)
		{
			var position = new Vector3(-427f + 140f * (i % 2), 234f - 140f * (i / 2), 0f);
			var picture = LevelParts.Model("picture" + (i + 1), pictures.transform, position);
			LevelParts.Box(picture, new Vector3(120f, 100f, 1f), Vector3.zero);
			picture.active = false;
			gallery.picture.Add(picture);
		}

		var characters = LevelParts.Make("Characters", galleryObject.transform);
		gallery.characters = new List<Gallery.Data>();
		for (int i = 0; i < 8; i++)
		{
			var position = new Vector3(288f + 140f * (i % 2), 254f - 130f * (i / 2), 0f);
			var slot = LevelParts.Make("slot" + (i + 1), characters.transform, position);
			var data = new Gallery.Data();
			data.question = LevelParts.Model("question" + (i + 1), slot.transform, Vector3.zero);
			LevelParts.Box(data.question, new Vector3(110f, 110f, 1f), Vector3.zero);
			data.obj = LevelParts.Model("character" + (i + 1), slot.transform, Vector3.zero);
			LevelParts.Box(data.obj, new Vector3(110f, 110f, 1f), Vector3.zero);
			LevelParts.Model("character" + (i + 1) + "frame", data.obj.transform, Vector3.zero);
			gallery.characters.Add(data);
		}
	}
}
