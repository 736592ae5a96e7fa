/*
 * Builds quests by hand, without a level, and checks that arguments saved in args come back from
 * ArgsEvent after instEvent, before InvokeEvent takes the first step. The engine is reset and
 * GameVars.Instance cleared before and after each test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The quest framework: GameEvent makes the quest script by name and drives it through IQuestEvent.
public class QuestFrameworkTests : IDisposable
{
	public QuestFrameworkTests()
	{
		EngineHost.Reset();
		GameVars.Instance = null;
		new GameObject("MainLocation").AddComponent<GameObjectsDictionary>();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		GameVars.Instance = null;
	}

	/// <summary>
	/// The smallest quest the tests drive: the script object is named for the quest class, and the
	/// reward and arrow lists start empty instead of null.
	/// </summary>
	private static GameEvent Quest(string script)
	{
		GameEvent e = new GameEvent();
		e.Script = new GameObject(script);
		e.isOn = true;
		e.rewardProducts = new List<Products.ProductItem>();
		e.arrowPointGameObject = new List<GameObject>();
		return e;
	}

	[Fact]
	public void SavedStateComesBackBeforeTheFirstStep()
	{
		GameEvent e = Quest("QuestEvent_LearnBridge");
		e.args = new List<object> { 1 };

		e.instEvent();

		Assert.Equal(new List<object> { 1 }, e.ArgsEvent());
		Assert.True(e.InvokeEvent());
	}
}
