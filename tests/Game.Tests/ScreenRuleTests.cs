using System;
using UnityEngine;
using Xunit;

// The rules that the screens' jobs rest on: the word filter of the nickname and chat
// jobs, the maintenance time and chapter numerals, and which delegate the message box calls for
// each button and for the back key.
public class ScreenRuleTests
{
	static StringFilter Filter()
	{
		StringFilter filter = new StringFilter();
		// As FriendUI and UserSetInfoUI split Resources/filterWord, trailing line break included.
		filter.Init("admin|idiot|shit\n".Split('|'));
		return filter;
	}

	[Fact]
	public void FilterFindsAWordAnywhereIgnoringCase()
	{
		StringFilter filter = Filter();
		Assert.True(filter.Find("theAdministrator"));
		Assert.True(filter.Find("what a SHIT day"));
		Assert.False(filter.Find("Greenwood"));
		Assert.False(filter.Find(""));
	}

	[Fact]
	public void FilterMasksEachCharacterOfEveryWord()
	{
		StringFilter filter = Filter();
		Assert.Equal("you *****, ***** and *****", filter.Replace("you IDIOT, admin and idiot"));
		Assert.Equal("nothing to hide", filter.Replace("nothing to hide"));
	}

	[Fact]
	public void FilterIgnoresBlankWords()
	{
		StringFilter filter = new StringFilter();
		filter.Init(new string[] { "", " ", "\n" });
		Assert.False(filter.Find("any name"));
		Assert.Equal("any name", filter.Replace("any name"));
	}

	[Fact]
	public void UnixTimeShowsTheChosenPartsInLocalTime()
	{
		long time = new DateTimeOffset(new DateTime(2026, 12, 3, 9, 5, 0, DateTimeKind.Local)).ToUnixTimeSeconds();
		// CoverUI's maintenance notice: month, day, hour and minute.
		Assert.Equal("12.03 09:05", TimeConver.UnixToString(time, ".", false, true, true, true, true));
		Assert.Equal("2026-12-03", TimeConver.UnixToString(time, "-", true, true, true, false, false));
		Assert.Equal("09:05", TimeConver.UnixToString(time, ".", false, false, false, true, true));
	}

	[Fact]
	public void ChapterNumbersAreRoman()
	{
		Assert.Equal("I", TimeConver.IntToRoman(1));
		Assert.Equal("IV", TimeConver.IntToRoman(4));
		Assert.Equal("IX", TimeConver.IntToRoman(9));
		Assert.Equal("XIV", TimeConver.IntToRoman(14));
		Assert.Equal("MCMXCIV", TimeConver.IntToRoman(1994));
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// The UI_POP overlay as ShowPop drives it: InitUI with the text, labels and time, then
	// SetDelegate.
	static PopUI Pop(string btn1, string btn2, int backFunc, Action f1, Action f2)
	{
		GameObject go = new GameObject("Pop");
		PopUI pop = go.AddComponent<PopUI>();
		pop.lblDesc = Child<UILabel>(go, "lblDesc");
		pop.btn1 = Child<UIButton>(go, "btn1");
		pop.lblBtn1 = Child<UILabel>(go, "lblBtn1");
		pop.btn2 = Child<UIButton>(go, "btn2");
		pop.lblBtn2 = Child<UILabel>(go, "lblBtn2");
		pop.InitUI("Exit the game?", btn1, btn2, 0f);
		pop.SetDelegate(f1 == null ? null : new EventDelegate.Callback(f1), f2 == null ? null : new EventDelegate.Callback(f2), backFunc);
		return pop;
	}

	[Fact]
	public void PopShowsTheTextAndOnlyTheButtonsGiven()
	{
		PopUI pop = Pop("OK", null, PROMPT.OK, null, null);
		Assert.Equal("Exit the game?", pop.lblDesc.text);
		Assert.Equal("OK", pop.lblBtn1.text);
		Assert.True(pop.btn1.gameObject.activeSelf);
		Assert.False(pop.btn2.gameObject.activeSelf);
	}

	[Fact]
	public void EachPopButtonCallsItsOwnDelegateAndCloses()
	{
		string pressed = "";
		PopUI pop = Pop("OK", "CANCEL", PROMPT.YESNO, () => pressed += "ok", () => pressed += "cancel");
		EventDelegate.Execute(pop.btn1.onClick);
		Assert.Equal("ok", pressed);
		Assert.False(pop.gameObject.activeSelf);

		pop = Pop("OK", "CANCEL", PROMPT.YESNO, () => pressed += "ok", () => pressed += "cancel");
		EventDelegate.Execute(pop.btn2.onClick);
		Assert.Equal("okcancel", pressed);
		Assert.False(pop.gameObject.activeSelf);
	}

	[Fact]
	public void BackKeyActsAsTheButtonBackFuncNames()
	{
		string pressed = "";
		// Two buttons (PROMPT.YESNO, MB_OK_CANCEL): back is the second, cancelling one.
		PopUI pop = Pop("OK", "CANCEL", PROMPT.YESNO, () => pressed += "ok", () => pressed += "cancel");
		pop.OnBtnBack();
		Assert.Equal("cancel", pressed);
		Assert.False(pop.gameObject.activeSelf);

		// One button (PROMPT.OK, POP_OK): back presses it.
		pressed = "";
		pop = Pop("OK", null, PROMPT.OK, () => pressed += "ok", null);
		pop.OnBtnBack();
		Assert.Equal("ok", pressed);

		// A plain message (POP_MSG) waits: back leaves it open and calls nothing.
		pressed = "";
		pop = Pop(null, null, BaseGameEngine.POP_MSG, () => pressed += "ok", null);
		pop.OnBtnBack();
		Assert.Equal("", pressed);
		Assert.True(pop.gameObject.activeSelf);
	}

	[Fact]
	public void ADelegateMayOpenTheNextPop()
	{
		PopUI pop = null;
		pop = Pop("OK", null, PROMPT.OK, () => {
			// What a ShowPop from inside the delegate does to the same overlay.
			NGUITools.SetActiveSelf(pop.gameObject, true);
			pop.InitUI("Please wait...", null, null, 0f);
			pop.SetDelegate(null, null, BaseGameEngine.POP_MSG);
		}, null);
		EventDelegate.Execute(pop.btn1.onClick);
		Assert.True(pop.gameObject.activeSelf);
		Assert.Equal("Please wait...", pop.lblDesc.text);
	}

	[Fact]
	public void APlotsNextPictureFadesInOnceAndEachStepReportsItsEndOnce()
	{
		using (GameSession game = new GameSession())
		{
			game.Until("Tap to start");
			GameObject go = new GameObject("Plot");
			PlotViewUI view = go.AddComponent<PlotViewUI>();
			view.mViewTexture = Child<UITexture>(go, "mViewTexture");
			int finished = 0;
			view.OnPlayFinished = () => finished++;
			// The first picture fades in from black; the next one fades out, is swapped and fades in.
			view.SetView(new string[] { "RTA/TA1", "RTA/TA2" }, PlotViewUI.ViewType.PlotTexture);
			game.Run("wait 1");
			Assert.Equal(1, finished);
			view.Next();
			game.Run("wait 1");
			Assert.Equal(2, finished);
			// Past the last picture the end is reported at once and nothing fades again.
			view.Next();
			game.Run("wait 1");
			Assert.Equal(3, finished);
		}
	}
}
