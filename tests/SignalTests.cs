using Boo.Lang;
using Xunit;

public class SignalTests
{
	[Fact]
	public void OnceListenerFiresOnce()
	{
		Signal0 signal = new Signal0();
		int calls = 0;
		signal.addOnce(new CallableDelegate((System.Action)(() => calls++)));
		signal.dispatch();
		signal.dispatch();
		Assert.Equal(1, calls);
	}
}
