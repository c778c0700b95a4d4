/*
 * Runs each shared library piece on its own: event dispatchers, the timer, tweens, both object
 * pools, formatting and math helpers, gizmo arrows, the on-screen console and the unsupported
 * app-state client. Every test first calls Harness.start, so the engine, prefs and static game
 * state begin empty. Scene 1 supplies the prefabs the first pool test asks for, and scene 0
 * supplies the console canvas. Listeners append to local strings or counters, so the order of
 * calls is itself what gets checked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GooglePlayGames.Native;
using UnityEngine;
using branoren;
using Xunit;

public class LibraryTests
{
	[Fact]
	public void dispatchersCallListenersInOrderUntilStoppedAndForgetRemovedOnes()
	{
		Harness.start(3);
		MonoBehaviourProxy proxy = Harness.find<MonoBehaviourProxy>();
		string calls = "";
		Function a = e => calls += "a";
		Function b = e => { calls += "b"; e.stopPropagation(); };
		Function c = e => calls += "c";
		proxy.addEventListener("x", a);
		// Adding the same listener twice registers it twice, so a runs twice before b and the
		// first dispatch yields "aab".
		proxy.addEventListener("x", a);
		proxy.addEventListener("x", b);
		proxy.addEventListener("x", c);
		CustomEvent first = new CustomEvent("x");
		// c never runs because b calls stopPropagation, yet dispatchEvent still returns true
		// because listeners were found.
		Assert.True(proxy.dispatchEvent(first));
		Assert.Equal("aab", calls);
		Assert.Same(proxy, first.target);
		// Each removal takes out one registration, so one copy of a is left and the next dispatch
		// appends "ac".
		proxy.removeEventListener("x", a);
		proxy.removeEventListener("x", b);
		proxy.dispatchEvent(new CustomEvent("x"));
		Assert.Equal("aabac", calls);
		proxy.removeEventListener("x", a);
		proxy.removeEventListener("x", c);
		Assert.False(proxy.hasEventListener("x"));
		// With no listeners left, dispatchEvent returns false.
		Assert.False(proxy.dispatchEvent(new CustomEvent("x")));
		EventDispatcher plain = new EventDispatcher();
		plain.addEventListener("y", a);
		CustomEvent second = new CustomEvent("y");
		Assert.True(plain.dispatchEvent(second));
		Assert.Same(plain, second.target);
		Function once = null;
		// once removes itself during the "z" dispatch, and c must still run in that same pass, so
		// the two dispatches append "oc" and then "c".
		once = e => { calls += "o"; plain.removeEventListener("z", once); };
		plain.addEventListener("z", once);
		plain.addEventListener("z", c);
		plain.dispatchEvent(new CustomEvent("z"));
		plain.dispatchEvent(new CustomEvent("z"));
		Assert.EndsWith("occ", calls);
	}

	[Fact]
	public void timerTicksUpToItsRepeatCountThenCompletesAndResets()
	{
		Harness.start(3);
		Timer timer = new Timer(40, 3);
		int ticks = 0, completes = 0;
		timer.addEventListener(TimerEvent.TIMER, e => ticks++);
		timer.addEventListener(TimerEvent.TIMER_COMPLETE, e => completes++);
		timer.start();
		// Eight frames give two ticks and no completion. Ten more pass the third tick, after which
		// the timer stops itself and fires TIMER_COMPLETE once.
		Engine.Frames(8);
		Assert.Equal((2, 0, true), (ticks, completes, timer.running));
		Engine.Frames(10);
		Assert.Equal((3, 3, 1, false), (ticks, timer.currentCount, completes, timer.running));
		timer.reset();
		Assert.Equal(0, timer.currentCount);
		Timer once = new Timer(40, 1);
		once.start();
		// After three frames the single-shot timer has stopped at one tick, while the reset timer
		// is running again.
		timer.start();
		Engine.Frames(3);
		Assert.Equal((1, false, 1, true), (once.currentCount, once.running, timer.currentCount, timer.running));
	}

	[Fact]
	public void tweensPassEachValueTypeToTheCallbackThenComplete()
	{
		Harness.start(3);
		object value = null;
		bool complete = false;
		TweenLite tween = new TweenLite(0f, 10f, 2f, v => value = v);
		tween.addEventListener(CustomEvent.COMPLETE, e => complete = true);
		// Over a 2-second duration, a 1-second update lands halfway, so 0 to 10 gives 5.
		tween.update(1f);
		Assert.Equal(5f, value);
		tween.update(1f);
		// Reaching the end value does not complete the tween yet; COMPLETE fires on the following
		// update.
		Assert.Equal((10f, false), (value, complete));
		tween.update(1f);
		Assert.True(complete);
		// complete is cleared before one more update of the finished tween, so the false check
		// below also shows it does not complete twice.
		complete = false;
		tween.update(1f);
		TweenLite stopped = new TweenLite(0f, 10f, 2f, v => value = v);
		stopped.addEventListener(CustomEvent.COMPLETE, e => complete = true);
		// A stopped tween ignores later updates and never completes.
		stopped.stop();
		stopped.update(1f);
		Assert.False(complete);
		new TweenLite(0, 10, 2f, v => value = v).update(1f);
		Assert.Equal(5, value);
		new TweenLite(Vector3.zero, new Vector3(2, 4, 6), 2f, v => value = v).update(1f);
		Assert.True((Vector3)value == new Vector3(1, 2, 3));
		new TweenLite(Quaternion.identity, Quaternion.Euler(0, 90, 0), 2f, v => value = v).update(1f);
		Assert.True(Quaternion.Angle((Quaternion)value, Quaternion.Euler(0, 45, 0)) < 0.1f);
	}

	[Fact]
	public void objectPoolHandsOutReusesAndTakesBackByName()
	{
		Harness.start(1);
		// The first object is still out, so the second request makes the pool hand out another one
		// under the same name.
		GameObject first = ObjectPool.getInstance("PlayerButton");
		GameObject extra = ObjectPool.getInstance("PlayerButton");
		Assert.True(first.activeSelf && extra.activeSelf);
		Assert.Equal("PlayerButton", extra.name);
		ObjectPool.poolInstance(first);
		Assert.False(first.activeSelf);
		// Returning an object that is already pooled throws.
		Assert.Throws<UnityException>(() => ObjectPool.poolInstance(first));
		Assert.Same(first, ObjectPool.getInstance("PlayerButton"));
		// With growth off and the only pooled object taken again, getInstance returns null instead
		// of creating one.
		ObjectPool.instance.isDynamic = false;
		Assert.Null(ObjectPool.getInstance("PlayerButton"));
		Assert.Throws<UnityException>(() => ObjectPool.getInstance("Crate"));
		Assert.Throws<UnityException>(() => ObjectPool.poolInstance(new GameObject("Crate")));
	}

	[Fact]
	public void objectPoolExtHandsOutReusesAndTakesBackByName()
	{
		Harness.start(3);
		GameObject holder = new GameObject("pool");
		// The holder stays inactive while the component is added, so its private asset list can be
		// filled before activation.
		holder.SetActive(false);
		ObjectPoolExt pool = holder.AddComponent<ObjectPoolExt>();
		ObjectPoolExtAsset asset = new ObjectPoolExtAsset();
		asset.prefab = new GameObject("Crate");
		// With a count of 1, the second getInstance below has to create a new Crate.
		asset.count = 1;
		((List<ObjectPoolExtAsset>)Harness.get(pool, "prefabAssetList")).Add(asset);
		holder.SetActive(true);
		GameObject first = ObjectPoolExt.getInstance("Crate");
		GameObject extra = ObjectPoolExt.getInstance("Crate");
		Assert.True(first.activeSelf && extra.activeSelf && first != extra);
		Assert.Equal("Crate", extra.name);
		ObjectPoolExt.poolInstance(first);
		Assert.False(first.activeSelf);
		Assert.Throws<UnityException>(() => ObjectPoolExt.poolInstance(first));
		Assert.Same(first, ObjectPoolExt.getInstance("Crate"));
		Assert.Throws<UnityException>(() => ObjectPoolExt.getInstance("Barrel"));
		Assert.Throws<UnityException>(() => ObjectPoolExt.poolInstance(new GameObject("Barrel")));
	}

	[Fact]
	public void formattersAndMathHelpersGiveTheDocumentedResults()
	{
		Harness.start(3);
		// Integers get thousands separators, floats keep two decimals, and formatToInt rounds 12.6
		// up to 13.
		Assert.Equal(("1,234,567", "3.14", "13"), (NumberFormatter.format(1234567L), NumberFormatter.format(3.14159f), NumberFormatter.formatToInt(12.6f)));
		// arrayToString leaves ", " after every element, including the last one, and an empty
		// array gives an empty string.
		Assert.Equal(("1, 2, ", "", "cba"), (Utils.arrayToString(new int[] { 1, 2 }), Utils.arrayToString(new float[0]), Utils.reverse("abc")));
		// Approx treats a distance of exactly 1 as outside a tolerance of 1. compare accepts a
		// difference of 0.05 within 0.1 but rejects 0.2.
		Assert.Equal((true, false), (Utils.Approx(Vector3.right, Vector3.zero, 1.01f), Utils.Approx(Vector3.right, Vector3.zero, 1f)));
		Assert.Equal((true, false), (Utils.compare(1f, 1.05f, 0.1f), Utils.compare(1f, 1.2f, 0.1f)));
		// clampAngle wraps degrees, so -30 gives 330 and 370 gives 10. normalizeAngle wraps by PI2
		// unless another period is given, so -1 gives PI2 - 1, and 450 with 360 gives 90.
		Assert.Equal((330f, 10f), (Utils.clampAngle(-30f), Utils.clampAngle(370f)));
		Assert.Equal(Utils.PI2 - 1f, Utils.normalizeAngle(-1f), 5);
		Assert.Equal(90f, Utils.normalizeAngle(450f, 360f));
		CultureInfo culture = CultureInfo.CurrentCulture;
		// parseVector3 must read "1.5" as one and a half even under a comma-decimal culture; the
		// culture is restored even if the check fails.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.True(Utils.parseVector3("(1.5, -2, 3)") == new Vector3(1.5f, -2, 3));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0), new Vector3(2, 3, 4));
		Assert.True(Matrix4x4Utils.extractPosition(matrix) == new Vector3(1, 2, 3));
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), Matrix4x4Utils.extractRotation(matrix)) < 0.1f);
		Assert.True(Matrix4x4Utils.extractScale(matrix) == new Vector3(2, 3, 4));
		// Each arrow adds three rays: the shaft, then strokes such as rays[1] and rays[4] that
		// start at the tip and point back.
		GizmosLite.drawArrowXY(Vector3.zero, Vector3.up);
		GizmosLite.drawArrowYZ(Vector3.zero, Vector3.forward);
		Assert.Equal(6, Gizmos.rays.Count);
		Assert.True(Gizmos.rays[0].direction == Vector3.up && Gizmos.rays[1].from == Vector3.up && Gizmos.rays[4].from == Vector3.forward);
		Assert.Equal(0.2f, Gizmos.rays[2].direction.magnitude, 4);
		Assert.Equal(0.35f, Gizmos.rays[5].direction.magnitude, 4);
		Assert.True(Gizmos.rays[1].direction.y < 0 && Gizmos.rays[4].direction.z < 0);
	}

	[Fact]
	public void consoleWritesToTheScreenWhenVisibleAndAlwaysToTheLog()
	{
		Harness.start(0);
		Engine.Frames(1);
		Assert.False(Harness.find("Canvas/Console").activeSelf);
		TextWriter output = System.Console.Out;
		StringWriter log = new StringWriter();
		// Standard output is captured and then restored in finally. System.Console is written in
		// full because Console here is the game's own class.
		System.Console.SetOut(log);
		try
		{
			// Written while the console is hidden, this text reaches the log but not the screen.
			Console.trace("hidden");
			Console.visible = true;
			Console.trace("t");
			Console.warning("w");
			Console.error("e");
		}
		finally
		{
			System.Console.SetOut(output);
		}
		Assert.True(Harness.find("Canvas/Console").activeSelf);
		// The screen colours warnings and errors, while the log prefixes them; newlines are
		// normalised so either line ending passes.
		Assert.Equal("t\n<color=yellow>w</color>\n<color=red>e</color>\n", Harness.text("Canvas/Console/ScrollRect/Text"));
		Assert.Equal("hidden\nt\n[warning] w\n[error] e\n", log.ToString().Replace(Environment.NewLine, "\n"));
	}

	[Fact]
	public void unsupportedAppStateClientThrowsItsMessageOnEveryCall()
	{
		Harness.start(3);
		UnsupportedAppStateClient client = new UnsupportedAppStateClient("no app state");
		// Both calls throw with the constructor's message, and a null message is refused at
		// construction.
		Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
		Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[0], null)).Message);
		Assert.Throws<ArgumentNullException>(() => new UnsupportedAppStateClient(null));
	}
}
