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
		HotelRepeat.isQuestOn = false;
		Finished.PartyAvailable.Clear();
		new GameObject("MainLocation").AddComponent<GameObjectsDictionary>();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		GameVars.Instance = null;
		HotelRepeat.isQuestOn = false;
		Finished.PartyAvailable.Clear();
	}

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
	public void OneShotQuestIsDoneForGoodAfterItsReward()
	{
		GameEvent e = Quest("QuestEvent_LearnBridge");
		e.rewardProducts.Add(new Products.ProductItem(Products.ProductTypes.Gold, 50));

		Assert.False(e.InvokeEvent());
		GameVars.Instance.InvokeProductGetEvent(Technology.TechnologyType.Bridgebuilding, 1);
		Assert.True(e.InvokeEvent());
		Assert.True(e.isPreComplete);

		e.CompleteQuest();

		Assert.True(e.isComplete);
		Assert.True(e.isOn);
		Assert.Null(e.ArgsEvent());
		Assert.Equal(50, GameVars.Instance.products.GetProductCount(Products.ProductTypes.Gold));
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

	[Fact]
	public void RepeatQuestStartsOverAfterItsReward()
	{
		GameEvent e = Quest("QuestEventRep_Party");
		e.rewardProducts.Add(new Products.ProductItem(Products.ProductTypes.Gold, 0));
		e.commentIds = new GameEvent.DataCommentIds { _typeParty = Theatre.PartyType.Party2 };
		e.Init(300f);

		Assert.False(e.InvokeEvent());
		Assert.True(HotelRepeat.isQuestOn);
		GameVars.Instance.InvokePartyEvent(Theatre.PartyType.Party2);
		Assert.True(e.InvokeEvent());
		Assert.False(HotelRepeat.isQuestOn);

		e.CompleteQuest();

		Assert.False(e.isComplete);
		Assert.False(e.isPreComplete);
		Assert.False(e.isOn);
		Assert.Equal(20, GameVars.Instance.products.GetProductCount(Products.ProductTypes.Gold));
		Assert.NotNull(e.ArgsEvent());
	}
}
