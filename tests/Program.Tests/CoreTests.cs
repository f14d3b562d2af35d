/*
 * Checks small parts of the program one at a time, building each object directly and asserting on
 * what it returns: a tree's neighbour walk, value casts on an OSC message, a UDP round trip on
 * loopback, a shell process's captured output, a translation file read at construction, a float
 * buffer's interpolation and reshaping, and a 2D affine matrix. The translator test edits the
 * shipped translations file in the build output, so it puts the file back before leaving.
 */
using System;
using System.IO;
using System.Collections;
using System.Threading;
using Xunit;

public class CoreTests {
	[Fact]
	public void TreeNodeWalksStepsUpAndDownWithoutVisitedCheck() {
		TreeNode root = new TreeNode();
		TreeNode child = new TreeNode();
		TreeNode sibling = new TreeNode();
		child.parent = root;
		sibling.parent = root;
		root.children.Add(child);
		root.children.Add(sibling);

		// Two steps from child reach root and then both of root's children, so child itself comes
		// back next to its sibling; with no record of visited nodes the start is not left out.
		ArrayList found = child.GetNeighborsAtStep(2, new ArrayList());

		Assert.Equal(new object[] { child, sibling }, found.ToArray());
		Assert.Equal(2, root.ChildCount());
	}

	[Fact]
	public void OSCMessageCastsTheFirstValue() {
		// A boxed int 3 casts to 3f but a double 3.0 reads as 0, so only some boxed types are
		// converted; halves go to the even number (2.5 to 2, 3.5 to 4), an int 5 reads as true
		// while a float 1 reads as false, and an empty message gives 0.
		Assert.Equal(3f, new OSCMessage("/a", 3).floatValue);
		Assert.Equal(0f, new OSCMessage("/a", 3.0).floatValue);
		Assert.Equal(2, new OSCMessage("/a", 2.5f).intValue);
		Assert.Equal(4, new OSCMessage("/a", 3.5f).intValue);
		Assert.True(new OSCMessage("/a", 5).boolValue);
		Assert.False(new OSCMessage("/a", 1f).boolValue);
		Assert.Equal(0, new OSCMessage().intValue);
	}

	[Fact]
	public void UdpSenderReachesUdpReceiverOnLoopback() {
		string received = null;
		ManualResetEventSlim arrived = new ManualResetEventSlim();
		// The receiver and its handler must be in place before the sender is built, because
		// building the sender is all it takes to send the expected text, two trailing spaces
		// included; the wait gives up after 5000 ms.
		UdpReceiver receiver = new UdpReceiver(47123);
		receiver.UdpInEvent += delegate(string message) { received = message; arrived.Set(); };

		new UdpSender(47123);

		Assert.True(arrived.Wait(5000));
		receiver.Stop();
		Assert.Equal("Unity started!  ", received);
	}

	[Fact]
	public void TerminalCollectsOutputAndError() {
		Terminal terminal = new Terminal();
		// The shell prints one, an empty line, two, and oops on stderr; the expected output drops
		// the empty line and the final newline, while the error text keeps its newline. The loop
		// after it polls every 10 ms with no time limit.
		terminal.Run("/tmp", "sh", "-c \"echo one; echo; echo two; echo oops >&2\"");
		while (terminal.isRunningProcess) Thread.Sleep(10);

		Assert.Equal("one\ntwo", terminal.output);
		Assert.Equal("oops\n", terminal.error);
		// A space is escaped with a backslash, so a b becomes a\ b.
		Assert.Equal("a\\ b", Terminal.FormatSpaces("a b"));
	}

	[Fact]
	public void TerminalSurvivesAProcessThatCannotStartAndTellsWhy() {
		Terminal terminal = new Terminal();
		// A program that cannot start must not throw out of Run: isRunningProcess still goes
		// false, output stays empty and the error names the path.
		terminal.Run("/tmp", "/no/such/program", "");
		while (terminal.isRunningProcess) Thread.Sleep(10);

		Assert.Equal("", terminal.output);
		Assert.Contains("/no/such/program", terminal.error);
	}

	[Fact]
	public void TranslatorPassesOverALineTaggedEnglish() {
		// The shipped file is read first so the finally block can write it back whatever happens;
		// dataPath points into a fresh temp folder that is removed afterwards.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "translations.txt"), shipped = File.ReadAllText(file);
		string dir = Path.Combine(Path.GetTempPath(), "translator-tests-" + Guid.NewGuid().ToString("N"));
		UnityEngine.Application.dataPath = Path.Combine(dir, "Program.app", "Contents");
		Directory.CreateDirectory(UnityEngine.Application.dataPath);
		try {
			File.AppendAllText(file, "\nHej\tHello\tEnglish\n");
			// The test passes as long as building a Translator with an extra line tagged English
			// does not throw.
			new Translator();
		} finally {
			File.WriteAllText(file, shipped);
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void FloatBufferInterpolatesNormalizesAndSlopesDown() {
		FloatBuffer buffer = new FloatBuffer(new float[] { 0, 1, 2, 4, 8 }, 60);
		// Position 0.6 over five values lands at 0.6 × 4 = 2.4, between values[2] = 2 and
		// values[3] = 4, giving 2 + 0.4 × 2 = 2.8.
		Assert.Equal(2.8f, buffer.GetInterpolated(0.6f), 4);
		buffer.Normalize();
		// The range 0 to 8 maps onto 0 to 1, so 4 becomes 0.5.
		Assert.Equal(0.5f, buffer.values[3], 4);

		float[] values = new float[100];
		values[90] = 8;
		FloatBuffer peak = new FloatBuffer(values, 60);
		// A single peak of 8 at index 90 with zeros elsewhere; the last check is exact, with no
		// tolerance.
		peak.SlopeDown();
		Assert.Equal(1f, peak.values[5], 4);
		Assert.Equal(0f, peak.values[20]);
	}

	[Fact]
	public void DMatrixComposesInLocalSpaceAndInverts() {
		DMatrix m = DMatrix.identity;
		// Each call composes in the matrix's local space, so the translation by 10 is scaled by
		// the earlier factor 2 and m02 becomes 20.
		m.Scale(2);
		m.Translate(10, 0);
		Assert.Equal(20f, m.m02);

		// Trace of (1, 0): the quarter turn gives (0, 1), the translation (10, 1), the scale (20,
		// 2), the reverse of the call order.
		m.Rotate(UnityEngine.Mathf.PI / 2);
		Vect2 p = m.MultiplyPoint(new Vect2(1, 0));
		Assert.Equal(20f, p.x, 4);
		Assert.Equal(2f, p.y, 4);

		// The inverse must bring (20, 2) back to (1, 0).
		DMatrix inverse = m.Get();
		Assert.True(inverse.Invert());
		Vect2 back = inverse.MultiplyPoint(p);
		Assert.Equal(1f, back.x, 4);
		Assert.Equal(0f, back.y, 4);

		// A skew moves x by the angle term times y, or y by it times x.
		DMatrix skewX = DMatrix.identity, skewY = DMatrix.identity;
		skewX.SkewX(0.5f);
		skewY.SkewY(0.5f);
		Assert.Equal((1f, 2f), (skewX.MultiplyPoint(new Vect2(0, 2)).x, skewX.MultiplyPoint(new Vect2(0, 2)).y));
		Assert.Equal((2f, 1f), (skewY.MultiplyPoint(new Vect2(2, 0)).x, skewY.MultiplyPoint(new Vect2(2, 0)).y));

		// The linear part [[1, 2], [2, 4]] has determinant 1 × 4 − 2 × 2 = 0, so Invert reports
		// false and m01 is left unchanged.
		DMatrix flat = new DMatrix(1, 2, 0, 2, 4, 0);
		Assert.False(flat.Invert());
		Assert.Equal(2f, flat.m01);
	}
}
