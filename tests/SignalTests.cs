/*
 * Tests how the Signal classes add, remove and dispatch listeners: once-only listeners, duplicate
 * joins, removal through fresh wrappers, the += and -= operators, typed Signal<T> views and
 * argument conversion. Listeners written as methods record into the shared calls and received
 * fields, so each test reads its result from them after dispatching. xUnit builds a new instance
 * for each test, so both fields start at zero and null.
 */
using Boo.Lang;
using Xunit;

public class SignalTests
{
	/// <summary>
	/// Counts every run of onSignal, onValue and onPair within one test.
	/// </summary>
	private int calls;
	private object received;

	private void onSignal()
	{
		calls++;
	}

	private void onValue(bool value)
	{
		calls++;
		received = value;
	}

	private void onPair(string text, int number)
	{
		calls++;
		received = text + number;
	}

	[Fact]
	public void OnceListenerFiresOnce()
	{
		Signal0 signal = new Signal0();
		// This local hides the field; the lambda counts here, and the field stays untouched.
		int calls = 0;
		signal.addOnce(new CallableDelegate((System.Action)(() => calls++)));
		signal.dispatch();
		signal.dispatch();
		Assert.Equal(1, calls);
	}

	[Fact]
	public void MethodGroupListenerIsReached()
	{
		Signal0 signal = new Signal0();
		signal.add(onSignal);
		signal.dispatch();
		Assert.Equal(1, calls);
		Assert.Equal(1, signal.numListeners);
	}

	[Fact]
	public void SameMethodGroupJoinsOnce()
	{
		Signal0 signal = new Signal0();
		Assert.NotNull(signal.add(onSignal));
		// A second add of the same method returns null even inside a new CallableDelegate, so the
		// signal matches listeners by their target method, not by wrapper identity.
		Assert.Null(signal.add(new CallableDelegate((System.Action)onSignal)));
		signal.dispatch();
		Assert.Equal(1, calls);
	}

	[Fact]
	public void RemoveWithFreshWrapperWorks()
	{
		Signal0 signal = new Signal0();
		signal.add(new CallableDelegate((System.Action)onSignal));
		// Removal finds the listener added through a different wrapper object, as the duplicate
		// check in add does.
		Assert.NotNull(signal.remove(new CallableDelegate((System.Action)onSignal)));
		signal.dispatch();
		Assert.Equal(0, calls);
		Assert.Equal(0, signal.numListeners);
	}

	[Fact]
	public void RemoveMethodGroupAddedAsSlot()
	{
		Signal0 signal = new Signal0();
		signal.add(new Signal0.Slot(onSignal));
		signal.remove(onSignal);
		signal.dispatch();
		Assert.Equal(0, calls);

		Signal1 signal1 = new Signal1(typeof(bool));
		signal1.add(new Signal1.Slot(onValue));
		signal1.remove(onValue);
		signal1.dispatch(true);
		// The count stays zero because removing by method group also finds a listener that was
		// wrapped in a Slot.
		Assert.Equal(0, calls);
	}

	[Fact]
	public void Signal1PassesItsArgument()
	{
		Signal1 signal = new Signal1(typeof(bool));
		SignalBase asBase = signal;
		asBase.add(onValue);
		signal.dispatch(true);
		Assert.Equal(1, calls);
		Assert.Equal(true, received);
	}

	[Fact]
	public void Signal1OnceListenerAndLambda()
	{
		Signal1 signal = new Signal1(typeof(string));
		object last = null;
		signal.addOnce((string text) => last = text);
		signal.dispatch("first");
		signal.dispatch("second");
		Assert.Equal("first", last);
		Assert.Equal(0, signal.numListeners);
	}

	[Fact]
	public void ParameterlessAnonymousMethodJoinsSignal0()
	{
		Signal0 signal = new Signal0();
		signal.addOnce(delegate { calls++; });
		signal.dispatch();
		signal.dispatch();
		Assert.Equal(1, calls);
	}

	[Fact]
	public void PlusAndMinusJoinAndLeave()
	{
		Signal0 signal0 = new Signal0();
		signal0 += onSignal;
		signal0.dispatch();
		signal0 -= onSignal;
		signal0.dispatch();
		Assert.Equal(1, calls);

		Signal2 signal2 = new Signal2(typeof(string), typeof(int));
		signal2 += onPair;
		signal2.dispatch("a", 1);
		signal2 -= onPair;
		signal2.dispatch("b", 2);
		// One call comes from signal0's first dispatch and one from signal2's ("a", 1); received
		// becomes "a" + 1 = "a1".
		Assert.Equal(2, calls);
		Assert.Equal("a1", received);
	}

	[Fact]
	public void TypedSignalAddsAndRemoves()
	{
		Signal<bool> signal = new Signal<bool>();
		signal += onValue;
		signal.dispatch(true);
		Assert.Equal(true, received);
		signal -= onValue;
		signal.dispatch(false);
		Assert.Equal(1, calls);

		// A Signal<T> goes where a Signal1 is expected and still reaches typed listeners.
		Signal1 plain = signal;
		signal.add(onValue);
		plain.dispatch(false);
		Assert.Equal(false, received);
		// The count is 2: dispatch(true) before the -=, then plain.dispatch(false) after the
		// re-add.
		Assert.Equal(2, calls);
		plain.remove(onValue);
		Assert.Equal(0, signal.numListeners);
	}

	[Fact]
	public void TypedSignalsOfNoneAndTwoArguments()
	{
		Signal signal = new Signal();
		signal += onSignal;
		Signal0 plain = signal;
		plain.dispatch();
		signal -= onSignal;
		signal.dispatch();
		Assert.Equal(1, calls);

		Signal<string, int> pair = new Signal<string, int>();
		pair += onPair;
		pair.dispatch("x", 7);
		Assert.Equal("x7", received);
		pair.removeAll();
		pair.dispatch("y", 8);
		// The count is 2: plain.dispatch() plus the ("x", 7) dispatch; the ("y", 8) dispatch after
		// removeAll reaches no one.
		Assert.Equal(2, calls);
	}

	[Fact]
	public void ListenerWithoutArgumentsJoinsSignalWithOne()
	{
		Signal1 signal = new Signal1(typeof(int));
		signal.add(onSignal);
		signal.dispatch(5);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void NumberReachesListenerAsItsParameterType()
	{
		Signal1 signal = new Signal1(typeof(float));
		float got = 0;
		signal.add((float value) => got = value);
		// The double 2.5 is converted to the listener's float parameter, so got is 2.5f.
		signal.dispatch(2.5);
		Assert.Equal(2.5f, got);
	}

	[Fact]
	public void ListenerExceptionIsNotWrapped()
	{
		Signal0 signal = new Signal0();
		signal.add(() => { throw new System.InvalidOperationException("boom"); });
		System.InvalidOperationException e = Assert.Throws<System.InvalidOperationException>(() => signal.dispatch());
		Assert.Equal("boom", e.Message);
	}

	[Fact]
	public void ListenerRemovedDuringDispatchStillLetsOthersRun()
	{
		Signal0 signal = new Signal0();
		int other = 0;
		System.Action self = null;
		// The lambda reads self when it runs, after assignment, so it removes itself. The first
		// dispatch still runs the other listener, and the second runs only that one: other is 2
		// and one listener remains.
		self = () => signal.remove(self);
		signal.add(self);
		signal.add(() => other++);
		signal.dispatch();
		signal.dispatch();
		Assert.Equal(2, other);
		Assert.Equal(1, signal.numListeners);
	}
}
