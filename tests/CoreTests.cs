// The timer service and the UI manager that every screen goes through.
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class CoreTests
{
	[Fact]
	public void SchudleRepeatsItsCountThenRunsOnDoneAndForeverWithoutCount()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(seconds: 0f);
			int counted = 0, forever = 0, done = 0;
			// The counted job repeats three times at 0.5 s intervals and then calls onDone. At
			// 1.05 s it has run at 0.5 and 1.0 s, so the count is 2 and onDone has not run. By
			// 2.05 s the third run (1.5 s) has happened and onDone has run once.
			SchudleManger.instance.Schudle(() => counted++, 0.5f, true, 3, () => done++);
			// Without a count the job keeps repeating. By 2.05 s it has run at 0.5, 1.0, 1.5 and
			// 2.0 s, giving 4.
			SchudleManger.instance.Schudle(() => forever++, 0.5f, true);
			Harness.Wait(1.05f);
			Assert.Equal(2, counted);
			Assert.Equal(0, done);
			Harness.Wait(1f);
			Assert.Equal(3, counted);
			Assert.Equal(1, done);
			Assert.Equal(4, forever);
		});
	}

	[Fact]
	public void UnSchudleCancelsAndClearAllSparesMustExecute()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(seconds: 0f);
			int cancelled = 0, cleared = 0, must = 0;
			UnityAction cancel = () => cancelled++;
			// The same delegate instance goes to Schudle and to UnSchudle, so the cancel call can
			// match the job it removes.
			SchudleManger.instance.Schudle(cancel, 0.5f);
			SchudleManger.instance.UnSchudle(cancel);
			SchudleManger.instance.Schudle(() => cleared++, 0.5f);
			SchudleManger.instance.MustExecuteSchudle(() => must++, 0.5f);
			// ClearAll removes the ordinary job scheduled above, but the job from
			// MustExecuteSchudle is still expected to run once.
			SchudleManger.instance.ClearAll();
			Harness.Wait(1f);
			Assert.Equal(0, cancelled);
			Assert.Equal(0, cleared);
			Assert.Equal(1, must);
		});
	}

	[Fact]
	public void OpenUIReusesTheOpenScreenAndCloseDestroysIt()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			GameObject first = null, second = null;
			UIManager.instance.OpenUI(UIType.QuitUI, null, obj => first = obj);
			UIManager.instance.OpenUI(UIType.QuitUI, action: obj => second = obj);
			Assert.NotNull(first);
			// A second OpenUI call for a type that is already open hands back the same GameObject.
			// That object sits directly under Canvas and carries the UIType's name.
			Assert.Same(first, second);
			Assert.Equal("Canvas/QuitUI", first.transform.parent.name + "/" + first.name);
			UIManager.instance.Close(UIType.QuitUI);
			Harness.Wait(0.1f);
			// The comparison uses Unity's overloaded ==, which reports a destroyed object as null;
			// Assert.Null would only check the C# reference.
			Assert.True(first == null);
			Assert.Null(Harness.Find("Canvas/QuitUI"));
		});
	}
}
