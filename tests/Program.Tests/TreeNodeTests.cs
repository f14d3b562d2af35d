using Xunit;

public class TreeNodeTests {
	[Fact]
	public void Placeholder() { }
}
