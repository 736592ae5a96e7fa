using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Describes one dialog line, with its speaker, text, side and display flags. The static dialogList
/// is the queue that DialogGUI reads from the front and removes entries from when they are closed,
/// and AddDialog appends to its end. The many constructors each set a different subset of fields.
/// Fields a constructor leaves unset keep their defaults: id stays -1, the flags stay false and
/// picPath stays null.
/// </summary>
public class DialogStructure
{
	public enum Characters
	{
		Assistant,
		Man,
		Leprecaun,
		Golem,
		Esper,
		Mummy,
		Tony,
		Mermaid,
		Conrad,
		Witch,
		Shaman,
		Flutter,
		Palos
	}

	[Serializable]
	public class CharacterTexture
	{
		public DialogStructure.Characters character;

		public Texture texture;
	}

	/// <summary>
	/// When true, DialogGUI draws no close button and closes the entry on a click anywhere on the
	/// screen or when the timer runs out.
	/// </summary>
	public bool AutoClose;

	public DialogStructure.Characters character;

	/// <summary>
	/// Matched against BaseCharacter.questId to find the talking character. Negative values skip
	/// that search.
	/// </summary>
	public int id = -1;

	/// <summary>
	/// DialogGUI sets this to an empty string when the entry is closed.
	/// </summary>
	public string text;

	/// <summary>
	/// Picks the side whose box shows the text. DialogGUI also draws the other side without a text
	/// box.
	/// </summary>
	public bool isLeft;

	/// <summary>
	/// Tutorial entries pause the game and draw picPath over the whole screen.
	/// </summary>
	public bool isTutorial;

	public string picPath;

	/// <summary>
	/// Lets the entry be drawn while GamePause.isStop is set.
	/// </summary>
	public bool noStop;

	/// <summary>
	/// Adds an invisible full-screen button that catches clicks everywhere except on the close
	/// button.
	/// </summary>
	public bool block;

	/// <summary>
	/// The queue is shared by every caller, and only its first element is displayed.
	/// </summary>
	public static List<DialogStructure> dialogList = new List<DialogStructure>();

	/// <summary>
	/// DialogGUI resets this to false on any frame when no dialog is drawn.
	/// </summary>
	public static bool hideGUI;

	/// <summary>
	/// The third argument is stored in isLeft.
	/// </summary>
	public DialogStructure(DialogStructure.Characters character, string text, bool buttonWait)
	{
		this.character = character;
		this.text = text;
		this.isLeft = buttonWait;
	}

	public DialogStructure(DialogStructure.Characters character, string text, bool isLeft, bool isTutorial)
	{
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.isTutorial = isTutorial;
	}

	public DialogStructure(DialogStructure.Characters character, string text, bool isLeft, bool isTutorial, string picPath)
	{
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.isTutorial = isTutorial;
		this.picPath = picPath;
	}

	public DialogStructure(DialogStructure.Characters character, int id, string text, bool isLeft)
	{
		this.id = id;
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
	}

	public DialogStructure(bool block, DialogStructure.Characters character, string text, bool isLeft)
	{
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.block = block;
	}

	public DialogStructure(bool block, DialogStructure.Characters character, string text, bool isLeft, bool isTutorial)
	{
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.isTutorial = isTutorial;
		this.block = block;
	}

	/// <summary>
	/// Here buttonWait is stored in isLeft, onlyDesktop in isTutorial and openScreen in picPath.
	/// </summary>
	public DialogStructure(bool block, DialogStructure.Characters character, string text, bool buttonWait, bool onlyDesktop, string openScreen)
	{
		this.character = character;
		this.text = text;
		this.isLeft = buttonWait;
		this.isTutorial = onlyDesktop;
		this.picPath = openScreen;
		this.block = block;
	}

	public DialogStructure(bool block, DialogStructure.Characters character, string text, bool isLeft, bool isTutorial, bool noStop)
	{
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.isTutorial = isTutorial;
		this.block = block;
		this.noStop = noStop;
	}

	public DialogStructure(bool block, DialogStructure.Characters character, string text, bool isLeft, bool isTutorial, string picPath, bool noStop)
	{
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.isTutorial = isTutorial;
		this.picPath = picPath;
		this.block = block;
		this.noStop = noStop;
	}

	public DialogStructure(bool block, DialogStructure.Characters character, int id, string text, bool isLeft)
	{
		this.id = id;
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.block = block;
	}

	public DialogStructure(bool AutoClose, bool block, DialogStructure.Characters character, string text, bool isLeft)
	{
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.block = block;
		this.AutoClose = AutoClose;
	}

	public DialogStructure(bool AutoClose, bool block, DialogStructure.Characters character, string text, bool isLeft, bool isTutorial)
	{
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.isTutorial = isTutorial;
		this.block = block;
		this.AutoClose = AutoClose;
	}

	public DialogStructure(bool AutoClose, bool block, DialogStructure.Characters character, string text, bool isLeft, bool isTutorial, string picPath)
	{
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.isTutorial = isTutorial;
		this.picPath = picPath;
		this.block = block;
		this.AutoClose = AutoClose;
	}

	public DialogStructure(bool AutoClose, bool block, DialogStructure.Characters character, int id, string text, bool isLeft)
	{
		this.id = id;
		this.character = character;
		this.text = text;
		this.isLeft = isLeft;
		this.block = block;
		this.AutoClose = AutoClose;
	}

	/// <summary>
	/// Entries are shown in the order they were added.
	/// </summary>
	public static void AddDialog(DialogStructure dialog)
	{
		DialogStructure.dialogList.Add(dialog);
	}
}
